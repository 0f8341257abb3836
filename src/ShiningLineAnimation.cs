/*
 * Sweeps a line across its parent and repeats the sweep. doAwake makes the parent a Mask so the
 * line is clipped, puts the line at an edge chosen by move, and builds a paused tween to the
 * opposite edge. Each time a sweep completes, a coroutine waits fdelay seconds and restarts it if
 * the line is still active.
 * setActive starts the cycle or rewinds the line to its start.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ShiningLineAnimation : MonoBehaviour
{
    [Tooltip("開始自動播放")]
    public bool startAuto;
    public float fspeed = 0.2f;
    public Ease easing = Ease.InSine;
    public MoveDirection.Move move;
    public float fdelay = 0f;

    RectTransform rectParent;
    RectTransform rectLine;
    Vector3 startPostion;
    Vector3 endPostion;
    Tweener moveToDiagonal;
    bool bAwake = false;
    bool bActive = false;

    private void Awake()
    {
        doAwake();
    }

    void init_Parameter()
    {
        if (this.transform.parent.GetComponent<UnityEngine.UI.Mask>() == null)
            this.transform.parent.gameObject.AddComponent<UnityEngine.UI.Mask>();

        rectParent = this.transform.parent.GetComponent<RectTransform>();
        rectLine = GetComponent<RectTransform>();
        startPostion = StaticAlnozaAnimation.GetTargetPosition(rectParent, rectLine.localPosition, move);
        // Negating the start mirrors it through the parent's center, so a line that starts at the
        // left edge ends at the right.
        endPostion = -startPostion;
    }

    void init_Hide()
    {
        rectLine.localPosition = startPostion;
    }

    void init_tweneer()
    {
        moveToDiagonal = rectLine.DOLocalMove(endPostion, fspeed)
                                .SetUpdate(true)
                                .SetAutoKill(false)
                                .SetId(StaticFunctionEvbetec.s_strTweenIdAutoKillOnChangeScene)
                                .SetEase(easing)
                                .Pause()
                                .OnComplete(completeThis);
    }

    void startThis()
    {
    }

    void playThis()
    {
    }

    void completeThis()
    {
        StartCoroutine(delayPlayAnimation());
    }

    IEnumerator delayPlayAnimation()
    {
        yield return new WaitForSeconds(this.fdelay);
        // Restart jumps back to the start edge, so every sweep runs in the same direction.
        if (bActive)
            moveToDiagonal.Restart();
    }

    void stepCompleteThis()
    {
    }

    public void doAwake()
    {
        if (bAwake)
            return;

        init_Parameter();
        init_Hide();
        init_tweneer();

        if (startAuto)
            setActive(true);
        bAwake = true;
    }

    public void setActive(bool i_bActive)
    {
        bActive = i_bActive;
        if (bActive)
            moveToDiagonal.Restart();
        else
            moveToDiagonal.Rewind();
    }
}
