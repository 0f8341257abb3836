/*
 * One member of a radio group: it shows picExit, picEnter or picDowm according to hover and
 * selection, and tags each event with the index its group assigned through setIndex, which is -1
 * until set.
 */
using UnityEngine;

public class ButtonRadio : MonoBehaviour {
	private bool bOnThis = false;
	public Texture2D picExit;
	public Texture2D picEnter;
	public Texture2D picDowm;
	private int iIndex = -1;
	public EventSenderT<int > evtBtnExit = new EventSenderT<int>();
	public EventSenderT<int > evtBtnEnter = new EventSenderT<int>();
	public EventSenderT<int > evtBtnUp = new EventSenderT<int>();
	
	void Awake(){
		GetComponent<Renderer>().material.mainTexture = picExit;
	}

	void Start (){
	}

	void OnMouseExit (){
		// After the pointer leaves, a selected button keeps its pressed look.
		if (!bOnThis){
			GetComponent<Renderer>().material.mainTexture = picExit;
		}
		else{
			GetComponent<Renderer>().material.mainTexture = picDowm;
		}
		evtBtnExit.DoSomething(iIndex);
	}
	
	void OnMouseEnter (){
		GetComponent<Renderer>().material.mainTexture = picEnter;
		evtBtnEnter.DoSomething(iIndex);
	}
	
	void OnMouseDown (){
		GetComponent<Renderer>().material.mainTexture = picDowm;
	}
	
	void OnMouseUp (){
		GetComponent<Renderer>().material.mainTexture = picEnter;
		// Marks itself selected at once; clearing the others is left to whatever listens on
		// evtBtnUp.
		bOnThis = true;
		evtBtnUp.DoSomething(iIndex);
	}
	
	public void setIndex(int i_iInx){
		iIndex = i_iInx;
	}
	
	/// <summary>
	/// The group calls this to select or clear the button; it changes only the texture and raises
	/// no event.
	/// </summary>
	public void setOnThis(bool i_bOnThis){
		bOnThis = i_bOnThis;
		if (!bOnThis){
			GetComponent<Renderer>().material.mainTexture = picExit;
		}
		else{
			GetComponent<Renderer>().material.mainTexture = picDowm;
		}
	}
}
