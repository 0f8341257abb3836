/*
 * Moves a dialog panel between a start position and its placed anchored position, showing the root
 * object and an optional BackgroundAnimation backdrop while the dialog is open. doAwake records
 * the panel's placed position as the shown target and gets the start position from
 * StaticAlnozaAnimation.GetTargetPosition. It then parks the panel at the start and the root at
 * the hide position, and builds paused tweens. Hiding either plays a separate tween out to the
 * mirror of the start or reverses the show tween, depending on b_PlayBackwards; completeThis then
 * hides the root and backdrop. bClickMask gates onClickMask so that it closes an open dialog only
 * once.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class DialogMoveAnimation : MonoBehaviour
{
    private RectTransform rectThis;

    private Vector3 moveToPostion;

    private Vector3 startPosition;

    private Vector3 endPosition;

    private bool bAwake;

    private bool bActive;

    private Tweener movePlane;

    private Tweener hidePlane;

    private bool bClickMask;

    [Header("綁在主介面上面 會自動隱藏 顯示會歸零")]
    [Tooltip("主Canvas")]
    public RectTransform rectCanvas;
    [Tooltip("主Panel")]
    public RectTransform rectPanel;//符合以上兩者才能正常運作
    [Tooltip("背景遮罩")]
    public BackgroundAnimation backgroundAnimation;

    [Tooltip("進場方向")]
    public MoveDirection.Move moveDirection = MoveDirection.Move.Right;
    [Tooltip("進場速度")]
    public float speed = 0.3f;
    [Tooltip("動畫曲線")]
    public Ease ease = Ease.OutBack;

    [Tooltip("隱藏時曲線 倒帶無效")]
    public Ease moveHideEase = Ease.InBack;

    [Tooltip("延遲")]
    public float delay;

    [Tooltip("true = 隱藏時倒帶 false = 反方向出去")]
    public bool b_PlayBackwards = false;

    [Tooltip("換場景時自動刪除動畫")]
    public bool killThis = true;

    private void Awake()
    {
        doAwake();
    }

    private void init_Parameter()
    {
        rectThis = GetComponent<RectTransform>();
        moveToPostion = rectPanel.anchoredPosition;
        startPosition = StaticAlnozaAnimation.GetTargetPosition(rectCanvas,moveToPostion,moveDirection);
        if (!b_PlayBackwards)
        {
            // Mirror of the start through the origin, e.g. (1200, 0, 0) becomes (-1200, 0, 0).
            endPosition = startPosition * -1;
        }
    }

    private void onClickMask()
    {
        if (bClickMask)
        {
            bClickMask = false;
            setActive(false);
        }
    }

    private void init_Hide()
    {
        rectPanel.localPosition = startPosition;
        rectThis.localPosition = StaticFunctionEvbetec.s_positionHide;
    }

    private void init_tweneer()
    {
        // OnPlay calls playThis, which acts only while bActive is true, so the root and backdrop
        // appear as the show starts.
        movePlane = rectPanel.DOAnchorPos(moveToPostion, speed).SetUpdate(true).SetEase(ease).SetDelay(delay).SetAutoKill(false).Pause().OnPlay(playThis);
        if (!b_PlayBackwards)
        {
            hidePlane = rectPanel.DOLocalMove(endPosition, speed).SetUpdate(true).SetEase(moveHideEase).SetDelay(delay).SetAutoKill(false).Pause().OnStepComplete(completeThis);
            movePlane.OnComplete(() => { bClickMask = true; });
        }
        else
        {
            // With reversal there is a single tween, so completeThis reads bActive to tell a
            // finished hide from a finished show.
            movePlane.OnStepComplete(completeThis);
        }

        if (killThis)
        {
            movePlane.SetId(StaticFunctionEvbetec.s_strTweenIdAutoKillOnChangeScene);
            if (!b_PlayBackwards) { hidePlane.SetId(StaticFunctionEvbetec.s_strTweenIdAutoKillOnChangeScene); }
        }
    }

    private void playThis()
    {
        if (bActive)
        {
            rectThis.localPosition = Vector3.zero;

            if (backgroundAnimation != null)
            {
                backgroundAnimation.setActive(true);
            }
        }
    }

    private void completeThis()
    {
        if (!bActive)
        {
            if (backgroundAnimation != null)
            {
                backgroundAnimation.setActive(false);
            }
            rectThis.localPosition = StaticFunctionEvbetec.s_positionHide;
            bClickMask = false;
        }
        else
        {
            bClickMask = true;
        }
    }

    private System.Collections.IEnumerator startAddBgAction(UnityAction i_BgClickAction)
    {
        // Adds the backdrop click only after speed + delay, which is 0.3 s with the defaults.
        // WaitForSeconds follows Time.timeScale, while the tweens ignore it.
        yield return new WaitForSeconds(speed + delay);
        backgroundAnimation.addEventClick(i_BgClickAction);
    }

    public void doAwake()
    {
        if (bAwake) { return; }
        init_Parameter();
        init_Hide();
        init_tweneer();
        bAwake = true;
    }

    public void setActive(bool i_bActive, UnityAction i_BgAction = null)
    {
        bActive = i_bActive;

        if (bActive)
        {
            if (i_BgAction != null && backgroundAnimation != null)
            {
                StartCoroutine(startAddBgAction(i_BgAction));
            }
            if (!b_PlayBackwards)
            {
                // Restart replays from the start position; in reversal mode, PlayForward continues
                // from wherever the reversed tween currently is.
                movePlane.Restart();
            }
            else
            {
                movePlane.PlayForward();
            }

        }
        else
        {
            if (!b_PlayBackwards)
            {
                hidePlane.Restart();
            }
            else
            {
                movePlane.Goto(9999);
                movePlane.PlayBackwards();
            }
        }
    }

    public void gotoAnimationEnd()
    {
        // Jumps straight to the hidden state without tweening: the backdrop and root are hidden,
        // but the panel itself is not moved.
        bActive = false;
        completeThis();
    }
}
