/*
 * Registers one or more character-type colliders with StageColliderManager, taking position,
 * rotation and size from RectTransforms set in the inspector. OnEnter resolves the owning
 * flowchart, then takes one of two paths. With child RectTransforms, it registers one collider per
 * child at consecutive indices from colliderIndex, passing each value through ToMathfFloor.
 * Otherwise it registers a single collider from rectTransformPosition, with raw values. The block
 * then continues at once, and GetSummary labels the command with an index range when there are
 * several children.
 */
using DG.Tweening;
using Fungus;
using UnityEngine;

[CommandInfo("Ralsadex", //分類

"Colliders/ShowChartacterCollider", //命令選單上的標題

"人物碰撞物件")]

[AddComponentMenu("")]
public class CharacterColliderCommand : Command
{
    /// <summary>
    /// Read only by GetSummary, for its name; while it is null the summary stays empty.
    /// </summary>
    [SerializeField] public CharacterColliderPosition characterColliderPosition;

    /// <summary>
    /// Supplies position, rotation and size only when no child RectTransforms are set, but
    /// GetSummary needs it non-null in both cases.
    /// </summary>
    [SerializeField] public RectTransform rectTransformPosition;

    /// <summary>
    /// Collider slot in the manager; with children, the first of a run of consecutive slots.
    /// </summary>
    [SerializeField] public int colliderIndex;

    [SerializeField] public StageColliderObjectLayer stageColliderObjectLayer;

    [SerializeField] public Flowchart targetFlowchart;

    [SerializeField] public Block targetBlock;

    [SerializeField] public CursorManager.CursorState cursorState;

    //能夠將一個物件塊分成三個碰撞小塊
    [SerializeField] public RectTransform[] childRectformPosition;

    //建構式
    public CharacterColliderCommand()
    {
    }

    //覆寫OnEnter()
    public override void OnEnter()
    {

        Flowchart otherFlowchart;

        // With no flowchart assigned, the command's own flowchart becomes the source passed to the
        // manager.
        if (targetFlowchart == null)
        {
            otherFlowchart = GetFlowchart();
        }

        else
        {
            otherFlowchart = targetFlowchart;
        }

        //有複數碰撞
        if (childRectformPosition != null && childRectformPosition.Length > 0)
        {
            // A local copy is incremented so the serialized colliderIndex stays unchanged between
            // runs; for example colliderIndex 4 with three children fills slots 4, 5 and 6.
            int index = colliderIndex;

            //依序將複數碰撞塊存入陣列
            foreach (RectTransform rectTransform in childRectformPosition)
            {
                //設訂碰撞

                StageColliderManager.instance.setColliderData(otherFlowchart, //來源flowchart

                StageColliderType.人物, //設訂物件類型

                stageColliderObjectLayer, //設訂物件層數

                StageLibrary.ResourceSpriteName.無, //讀取資源

                index, //存至碰撞陣列

                targetBlock, //設定黑板Block訊息

                rectTransform.transform.position.ToMathfFloor(), //位置

                rectTransform.transform.eulerAngles.ToMathfFloor(), //角度

                rectTransform.rect.size.ToMathfFloor(), //大小

                cursorState

                );

                // Advances to the next slot for the next child; children are registered in array
                // order.
                index += 1;
            }
        }
        else
        {
            //設訂碰撞

            StageColliderManager.instance.setColliderData(otherFlowchart, //來源flowchart

            StageColliderType.人物, //設訂物件類型

            stageColliderObjectLayer, //設訂物件層數

            StageLibrary.ResourceSpriteName.無, //讀取資源

            colliderIndex, //存至碰撞陣列

            targetBlock, //設定黑板Block訊息

            rectTransformPosition.transform.position, //位置

            rectTransformPosition.transform.eulerAngles, //角度

            rectTransformPosition.rect.size, //大小

            cursorState

            );
        }

        // Continues right after registration; nothing here waits.
        Continue();
    }

    //顯示在介面上的字串
    public override string GetSummary()
    {
        string return_text = string.Empty;

        // Both references must be set or the label is empty, even though the multi-collider path
        // never reads rectTransformPosition's transform.
        if (characterColliderPosition != null && rectTransformPosition != null)
        {
            //判別是否有複數碰撞塊
            if (childRectformPosition != null && childRectformPosition.Length > 0)
            {
                string blockbame = targetBlock != null ? targetBlock.BlockName : string.Empty;

                if (childRectformPosition.Length == 1)
                {
                    // A single child covers only one slot, so no range is shown.
                    return_text = string.Format("索引: {0} 人物: {1} 位置: {2} 呼叫 : {3}", colliderIndex,
                    characterColliderPosition.name,
                    rectTransformPosition.name = !string.IsNullOrEmpty(rectTransformPosition.name) ? rectTransformPosition.name : string.Empty,
                    blockbame);
                }
                else
                {
                    // The end index is colliderIndex + Length - 1; for example colliderIndex 4
                    // with three children shows 4~6, matching the slots OnEnter fills.
                    return_text = string.Format("索引: {0}~{1} 人物: {2} 位置: {3} 呼叫 : {4}",
                    colliderIndex,//起始陣列
                    colliderIndex + childRectformPosition.Length - 1, //結束陣列
                    characterColliderPosition.name = !string.IsNullOrEmpty(characterColliderPosition.name) ? characterColliderPosition.name : string.Empty,
                    rectTransformPosition.name = !string.IsNullOrEmpty(rectTransformPosition.name) ? rectTransformPosition.name : string.Empty, //物件名稱
                    blockbame);
                }
            }
            else
            {
                // The single-collider label leaves out the block name.
                return_text = string.Format("索引: {0} 人物: {1} 位置: {2}", colliderIndex,
                characterColliderPosition.name,
                rectTransformPosition.name);
            }

        }

        return return_text;
    }

    //按鈕背景
    public override Color GetButtonColor()
    {
        return new Color32(255, 187, 214, 255);
    }
}
