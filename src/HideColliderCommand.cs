/*
 * Hides colliders through StageColliderManager, scoped by hideColliderType. The scope is one
 * collider by type and index, every collider, or one category. The block then continues at once.
 * GetSummary mirrors the same cases for the editor label.
 */
using UnityEngine;
using Fungus;

[CommandInfo("Ralsadex", //分類

"Colliders/HideCollider", //命令選單上的標題

"隱藏碰撞物件")]

[AddComponentMenu("")]
public class HideColliderCommand : Command
{
    //模式
    [SerializeField] public HideColliderType hideColliderType;

    //碰撞的type
    [SerializeField] public StageColliderType stageColliderType;

    //圖片的index
    [Tooltip("碰撞陣列索引")]
    [SerializeField] public int colliderIndex;

    //建構式
    public HideColliderCommand()
    {
    }

    //覆寫OnEnter()
    public override void OnEnter()
    {
        // Only the 指定隱藏 case reads stageColliderType and colliderIndex; every other case ignores
        // them.
        switch (hideColliderType)
        {
            case HideColliderType.指定隱藏:

                StageColliderManager.instance.hideCollider(stageColliderType, colliderIndex);

                break;

            case HideColliderType.全部隱藏:

                StageColliderManager.instance.resetAllColliders();

                break;

            case HideColliderType.主要物件隱藏:

                // The three category cases pass the mode value itself, so the manager works out
                // which category to reset from the enum.
                StageColliderManager.instance.resetColliderToHideColliderType(hideColliderType);

                break;

            case HideColliderType.共用物件隱藏:

                StageColliderManager.instance.resetColliderToHideColliderType(hideColliderType);

                break;

            case HideColliderType.人物物件隱藏:

                StageColliderManager.instance.resetColliderToHideColliderType(hideColliderType);

                break;

            // An unlisted mode value falls back to hiding everything, the same as 全部隱藏.
            default:

                StageColliderManager.instance.resetAllColliders();

                break;
        }

        Continue();
    }

    //顯示在介面上的字串
    public override string GetSummary()
    {
        string returnText = string.Empty;

        switch (hideColliderType)
        {
            case HideColliderType.指定隱藏:
                // Appending to the empty string has the same effect as assigning it.
                returnText += (string.Format("隱藏 模式: {0}  索引: {1}", stageColliderType, colliderIndex));
                break;

            case HideColliderType.全部隱藏:
                returnText = "隱藏全部";
                break;

            case HideColliderType.主要物件隱藏:
            case HideColliderType.共用物件隱藏:
            case HideColliderType.人物物件隱藏:
                // Category modes show their enum name as the label.
                returnText = hideColliderType.ToString();
                break;

            default:
                // Unlisted values show an error label here, while OnEnter still resets all
                // colliders for them.
                returnText = "錯誤";
                break;
        }



        return returnText;
    }

    public override Color GetButtonColor()
    {
        return new Color32(203, 177, 183, 255);
    }
}
