/*
 * Fungus command that hands the configured scene to SceneManagerAVG.checkCanFailedAndRestart and
 * then continues the block.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fungus;
using System.Linq;                                          // SequenceEqual、ToList

[CommandInfo("Evbetec",                        
             "CheckCanFailedAndRestart", 
             "判斷是否從選錯罐頭的腳本重新開始")]
[AddComponentMenu("CheckCanFailedAndRestart")]

/// <summary>
/// 判斷是否從選錯罐頭的腳本重新開始
/// </summary>
public class CheckCanFailedAndRestartCommand : Command
{
    /// <summary>
    /// Error by default; the value is passed as-is, so the inspector must pick the scene to unload.
    /// </summary>
    public SceneManagerAVG.SceneName sceneNameUnload = SceneManagerAVG.SceneName.Error;

    public override void OnEnter()
    {

        SceneManagerAVG.instance.checkCanFailedAndRestart(sceneNameUnload);

        // Continue is called as soon as the manager call returns; the block does not wait for
        // anything that call starts.
        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(79, 216, 255, 255);
    }

    public override string GetSummary()
    {
        return "判斷是否從選錯罐頭的腳本重新開始";
    }
}
