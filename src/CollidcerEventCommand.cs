/*
 * A Fungus command that hands a stage collider type, a collider index, a flowchart and a block to
 * StageColliderManager.addColliderButtonOnClick, then lets its flowchart go on at once. GetSummary
 * and GetButtonColor set how it shows in the Fungus command list.
 */
using Fungus;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[CommandInfo("Ralsadex", //分類

"Colliders/ColliderEvent", //命令選單上的標題

"物件事件")]
public class CollidcerEventCommand : Command
{
    [SerializeField] public int colliderIndex;

    [SerializeField] public StageColliderType stageColliderType;

    [SerializeField] public Flowchart targetFlowchart;

    [SerializeField] public Block targetBlock;

    //建構式
    public CollidcerEventCommand()
    {
    }

    //覆寫OnEnter()
    public override void OnEnter()
    {

        Flowchart otherFlowchart;
        // With no target flowchart set, the flowchart running this command is passed instead.
        if (targetFlowchart == null)
        {
            otherFlowchart = GetFlowchart();
        }

        else
        {
            otherFlowchart = targetFlowchart;
        }


        StageColliderManager.instance.addColliderButtonOnClick(stageColliderType, colliderIndex, otherFlowchart, targetBlock);

        // Continue is called right after the hand-off, so the flowchart does not wait here.
        Continue();
    }

    //顯示在介面上的字串
    public override string GetSummary()
    {
        // An unset block or flowchart shows as an empty name in the summary.
        string blockbame = targetBlock != null ? targetBlock.BlockName : string.Empty;

        string flowchartName = targetFlowchart != null ? targetFlowchart.name: string.Empty;

        return string.Format("碰撞事件加入 模式: {0} 索引: {1} Flow:{2} 呼叫 :{3}", stageColliderType, colliderIndex, flowchartName, blockbame);
    }

    //按鈕背景
    public override Color GetButtonColor()
    {
        return new Color32(188, 150, 201, 255);
    }
}
