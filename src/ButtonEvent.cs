/*
 * Forwards mouse exit, enter and release on this object's collider to three EventSender events,
 * without changing how it looks.
 */
using UnityEngine;

public class ButtonEvent : MonoBehaviour {
	public EventSender evtBtnExit = new EventSender();
	public EventSender evtBtnEnter = new EventSender();
	public EventSender evtBtnUp = new EventSender();
	
	void Start (){
	}
	
	void OnMouseExit (){
		evtBtnExit.DoSomething();
	}
	
	void OnMouseEnter (){
		evtBtnEnter.DoSomething();
	}
	
	void OnMouseUp (){
		evtBtnUp.DoSomething();
	}
	
}
