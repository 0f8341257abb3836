/*
 * When bEnterAddText is set, each string textBox sends on evtEnter is appended to labArea's log.
 */
using UnityEngine;

public class Chat : MonoBehaviour {
	public LabelArea	labArea;
	public TextBox		textBox;
	public bool			bEnterAddText = true;
	
	// Use this for initialization
	void Start () {
		if (bEnterAddText){
			textBox.evtEnter.Register(labArea.onAddText);
		}
	}

}
