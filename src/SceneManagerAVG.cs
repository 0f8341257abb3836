/*
 * Runs scene changes behind a black-screen fade from one persistent object. changeScene starts a
 * coroutine that waits until no change or async unload is in progress. It then kills tweens and
 * either starts an additive async load or, for BigMap and Flowcharts, which are only shown or
 * hidden through their own singletons, goes straight to onLoadAsyncSceneDone. That step unloads or
 * hides the old scene, waits for the fade-out, records the new current scene, fades it in and
 * waits again before clearing the busy state. The two public completion methods only act when
 * given the pending scene's name.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 這場景的管理者，唯一不為此場景所有之物。
/// <para>使用此物件，為了換場景時需要等候淡出淡入效果，故最好放在場景中唯一不消失的物件上。</para>
/// </summary>
public class SceneManagerAVG : MonoBehaviour
{
    #region 靜態物件
    /// <summary>
    /// Set by the first instance to run Awake; any later instance destroys its GameObject in
    /// checkSingleton.
    /// </summary>
    public static SceneManagerAVG instance;

    /// <summary>
    /// 此類別的淡入淡出效果時間，由使用時機來決定。目前只有場景淡到黑畫面 (FadeBlackScreen) 有改變此列舉。
    /// </summary>
    public enum FadeTime
    {
        Error = -1,
        ///<summary>
        /// 一般速度，目前是 0.3f 秒。
        ///</summary>
        Normal = 0,
        ///<summary>
        /// 慢速播放，通常是換場景到遊戲結尾時會使用。
        ///</summary>
        Slow = 2,
    }
    /// <summary>
    /// Fade length in seconds per FadeTime. Only Normal and Slow have entries, so any other key
    /// makes the lookups in switchFadeTime throw KeyNotFoundException.
    /// </summary>
    public static Dictionary<FadeTime, float> s_floatFadeTimeDictionary
       = new Dictionary<FadeTime, float>()
       {
            {FadeTime.Normal, 0.3f},
            {FadeTime.Slow, 5f}
       };

    #endregion

    /// <summary>
    /// Member names are turned into strings with ToString() and passed to LoadScene and
    /// DOTween.Kill, so renaming a member changes the scene name and tween id used.
    /// </summary>
    public enum SceneName
    {
        Error = -99,
        All = -1,
        #region Scene : 0 - 99
        Logo = 0,
        Title = 10,
        #endregion

        #region Scene : 100 - 199
        BigMap = 100,
        Flowcharts = 200,
        Flowcharts_Newbie = 210,
        StayTheSame = 220,
        #endregion

        #region Scene : 300 - 99
        WitchShop = 300,
        SpaewifeShop = 301,
        #endregion

        #region Scene : 400 - 99
        SLIPUZ = 400,
        LanreLio = 410,
        #endregion
    }

    /// <summary>
    /// Maps string keys to the scene to switch to; the BigMap_Stages and BigMap_FlowchartId keys
    /// both lead to Flowcharts_Newbie.
    /// </summary>
    public static Dictionary<string, SceneName> s_strSceneNameFromTagDictionary
       = new Dictionary<string, SceneName>()
       {
            {"BigMap_Stages", SceneName.Flowcharts_Newbie},
            {"BigMap_FlowchartId", SceneName.Flowcharts_Newbie},
            {"BigMap_FlowchartId_StayTheSameScene", SceneName.StayTheSame},
            {"BigMap_WitchShop", SceneName.WitchShop},
            {"BigMap_SpaewifeShop", SceneName.SpaewifeShop},
            {"BigMap_SLIPUZ", SceneName.SLIPUZ},
            {"BigMap_LanreLio", SceneName.LanreLio},
       };

    /// <summary>
    /// Delays that waitFadeOver yields after starting the fade-out and fade-in. They are cached so
    /// that each change reuses the same WaitForSeconds, and they are rebuilt only by Awake and
    /// switchFadeTime.
    /// </summary>
    private WaitForSeconds waitTweenFadeIn;
    private WaitForSeconds waitTweenFadeOut;
    /// <summary>
    /// When true, waitFadeOver resets both fades to Normal once the next fade-in wait ends.
    /// </summary>
    private bool bReturnToNormalAfterFadeOut = false;

    /// <summary>
    /// bIsChangingScene lasts from the start of a change to the end of its fade-in wait.
    /// bIsUnloadingAsyncScene lasts from an async unload request to onUnloadAsyncSceneDone.
    /// waitAllowToLoadScene waits while either is true.
    /// </summary>
    private bool bIsChangingScene = false;
    private bool bIsUnloadingAsyncScene = false;
    /// <summary>
    /// Both hold the pending change and are reset to Error once it is handled, so a later callback
    /// with a stale name fails the name checks.
    /// </summary>
    private SceneName sceneNameUnload = SceneName.Error;
    private SceneName sceneNameLoad = SceneName.Error;
    private SceneName sceneNameNow = SceneName.Error;

    /// <summary>
    /// Raised with true when a change starts and with false after its fade-in wait completes.
    /// </summary>
    public EventSenderT<bool> eventChangingScene = new EventSenderT<bool>();

    /// <summary>
    /// 取得、設定現在在哪一個場景，可以用來判斷玩家的行動範圍，切換 Flowcharts。
    /// </summary>
    public SceneName SceneNameNow
    {
        get
        {
            return sceneNameNow;
        }
        set
        {
            sceneNameNow = value;
        }
    }

    /// <summary>
    /// Keeps the first instance alive across scene loads and returns true for it. Any other
    /// instance destroys its GameObject and returns false, so Awake stops before it sets anything
    /// up.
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

    /// <summary>
    /// 切換淡入淡出效果時間，呼叫此函式之後會，
    /// <para>改變 <see cref="FadeBlackScreen"/> 與 <see cref="SceneManagerAVG"/> 的淡入淡出效果；再下一次場景切換之前，皆不可切換。</para>
    /// <para>若要縮短此間隔時間，則要另寫程式，為了效能不寫於這裡。</para>
    /// </summary>
    /// <param name="i_fadeTimeIn">淡入時間</param>
    /// <param name="i_fadeTimeOut">淡出時間</param>
    /// <param name="i_bReturnToNormalAfterFadeOut"> 淡出動畫結束之後，在切換場景時，切換時間回到 (Fade Info) -&gt; (Fade Time Out) -&gt; (Normal)</param>
    public void switchFadeTime(FadeTime i_fadeTimeIn, FadeTime i_fadeTimeOut, bool i_bReturnToNormalAfterFadeOut)
    {
        this.bReturnToNormalAfterFadeOut = i_bReturnToNormalAfterFadeOut;
        // Each wait is the fade length plus 0.05 s. Slow gives 5.05 s and Normal gives 0.35 s.
        waitTweenFadeIn = new WaitForSeconds(s_floatFadeTimeDictionary[i_fadeTimeIn] + 0.05f);
        waitTweenFadeOut = new WaitForSeconds(s_floatFadeTimeDictionary[i_fadeTimeOut] + 0.05f);
        // The fade-out time is passed first and the fade-in time second.
        FadeBlackScreen.instance.setFadeTime(s_floatFadeTimeDictionary[i_fadeTimeOut], s_floatFadeTimeDictionary[i_fadeTimeIn]);
    }

    void Awake()
    {
        // 若已存在別的 SceneManagerAVG 則刪除自己；否則在第一次切換場景時，兩個場景管理者都會要求切換，而有問題
        if (!checkSingleton()) { return; }

        // Until switchFadeTime is called, both waits are Normal plus 0.1 s, which is 0.4 s.
        waitTweenFadeIn = new WaitForSeconds(s_floatFadeTimeDictionary[FadeTime.Normal] + 0.1f);
        waitTweenFadeOut = new WaitForSeconds(s_floatFadeTimeDictionary[FadeTime.Normal] + 0.1f);
    }

    private void Start()
    {
        // From here on, every fade event from FadeBlackScreen sets whether the player may give
        // input.
        FadeBlackScreen.instance.eventFade.Register(onFadeBlackScreen);
    }
    void onFadeBlackScreen(FadeData i_fadeData)
    {
        // Input is unbanned only when bIn and bIsFading are both false; every other combination
        // bans it.
        if (i_fadeData.bIn == false && i_fadeData.bIsFading == false)
        {
            InputManager.instance.BanPlayerControl = false;
        }
        else
        {
            InputManager.instance.BanPlayerControl = true;
        }
    }

    /// <summary>
    /// 切換場景，請輸入 「目前場景名稱」「要切換到的場景名稱」。
    /// </summary>
    /// <param name="i_sceneNameUnload">目前場景名稱</param>
    /// <param name="i_sceneNameLoad">要切換到的場景名稱</param>
    public void changeScene(SceneName i_sceneNameUnload, SceneName i_sceneNameLoad)
    {
        // Returns at once while the change runs over later frames. A call made during another
        // change waits until the busy flags clear.
        StartCoroutine(waitAllowToLoadScene(i_sceneNameUnload, i_sceneNameLoad));
    }
    private IEnumerator waitAllowToLoadScene(SceneName i_sceneNameUnload, SceneName i_sceneNameLoad)
    {
        // Checks the flags once per frame.
        while (bIsChangingScene || bIsUnloadingAsyncScene)
        {
            yield return null;
        }

        // Set before any other work so that other waiting changes keep waiting.
        bIsChangingScene = true;
        eventChangingScene.DoSomething(true);

        this.sceneNameUnload = i_sceneNameUnload;
        this.sceneNameLoad = i_sceneNameLoad;

        // Blocks raycasts for the whole change; waitFadeOver releases them at its end.
        FadeBlackScreen.instance.blockRaycaster(this.transform, true);

        AudioManager.stopBGMAll();
        DOTween.Kill(StaticFunctionEvbetec.s_strTweenIdAutoKillOnChangeScene);

        // 關掉所有可能存在的 TweenID
        foreach (SceneName sceneName in System.Enum.GetValues(typeof(SceneName)))
        {
            if (sceneName == SceneName.Error ||
                sceneName == SceneName.All ||
                sceneName == SceneName.BigMap ||
                sceneName == SceneName.Flowcharts ||
                sceneName == SceneName.Flowcharts_Newbie)
            {
                continue;
            }
            DOTween.Kill(sceneName.ToString(), false);
        }

        switch (sceneNameLoad)
        {
            case SceneName.Title:
            case SceneName.WitchShop:
            case SceneName.SpaewifeShop:
            case SceneName.SLIPUZ:
            case SceneName.LanreLio:
                // LoadScene loads these scenes additively by name. The fade continues only when
                // onLoadAsyncSceneDone receives that same name.
                LoadScene.instance.loadSceneAsyncAdditive(sceneNameLoad.ToString());
                break;
            case SceneName.BigMap:
            case SceneName.Flowcharts:
            case SceneName.Flowcharts_Newbie:
                // BigMap and the flowchart scenes need no load, so the completion step is called
                // directly with the matching name.
                this.onLoadAsyncSceneDone(sceneNameLoad.ToString());
                break;
            // Logo and any other value start no load from here.
            case SceneName.Logo:
                break;
            default:
                break;
        }
    }
    public void onLoadAsyncSceneDone(string i_strScene)
    {
        // Ignores any name except the pending load, so a completion for some other scene does not
        // advance this change.
        if (i_strScene != sceneNameLoad.ToString()) { return; }

        StartCoroutine(waitFadeOver());
    }
    private IEnumerator waitFadeOver()
    {
        this.unloadAndFadeOutScene();
        // Leaving Title skips the fade-out wait, so the fade-in starts right after the unload
        // request.
        if (sceneNameUnload != SceneName.Title)
        {
            yield return waitTweenFadeOut;
        }
        // sceneNameNow changes only after the fade-out, so SceneNameNow reports the old scene
        // while the fade-out runs.
        sceneNameNow = sceneNameLoad;

        this.fadeInScene();
        yield return waitTweenFadeIn;

        // After restartNewGameTrial, for example, the 5.05 s Slow fade-in has just been waited,
        // and this puts both waits back to 0.35 s for the next change.
        if (bReturnToNormalAfterFadeOut)
        {
            switchFadeTime(FadeTime.Normal, SceneManagerAVG.FadeTime.Normal, false);
        }

        // Clearing sceneNameLoad before the busy flag means a late load callback cannot start a
        // second waitFadeOver.
        sceneNameLoad = SceneName.Error;
        bIsChangingScene = false;
        eventChangingScene.DoSomething(false);
        FadeBlackScreen.instance.blockRaycaster(this.transform, false);
    }

    private void unloadAndFadeOutScene()
    {
        switch (sceneNameUnload)
        {
            case SceneName.WitchShop:
            case SceneName.SpaewifeShop:
            case SceneName.Title:
            case SceneName.SLIPUZ:
            case SceneName.LanreLio:
                // Holds any new change in waitAllowToLoadScene until onUnloadAsyncSceneDone
                // receives this scene's name.
                bIsUnloadingAsyncScene = true;
                LoadScene.instance.unloadSceneAsync(sceneNameUnload.ToString());
                break;
            case SceneName.BigMap:
                // BigMap and the flowchart scenes are hidden rather than unloaded, and the
                // completion step is called at once to clear sceneNameUnload.
                SceneBigMap.instance.fade(false);
                onUnloadAsyncSceneDone(sceneNameUnload.ToString());
                break;
            case SceneName.Flowcharts:
            case SceneName.Flowcharts_Newbie:
                SceneFlowcharts.instance.showAndPlayFlowchart(false);
                onUnloadAsyncSceneDone(sceneNameUnload.ToString());
                break;
            default:
                break;
        }
    }
    private void fadeInScene()
    {
        // Sets the current stage for the scene being shown. BigMap and the flowchart scenes also
        // reset and show the stage title, and Title clears the title and stage and fades the black
        // screen out itself.
        switch (sceneNameLoad)
        {
            case SceneName.WitchShop:
                SettingsOverScenes.instance.StageNow = StageLibrary.Stage.魔女之家;
                break;
            case SceneName.SpaewifeShop:
                SettingsOverScenes.instance.StageNow = StageLibrary.Stage.占卜婆婆的店;
                break;
            case SceneName.BigMap:
                CanvasStageTitle.instance.TitleDefault = StageLibrary.Tilemap.蛋黃市.ToString();
                SettingsOverScenes.instance.StageNow = StageLibrary.Stage.蛋黃市;
                CanvasStageTitle.instance.showAll(true);
                SceneBigMap.instance.fade(true);
                break;
            case SceneName.Flowcharts:
            case SceneName.Flowcharts_Newbie:
                CanvasStageTitle.instance.TitleDefault = StageLibrary.Tilemap.蛋黃市.ToString();
                CanvasStageTitle.instance.showAll(true);
                SceneFlowcharts.instance.showAndPlayFlowchart(true);
                break;
            case SceneName.SLIPUZ:
                SettingsOverScenes.instance.StageNow = StageLibrary.Stage.SLIPUZ;
                break;
            case SceneName.LanreLio:
                SettingsOverScenes.instance.StageNow = StageLibrary.Stage.LanreLio;
                break;
            case SceneName.Logo:
                break;
            case SceneName.Title:
                CanvasStageTitle.instance.TitleDefault = string.Empty;
                CanvasStageTitle.instance.setActive(false, SceneTitleType.AllHide, string.Empty, string.Empty, true, true);
                SettingsOverScenes.instance.StageNow = StageLibrary.Stage.Error;
                FadeBlackScreen.instance.fade(false);
                break;
            default:
                break;
        }
    }

    public void onUnloadAsyncSceneDone(string i_strSceneName)
    {
        // After a match, sceneNameUnload becomes Error, so a repeated call with the same name does
        // nothing.
        if (i_strSceneName != sceneNameUnload.ToString()) { return; }
        sceneNameUnload = SceneName.Error;
        bIsUnloadingAsyncScene = false;
    }

    /// <summary>
    /// 於 BigMap 時呼叫另一個 Flowchart
    /// </summary>
    /// <param name="i_iFlowchartId">Flowchart Id</param>
    /// <param name="i_bIgnoreTrafficTime">是否加入劇情時間的流逝</param>
    public void playFlowchartIdInOtherScene(int i_iFlowchartId, bool i_bIgnoreTrafficTime)
    {
        // Set before the scene check, so it is already set when the method returns early for a
        // scene other than BigMap.
        SettingsOverScenes.instance.StageBackgroundAlpha = true;

        // Only BigMap goes on to disable its controls and play the flowchart; every other scene
        // returns here.
        switch (sceneNameNow)
        {
            case SceneName.BigMap:
                SceneBigMap.instance.disableControlAll(SceneBigMap.instance.transform, true);
                break;
            case SceneName.Flowcharts:
            case SceneName.Flowcharts_Newbie:
            default:
                return;
        }

        SceneFlowcharts.instance.playFlowchartIdInOtherScene(i_iFlowchartId, i_bIgnoreTrafficTime);
    }
    /// <summary>
    /// 於 BigMap 及 開場 Flowchart 時，呼叫另一個 Flowchart 暫時可看到後方時呼叫，見 (<see cref="CanvasButtonFlowchartHide"/>)
    /// </summary>
    public void hideFlowchartInOtherScene()
    {
        // The flowchart is hidden and the background alpha cleared in every scene; only BigMap is
        // then shown again and restores the player with the AfterHideFlowchart mode.
        SceneFlowcharts.instance.hideFlowchartInOtherScene();
        SettingsOverScenes.instance.StageBackgroundAlpha = false;

        switch (sceneNameNow)
        {
            case SceneName.BigMap:
                SceneBigMap.instance.show(SceneBigMap.LoadPlayerPositionMode.AfterHideFlowchart);
                break;
            case SceneName.Flowcharts:
            case SceneName.Flowcharts_Newbie:
            default:
                return;
        }
    }

    /// <summary>
    /// Resets progress settings, player flags and seen tutorials to a new-game state, then changes
    /// to Flowcharts_Newbie with a slow fade.
    /// </summary>
    public void restartNewGameTrial(SceneName i_sceneNameUnload)
    {
        SettingsOverScenes.instance.DebugFlowchart = false;
        SettingsOverScenes.instance.StageNow = StageLibrary.Stage.臥室;
        SettingsOverScenes.instance.TilemapIndex = 0;
        // The teleport point index is the integer value of the stage enum.
        SettingsOverScenes.instance.PlayerToTeleportPointIndex = (int)SettingsOverScenes.instance.StageNow;
        CanvasStageTitle.instance.canvasTimeAndWeather.DateTimeNow = new System.DateTime(2018, 10, 8, 9, 40, 0);
        SettingsOverScenes.instance.StageBackgroundName = StageLibrary.getStageBackgroundName(SettingsOverScenes.instance.StageNow, -1);
        SettingsOverScenes.instance.resetPlayerFlag();
        SettingsOverScenes.instance.TutorialShowedIndexHashSet = new HashSet<int>();

        // 設定武器解鎖
        MapEventTriggerManager.activeFlowchartId_StayTheSameScene(0, true);

        // 設定換場景的時間長度
        switchFadeTime(FadeTime.Slow, FadeTime.Normal, true);
        // 換場景!
        changeScene(i_sceneNameUnload, SceneName.Flowcharts_Newbie);
    }

    /// <summary>
    /// If player flag 5170 is set, the game state is moved back to the park stage, the listed flags
    /// are changed and the same scene change is made. If it is not set, a full new-game restart
    /// runs.
    /// </summary>
    public void checkCanFailedAndRestart(SceneName i_sceneNameUnload)
    {
        const int _iFailedAndRestartFlagId = 5170;
        // Player flags are keyed by the id's string form.
        if (SettingsOverScenes.instance.PlayerFlagDictionary.ContainsKey(_iFailedAndRestartFlagId.ToString()) == true)
        {
            SettingsOverScenes.instance.DebugFlowchart = false;
            SettingsOverScenes.instance.StageNow = StageLibrary.Stage.公園;
            SettingsOverScenes.instance.TilemapIndex = 0;
            SettingsOverScenes.instance.PlayerToTeleportPointIndex = (int)StageLibrary.Stage.公園;
            CanvasStageTitle.instance.canvasTimeAndWeather.DateTimeNow = new System.DateTime(2018, 10, 8, 17, 0, 0);

            // 移除夙命試煉: 啟動!
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag(_iFailedAndRestartFlagId.ToString());
            // 移除認識的夥伴
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag("336");
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag("341");
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag("346");
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag("361");
            // 移除試煉戰鬥結束的條件
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag("5220");
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag("5230");
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag("5240");
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag("5250");
            // 支持新條件
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag("5170&1");
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag("5170&2");
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag("5170&3");
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag("5170&4");
            // 刪除演習結束時的隊伍更換
            CanvasDebug.instance.debugFlagListBox.removeDebugPlayerFlag("306");
            // 新增戰鬥 2 (臥室) 的戰鬥閃激
            CanvasDebug.instance.debugFlagListBox.addDebugPlayerFlag("296");
            CanvasDebug.instance.debugFlagListBox.addDebugPlayerFlag("301");

            // Computed after StageNow is set, so the background matches the park stage.
            SettingsOverScenes.instance.StageBackgroundName = StageLibrary.getStageBackgroundName(SettingsOverScenes.instance.StageNow, -1);

            // 换场景!
            changeScene(i_sceneNameUnload, SceneName.Flowcharts_Newbie);
        }
        else
        {
            restartNewGameTrial(i_sceneNameUnload);
        }
    }
}
