/*
 * Starts either a fade or a rotation animation on a collider picked by type and index through
 * StageColliderManager. OnEnter also estimates how long the animation runs and stores it in
 * fWaitSecond. When waitUntilFinished is set, waitForTweenFinished sleeps that long before
 * continuing the block; otherwise the block continues at once. The wait is a fixed time and is not
 * tied to the tween itself.
 */
using System.Collections;
using DG.Tweening;
using Fungus;
using UnityEngine;



[CommandInfo("Ralsadex", //分類

"AnimCollider", //命令選單上的標題

"碰撞物件動畫")]

[AddComponentMenu("")]
public class ColliderAnimationCommand : Command
{
    //物件索引
    [SerializeField] public int colliderIndex;

    //動作型態
    [SerializeField] public ColliderAnimationType colliderAnimationType;

    //碰撞的type
    [SerializeField] public StageColliderType stageColliderType;

    //動畫速度
    [SerializeField] public float fSpeed = 0.5f;

    //延遲秒數
    [SerializeField] public float fDelaySecond;

    //淡入淡出的諧調值
    [SerializeField] public float fToAlpha;

    //動畫曲線
    [SerializeField] public Ease easing = Ease.InSine;

    //是否要等待動畫結束
    [SerializeField] public bool waitUntilFinished;

    //動畫方向
    [SerializeField] public TurnAroundType turnAroundType;

    //目的地位置
    [SerializeField] public Vector3 endValue;

    //旋轉執行
    [SerializeField] public bool bRotateActive = true;

    //旋轉次數
    [SerializeField] public int iLoopCount;

    //旋轉方式
    [SerializeField] public LoopType loopType;

    //暫存數字
    float fWaitSecond;

    //建構式
    public ColliderAnimationCommand()
    {
    }

    //等待動畫結束
    IEnumerator waitForTweenFinished()
    {
        // Waits for the estimate set by OnEnter, so fWaitSecond must be set before this coroutine
        // starts.
        yield return new WaitForSeconds(fWaitSecond);

        Continue();
    }

    //覆寫OnEnter()
    public override void OnEnter()
    {
        // Only the fade value takes the fade path; every other animation type goes to
        // rotateCollider.
        if (colliderAnimationType == ColliderAnimationType.淡入淡出)
        {
            StageColliderManager.instance.playColliderFadingAnimation(stageColliderType, colliderIndex, fSpeed, fDelaySecond, fToAlpha, easing);

            // A fade takes one pass: for example fSpeed 0.5 and fDelaySecond 0.2 give 0.7 seconds.
            fWaitSecond = fSpeed + fDelaySecond;
        }

        else
        {
            StageColliderManager.instance.rotateCollider(bRotateActive, colliderIndex, stageColliderType, endValue, turnAroundType, fSpeed, fDelaySecond, iLoopCount, loopType, easing);

            // A loop count of -1 leaves fWaitSecond unchanged from its last value.
            if (iLoopCount != -1)
            {
                // Each loop is counted as speed plus delay: 3 loops at fSpeed 0.5 and fDelaySecond
                // 0.2 give 3 × 0.7 = 2.1 seconds.
                fWaitSecond = iLoopCount * (fSpeed + fDelaySecond);
            }

        }

        if (waitUntilFinished)
        {
            StartCoroutine(waitForTweenFinished());
        }

        else
        {
            Continue();
        }

    }

    //顯示在介面上的字串
    public override string GetSummary()
    {
        string returnText = string.Empty;

        // An animation type with no case here leaves the summary empty.
        switch (colliderAnimationType)
        {
            case ColliderAnimationType.淡入淡出:

                returnText = string.Format("淡入淡出 Type:{0} 索引:{1} Alpha{2}",
                    stageColliderType,
                    colliderIndex,
                    fToAlpha);

                break;

            case ColliderAnimationType.旋轉:

                returnText = string.Format("旋轉 Type:{0} 索引:{1}",
                    stageColliderType,
                    colliderIndex);

                // The same bRotateActive flag is passed to rotateCollider; when it is false, the
                // label changes to the kill wording.
                if (!bRotateActive)
                {
                    returnText = string.Format("旋轉動畫殺死 Type:{0} 索引:{1}",
                    stageColliderType,
                    colliderIndex);
                }

                break;
        }



        return returnText;
    }

    public override Color GetButtonColor()
    {
        return new Color32(251, 150, 255, 255);
    }
}
