/*
 * Fungus command that hands the configured scene to SceneManagerAVG.restartNewGameTrial and then
 * continues the block.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fungus;
using System.Linq;                                          // SequenceEqual、ToList

[CommandInfo("Evbetec",                        
             "ClearFlagAndRestartGame", 
             "Debug清除Flag並重新開始遊戲")]
[AddComponentMenu("DebugClearFlagAndRestartGame")]

/// <summary>
/// Debug清除Flag並重新開始遊戲
/// </summary>
public class ClearFlagAndRestartGameCommand : Command
{
    /// <summary>
    /// Error by default; the value is passed unchanged, so the inspector must pick the scene to
    /// unload.
    /// </summary>
    public SceneManagerAVG.SceneName sceneNameUnload = SceneManagerAVG.SceneName.Error;

    public override void OnEnter()
    {

        SceneManagerAVG.instance.restartNewGameTrial(sceneNameUnload);

        // Continue runs right after the manager call returns; the command adds no waiting of its
        // own.
        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(79, 216, 255, 255);
    }

    public override string GetSummary()
    {
        return "清除Flag並重新開始遊戲";
    }
}
