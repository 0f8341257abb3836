/*
 * A toggle button: each release flips bOn and shows strOn or strOff on the label. Exit and enter
 * events are forwarded unchanged.
 */
using UnityEngine;

public class LabelButtonDouble : MonoBehaviour
{
    public Label label;
    public ButtonColor btnColor;
    public bool bOn = true;
    public string strOn = "開啟狀態";
    public string strOff = "關閉狀態";
    public EventSender evtBtnExit = new EventSender();
    public EventSender evtBtnEnter = new EventSender();
    public EventSenderT<bool> evtBtnUp = new EventSenderT<bool>();

    // Use this for initialization
    void Start ()
    {
        label.setText(bOn ? strOn : strOff);
        btnColor.evtBtnExit.Register(evtBtnExit.DoSomething);
        btnColor.evtBtnEnter.Register(evtBtnEnter.DoSomething);
        btnColor.evtBtnUp.Register(onBtnUp);
    }

    void onBtnUp()
    {
        setState(!bOn);
        // setState has already flipped bOn, so this passes the state from before the release: a
        // button that starts on sends true.
        evtBtnUp.DoSomething(!bOn);
    }

    /// <summary>
    /// Changes the state and the label without raising evtBtnUp.
    /// </summary>
    public void setState(bool i_bOn)
    {
        bOn = i_bOn;
        label.setText(bOn ? strOn : strOff);
    }
}
