/*
 * Asks StageColliderManager to tween a collider, chosen by type and index, from startValue to
 * endValue with the given speed, delay and ease. The block then continues at once, or, when
 * waitUntilFinished is set, after a coroutine sleeps for speed plus delay.
 */
using System.Collections;
using DG.Tweening;
using Fungus;
using UnityEngine;


[CommandInfo("Ralsadex", //分類

"Colliders/MoveTo", //命令選單上的標題

"移動物件")]

[AddComponentMenu("")]
public class ColliderMoveToCommand : Command
{
    //物件索引
    [SerializeField] public int colliderIndex;

    //碰撞的type
    [SerializeField] public StageColliderType stageColliderType;


    //出發位置
    [SerializeField] public Vector3 startValue;

    //動畫速度
    [SerializeField] public float fSpeed = 0.5f;

    //目的地位置
    [SerializeField] public Vector3 endValue;

    //延遲秒數
    [SerializeField] public float fDelaySecond;

    //動畫曲線
    [SerializeField] public Ease easing = Ease.InSine;

    //是否要等待動畫結束
    [SerializeField] public bool waitUntilFinished;

    //暫存數字
    float fWaitSecond;


    //建構式
    public ColliderMoveToCommand()
    {
    }

    //等待動畫結束
    IEnumerator waitForTweenFinished()
    {
        // Sleeps a fixed time computed in OnEnter rather than watching the tween.
        yield return new WaitForSeconds(fWaitSecond);

        Continue();
    }

    //覆寫OnEnter()
    public override void OnEnter()
    {
        StageColliderManager.instance.moveTo(colliderIndex, stageColliderType, startValue, endValue, fSpeed, fDelaySecond, easing);

        if(waitUntilFinished)
        {
            // For example, fSpeed 0.5 with fDelaySecond 1 gives a 1.5-second wait before the block
            // continues.
            fWaitSecond = fSpeed + fDelaySecond;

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
        // Only the type and index are shown; the positions are not.
        return string.Format("模式: {0} 索引{1}", stageColliderType, colliderIndex);
    }

    //按鈕背景
    public override Color GetButtonColor()
    {
        return new Color32(229,201,255,255);
    }
}
