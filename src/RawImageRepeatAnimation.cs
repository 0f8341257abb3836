/*
 * Scrolls a RawImage's texture endlessly by tweening its uvRect offset. doAwake runs only once and
 * builds a paused, looping tween, which setActive then plays or pauses.
 */
using UnityEngine;
using DG.Tweening;

public class RawImageRepeatAnimation : MonoBehaviour
{
    public float speed = 8f;
    UnityEngine.UI.RawImage rawImageThis;
    Rect rectMove;
    Tweener tweenerRepeat;
    bool bAwake = false;

    private void Awake()
    {
        this.doAwake();
    }

    void init_Parameter()
    {
        this.rawImageThis = GetComponent<UnityEngine.UI.RawImage>();
        // The target keeps the current size and moves the offset to (-1, -1). With speed 8, each
        // cycle takes 8 seconds and then restarts from the starting rect.
        this.rectMove = new Rect(-1 , -1, this.rawImageThis.uvRect.width, this.rawImageThis.uvRect.height);
    }

    void init_tweneer()
    {
        tweenerRepeat = DOTween.To(() => this.rawImageThis.uvRect, tween => { this.rawImageThis.uvRect = tween; }, this.rectMove, this.speed)
                                .SetEase(Ease.Linear)
                                .SetLoops(-1, LoopType.Restart)
                                .Pause();
    }

    public void doAwake()
    {
        if (bAwake)
            return;

        this.init_Parameter();
        this.init_tweneer();
        bAwake = true;
    }

    public void setActive(bool i_bActive)
    {
        if (i_bActive)
            this.tweenerRepeat.Play();
        else
            this.tweenerRepeat.Pause();
    }
}
