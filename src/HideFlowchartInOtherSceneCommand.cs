/*
 * Fungus command that calls SceneManagerAVG.hideFlowchartInOtherScene and continues the block
 * straight away; it has no fields, so its summary is fixed text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fungus;
using System.Linq;                                          // SequenceEqual、ToList

[CommandInfo("Evbetec",                        
             "HideFlowchartInOtherScene", 
             "在其他場景隱藏腳本")]
[AddComponentMenu("HideFlowchartInOtherScene")]

/// <summary>
/// 在其他場景隱藏腳本
/// </summary>
public class HideFlowchartInOtherSceneCommand : Command
{
    public override void OnEnter()
    {

        // Reached through the static instance, which must exist when the block runs.
        SceneManagerAVG.instance.hideFlowchartInOtherScene();

        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(79, 216, 255, 255);
    }

    public override string GetSummary()
    {
        return "立即隱藏腳本，回到場景";
    }
}
