/*
 * Asks StageColliderManager to shake a collider, chosen by type and index, on its Y position. The
 * shake uses an amount, an interval, a kill time, a delay and an ease. The block then continues at
 * once, or, when waitUntilFinished is set, after a coroutine sleeps for kill time plus delay.
 */
using System.Collections;
using DG.Tweening;
using Fungus;
using UnityEngine;


[CommandInfo("Ralsadex", //分類

"Colliders/ShakeYPosition", //命令選單上的標題

"移動物件")]

[AddComponentMenu("")]
public class ShakeYPositionCommand : Command
{
    //物件索引
    [SerializeField] public int colliderIndex;

    //碰撞的type
    [SerializeField] public StageColliderType stageColliderType;

    //震動兩
    [SerializeField] public float fVibratory = 20;

    //震動間隔
    [SerializeField] public float fOffsetSpeed = 0.5f;

    //震動殺死時間
    [SerializeField] public float fKillTime = 0.5f;

    //延遲秒數
    [SerializeField] public float fDelaySecond;

    //動畫曲線
    [SerializeField] public Ease easing = Ease.InSine;

    //是否要等待動畫結束
    [SerializeField] public bool waitUntilFinished;

    //暫存數字
    float fWaitSecond;


    //建構式
    public ShakeYPositionCommand()
    {
    }

    //等待動畫結束
    IEnumerator waitForTweenFinished()
    {
        // Sleeps the fixed duration set in OnEnter and does not watch the shake tween.
        yield return new WaitForSeconds(fWaitSecond);

        Continue();
    }

    //覆寫OnEnter()
    public override void OnEnter()
    {
        StageColliderManager.instance.shakeYPosition(colliderIndex, stageColliderType, fVibratory, fOffsetSpeed, fKillTime, fDelaySecond, easing);

        if(waitUntilFinished)
        {
            // The wait uses fKillTime rather than fOffsetSpeed; for example, the defaults 0.5 and
            // 0 give a half-second wait.
            fWaitSecond = fKillTime + fDelaySecond;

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
        // Only the type and index appear; the shake settings are not shown.
        return string.Format("模式: {0} 索引{1}", stageColliderType, colliderIndex);
    }

    //按鈕背景
    public override Color GetButtonColor()
    {
        return new Color32(229,201,255,255);
    }
}
