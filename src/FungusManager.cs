/*
 * Chooses and starts Fungus flowcharts for the current stage and in-game time, and controls the
 * screen, input and stage background around them. doStart must run first: it copies the common
 * flowchart and background image into static fields that the static background methods rely on,
 * and it indexes every child flowchart by its numeric GameObject name. playFlowchart filters data
 * rows by played flags and term conditions, keeps the highest-level candidates and picks one at
 * random. It then stores that flowchart's array index in SettingsOverScenes and sends "Start" to
 * the common flowchart. Input and the UI in front of the say dialog stay blocked while any
 * requesting Transform is held in the matching set.
 */
using Fungus;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

//如果跨場景，重起Fungus LoadData會出事，因為Fungus帶了很多Data給SceneManager
#pragma warning disable CS0618

public class FungusManager : MonoBehaviour
{
    /// <summary>
    /// These values match the numeric GameObject names of flowcharts. Negative values are
    /// sentinels, and getFlowchartIndexFromId falls back to the flowchart named -1, so a child
    /// named "-1" must exist or the fallback lookup throws too.
    /// </summary>
    public enum FlowchartsSpecialId
    {
        Error = -1,
        /// <summary>
        /// Nothing is the starting pick in playFlowchart. If no row is chosen, "-2" is looked up
        /// like any other id and resolves to the Error flowchart when no child carries that name.
        /// </summary>
        Nothing = -2,
        Working = -3,
        Tutorial_1 = 11001,
        NavigateCat_ToPark_0 = 11010,
        NavigateCat_ToPark_1 = 11011,
        NavigateCat_ToShrine_0 = 11020,
        NavigateCat_ToShrine_1 = 11021,
        NavigateCat_ToBeach_0 = 11030,
        NavigateCat_ToBeach_1 = 11031,
        TGSFirstStart = 5010,
        TGSSearchCat = 5040,
        /// <summary>
        /// For TGSFirstStart and the three TGSGameOver ids, playFlowchart sets StageNow to Error
        /// and paints the background black.
        /// </summary>
        TGSGameOver_0 = 336,
        TGSGameOver_1 = 341,
        TGSGameOver_2 = 346,
    }

    public CanvasGroup canvasGroupAll;
    public Camera cameraMain;
    public FlareLayer flareLayer;
    public Transform transformFlowchartGroup;
    [SerializeField]
    Flowchart flowchartCommon;
    /// <summary>
    /// Static copy of flowchartCommon for the static stage methods; it stays null until doStart
    /// runs.
    /// </summary>
    static Flowchart s_flowchartCommon;
    public Image imageStageBackground;
    /// <summary>
    /// Static copy of imageStageBackground, written in doStart and read by every static background
    /// method.
    /// </summary>
    static Image s_imageStageBackground;
    public CanvasGroup canvasGroupStage;
    public CanvasGroup canvasGroupUiFrontOfSayDialog;
    public GameObject gameObjectMenuDialog;
    public StageColliderManager stageColliderManager;
    public StageBgColliderManager stageBgColliderManager;
    public OrderGameManger orderGameManger;
    Flowchart[] flowchartAr;
    /// <summary>
    /// Maps each flowchart's name, parsed as an int, to its index in flowchartAr.
    /// </summary>
    Dictionary<int, int> flowchartArDictionary = new Dictionary<int, int>();
    /// <summary>
    /// levelMax and idList gather the highest-level candidate ids during one playFlowchart pass,
    /// and both are reset at its start.
    /// </summary>
    int levelMax;
    List<string> idList = new List<string>();

    /// <summary>
    /// This is the shared input of checkPlayerFlag, so it must be reassigned before each call.
    /// </summary>
    string[] strTermFlagAr;
    /// <summary>
    /// playFlowchart resets this to WeatherType.無, and the weather filter there runs only when it
    /// holds another value.
    /// </summary>
    WeatherType weatherTypeNow;
    List<SelectFlowchartData> flowchartDataList;
    List<SelectFlowchartData> frontFlowchartDataList;

    public int iDebugEventID = 1010;
    /// <summary>
    /// Cached in doStart from the Normal fade time and reused by every playTweenFadeAndShow call,
    /// so fades wait that long.
    /// </summary>
    WaitForSeconds waitTweenFadeOver;

    /// <summary>
    /// Only children that are already active are returned by GetComponentsInChildren without
    /// includeInactive; each one is then activated. A name that is not an integer throws
    /// FormatException, and two children with the same name throw ArgumentException.
    /// </summary>
    private void setFlowchartAr()
    {
        //↓Fungus在Stage = ON時第一次會讀不到Block!!!!!
        //有了這個，成功Playflowchart!號的時候會把Flags寫入SettingsOverScenes
        flowchartAr = transformFlowchartGroup.GetComponentsInChildren<Flowchart>();//Gets the components on all child gameobjects.
        for (int i = 0; i < flowchartAr.Length; i++)
        {
            flowchartAr[i].gameObject.SetActive(true);
        }
        // Example: children named "11001" then "-1" give {11001: 0, -1: 1}; each index is found
        // with Array.IndexOf.
        flowchartArDictionary = flowchartAr.ToDictionary(key => Convert.ToInt32(key.name), value => Array.IndexOf(flowchartAr, value));
    }

    /// <summary>
    /// A missing id raises KeyNotFoundException, which is caught, and the index of the flowchart
    /// named -1 is returned; if that key is missing too, the exception escapes from the catch.
    /// </summary>
    int getFlowchartIndexFromId(int i_iFlowchartID)
    {
        try
        {
            return flowchartArDictionary[i_iFlowchartID];
        }
        catch
        {
            return flowchartArDictionary[(int)FlowchartsSpecialId.Error];
        }
    }

    bool checkFlowchartIndex(int i_iFlowchartIndex)
    {
        // Valid indices are 0 to Length-1 and must point to a non-null entry; activeFlowchart
        // quietly ignores anything else.
        if (i_iFlowchartIndex < 0 || i_iFlowchartIndex >= flowchartAr.Length || flowchartAr[i_iFlowchartIndex] == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true only if every entry of strTermFlagAr is a key in PlayerFlagDictionary. For
    /// "A,B" with only A set, the count is 1 against 2, giving false. Entries are not trimmed, so
    /// "A, B" looks for " B".
    /// </summary>
    bool checkPlayerFlag()
    {
        bool l_bflag = true;
        if (strTermFlagAr.Where(x => SettingsOverScenes.instance.PlayerFlagDictionary.ContainsKey(x)).Count() != strTermFlagAr.Length)
        {
            l_bflag = false;
        }
        return l_bflag;
    }

    bool checkWeather(int i_iWeatherMask)
    {
        bool l_bflag = true;
        // Example: if weatherTypeNow casts to 2, the bit is 4; a mask of 5 (101) keeps bit 4 and
        // passes, while 3 (011) fails.
        int currentWeatherTypeMask = 1 << (int)weatherTypeNow;
        if ((i_iWeatherMask & currentWeatherTypeMask) != currentWeatherTypeMask)
        {
            l_bflag = false;
        }
        return l_bflag;
    }

    /// <summary>
    /// 這個函式代表4開頭的都不考慮，如果phone閃爍的時候play Flowschart放在這改
    /// </summary>
    /// <param name="i_eventID"></param>
    bool checkEventIDMask(string i_eventID)
    {
        bool bflag = true;
        if (i_eventID.StartsWith("4") || i_eventID.StartsWith("2"))
        {
            bflag = false;
        }
        return bflag;
    }

    /// <summary>
    /// Level 0 never raises levelMax. Trace: (0,"a") gives [a]; (2,"b") sets levelMax to 2 and the
    /// list to [b]; (2,"c") gives [b,c]; (1,"d") and (0,"e") are dropped.
    /// </summary>
    void checkLevelAndAddId(int i_ilevel, string i_strId)
    {
        if (i_ilevel != 0 && i_ilevel > levelMax)
        {
            levelMax = i_ilevel;
            idList = new List<string>();
            idList.Add(i_strId);
        }
        else if (levelMax == i_ilevel)
        {
            idList.Add(i_strId);
        }
    }

    /// <summary>
    /// Must run before any static stage method or playFlowchart. It fills the statics, indexes
    /// flowcharts, caches the fade wait, and passes the id-to-index map to the debug list box
    /// before registering for note visibility.
    /// </summary>
    public void doStart()
    {
        s_imageStageBackground = imageStageBackground;
        s_flowchartCommon = flowchartCommon;
        flowchartCommon.gameObject.SetActive(true);
        canvasGroupStage.alpha = 0f;
        canvasGroupUiFrontOfSayDialog.alpha = 1f;
        gameObjectMenuDialog.SetActive(false);
        setFlowchartAr();
        waitTweenFadeOver = new WaitForSeconds(SceneManagerAVG.s_floatFadeTimeDictionary[SceneManagerAVG.FadeTime.Normal]);
        canvasGroupAll.alpha = 1f;//EditMode為了debug方便;
        CanvasDebug.instance.debugFlagListBox.doStart(flowchartArDictionary);
        orderGameManger.doStart();
        NoteManager.instance.eventShowing.Register(onNoteShowing);
    }

    /// <summary>
    /// Uses NoteManager's transform as its key in the disable set, so the note releases only its
    /// own block.
    /// </summary>
    void onNoteShowing(bool i_bShowing)
    {
        if (i_bShowing)
        {
            disableInput(NoteManager.instance.transform, true);
        }
        else
        {
            disableInput(NoteManager.instance.transform, false);//避免手機與record同時disable了，只會enable手機的
        }
    }

    /// <summary>
    /// Input stays off while any source is in this set. Adding the same source twice counts once.
    /// Example: the note and a fade both disable, giving 2 entries; the note then re-enables,
    /// leaving 1, so input stays off.
    /// </summary>
    readonly HashSet<Transform> disableInputSourceHashSet = new HashSet<Transform>();
    /// <summary>
    /// Every call reapplies registerInput, even when the on or off state does not change.
    /// </summary>
    public void disableInput(Transform i_transformSource, bool i_bDisable)
    {
        if (i_bDisable)
        {
            disableInputSourceHashSet.Add(i_transformSource);
        }
        else
        {
            disableInputSourceHashSet.Remove(i_transformSource);
        }

        if (disableInputSourceHashSet.Count > 0)
        {
            registerInput(false);
        }
        else
        {
            registerInput(true);
        }
    }

    readonly HashSet<Transform> disableAndHideUiFrontOfSayDialogSourceHashSet = new HashSet<Transform>();
    /// <summary>
    /// Works like disableInput with a separate set: while any source is held, the front UI is
    /// hidden and ignores clicks and raycasts.
    /// </summary>
    public void disableAndHideUiFrontOfSayDialog(Transform i_transformSource, bool i_bDisable)
    {
        if (i_bDisable)
        {
            disableAndHideUiFrontOfSayDialogSourceHashSet.Add(i_transformSource);
        }
        else
        {
            disableAndHideUiFrontOfSayDialogSourceHashSet.Remove(i_transformSource);
        }

        if (disableAndHideUiFrontOfSayDialogSourceHashSet.Count > 0)
        {
            canvasGroupUiFrontOfSayDialog.alpha = 0f;
            canvasGroupUiFrontOfSayDialog.interactable = false;
            canvasGroupUiFrontOfSayDialog.blocksRaycasts = false;
        }
        else
        {
            canvasGroupUiFrontOfSayDialog.alpha = 1f;
            canvasGroupUiFrontOfSayDialog.interactable = true;
            canvasGroupUiFrontOfSayDialog.blocksRaycasts = true;
        }
    }

    /// <summary>
    /// Switches canvasGroupAll interaction and hooks the right mouse button and the hot key to
    /// DialogInput's cancel handler, removing the old handlers first so repeated enabling does not
    /// stack them.
    /// </summary>
    void registerInput(bool i_bRegister)
    {
        if (i_bRegister)
        {
            //register前要先unregister，否則可能重複註冊;
            registerInput(false);
            canvasGroupAll.interactable = true;
            canvasGroupAll.blocksRaycasts = true;
            InputManager.instance.eventMouseDown.Register(onMouseRightButtonPressDown);
            InputManager.instance.eventHotKey.Register(DialogInput.instance.onInputCancel);
        }
        else
        {
            canvasGroupAll.interactable = false;
            canvasGroupAll.blocksRaycasts = false;
            InputManager.instance.eventMouseDown.UnRegister(onMouseRightButtonPressDown);
            InputManager.instance.eventHotKey.UnRegister(DialogInput.instance.onInputCancel);
        }
    }

    void onMouseRightButtonPressDown(InputMouseClickData i_data)
    {
        // Only button index 1 is forwarded, as the "MouseRightButtonPressDown" message to the
        // common flowchart.
        if (i_data.iButton != 1)
        {
            return;
        }
        flowchartCommon.SendFungusMessage("MouseRightButtonPressDown");
    }

    /// <summary>Fade Black Color</summary>
    /// <param name="i_bIn">true is fade in, flase is fade out</param>
    public void fade(bool i_bIn)
    {
        StartCoroutine(playTweenFadeAndShow(i_bIn));
    }

    /// <summary>
    /// On fade-in it shows the stage at once, calls FadeBlackScreen.fade(false), waits, and then
    /// releases this component's input block. On fade-out it blocks input before calling fade(true)
    /// and hides only after the wait, which leaves input blocked under this transform.
    /// </summary>
    IEnumerator playTweenFadeAndShow(bool i_bIn)
    {
        if (i_bIn)
        {
            show(true);
            FadeBlackScreen.instance.fade(false);
        }
        else
        {
            disableInput(transform, true);
            FadeBlackScreen.instance.fade(true);
        }
        // Fade timing depends on the Normal entry cached in doStart, not on FadeBlackScreen's own
        // duration.
        yield return waitTweenFadeOver;
        if (i_bIn)
        {
            disableInput(transform, false);
        }
        else
        {
            show(false, false);
        }
    }

    public void show(bool i_bShow)
    {
        show(i_bShow, false);
    }

    public void show(bool i_bShow, bool i_bIsSubScene)
    {
        if (i_bShow)
        {
            // Example: if Flowcharts_Newbie is layer 8 and All is layer 9, the mask is 256 + 512 =
            // 768 for the main scene and 256 for a sub-scene.
            cameraMain.cullingMask = (1 << LayerMask.NameToLayer(SceneManagerAVG.SceneName.Flowcharts_Newbie.ToString()))
                                  + (i_bIsSubScene ? 0 : (1 << LayerMask.NameToLayer(SceneManagerAVG.SceneName.All.ToString())));
            // The flare layer is enabled only for the main scene.
            flareLayer.enabled = (i_bIsSubScene != true);
            disableInput(transform, false);
            if (i_bIsSubScene)
            {
                disableInput(transform, false);
            }
        }
        else
        {
            // A culling mask of 0 renders nothing. Clearing StageBackgroundName turns
            // loadStageBackgroundStatic into a no-op until a name is set again.
            cameraMain.cullingMask = 0;
            flareLayer.enabled = false;
            disableInput(transform, true);
            stageColliderManager.resetAllColliders();
            s_imageStageBackground.sprite = null;
            s_imageStageBackground.color = new Color(0f, 0f, 0f, 0f);
            SettingsOverScenes.instance.StageBackgroundName = string.Empty;
        }
    }

    /// <summary>
    /// The CG enum's name is used directly as the background asset name, and the stage title then
    /// switches to its title-only layout.
    /// </summary>
    public static void setCGBackgroundStatic(StageLibrary.CG i_CG, bool i_bResetCollider = true)
    {
        if (i_bResetCollider)
        {
            StageColliderManager.instance.resetAllColliders();
        }
        setStageBackgroundStatic(i_CG.ToString());
        CanvasStageTitle.instance.setActive(true, SceneTitleType.ShowSceneTitleAndHideTimeAndWeather, "動作", string.Empty, false, false);
    }

    public static void setStageBackgroundStatic(StageLibrary.Stage i_stage, bool i_bPlayFlowchart, bool i_bResetCollider = true)
    {
        if (i_bResetCollider)
        {
            StageColliderManager.instance.resetAllColliders();
        }
        // Only these two stages add a foreground sprite to shared collider 0, each with its own
        // vertical offset.
        switch (i_stage)
        {
            case StageLibrary.Stage.百貨公司專櫃:
                //專營保健食品的專櫃「子猶美夢」
                StageColliderManager.instance.setColliderData(null, StageColliderType.共用, StageColliderObjectLayer.前面, StageLibrary.ResourceSpriteName.Scene_074_Counter, 0, null, new Vector2(0f, -156.9f), new Vector3(0f, 0f, 0f), new Vector2(0f, 0f), CursorManager.CursorState.Idle);
                StageColliderManager.instance.setColorAndAlpha(StageColliderType.共用, 0, Color.white, 1f);
                break;
            case StageLibrary.Stage.技固帕店內:
                StageColliderManager.instance.setColliderData(null, StageColliderType.共用, StageColliderObjectLayer.前面, StageLibrary.ResourceSpriteName.Scene_075_Bar, 0, null, new Vector2(0f, -166.28f), new Vector3(0f, 0f, 0f), new Vector2(0f, 0f), CursorManager.CursorState.Idle);
                StageColliderManager.instance.setColorAndAlpha(StageColliderType.共用, 0, Color.white, 1f);
                break;
        }
        SettingsOverScenes.instance.StageNow = i_stage;
        // The teleport index is simply the stage's enum value.
        SettingsOverScenes.instance.PlayerToTeleportPointIndex = (int)i_stage;
        s_flowchartCommon.SetIntegerVariable("stageID", (int)i_stage);
        // When a flowchart will play, the background is loaded later from the name set by
        // resetAndActiveCurrentFlowchart.
        if (!i_bPlayFlowchart)
        {
            SettingsOverScenes.instance.StageBackgroundName = StageLibrary.getStageBackgroundName(i_stage, -1);
            loadStageBackgroundStatic();
            CanvasStageTitle.instance.setActive(true, SceneTitleType.AllShowExceptBackBtn, SettingsOverScenes.instance.StageNow.ToString(), string.Empty, false, false);
        }
    }

    /// <summary>
    /// Updated only when a sprite loads, so it keeps the last name that loaded successfully.
    /// </summary>
    static string strStageBackgroundName = string.Empty;
    string getStageBackgroundName()
    {
        return strStageBackgroundName;
    }

    public void loadStageBackground()
    {
        loadStageBackgroundStatic();
    }

    public static void loadStageBackgroundStatic()
    {
        setStageBackgroundStatic(SettingsOverScenes.instance.StageBackgroundName);
    }

    public static Sprite getStageBackground(string i_strStageBackgroundName)
    {
        // Empty or null names return null without asking AssetBundlesManager.
        if (string.IsNullOrEmpty(i_strStageBackgroundName))
        {
            return null;
        }
        return AssetBundlesManager.getStageBackground(i_strStageBackgroundName);
    }

    public static void setStageBackgroundStatic(string i_strStageBackgroundName)
    {
        // An empty name leaves the image untouched, which is why show(false) clearing the stored
        // name stops later reloads.
        if (string.IsNullOrEmpty(i_strStageBackgroundName))
        {
            return;
        }
        // When StageBackgroundAlpha is set, the image becomes transparent black and no sprite is
        // loaded.
        if (SettingsOverScenes.instance.StageBackgroundAlpha)
        {
            s_imageStageBackground.color = new Color(0f, 0f, 0f, 0f);
            return;
        }
        s_imageStageBackground.color = Color.white;
        Sprite l_stageBackground = getStageBackground(i_strStageBackgroundName);
        // A failed load clears the sprite but keeps the white color and the previously cached
        // name.
        if (l_stageBackground == null)
        {
            s_imageStageBackground.sprite = null;
        }
        else
        {
            strStageBackgroundName = i_strStageBackgroundName;
            s_imageStageBackground.sprite = l_stageBackground;
        }
    }

    /// <summary>
    /// Unless told to ignore it, this advances the in-game clock by the stage traffic time. It then
    /// sets the current stage's background name with variant -1 and restarts the common flowchart.
    /// </summary>
    public void resetAndActiveCurrentFlowchart(bool i_bIgnoreTrafficTime, bool i_bIntoStage)
    {
        if (!i_bIgnoreTrafficTime)
        {
            CanvasStageTitle.instance.canvasTimeAndWeather.addTimeMinutes(StageLibrary.getStageTrafficTime(i_bIntoStage));
        }
        SettingsOverScenes.instance.StageBackgroundName = StageLibrary.getStageBackgroundName(SettingsOverScenes.instance.StageNow, -1);
        flowchartCommon.SendFungusMessage("Start");
    }

    public void activeCurrentFlowchart()
    {
        activeFlowchart(SettingsOverScenes.instance.ActiveFlowchartIndexInFlowchart);
    }

    /// <summary>
    /// Stores the index in SettingsOverScenes before starting, so activeCurrentFlowchart can
    /// restart the same flowchart later.
    /// </summary>
    public void activeFlowchart(int i_iFlowchartIndex)
    {
        if (!checkFlowchartIndex(i_iFlowchartIndex))
        {
            return;
        }
        SettingsOverScenes.instance.ActiveFlowchartIndexInFlowchart = i_iFlowchartIndex;
        flowchartAr[SettingsOverScenes.instance.ActiveFlowchartIndexInFlowchart].SendFungusMessage("Start");
    }

    /// <summary>
    /// The lookup time is the current clock plus traffic time. The clock itself advances only
    /// later, in resetAndActiveCurrentFlowchart. Stage rows and front rows are fetched first; if
    /// both are empty, a random common row is played without the loop or cost-time lookup and
    /// without the debug flag call.
    /// </summary>
    public void playFlowchart(bool i_bIntoStage)
    {
        idList = new List<string>();
        levelMax = 0;
        string l_PlayID = ((int)FlowchartsSpecialId.Nothing).ToString();//第一次為-2時是不用playFlowchart，而是直接改為-1;
        weatherTypeNow = WeatherType.無;
        StageLibrary.Stage l_stage = SettingsOverScenes.instance.StageNow;
        // Example: at 13:40 with 50 minutes of traffic time, the lookup uses 14:30.
        DateTime l_datetime = CanvasStageTitle.instance.canvasTimeAndWeather.DateTimeNow.AddMinutes(StageLibrary.getStageTrafficTime(i_bIntoStage));
        string l_strDate = l_datetime.ToString("yyyy-MM-dd");
        // The hour is not padded, so 9 o'clock gives "h9" and 14:30 gives "h14".
        string l_strTime = string.Format("h{0}", l_datetime.Hour);
        flowchartCommon.SetIntegerVariable("stageID", (int)l_stage);//flowchart auto progress flag
        flowchartCommon.SetIntegerVariable("nowHour", l_datetime.Hour);
        flowchartDataList = AssetBundlesManager.getFlowchartData(l_stage, l_strDate, l_strTime);
        frontFlowchartDataList = AssetBundlesManager.getFrontFlowchartData(l_strDate, l_strTime);
        int l_iCount = flowchartDataList.Count;
        int l_iFrontCount = frontFlowchartDataList.Count;
        bool l_bIsCommon = false;
        if (l_iCount == 0 && l_iFrontCount == 0)
        {
            flowchartDataList = AssetBundlesManager.getCommonFlowchartData(l_stage, l_strDate, l_strTime);
            if (flowchartDataList.Count != 0)
            {
                l_bIsCommon = true;
                // Sorting by fresh Guids and taking the first gives a random pick; each call can
                // choose differently.
                l_PlayID = flowchartDataList.OrderBy(x => Guid.NewGuid()).First().id;
            }
        }
        else
        {
            // Front rows are merged in everywhere except 臥室, 百貨公司專櫃 and 技固帕店內.
            if (l_iFrontCount != 0 && SettingsOverScenes.instance.StageNow != StageLibrary.Stage.臥室 && SettingsOverScenes.instance.StageNow != StageLibrary.Stage.百貨公司專櫃 && SettingsOverScenes.instance.StageNow != StageLibrary.Stage.技固帕店內)
            {
                flowchartDataList = flowchartDataList.Concat(frontFlowchartDataList).ToList();
            }
            foreach (SelectFlowchartData l_sFlowchartData in flowchartDataList)
            {
                #region EventIDMask
                if (weatherTypeNow != WeatherType.無 && l_sFlowchartData.weather != 0 && !checkWeather(l_sFlowchartData.weather))
                {
                    continue;
                }
                // Rows below the current top level are skipped early. A later higher-level row
                // resets idList anyway, so for levels above 0 the result does not depend on row
                // order.
                if (levelMax > 0 && l_sFlowchartData.level < levelMax)
                {
                    continue;
                }

                #endregion
                #region 播過的Flag就不抽了
                // A row whose own id is already a player flag is never a candidate.
                if (SettingsOverScenes.instance.PlayerFlagDictionary.ContainsKey(l_sFlowchartData.id))
                {
                    continue;
                }
                #endregion
                //1.term_only
                //2.term_if
                //3.term_if or term_if_else
                //4.term_if and term_if_not
                //5.term_if_not or term_if_not_else
                #region TF
                if (string.IsNullOrEmpty(l_sFlowchartData.term_only) && string.IsNullOrEmpty(l_sFlowchartData.term_if) && string.IsNullOrEmpty(l_sFlowchartData.term_if_not))
                {
                    // A row with no term fields always competes at its level.
                    checkLevelAndAddId(l_sFlowchartData.level, l_sFlowchartData.id);
                    continue;
                }
                #endregion
                #region 1.term_only
                // If the term_only flags are not all set, the row falls through to the term_if and
                // term_if_not checks below instead of being skipped.
                if (!string.IsNullOrEmpty(l_sFlowchartData.term_only))//-2流程圖
                {
                    strTermFlagAr = l_sFlowchartData.term_only.Split(',');
                    if (checkPlayerFlag())
                    {
                        checkLevelAndAddId(l_sFlowchartData.level, l_sFlowchartData.id);
                        continue;
                    }
                }
                #endregion
                #region 3.term_if and term_if_not
                // The row qualifies when every term_if flag is set and at least one term_if_not
                // flag is missing. With term_if "A" and term_if_not "B,C", flags {A,B} qualify and
                // {A,B,C} do not.
                if (!string.IsNullOrEmpty(l_sFlowchartData.term_if) && !string.IsNullOrEmpty(l_sFlowchartData.term_if_not))
                {
                    bool l_bFlag = false;
                    strTermFlagAr = l_sFlowchartData.term_if.Split(',');
                    if (checkPlayerFlag())
                    {
                        l_bFlag = true;
                    }
                    strTermFlagAr = l_sFlowchartData.term_if_not.Split(',');
                    if (!checkPlayerFlag())
                    {
                        if (l_bFlag != false)
                        {
                            l_bFlag = true;
                        }
                        else
                        {
                            l_bFlag = false;
                        }
                    }
                    else
                    {
                        l_bFlag = false;
                    }
                    if (l_bFlag)
                    {
                        checkLevelAndAddId(l_sFlowchartData.level, l_sFlowchartData.id);
                    }
                    else if (!(string.IsNullOrEmpty(l_sFlowchartData.term_mulit_else)))
                    {
                        // term_mulit_else is used both as a flag list and as the candidate id.
                        // Example: "5040" is added only while flag "5040" is unset.
                        strTermFlagAr = l_sFlowchartData.term_mulit_else.Split(',');
                        if (!checkPlayerFlag())
                        {
                            checkLevelAndAddId(l_sFlowchartData.level, l_sFlowchartData.term_mulit_else);
                        }
                    }
                    // Rows with both fields always stop here, so the single-field checks below
                    // never see them.
                    continue;
                }
                #endregion
                #region 3.term_if or term_if_else 
                // Reaching this point means term_if_not is empty. If term_if fails and the
                // term_if_else id is already flagged, the row contributes nothing.
                if (!string.IsNullOrEmpty(l_sFlowchartData.term_if))
                {
                    strTermFlagAr = l_sFlowchartData.term_if.Split(',');
                    if (checkPlayerFlag())
                    {
                        checkLevelAndAddId(l_sFlowchartData.level, l_sFlowchartData.id);
                        continue;
                    }
                    if (string.IsNullOrEmpty(l_sFlowchartData.term_if_else))
                    {
                        continue;
                    }
                    strTermFlagAr = l_sFlowchartData.term_if_else.Split(',');
                    if (!checkPlayerFlag())
                    {
                        checkLevelAndAddId(l_sFlowchartData.level, l_sFlowchartData.term_if_else);
                        continue;
                    }
                }
                #endregion
                #region 5.term_if_not or term_if_not_else
                // Qualifies when at least one listed flag is missing; otherwise the
                // term_if_not_else id competes if it has not been flagged.
                if (!string.IsNullOrEmpty(l_sFlowchartData.term_if_not))
                {
                    strTermFlagAr = l_sFlowchartData.term_if_not.Split(',');
                    if (!checkPlayerFlag())
                    {
                        checkLevelAndAddId(l_sFlowchartData.level, l_sFlowchartData.id);
                        continue;
                    }
                    if (string.IsNullOrEmpty(l_sFlowchartData.term_if_not_else))
                    {
                        continue;
                    }
                    strTermFlagAr = l_sFlowchartData.term_if_not_else.Split(',');
                    if (!checkPlayerFlag())
                    {
                        checkLevelAndAddId(l_sFlowchartData.level, l_sFlowchartData.term_if_not_else);
                        continue;
                    }
                }
                #endregion
            }
            if (idList.Count != 0)
            {
                l_PlayID = idList.OrderBy(x => Guid.NewGuid()).First();
            }
        }

        int l_iloop = 0;
        bool l_bCosTimeFlag = false;
        if (l_bIsCommon == false)//一般手動按出來的不用search
        {
            if (l_PlayID != ((int)FlowchartsSpecialId.Nothing).ToString())//不是-2，是真的有找到適當的流程圖                                       
            {
                // Else ids are not rows themselves, so the lookup falls back to the row naming
                // that id in an else field. If neither exists, the method returns without starting
                // anything.
                SelectFlowchartData l_FlowchartData = flowchartDataList.Where(x => x.id.Equals(l_PlayID)).FirstOrDefault()
                    ?? flowchartDataList.Where(x => new[] { x.term_if_else, x.term_if_not_else, x.term_mulit_else }.Contains(l_PlayID)).FirstOrDefault();//else的編號不是資料列時，用指定它的那一列
                if (l_FlowchartData == null)
                {
                    return;
                }
                // A non-zero loop_flag keeps the id out of the debug flag call below.
                l_iloop = l_FlowchartData.loop_flag; //flowchart loop and repeat play flag
                // cos_time_flag 0 is passed on as "ignore traffic time", so the clock does not
                // advance.
                if (l_FlowchartData.cos_time_flag == 0)
                {
                    l_bCosTimeFlag = true;
                }
            }
        }
        #region Error Case
        if (l_PlayID == ((int)FlowchartsSpecialId.TGSFirstStart).ToString() || l_PlayID == ((int)FlowchartsSpecialId.TGSGameOver_0).ToString()
            || l_PlayID == ((int)FlowchartsSpecialId.TGSGameOver_1).ToString() || l_PlayID == ((int)FlowchartsSpecialId.TGSGameOver_2).ToString())
        {
            SettingsOverScenes.instance.StageNow = StageLibrary.Stage.Error;
            s_imageStageBackground.color = Color.black;
        }
        #endregion
        // Picked ids must be numeric strings for Convert.ToInt32; when nothing matched, "-2" is
        // looked up here.
        SettingsOverScenes.instance.ActiveFlowchartIndexInFlowchart = getFlowchartIndexFromId(Convert.ToInt32(l_PlayID));

        // When nothing was picked, "-2" also reaches this call unless it is already a flag.
        if (!SettingsOverScenes.instance.PlayerFlagDictionary.ContainsKey(l_PlayID) 
            && l_bIsCommon == false && l_iloop == 0)
        {

            CanvasDebug.instance.debugFlagListBox.addDebugPlayerFlag(l_PlayID);
        }
        resetAndActiveCurrentFlowchart(l_bCosTimeFlag, i_bIntoStage);
    }

    /// <summary>
    /// Shows the sub-scene view (Newbie layer only, no flare) and starts the given id directly,
    /// skipping row selection; an unknown id resolves to the Error flowchart.
    /// </summary>
    public void playFlowchartIdInOtherScene(int i_iFlowchartId, bool i_bIgnoreTrafficTime, bool i_bIntoStage)
    {
        show(true, true);
        SettingsOverScenes.instance.ActiveFlowchartIndexInFlowchart = getFlowchartIndexFromId(i_iFlowchartId);
        resetAndActiveCurrentFlowchart(i_bIgnoreTrafficTime, i_bIntoStage);
    }

    //DEBUG
    public void addPlayerFlagDictionary(string i_strFlag)
    {
        // Only flags not yet in PlayerFlagDictionary are sent to the debug list box.
        if (!SettingsOverScenes.instance.PlayerFlagDictionary.ContainsKey(i_strFlag))
        {
            CanvasDebug.instance.debugFlagListBox.addDebugPlayerFlag(i_strFlag);
        }
    }

    public static void testClearPlayerFlagDictionary()
    {
        SettingsOverScenes.instance.resetPlayerFlag();
    }
}
