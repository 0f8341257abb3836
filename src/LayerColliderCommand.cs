/*
 * Moves one collider, chosen by type and index, onto another StageColliderObjectLayer through
 * StageColliderManager, then continues the block at once.
 */
using UnityEngine;
using Fungus;

[CommandInfo("Ralsadex", //分類

"Colliders/LayerCollider", //命令選單上的標題

"隱藏碰撞物件")]

[AddComponentMenu("")]
public class LayerColliderCommand : Command
{
    //碰撞的type
    [SerializeField] public StageColliderType stageColliderType;

    //圖層位置
    [SerializeField] public StageColliderObjectLayer colliderObjectLayer;

    //圖片的index
    [SerializeField] public int colliderIndex;

    //建構式
    public LayerColliderCommand()
    {
    }

    //覆寫OnEnter()
    public override void OnEnter()
    {
        StageColliderManager.instance.changeCollliderLayer(stageColliderType, colliderObjectLayer, colliderIndex);

        Continue();
    }

    //顯示在介面上的字串
    public override string GetSummary()
    {
        // The label leaves out the target layer and shows only the type and index.
        return string.Format("替換顯示 模式: {0}  索引: {1}", stageColliderType, colliderIndex);
    }

    public override Color GetButtonColor()
    {
        return new Color32(230,150,255,255);
    }
}
