/*
 * Coordinates ButtonRadio instances so one stays selected: Start numbers each by its array
 * position, subscribes to its events, then selects iOnIndex.
 */
using UnityEngine;

public class RadioGroupBox : MonoBehaviour {
	public int iOnIndex;
	public ButtonRadio[] btnRadioAr = new ButtonRadio[1];
	public EventSenderT<int > evtBtnExit = new EventSenderT<int>();
	public EventSenderT<int > evtBtnEnter = new EventSenderT<int>();
	public EventSenderT<int > evtBtnUp = new EventSenderT<int>();

	// Use this for initialization
	void Start (){
		for (int i=0; i<btnRadioAr.Length; i++){
			btnRadioAr[i].setIndex(i);
			btnRadioAr[i].evtBtnExit.Register(onBtnExit);
			btnRadioAr[i].evtBtnEnter.Register(onBtnEnter);
			btnRadioAr[i].evtBtnUp.Register(onBtnUp);
		}
		// iOnIndex must be a valid index into btnRadioAr, or this throws.
		btnRadioAr[iOnIndex].setOnThis(true);
	}
	
	public void onBtnExit(int i_iIndex){
		evtBtnExit.DoSomething( i_iIndex);
	}
	
	public void onBtnEnter(int i_iIndex){
		evtBtnEnter.DoSomething( i_iIndex);
	}
	
	public void onBtnUp(int i_iIndex){
		// The old selection is cleared before the new one is set, so clicking the selected button
		// leaves it selected; listeners get the new index.
		btnRadioAr[iOnIndex].setOnThis(false);
		iOnIndex = i_iIndex;
		btnRadioAr[iOnIndex].setOnThis(true);
		evtBtnUp.DoSomething(iOnIndex);
	}
	
	/// <summary>
	/// The long overload narrows to int and reuses the int handler.
	/// </summary>
	public void onBtnUp(long i_lIndex){
		onBtnUp((int)i_lIndex);
	}
}
