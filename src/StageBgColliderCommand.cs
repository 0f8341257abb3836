/*
 * Tells StageBgColliderManager to load the stage background's common colliders, then continues the
 * block at once.
 */
using UnityEngine;
using Fungus;

[CommandInfo("Ralsadex", //分類

"Colliders/ShowBgCollider", //命令選單上的標題

"場景物件碰撞物件")]

[AddComponentMenu("")]
public class StageBgColliderCommand : Command
{
    //建構式
    public StageBgColliderCommand()
    {
    }

    //覆寫OnEnter()
    public override void OnEnter()
    {
        // The single call carries no parameters, so every setting comes from the manager's own
        // state.
        StageBgColliderManager.instance.loadStageBgCommonCollider();

        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(200,187,214,255);
    }
}
