/*
 * Fungus command that tells the fungusManager, reached through SceneFlowcharts' asset bundle
 * manager, to hide and disable or show and enable the UI in front of the say dialog, passing this
 * command's transform along, then continues.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fungus;
using System.Linq;                                          // SequenceEqual、ToList

[CommandInfo("Evbetec",                        
             "FungusManager", 
             "Fungus Manager控制")]
[AddComponentMenu("FungusManager")]

/// <summary>
/// Fungus Manager控制
/// </summary>
public class FungusManagerCommand : Command
{
    /// <summary>
    /// True hides and blocks that UI and false shows it again; GetSummary picks its text from the
    /// same flag.
    /// </summary>
    [Tooltip("隱藏並禁止操作高於對話的UI")]
    public bool bDisableUiFrontOfSayDialog = true;

    public override void OnEnter()
    {

        SceneFlowcharts.instance.assetBundlesManager.fungusManager.disableAndHideUiFrontOfSayDialog(transform, bDisableUiFrontOfSayDialog);

        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(79, 216, 255, 255);
    }

    public override string GetSummary()
    {
        return bDisableUiFrontOfSayDialog ? "隱藏並禁止操作高於對話的UI" : "顯示並允許操作高於對話的UI";
    }
}
