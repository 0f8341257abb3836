/*
 * Forwards btnColor's exit, enter and release events to this object's own senders, so listeners
 * can register on the button without touching btnColor.
 */
using UnityEngine;

public class LabelButton : MonoBehaviour
{
    public Label label;
    public ButtonColor btnColor;
    public EventSender evtBtnExit = new EventSender();
    public EventSender evtBtnEnter = new EventSender();
    public EventSender evtBtnUp = new EventSender();

	// Use this for initialization
	void Start ()
    {
        btnColor.evtBtnExit.Register(evtBtnExit.DoSomething);
        btnColor.evtBtnEnter.Register(evtBtnEnter.DoSomething);
        btnColor.evtBtnUp.Register(evtBtnUp.DoSomething);
	}
}
