/*
 * Fungus command that forwards one scene operation, chosen by loacSceneType, to the LoadScene
 * singleton: load, async load, additive async load, async unload, restart the current scene, or
 * quit. The block continues straight after the request in every case. The summary shows the
 * operation, plus the scene name where one is used.
 */
using System.Linq;                                          // SequenceEqual、ToList
using UnityEngine;
using UnityEngine.SceneManagement;
using Fungus;

[CommandInfo("Evbetec",                        
             "LoadScene", 
             "場景載入相關，包括離開遊戲")]
[AddComponentMenu("LoadScene")]

/// <summary>
/// 場景載入相關，包括離開遊戲
/// </summary>
public class LoadSceneCommand : Command
{
    /// <summary>
    /// The gaps keep loads in the 10s, additive load and unload in the 20s, and restart and quit at
    /// 100 and above; Unity stores the chosen value by number, so renumbering changes saved
    /// commands.
    /// </summary>
    public enum LoadSceneType
    {
        //一般的UnitySceneManager中LoadScene方法
        loadScene = 10,
        //一般的UnitySceneManager中LoadSceneAsync方法
        loadSceneAsync = 11,
        //一般的UnitySceneManager中LoadSceneAsync方法，Additive模式
        loadSceneAsyncAdditive = 20,
        //一般的UnitySceneManager中UnloadSceneAsync方法
        unloadSceneAsync = 21,
        restartScene = 100,
        quitGame = 110   
    }

    [Tooltip("場景載入模式")]
    public LoadSceneType loacSceneType = LoadSceneType.loadScene;
    [Tooltip("場景名稱，用不到的情況下應該要隱藏")]
    public string strSceneName = string.Empty;

    public override void OnEnter()
    {
        // There is no default branch, so an unlisted value does nothing but still continues.
        switch (loacSceneType)
        {
            case (LoadSceneType.loadScene):
                //載入場景
                LoadScene.instance.loadScene(strSceneName);
                break;
            case (LoadSceneType.loadSceneAsync):
                //載入場景
                LoadScene.instance.loadSceneAsync(strSceneName);
                break;
            case (LoadSceneType.loadSceneAsyncAdditive):
                //載入場景
                LoadScene.instance.loadSceneAsyncAdditive(strSceneName);
                break;
            case (LoadSceneType.unloadSceneAsync):
                //卸載場景
                LoadScene.instance.unloadSceneAsync(strSceneName);
                break;
            case (LoadSceneType.restartScene):
                LoadScene.instance.restartScene();
                break;
            case (LoadSceneType.quitGame):
                LoadScene.instance.quitGame();
                break;
        }

        // Called after every branch, including quitGame; the command adds no waiting for a load or
        // unload to finish.
        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(79, 216, 255, 255);
    }

    public override string GetSummary()
    {
        string strReturn = string.Empty;
        // The four scene operations share a "type：name" form, e.g. loadSceneAsync with "Town"
        // gives "loadSceneAsync：Town"; restart and quit show only the type.
        switch (loacSceneType)
        {
            case (LoadSceneType.loadScene):
                strReturn = string.Format("{0}：{1}", loacSceneType.ToString(), strSceneName);
                break;
            case (LoadSceneType.loadSceneAsync):
                strReturn = string.Format("{0}：{1}", loacSceneType.ToString(), strSceneName);
                break;
            case (LoadSceneType.loadSceneAsyncAdditive):
                strReturn = string.Format("{0}：{1}", loacSceneType.ToString(), strSceneName);
                break;
            case (LoadSceneType.unloadSceneAsync):
                strReturn = string.Format("{0}：{1}", loacSceneType.ToString(), strSceneName);
                break;
            case (LoadSceneType.restartScene):
                strReturn = string.Format("{0}", loacSceneType.ToString());
                break;
            case (LoadSceneType.quitGame):
                strReturn = string.Format("{0}", loacSceneType.ToString());
                break;
            default:
                strReturn = string.Empty;
                break;
        }
        return strReturn;
    }
}
