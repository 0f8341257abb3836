/*
 * Stores a chosen flowchart id in the cross-scene SettingsOverScenes singleton when a Fungus block
 * reaches this command, then lets the block move on at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fungus;
using System.Linq;                                          // SequenceEqual、ToList

[CommandInfo("Evbetec",                        
             "ActiveFlowchartIdWhenFadeInBigMap", 
             "淡入大地圖時要執行的腳本編號")]
[AddComponentMenu("SettingsOverScenes")]

/// <summary>
/// 淡入大地圖時要執行的腳本編號
/// </summary>
public class ActiveFlowchartIdWhenFadeInBigMapCommand : Command
{
    /// <summary>
    /// Defaults to Error, so a command left unset in the inspector writes the Error member's
    /// integer value.
    /// </summary>
    [Tooltip("淡入大地圖時要執行的腳本編號")]
    public FungusManager.FlowchartsSpecialId activeFlowchartId = FungusManager.FlowchartsSpecialId.Error;

    public override void OnEnter()
    {
        // The enum is cast because the settings property holds a plain int.
        SettingsOverScenes.instance.ActiveFlowchartIdWhenFadeInBigMap = (int)activeFlowchartId;
        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(79, 216, 255, 255);
    }

    public override string GetSummary()
    {
        return "淡入大地圖時要執行的腳本編號：" + activeFlowchartId;
    }
}
