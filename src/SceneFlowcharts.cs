/*
 * Persistent controller for the flowchart scene. It starts its asset bundles and forwards show,
 * play, fade and hide requests to the fungusManager they hold.
 */
using UnityEngine;

public class SceneFlowcharts : MonoBehaviour
{
    public static SceneFlowcharts instance;

    public AssetBundlesManager assetBundlesManager;

    public bool bDebug;
    public int iFlowchartIndexDebug;
    public string strStageBackgroundNameDebug = "Scene-004-01s";

    /// <summary>
    /// Keeps the first instance across scene loads; each later copy destroys its GameObject.
    /// </summary>
    private bool checkSingleton()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            return true;
        }
        else if (instance == this)
        {
            return true;
        }
        else
        {
            Destroy(gameObject);
            return false;
        }
    }

    public void Awake()
    {
        if (!checkSingleton())
        {
            return;
        }
    }
    /// <summary>
    /// SceneBigMap calls this once the flowchart scene has loaded. The debug flowchart index and
    /// background apply only when both bDebug and the global DebugFlowchart flag are set, and the
    /// flowchart view always ends hidden.
    /// </summary>
    public void doStart()
    {
        assetBundlesManager.doStart();

        if (SettingsOverScenes.instance == null || !SettingsOverScenes.instance.DebugFlowchart)
        {
            bDebug = false;
        }

        if (SettingsOverScenes.instance == null)
        {

        }
        else
        {
            if (bDebug)
            {
                SettingsOverScenes.instance.ActiveFlowchartIndexInFlowchart = iFlowchartIndexDebug;
                SettingsOverScenes.instance.StageBackgroundName = strStageBackgroundNameDebug;
            }
        }
        hide();
    }
    private void hide()
    {
        assetBundlesManager.fungusManager.show(false);
    }
    /// <summary>
    /// Showing plays the flowchart before fading it in; hiding only fades it out.
    /// </summary>
    public void showAndPlayFlowchart(bool i_bShow)
    {
        if (i_bShow)
        {
            assetBundlesManager.fungusManager.playFlowchart(true);
            assetBundlesManager.fungusManager.fade(true);
        }
        else
        {
            assetBundlesManager.fungusManager.fade(false);
        }
    }
    public void playFlowchartIdInOtherScene(int i_iFlowchartId, bool i_bIgnoreTrafficTime)
    {
        assetBundlesManager.fungusManager.playFlowchartIdInOtherScene(i_iFlowchartId, i_bIgnoreTrafficTime, true);
    }
    public void hideFlowchartInOtherScene()
    {
        assetBundlesManager.fungusManager.show(false, true);
    }

    public void unloadUnusedAssets()
    {
        Resources.UnloadUnusedAssets();
    }
}
