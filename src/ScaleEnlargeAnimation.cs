/*
 * Scales a dialog panel open from zero and closed again, with an optional backdrop behind it.
 * doAwake is called from Awake and guarded so that repeat calls do nothing. It zeroes the panel's
 * scale and builds one paused, reusable scale tween. setActive and setPublicActive play that tween
 * forward or backward. A coroutine then turns the backdrop off after the tween's length if the
 * panel is still closed.
 */
using UnityEngine.Events;
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ScaleEnlargeAnimation : MonoBehaviour
{
    bool bIsAwaked = false;

    [Tooltip("縮放視窗")]
    public RectTransform rectTransformPlane;
    [Tooltip("初始歸零")]
    public bool transformZero;
    [Tooltip("背景遮罩")]
    public BackgroundAnimation backgroundAnimation;

    public float speed = 0.5f;
    public Ease ease = Ease.InSine;
    public float delayTime = 0f;
    [Tooltip("會被Arthur殺死! 預設被殺")]
    public bool killThis = true;
    Vector3 hide;

    UnityEngine.EventSystems.EventTrigger eventBackground;
    Tweener tweenerScale;
    [HideInInspector]
    public bool b_active = false;

    private void Awake()
    {
        this.doAwake();
    }

    void init()
    {
        if (this.rectTransformPlane != null)
            this.rectTransformPlane.localScale = Vector3.zero;

        // Moves this object itself, not the panel, to its parent's origin.
        if (transformZero)
            this.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }

    void init_tweener()
    {
        this.tweenerScale = this.rectTransformPlane.DOScale(Vector3.one, speed)
                                                  .SetDelay(delayTime)
                                                  .SetEase(ease)
                                                  .SetUpdate(true)
                                                  .SetAutoKill(false)
                                                  .Pause();

        //設定 Tween ID 以便 Evbetec 殺死
        if (killThis)
            tweenerScale.SetId(StaticFunctionEvbetec.s_strTweenIdAutoKillOnChangeScene);
    }

    void hideThis()
    {
        // b_active is checked again because the panel may have been reopened while the close was
        // running, in which case the backdrop stays on.
        if (this.b_active == false && this.backgroundAnimation != null)
            backgroundAnimation.setActive(false);
    }

    void addBackgroundClick(UnityAction i_unityAction)
    {
        this.backgroundAnimation.addEventClick(i_unityAction);
    }

    public void setPublicActive(bool isActive)
    {
        b_active = isActive;
        if (isActive)
        {
            if (this.backgroundAnimation != null)
                this.backgroundAnimation.setActive(true);

            // Opening always starts from zero scale and closing from full scale, so a toggle in
            // mid-animation jumps instead of reversing from where it is.
            this.tweenerScale.Goto(0f);
            this.tweenerScale.PlayForward();
        }
        else
        {
            this.tweenerScale.Goto(9999f);
            this.tweenerScale.PlayBackwards();
        }

        StartCoroutine(waitOnStepComplete());
    }

    public void setActive(bool isActive, UnityAction callBack = null)
    {
        b_active = isActive;
        if(isActive)
        {
            if (this.backgroundAnimation != null)
            {
                backgroundAnimation.setActive(true);
                // A callback replaces every existing backdrop click handler; without one the
                // earlier handlers stay, and setPublicActive never touches them.
                if (callBack != null)
                {
                    this.backgroundAnimation.removeEventClick();
                    this.addBackgroundClick(callBack);
                }
            }

            this.tweenerScale.Goto(0f);
            this.tweenerScale.PlayForward();
        }
        else
        {
            this.tweenerScale.Goto(9999f);
            this.tweenerScale.PlayBackwards();
        }
        
        StartCoroutine(waitOnStepComplete());
    }

    IEnumerator waitOnStepComplete() 
    {
        // Waits for the delay plus the scale time; with delayTime 0 and speed 0.5 the backdrop
        // check runs 0.5 seconds after the call.
        yield return new WaitForSecondsRealtime(this.delayTime + this.speed);
        this.hideThis();
    }

    public void doAwake()
    {
        if (bIsAwaked)
            return;

        init();
        init_tweener();
        bIsAwaked = true;
    }

    public bool getActive()
    {
        return this.b_active;
    }
}
