/*
 * Colours a mouse button by its state: colorExit when idle, colorEnter on hover, colorDown while
 * pressed, and raises EventSender events on exit, enter and release.
 */
using UnityEngine;

public class ButtonColor : MonoBehaviour {
	public Color colorExit = Color.white;
	public Color colorEnter = Color.green;
	public Color colorDown = Color.red;

	public EventSender evtBtnExit= new EventSender();
	public EventSender evtBtnEnter	= new EventSender();
	public EventSender evtBtnUp	= new EventSender();


	void Start (){
		GetComponent<Renderer>().material.color = colorExit;
	}
	
	void OnMouseExit (){
		GetComponent<Renderer>().material.color = colorExit;
		evtBtnExit.DoSomething();
	}
	
	void OnMouseEnter (){
		GetComponent<Renderer>().material.color = colorEnter;
		evtBtnEnter.DoSomething();
	}
	
	void OnMouseDown (){
		GetComponent<Renderer>().material.color = colorDown;
	}
	
	/// <summary>
	/// Release restores the hover colour, since the pointer is still over the object.
	/// </summary>
	void OnMouseUp (){
		GetComponent<Renderer>().material.color = colorEnter;
		evtBtnUp.DoSomething();
	}
	
}
