/*
 * Tweens localScale toward valueEnd, which is one by default. The swap flag first sets localScale
 * to valueEnd so that the tween returns to the original scale.
 */
using DG.Tweening;
using UnityEngine;

public class DOTweenScale : DOTweenBasic
{
    private Transform targetThis;

    [Tooltip("終點")] public Vector3 valueEnd = Vector3.one;

    private void Awake()
    {
        targetThis = transform;
        Vector3 start = targetThis.localScale;

        if (bSwitchStartAndEndValue)
        {
            targetThis.localScale = valueEnd;
            valueEnd = start;
        }

        tweener = targetThis.DOScale(valueEnd, fDuration);

        initialize();
    }
}
