/*
 * One card row: a number, a monster number, a name, an array of skill-type strings and an array of
 * skill-level ints. Each value sits in a private serialized field so Unity saves it, and plain
 * properties expose it. Both arrays start empty, not null.
 */
using System;
using UnityEngine; //this needs to be here to serialize Unity types, like Vector3

[Serializable]
public class CardFromExcelData {

	[SerializeField]
	private int inumber;
	public int Inumber {
		get { return inumber; }
		set {
			inumber = value;
		}
	}

	[SerializeField]
	private int imonsternumber;
	public int Imonsternumber {
		get { return imonsternumber; }
		set {
			imonsternumber = value;
		}
	}

	[SerializeField]
	private string strname;
	public string Strname {
		get { return strname; }
		set {
			strname = value;
		}
	}

	[SerializeField]
	private string[] strskilltypear = new string[0];
	public string[] Strskilltypear {
		get { return strskilltypear; }
		set {
			strskilltypear = value;
		}
	}

	[SerializeField]
	private int[] iskilllevelar = new int[0];
	public int[] Iskilllevelar {
		get { return iskilllevelar; }
		set {
			iskilllevelar = value;
		}
	}

}
