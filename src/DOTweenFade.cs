/*
 * Tweens this GameObject's CanvasGroup alpha toward valueEnd. With the swap flag set, alpha jumps
 * to valueEnd first and the tween returns to the original alpha.
 */
using DG.Tweening;
using UnityEngine;

public class DOTweenFade : DOTweenBasic
{
    private CanvasGroup targetThis;

    [Tooltip("終點")] public float valueEnd = 0;

    private void Awake()
    {
        targetThis = GetComponent<CanvasGroup>();
        float start = targetThis.alpha;

        if (bSwitchStartAndEndValue)
        {
            targetThis.alpha = valueEnd;
            valueEnd = start;
        }

        tweener = targetThis.DOFade(valueEnd, fDuration);

        initialize();
    }
}
