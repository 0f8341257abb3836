/*
 * Tweens the color of this GameObject's Graphic toward valueEnd. With the swap flag set, the color
 * first jumps to valueEnd and the tween returns to the original color.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DOTweenColor : DOTweenBasic
{
    private Graphic targetThis;

    [Tooltip("終點")] public Color valueEnd = new Color(1, 1, 1, 0);

    private void Awake()
    {
        targetThis = GetComponent<Graphic>();
        Color start = targetThis.color;

        if (bSwitchStartAndEndValue)
        {
            targetThis.color = valueEnd;
            valueEnd = start;
        }

        tweener = targetThis.DOColor(valueEnd, fDuration);

        initialize();
    }
}
