/*
 * Fungus command that swaps the stage background or a CG image, then continues the block. Every
 * branch first sets SettingsOverScenes.instance.StageBackgroundAlpha, which is true only in the
 * transparent case, before calling FungusManager.
 */
using Fungus;
using UnityEngine;

[CommandInfo("Ralsadex",
             "ChangeStageBg",
             "背景替換")]
[AddComponentMenu("")]
public class ChangeStageBackgroundCommand : Command
{
    [SerializeField]
    public ChangeStageBgCommandType changeStageBgCommandType;
    [SerializeField]
    public StageLibrary.CG libraryCG;
    [SerializeField]
    public StageLibrary.Stage libraryStage;
    [SerializeField]
    public bool resetCollider = true;

    public override void OnEnter()
    {
        switch (this.changeStageBgCommandType)
        {
            case ChangeStageBgCommandType.換CG:
                SettingsOverScenes.instance.StageBackgroundAlpha = false;
                FungusManager.setCGBackgroundStatic(this.libraryCG, this.resetCollider);
                break;
            case ChangeStageBgCommandType.換舞台背景:
                SettingsOverScenes.instance.StageBackgroundAlpha = false;
                FungusManager.setStageBackgroundStatic(this.libraryStage, false, this.resetCollider);
                break;
            case ChangeStageBgCommandType.透明舞台背景:
                SettingsOverScenes.instance.StageBackgroundAlpha = true;
                // Reapplies SettingsOverScenes' current StageNow instead of libraryStage, and
                // passes true for the last flag whatever resetCollider is set to.
                FungusManager.setStageBackgroundStatic(SettingsOverScenes.instance.StageNow, false, true);
                break;
            case ChangeStageBgCommandType.換舞台背景加事件判斷:
                SettingsOverScenes.instance.StageBackgroundAlpha = false;
                // This is the only branch that passes true as the second argument; like the
                // transparent case, it ignores resetCollider and passes true.
                FungusManager.setStageBackgroundStatic(this.libraryStage, true, true);
                break;
            default:
                return;
        }

        Continue();
    }

    public override string GetSummary()
    {
        string strBgName = string.Empty;
        switch (this.changeStageBgCommandType)
        {
            case ChangeStageBgCommandType.換CG:
                strBgName = this.libraryCG.ToString();
                break;
            case ChangeStageBgCommandType.換舞台背景:
                strBgName = this.libraryStage.ToString();
                break;
            case ChangeStageBgCommandType.透明舞台背景:
                strBgName = this.changeStageBgCommandType.ToString();
                break;
            case ChangeStageBgCommandType.換舞台背景加事件判斷:
                strBgName = this.libraryStage.ToString();
                break;
            default:
                return string.Empty;
        }
        // Summaries start with two spaces; the transparent case shows the command type itself
        // because it has no asset to name.
        return "  " + strBgName;
    }

    public override Color GetButtonColor()
    {
        return new Color32(241, 188, 147, 255);
    }
}
