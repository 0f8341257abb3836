/*
 * Forwards scene-change and flowchart requests to SceneManagerAVG.instance, passing the scene set
 * in its sceneNameUnload field as the scene being left. Its public methods can be bound to
 * UnityEvents in the Inspector.
 */
using UnityEngine;

public class SceneManagerAVGCall : MonoBehaviour
{
    /// <summary>
    /// Must name the scene this component lives in, since every change asks SceneManagerAVG to
    /// unload or hide that scene.
    /// </summary>
    public SceneManagerAVG.SceneName sceneNameUnload;

    public void changeToSceneLogo(GameObject i_gameObjectSceneUnloaded)
    {
        SceneManagerAVG.instance.changeScene(sceneNameUnload, SceneManagerAVG.SceneName.Logo);
    }

    public void changeToSceneTitle(GameObject i_gameObjectSceneUnloaded)
    {
        SceneManagerAVG.instance.changeScene(sceneNameUnload, SceneManagerAVG.SceneName.Title);
    }

    public void changeToSceneBigMap(GameObject i_gameObjectSceneUnloaded)
    {
        SceneManagerAVG.instance.changeScene(sceneNameUnload, SceneManagerAVG.SceneName.BigMap);
    }

    /// <summary>
    /// Goes to Flowcharts_Newbie, not Flowcharts.
    /// </summary>
    public void changeToSceneFlowcharts(GameObject i_gameObjectSceneUnloaded)
    {
        SceneManagerAVG.instance.changeScene(sceneNameUnload, SceneManagerAVG.SceneName.Flowcharts_Newbie);
    }
    
    public void playFlowchartIdInOtherScene(int i_iFlowchartId, bool i_bIgnoreTrafficTime)
    {
        SceneManagerAVG.instance.playFlowchartIdInOtherScene(i_iFlowchartId, i_bIgnoreTrafficTime);
    }
    public void hideFlowchartInOtherScene()
    {
        SceneManagerAVG.instance.hideFlowchartInOtherScene();
    }

    /// <summary>
    /// Runs the full new-game restart and does not check the flag used by checkCanFailedAndRestart.
    /// </summary>
    public void debugRestart()
    {
        // 重新开始一次
        SceneManagerAVG.instance.restartNewGameTrial(sceneNameUnload);
    }
}
