/*
 * A texture button that, while bFlashing is set, swaps between picExit and picEnter every
 * fTimeBlock seconds in FixedUpdate; mouse events set the idle, hover and pressed textures and
 * fire events.
 */
using UnityEngine;

public class ButtonFlash : MonoBehaviour {
	public bool bFlashing = false;
	public float fTimeBlock = 0.5f;
	public float fTimeSub;
	public Texture2D picExit;
	public Texture2D picEnter;
	public Texture2D picDown;
	public Texture2D picClose;
	public EventSender evtBtnExit = new EventSender();
	public EventSender evtBtnEnter = new EventSender();
	public EventSender evtBtnUp = new EventSender();

	void Awake(){
		fTimeSub = fTimeBlock;
	}

	void Start (){
		GetComponent<Renderer>().material.mainTexture = picExit;
	}
	
	void OnMouseExit (){
		GetComponent<Renderer>().material.mainTexture = picExit;
		evtBtnExit.DoSomething();
	}
	
	void OnMouseEnter (){
		GetComponent<Renderer>().material.mainTexture = picEnter;
		evtBtnEnter.DoSomething();
	}
	
	void OnMouseDown (){
		GetComponent<Renderer>().material.mainTexture = picDown;
	}
	
	void OnMouseUp (){
		GetComponent<Renderer>().material.mainTexture = picExit;
		evtBtnUp.DoSomething();
	}
	
	void FixedUpdate (){
		if (bFlashing){
			fTimeSub -= Time.deltaTime;
			// Counts down by the step time; e.g. with fTimeBlock 0.5 and a 0.1 step, the swap
			// comes only once fTimeSub drops below zero, around the sixth step.
			if (fTimeSub < 0){
				fTimeSub = fTimeBlock;
				// Any texture other than picExit, including a hover or press texture, flips to
				// picExit.
				GetComponent<Renderer>().material.mainTexture = (GetComponent<Renderer>().material.mainTexture == picExit ? picEnter : picExit);
			}
		}
	}
	
	/// <summary>
	/// Restarts the countdown so the first swap comes a full fTimeBlock after the call; turning
	/// flashing off leaves the current texture as it is.
	/// </summary>
	public void setFlashing(bool i_bFlash){
		bFlashing = i_bFlash;
		fTimeSub = fTimeBlock;
	}
}
