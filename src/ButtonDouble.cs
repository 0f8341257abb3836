/*
 * A toggle button with on and off texture sets for idle, hover and press, where bOn picks the set.
 * Each release flips bOn and sends the new value through evtBtnUp.
 */
using UnityEngine;

public class ButtonDouble : MonoBehaviour {
	public Texture2D picOnExit;
	public Texture2D picOnEnter;
	public Texture2D picOnDown;
	public Texture2D picOffExit;
	public Texture2D picOffEnter;
	public Texture2D picOffDown;
	public bool bOn = true;
	public EventSender evtBtnExit = new EventSender();
	public EventSender evtBtnEnter = new EventSender();
	public EventSenderT<bool> evtBtnUp = new EventSenderT<bool>();
	
	void Awake (){
	}

	void Start (){
		GetComponent<Renderer>().material.mainTexture = (bOn ? picOnExit : picOffExit);
	}

	void OnMouseExit (){
		GetComponent<Renderer>().material.mainTexture = (bOn ? picOnExit : picOffExit);
		evtBtnExit.DoSomething();
	}
	
	void OnMouseEnter (){
		GetComponent<Renderer>().material.mainTexture = (bOn ? picOnEnter : picOffEnter);
		evtBtnEnter.DoSomething();
	}
	
	void OnMouseDown (){
		GetComponent<Renderer>().material.mainTexture = (bOn ? picOnDown : picOffDown);
	}
	
	void OnMouseUp (){
		// The state flips before the event, so listeners receive the new value; e.g. if bOn was
		// true, false is sent.
		setState(!bOn);
		evtBtnUp.DoSomething(bOn);
	}

	/// <summary>
	/// Shows the hover texture of the new state, so a call made while the pointer is elsewhere
	/// leaves that texture until the next mouse exit.
	/// </summary>
	public void setState(bool i_bOn){
		bOn = i_bOn;
		GetComponent<Renderer>().material.mainTexture = (bOn ? picOnEnter : picOffEnter);
	}
}
