/*
 * Configures and shows one collider through StageColliderManager. OnEnter resolves the source
 * flowchart and may replace the colour with a debug tint. It sets colour and alpha first, then
 * registers the collider's position, rotation, size, sprite, layer, target block and cursor. When
 * isMove is set, it parks the collider at a hidden position and starts a move tween. The block
 * then continues at once, or after fSpeed plus fDelay. The debug and move overrides write into the
 * serialized fields, so the new values stay on the command after it runs.
 */
using System.Collections;
using DG.Tweening;
using Fungus;
using UnityEngine;

[CommandInfo("Ralsadex", //分類

"Colliders/ShowCollider", //命令選單上的標題

"顯示碰撞物件")]

[AddComponentMenu("")]
public class ShowColliderCommand : Command
{
    //顏色
    [SerializeField] public Color colliderColor = Color.white;

    //圖片的index
    [Tooltip("碰撞陣列索引")]
    [SerializeField] public int colliderIndex;

    //碰撞的type
    [SerializeField] public StageColliderType stageColliderType;

    //碰撞的圖層
    [SerializeField] public StageColliderObjectLayer stageColliderObjectLayer;

    //選定的圖片
    [Tooltip("儲存至Assetbundle的圖片")]
    [SerializeField] public StageLibrary.ResourceSpriteName resourceSpriteName;

    //來源flowchart
    [SerializeField] public Flowchart targetFlowchart;

    //目的地block
    [SerializeField] public Block targetBlock;

    //碰撞的位置
    [SerializeField] public Vector2 colliderPosition;

    //碰撞的角度
    [SerializeField] public Vector3 colliderRotation;

    //碰撞的大小
    [SerializeField] public Vector2 colliderSize;

    //碰撞的透明度
    [SerializeField] public float colliderAlpha;

    //StageColliderManager
    [SerializeField] public StageColliderManager stageColliderManager;

    //鼠標樣式
    [SerializeField] public CursorManager.CursorState cursorState;

    //關閉顏色設定
    [SerializeField] public bool colorSwitch;

    //是否要移動
    [SerializeField] public bool isMove;

    //移動方向
    [SerializeField] public MoveDirection.Move hideTo = MoveDirection.Move.Top;

    //移動到的地點
    [SerializeField] public Vector3 movePosition;

    //動畫速度
    [SerializeField] public float fSpeed = 0.5f;

    //延遲秒數
    [SerializeField] public float fDelay;

    //動畫曲線
    [SerializeField] public Ease easing = Ease.InSine;

    //是否要等待動畫結束
    [SerializeField] public bool waitUntilFinished = false;

    //是否對大小開啟Image
    [SerializeField] public bool isOpenSizeToImage;
    //說明
    public string description;
    //建構式
    public ShowColliderCommand()
    {
    }

    //覆寫OnEnter()
    public override void OnEnter()
    {
        Flowchart otherFlowchart;
        // Without an assigned flowchart, the command's own flowchart becomes the source.
        if (targetFlowchart == null)
        {
            otherFlowchart = GetFlowchart();
        }

        else
        {
            otherFlowchart = targetFlowchart;
        }


        //是否有開啟除錯秀出Alpha
        if (StageColliderManager.instance.isDebugAlpha && !colorSwitch && resourceSpriteName == StageLibrary.ResourceSpriteName.無)
        {
            //如果為主要物件
            if (stageColliderType == StageColliderType.主要)
            {
                // The debug tint applies only when the manager's debug flag is on, colorSwitch is
                // off and no sprite is chosen. Each of the three listed types gets its own colour
                // at alpha 0.3, and any other type keeps the inspector colour.
                colliderColor = new Color32(0, 255, 79, 70);
                colliderAlpha = 0.3f;
            }
            //如果為共用物件
            else if (stageColliderType == StageColliderType.共用)
            {
                colliderColor = Color.red;
                colliderAlpha = 0.3f;
            }
            //如果為人物物件
            else if (stageColliderType == StageColliderType.人物)
            {
                colliderColor = Color.blue;
                colliderAlpha = 0.3f;
            }

        }

        //顏色先給上
        StageColliderManager.instance.setColorAndAlpha(stageColliderType, colliderIndex, colliderColor, colliderAlpha);

        //如果要移位，座標歸0,並要求沒有角度
        if (isMove)
        {
            // A moving collider is first registered at s_positionHide with zero rotation. The
            // tween below then carries it toward movePosition.
            colliderPosition = StaticFunctionEvbetec.s_positionHide;
            colliderRotation = Vector3.zero;
        }

        //設訂碰撞

        StageColliderManager.instance.setColliderData(otherFlowchart, //來源flowchart

                                stageColliderType, //設訂物件類型

                                stageColliderObjectLayer, //設訂物件層數

                                resourceSpriteName, //讀取資源

                                colliderIndex, //存至碰撞陣列

                                targetBlock, //設定黑板Block訊息

                                colliderPosition, //位置

                                colliderRotation, //角度

                                colliderSize, //大小

                                cursorState

                    );

        if (isMove)
        {
            // Runs after setColliderData so the collider already exists at the hidden position
            // when the tween starts.
            StageColliderManager.instance.moveCollider(stageColliderType, colliderIndex, hideTo, movePosition, fSpeed, fDelay, easing);
        }

        if (waitUntilFinished)
        {
            // The wait uses fSpeed + fDelay even when isMove is off and no tween was started.
            StartCoroutine(waitForTweenFinished());
        }

        else
        {
            Continue();
        }
    }

    IEnumerator waitForTweenFinished()
    {
        // For example, fSpeed 0.5 and fDelay 0.25 give 0.75 seconds before the block continues.
        yield return new WaitForSeconds(fSpeed + fDelay);

        Continue();
    }

    //顯示在介面上的字串
    public override string GetSummary()
    {
        string returnText = string.Empty;

        // The label starts with type and index; sprite, block name and description are appended
        // only when set, in that order.
        returnText += (string.Format("顯示 模式: {0}  索引: {1}", stageColliderType, colliderIndex));

        if (resourceSpriteName != StageLibrary.ResourceSpriteName.無)
        {
            returnText = returnText + " 圖片: " + resourceSpriteName;
        }

        if (targetBlock != null)
        {
            returnText = returnText + " 呼叫:" + targetBlock.BlockName;
        }

        if(!string.IsNullOrEmpty(description))
        {
            returnText = returnText + " 說明:" + description;
        }

        return returnText;
    }

    //按鈕背景
    public override Color GetButtonColor()
    {
        return new Color32(251, 150, 255, 255);
    }
}
