/*
 * Shows the renderer only while the mouse is over the object, hides it from Start, and fires
 * evtBtnUp on release.
 */
using UnityEngine;

public class BoxShow : MonoBehaviour {
	public EventSender evtBtnUp	= new EventSender();

	void Start (){
		gameObject.GetComponent<Renderer>().enabled= false;
	}
	
	void OnMouseExit (){
		gameObject.GetComponent<Renderer>().enabled= false;
	}
	
	void OnMouseEnter (){
		gameObject.GetComponent<Renderer>().enabled= true;
	}

	void OnMouseUp (){
		evtBtnUp.DoSomething();
	}	
}
