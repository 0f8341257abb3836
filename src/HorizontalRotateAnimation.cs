/*
 * Flips the object horizontally back and forth without end by tweening its local scale toward (-1,
 * 1, 1) and yoyoing back.
 */
using UnityEngine;
using DG.Tweening;

public class HorizontalRotateAnimation : MonoBehaviour
{
    private Tweener tweenerHorizontalRotate;
    private Transform transformThis;
    public float fSpeed = 0.5f;
    public Ease ease = Ease.Linear;
    Vector3 scaleNew = new Vector3(-1, 1, 1);

    // Use this for initialization
    void Awake()
    {
        transformThis = transform;

        // SetUpdate(true) runs the tween independent of Time.timeScale; fSpeed is the length of
        // one leg and is read only here, e.g. 0.5 gives a full round trip every second.
        tweenerHorizontalRotate = DOTween.To(() => transformThis.localScale, tween => transformThis.localScale = tween, scaleNew, fSpeed).SetEase(ease).SetUpdate(true).SetLoops(-1, LoopType.Yoyo);
    }
}
