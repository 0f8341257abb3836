/*
 * Animates a hidden sub-menu that flies out of a main button and back. doAwake must be called
 * first: it records each child's laid-out position as its end point, parks the children at the
 * shared hide position and builds paused, reusable tweens. onSwitchButton toggles the menu, pulses
 * the main button, and plays the staggered child tweens forward or backward. It then blocks
 * further toggles until a coroutine has waited out the whole sequence. eventPlayingTween sends
 * true when a toggle starts and false when it ends.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// 放到進場是隱藏的次選單上
/// </summary>
public class MenuButtonMovesAnimation : MonoBehaviour
{
    [Tooltip("主選單按鈕")]
    public RectTransform mainButton;
    [Tooltip("出現動畫曲線")]
    public Ease moveButtonEasing = Ease.InSine;
    [Tooltip("要移動的子按鈕")]
    public RectTransform[] childrenButtons;
    [Tooltip("出現速度")]
    public float speed = 0.5f;
    [Tooltip("出現間隔")]
    public float interval = 0.2f;
    /// <summary>
    /// Built once in init_Tweener from the full length of the staggered sequence, so every toggle
    /// reuses the same wait.
    /// </summary>
    private WaitForSeconds waitTween;
    [Tooltip("是否連主選單按鈕一起隱藏")]
    public bool bHideMainButton;
    [Tooltip("是否從小到大出現")]
    public bool scaleZero;
    [Tooltip("橫向建議開啟")]
    public bool postionStartBtnY;
    [Tooltip("直向建議開啟")]
    public bool postionStartBtnX;
    Vector3 positionChildrenStart;
    Vector3[] positionChildrenEndAr;
    Vector3 positionHide;

    Tweener tweenerMainButton;
    Tweener[] tweenerChildrenButtons;
    Tweener[] tweenersScale;

    public bool isKill = true;

    bool bEnableControl = true;
    bool bShow = true;

    public EventSenderT<bool> eventPlayingTween = new EventSenderT<bool>();

    /// <summary>
    /// Must run before init_Hide, which overwrites the layout positions read here as end points.
    /// postionStartBtnY starts the children at the main button's x and the first child's y,
    /// postionStartBtnX swaps the axes, and with neither they start at the parent's origin.
    /// </summary>
    void init_Parameter()
    {
        positionChildrenEndAr = new Vector3[childrenButtons.Length];
        for (int i = 0; i < childrenButtons.Length; i++)
            positionChildrenEndAr[i] = childrenButtons[i].localPosition;

        if (postionStartBtnY)
            positionChildrenStart = new Vector3(mainButton.localPosition.x, childrenButtons[0].localPosition.y, 0f);
        else if (postionStartBtnX)
            positionChildrenStart = new Vector3(childrenButtons[0].localPosition.x, mainButton.localPosition.y, 0f);
        else
            positionChildrenStart = Vector3.zero;
    }

    //隱藏
    void init_Hide()
    {
        bShow = false;
        if (bHideMainButton)
            mainButton.localPosition = positionHide;

        for (int i = 0; i < childrenButtons.Length; i++)
        {
            childrenButtons[i].localPosition = positionHide;

            if (scaleZero)
                childrenButtons[i].localScale = Vector3.zero;
        }
    }

    void init_Tweener()
    {
        float fDelay = 0f;
        Vector3 endPos;

        // Total time until the last child finishes is its delay plus one move. Example: speed 0.5,
        // interval 0.2 and three children give 0.5 + 0.2 × 2 = 0.9 seconds.
        float fTotalTime = speed + (interval * (childrenButtons.Length - 1));
        waitTween = new WaitForSeconds(fTotalTime);

        tweenerChildrenButtons = new Tweener[childrenButtons.Length];
        if (scaleZero)
            tweenersScale = new Tweener[childrenButtons.Length];

        for (int i = 0; i < tweenerChildrenButtons.Length; i++)
        {
            endPos = positionChildrenEndAr[i];
            // The tweens are paused, never auto-killed and run on unscaled time, so the same tween
            // can be restarted or reversed on every toggle.
            tweenerChildrenButtons[i] = childrenButtons[i].DOLocalMove(endPos, speed)
                                                          .SetUpdate(true)
                                                          .SetAutoKill(false)
                                                          .SetDelay(fDelay).SetEase(moveButtonEasing).Pause();

            if (scaleZero)
            {
                tweenersScale[i] = childrenButtons[i].DOScale(Vector3.one, speed)
                                                     .SetUpdate(true)
                                                     .SetAutoKill(false)
                                                     .SetDelay(fDelay).SetEase(moveButtonEasing).Pause();
            }

            //設定 Tween ID 以便 Evbetec 殺死
            if (isKill)
            {
                tweenerChildrenButtons[i].SetId(StaticFunctionEvbetec.s_strTweenIdAutoKillOnChangeScene);
                if (scaleZero)
                    tweenersScale[i].SetId(StaticFunctionEvbetec.s_strTweenIdAutoKillOnChangeScene);
            }

            // Each child starts interval seconds after the one before it; with interval 0.2 the
            // delays are 0, 0.2, 0.4 and so on.
            fDelay += interval;
        }

        // One yoyo pulse: up to 1.2 scale in 0.1 seconds and back again, 0.2 seconds in total.
        tweenerMainButton = mainButton.DOScale(1.2f, 0.1f).SetLoops(2, LoopType.Yoyo).SetUpdate(true).SetAutoKill(false).SetEase(Ease.InSine).Pause();
        if (isKill)
            tweenerMainButton.SetId(StaticFunctionEvbetec.s_strTweenIdAutoKillOnChangeScene);
    }

    void menuOnPlay()
    {
        if (bShow)
        {
            for (int i = 0; i < childrenButtons.Length; i++)
            {
                childrenButtons[i].localPosition = positionChildrenStart;
                tweenerChildrenButtons[i].Restart();

                if (scaleZero)
                    tweenersScale[i].Restart();
            }
        }
        else
        {
            for (int i = 0; i < childrenButtons.Length; i++)
            {
                tweenerChildrenButtons[i].PlayBackwards();

                if (scaleZero)
                {
                    // Jumping far past the end before playing backwards makes the shrink run from
                    // full size even if the opening had not finished.
                    tweenersScale[i].Goto(9999f);
                    tweenersScale[i].PlayBackwards();
                }
            }
        }
    }

    public void doAwake()
    {
        positionHide = StaticFunctionEvbetec.s_positionHide;

        if (childrenButtons.Length <= 0)
            return;

        init_Parameter();
        init_Hide();
        init_Tweener();
    }

    public void onSwitchButton()
    {
        if (!bEnableControl)
            return;
        bEnableControl = false;
        bShow = !bShow;

        if (bShow)
        {
            if (bHideMainButton)
                mainButton.localPosition = Vector3.zero;

            tweenerMainButton.Restart();
        }
        else
        {
            tweenerMainButton.Goto(9999f);
            tweenerMainButton.PlayBackwards();
        }

        menuOnPlay();

        eventPlayingTween.DoSomething(true);

        StartCoroutine(waitTweenOver());
    }

    IEnumerator waitTweenOver()
    {
        yield return waitTween;

        // Once the reverse moves have had time to finish, a closed menu's children are parked back
        // at the hide position instead of resting at the start point.
        if (!bShow)
        {
            for (int i = 0; i < childrenButtons.Length; i++)
                childrenButtons[i].localPosition = positionHide;

            if (bHideMainButton)
                mainButton.localPosition = positionHide;
        }

        eventPlayingTween.DoSomething(false);

        bEnableControl = true;
    }
}
