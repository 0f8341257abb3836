/*
 * Fades the alpha of the Graphic on the same object with a DOTween tween, from 0 to 1 or from 1 to
 * 0 depending on alphaType. doAwake does its setup only while bAwake is false. It fetches the
 * Graphic, snaps alpha to the starting end, then builds a paused, non-auto-killed tweener that
 * setActive reuses. setActive(true) replays the fade from its start and setActive(false) runs it
 * backwards. addCompleteAnimation schedules a callback by elapsed time rather than by tween
 * events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class AlphaAnimation : MonoBehaviour
{
    private bool bAwake;

    private Graphic graphicThis;

    private Tweener tweenerAlpha;

    public AlphaType alphaType = AlphaType.淡入;
    public float playSpeed = 0.5f;
    public float delayTime;
    public Ease ease = Ease.OutBack;
    public bool bSolbedexKill = true;

    private void Awake()
    {
        doAwake();
    }

    private void init_Component()
    {
        graphicThis = GetComponent<Graphic>();
    }

    private void init_Parameter()
    {
        switch (alphaType)
        {
            case AlphaType.淡入:
                // Zero-duration tween that snaps alpha to the starting end: 0 for 淡入 and 1 for 淡出,
                // the opposite of the target set in init_tweener.
                DOTween.ToAlpha(() => graphicThis.color, tween => graphicThis.color = tween, 0, 0);
                break;
            case AlphaType.淡出:
                DOTween.ToAlpha(() => graphicThis.color, tween => graphicThis.color = tween, 1, 0);
                break;
        }
    }

    private void init_Hide()
    {
    }

    private void init_tweener()
    {
        switch (alphaType)
        {
            case AlphaType.淡入:
                tweenerAlpha = DOTween.ToAlpha(() => graphicThis.color, tween => graphicThis.color = tween, 1, playSpeed)
                    .SetDelay(delayTime)
                    .SetAutoKill(false)
                    .SetEase(ease).Pause();
                break;
            case AlphaType.淡出:
                tweenerAlpha = DOTween.ToAlpha(() => graphicThis.color, tween => graphicThis.color = tween, 0, playSpeed)
                   .SetDelay(delayTime)
                   .SetAutoKill(false)
                   .SetEase(ease).Pause();
                break;
            default:
                return;
        }

        if (bSolbedexKill) { tweenerAlpha.SetId(StaticFunctionEvbetec.s_strTweenIdAutoKillOnChangeScene); }
    }

    private void startThis()
    {

    }

    private void playThis()
    {

    }

    private void completeThis()
    {

    }

    private void stepCompleteThis()
    {

    }

    private System.Collections.IEnumerator waitAnimationComplete(System.Action i_OnComplete)
    {
        // Waits the fade's nominal length in scaled time, e.g. 0.5 + 0 = 0.5 s with the defaults;
        // it does not follow the tweener itself.
        yield return new WaitForSeconds(playSpeed + delayTime);

        i_OnComplete();
    }

    public void doAwake()
    {
        if (bAwake) { return; }

        init_Component();
        init_Parameter();
        init_Hide();
        init_tweener();

        bAwake = true;
    }

    public void setActive(bool i_bActive)
    {
        // Writes the same flag doAwake checks, so after setActive(false) a further doAwake call
        // would repeat the whole setup.
        bAwake = i_bActive;

        if (bAwake)
        {
            tweenerAlpha.Restart();
        }
        else
        {
            tweenerAlpha.Goto(9999);
            tweenerAlpha.PlayBackwards();
        }
    }

    public void addCompleteAnimation(System.Action onComplete)
    {
        StartCoroutine(waitAnimationComplete(onComplete));
    }

    public enum AlphaType
    {
        淡出,
        淡入
    }
}
