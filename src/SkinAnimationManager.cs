/*
 * Drives a panel that sits at a hide position until it is activated. doAwake runs its setup only
 * once, whether called from Awake or from outside. setActive(true) restarts a paused alpha tween:
 * its OnPlay moves the background to the origin and makes it transparent, and its OnComplete moves
 * the panel into view, enables the raw image animation, shows the scene title and registers
 * onBackAction. onBackAction undoes this by deactivating, restoring the original color, moving the
 * panel back to the hide position and hiding the title.
 */
using Fungus;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

public class SkinAnimationManager : MonoBehaviour
{
    public RawImageRepeatAnimation rawImageAnimation;
    public CanvasStageTitleShow canvasSceneTitleShow;
    public RectTransform rectPanel;
    public RectTransform rectBg;
    public Image imageBg;
    public Graphic graphicBg;
    private RectTransform rectTransformThis;
    private Color hideColor;
    private Color startColor;
    private Vector3 hidePostion;
    private bool bAwake = false;
    private DG.Tweening.Tweener alphaBg;
    private bool bActive;

    #region AWAKE
    void Awake()
    {
        doAwake();
    }
    void init_Parameter()
    {
        rectTransformThis = GetComponent<RectTransform>();
        hidePostion = StaticFunctionEvbetec.s_positionHide;
        startColor = graphicBg.color;
        // Same RGB as the starting color with zero alpha, so the fade changes only transparency.
        hideColor = new Color(graphicBg.color.r, graphicBg.color.g, graphicBg.color.b, 0f);
    }
    void init_Hide()
    {
        rectTransformThis.localPosition = hidePostion;
    }
    void init_tweneer()
    {
        // Fades alpha to 0.8 over 0.5 seconds. SetAutoKill(false) keeps the tween alive so
        // setActive can restart it each time.
        alphaBg = DOTween.ToAlpha(() => graphicBg.color, tween => graphicBg.color = tween, 0.8f, 0.5f)
                   .SetUpdate(true).SetAutoKill(false)
                   .OnPlay(playBg)
                   .OnComplete(completeBg)
                   .Pause(); ;
    }
    #endregion
    #region ACTIVE
    void startThis()
    {
    }
    private void playBg()
    {
        rectBg.localPosition = Vector3.zero;
        graphicBg.color = hideColor;
    }
    private void completeBg()
    {
        rectTransformThis.localPosition = Vector3.zero;
        rawImageAnimation.setActive(true);
        canvasSceneTitleShow.showAll(true, "更衣室", "時裝", true, true);
        canvasSceneTitleShow.addBackClickAction(onBackAction);
        rectBg.localPosition = hidePostion;
    }

    void stepCompleteThis()
    {
    }
    #endregion
    #region PUBLIC
    public void doAwake()
    {
        if (bAwake)
            return;
        init_Parameter();
        init_Hide();
        init_tweneer();
        bAwake = true;
        rawImageAnimation.setActive(true);
    }
    public void setActive(bool i_bActive)
    {
        bActive = i_bActive;
        if (bActive)
            alphaBg.Restart(true, -1);
        else
            rawImageAnimation.setActive(false);
    }
    public void onBackAction()
    {
        setActive(false);
        graphicBg.color = startColor;
        rectTransformThis.localPosition = hidePostion;
        canvasSceneTitleShow.hideSceneTitleAndShowTimeAndWeather(false);
    }
    #endregion
}
