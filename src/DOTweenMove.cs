/*
 * Moves this transform toward valueEnd in local or world space, then hands the tweener to the
 * shared setup.
 */
using DG.Tweening;
using UnityEngine;

public class DOTweenMove : DOTweenBasic
{
    private Transform targetThis;

    [Tooltip("本地或世界座標")] public bool bLocalPosition = true;
    [Tooltip("終點")] public Vector3 valueEnd = Vector3.zero;

    private void Awake()
    {
        targetThis = transform;
        Vector3 start = bLocalPosition ? transform.localPosition : transform.position;

        if (bSwitchStartAndEndValue)
        {
            if (bLocalPosition)
            {
                transform.localPosition = valueEnd;
            }
            else
            {
                transform.position = valueEnd;
            }

            valueEnd = start;
        }

        // bLocalPosition chooses the property read and written above as well as the tween. For
        // example, with start (0,0,0), valueEnd (0,5,0) and the swap flag, the object jumps to
        // (0,5,0) and moves back to the origin.
        tweener = bLocalPosition ? targetThis.DOLocalMove(valueEnd, fDuration) : targetThis.DOMove(valueEnd, fDuration);

        initialize();
    }
}
