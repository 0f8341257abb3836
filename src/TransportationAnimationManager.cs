/*
 * Shows and hides the transport selection panel. Showing moves it to the origin, starts the
 * background and button animations, sets the scene title and registers onBackAction as the back
 * handler; hiding plays the buttons' exit animation and moves the panel off-screen when that
 * animation ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TransportationAnimationManager : MonoBehaviour
{
    public ButtonArrayMoveAnimation         btnArrayAnimation;
    public BackgroundAnimation              backgroundAnimation;

    public CanvasStageTitleShow             canvasSceneTitleShow;

    private RectTransform                   rectThis;
    private bool                            bActive = false;

    private bool                            bAwake = false;

    private void Awake()
    {
        doAwake();
    }

    private void callBackComplete()
    {
        // The exit animation can end after setActive(true) has been called again; checking bActive
        // keeps a reshown panel from being hidden.
        if (bActive == false)
        {
            rectThis.localPosition = StaticFunctionEvbetec.s_positionHide;
            backgroundAnimation.setActive(false);
        }
    }

    public void doAwake()
    {
        // Other code may call doAwake before Awake runs; this flag makes any later call do
        // nothing.
        if (bAwake)
            return;

        rectThis = GetComponent<RectTransform>();

        bAwake = true;
    }

    public void setActive(bool i_bActive)
    {
        bActive = i_bActive;

        if (bActive)
        {
            rectThis.localPosition = Vector3.zero;

            canvasSceneTitleShow.addBackClickAction(onBackAction);
            backgroundAnimation.setActive(true);
            btnArrayAnimation.setActive(true);
            canvasSceneTitleShow.showSceneTitleAndHidTimeAndWeather(i_bActive, "交通工具", "選擇工具", true, true);
        }
        else
            btnArrayAnimation.setActive(false, null, callBackComplete);
    }

    private void onBackAction()
    {
        canvasSceneTitleShow.hideSceneTitleAndShowTimeAndWeather(false);
        setActive(false);
    }
}
