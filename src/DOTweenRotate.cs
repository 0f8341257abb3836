/*
 * Rotates this transform to the valueEnd Euler angles in local or world space using the chosen
 * RotateMode, then passes the tweener to the shared setup.
 */
using DG.Tweening;
using UnityEngine;

public class DOTweenRotate : DOTweenBasic
{
    [Tooltip("終點")] public Vector3 valueEnd = Vector3.zero;

    private Transform targetThis;

    [Tooltip("本地或世界旋轉")] public bool bLocalRotation = true;
    [Tooltip("旋轉模式")] public RotateMode rotateMode = RotateMode.FastBeyond360;

    private void Awake()
    {
        targetThis = transform;
        Vector3 start = bLocalRotation ? transform.localRotation.eulerAngles : targetThis.rotation.eulerAngles;

        // Under Incremental loops the swap is skipped, so the tween runs from the current rotation
        // toward valueEnd. Otherwise the transform jumps to valueEnd and rotates back to the Euler
        // angles read above.
        if (bSwitchStartAndEndValue && loopType != LoopType.Incremental)
        {
            if (bLocalRotation)
            {
                transform.localRotation = Quaternion.Euler(valueEnd);
            }
            else
            {
                transform.rotation = Quaternion.Euler(valueEnd);
            }

            valueEnd = start;
        }

        tweener = bLocalRotation
            ? targetThis.DOLocalRotate(valueEnd, fDuration, rotateMode)
            : targetThis.DORotate(valueEnd, fDuration, rotateMode);

        initialize();
    }
}
