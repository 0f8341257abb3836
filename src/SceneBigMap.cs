/*
 * Sets up and runs the big-map scene as a persistent singleton. Awake wires each map's navigator,
 * button manager, colliders and event triggers to the shared player, the cat and the camera. Start
 * picks the active map and teleport point from SettingsOverScenes, links button and clock events,
 * and starts an additive load of the flowchart scene. The map is shown and hidden by switching the
 * camera culling mask, and inactive maps are moved to a hide position instead of being
 * deactivated. Input and interaction are blocked through three source-keyed sets, so several
 * callers can hold locks at once and each must release its own.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneBigMap : MonoBehaviour
{
    /// <summary>
    /// Set by checkSingleton on the first instance and kept across scene loads.
    /// </summary>
    public static SceneBigMap instance; 

    /// <summary>
    /// Becomes true only in onLoadAsyncSceneDone, after the additive flowchart scene has finished
    /// loading.
    /// </summary>
    private bool bStarted;

    public bool Started
    {
        get
        {
            return bStarted;
        }
    }

    [Header("[大地圖場景開關]")]
    public CanvasGroup canvasGroupUI;
    public CanvasGroup canvasGroupNavigation;
    public CanvasGroup canvasGroupNavigationButton;
    public CanvasGroup canvasGroupMorning;
    public Camera cameraThis;
    public FlareLayer flareLayer;

    [Header("[玩家Avatar設定]")]
    public Player player;
    public Cat cat;

    /// <summary>
    /// Base walking speed for the player navigators; setTrafficMode scales it for the other traffic
    /// modes.
    /// </summary>
    public float fPlayerWalkSpeedOriginal = 256f;
    /// <summary>
    /// Shared with every navigator, including the cat's, in awakeBigMapNavigation.
    /// </summary>
    public Vector2 vector2PlayerBoxRadius = new Vector2(15.99f, 15.99f);
    public int iNodeDistanceNavigation = 32;

    [Header("[Tilemap]")]
    public Transform[] tilemapGridBigMapAr;
    public Transform[] colliderBigMapAr;
    public Navigation4Tilemap[] navigation4TilemapPlayerAr;
    public Navigation4Tilemap navigation4TilemapCat;
    public Navigation4TilemapButtonManager[] navigation4TilemapButtonManagerAr;
    public Transform[] transformMapEventTriggerGroupAr;
    public TeleportPointsManager teleportPointsManager;
    public MapDialog mapDialog;
    public TilemapRendererManager tilemapRendererManager;

    /// <summary>
    /// Played only when show runs in FadeInThenForceNavigate mode.
    /// </summary>
    private int iBgmIndex = (int)AudioLibrary.BGM.蛋黃市;
    /// <summary>
    /// Scene loaded additively in Start; onLoadAsyncSceneDone compares incoming scene names against
    /// it.
    /// </summary>
    private string strLoadSceneAsyncAdditiveOnStart = SceneManagerAVG.SceneName.Flowcharts_Newbie.ToString();

    [Header("[主選單]")]
    [SerializeField]
    private Transform transformSceneManagerAVGInstead;
    public CanvasMainMenuBigMap canvasMainMenuBigMap;
    public CanvasZoomMap canvasZoomMap;

    [Header("[其他]")]
    public AVG.CameraManager cameraManager;
    public AVG.ElratraNet elratraNet;
    public CanvasStageTitleShow canvasSceneTitleShow;

    /// <summary>
    /// Cached in Awake from the Normal fade time, so each fade coroutine waits one fade length and
    /// reuses this object.
    /// </summary>
    private WaitForSeconds waitTweenFadeOver;

    public GameObject reporter;

    /// <summary>
    /// Each set holds the transforms currently asking for a lock, and a channel stays blocked while
    /// its set is non-empty.
    /// </summary>
    private HashSet<Transform> disableControlUISourceHashSet = new HashSet<Transform>();
    private HashSet<Transform> disableControlNavigationSourceHashSet = new HashSet<Transform>();
    private HashSet<Transform> disableInputSourceHashSet = new HashSet<Transform>();

    /// <summary>
    /// Consumed by the next forceNavigate call and then reset to zero.
    /// </summary>
    private Vector2Int nodeOffsetForcePlayerNavigationTo = Vector2Int.zero;

    /// <summary>
    /// Keeps the first instance and marks it to survive scene loads. Any later copy destroys its
    /// whole GameObject and returns false, so Awake stops before touching shared state.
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
            return true;
        else
        {
            Destroy(gameObject);
            return false;
        }
    }
    private void Awake()
    {
        if (!checkSingleton())
        {
            return;
        }

        // Forces full-screen 1920x1080, then initialises DOTween with safe mode on and capacity
        // for 300 tweeners and 50 sequences, before any tween is created.
        Screen.SetResolution(1920, 1080, true);

        DOTween.Init(false, true, LogBehaviour.Default).SetCapacity(300, 50);

        waitTweenFadeOver = new WaitForSeconds(SceneManagerAVG.s_floatFadeTimeDictionary[SceneManagerAVG.FadeTime.Normal]);

        canvasGroupUI.alpha = 1f;

        // The player must be awakened first, because navigation setup calls setBoxRadius on it and
        // registers a handler on it straight away.
        player.doAwake();

        setFPS60(true);

        awakeBigMapNavigation();

        tilemapRendererManager.doAwake();
    }
    /// <summary>
    /// Wires all maps and the cat in one pass. If the parallel arrays are empty or differ in
    /// length, it returns before anything is activated, so no navigator is configured and no event
    /// is registered.
    /// </summary>
    private void awakeBigMapNavigation()
    {
        if (tilemapGridBigMapAr.Length == 0
            || tilemapGridBigMapAr.Length != colliderBigMapAr.Length
            || tilemapGridBigMapAr.Length != navigation4TilemapPlayerAr.Length
            || tilemapGridBigMapAr.Length != navigation4TilemapButtonManagerAr.Length
            || tilemapGridBigMapAr.Length != transformMapEventTriggerGroupAr.Length
        )
        {
            return;
        }
        
        mapDialog.doStart();
        player.setBoxRadius(vector2PlayerBoxRadius);
        player.eventMapDialogData.Register(mapDialog.doActionYes);

        // Shared parent containers are activated through element 0, so every element of each array
        // is expected to sit under that same parent.
        colliderBigMapAr[0].transform.parent.gameObject.SetActive(true);
        navigation4TilemapPlayerAr[0].transform.parent.parent.gameObject.SetActive(true);

        //貓咪
        navigation4TilemapCat.transform.parent.parent.gameObject.SetActive(true);

        navigation4TilemapButtonManagerAr[0].transform.parent.gameObject.SetActive(true);
        teleportPointsManager.transform.parent.gameObject.SetActive(true);
        transformMapEventTriggerGroupAr[0].parent.parent.gameObject.SetActive(true);

        int l_iBigMapAr_Length = tilemapGridBigMapAr.Length;
        // For each map, this activates its objects at the local origin and copies the shared
        // settings into its navigator. It then awakens the navigator with its array index and
        // registers the camera, animation and start/end handlers, then hands the navigator to the
        // map's button manager.
        for (int i = 0; i < l_iBigMapAr_Length; i++)
        {
            tilemapGridBigMapAr[i].gameObject.SetActive(true);
            tilemapGridBigMapAr[i].localPosition = Vector3.zero;

            colliderBigMapAr[i].gameObject.SetActive(true);
            colliderBigMapAr[i].localPosition = Vector3.zero;

            navigation4TilemapPlayerAr[i].transform.parent.gameObject.SetActive(true);
            navigation4TilemapPlayerAr[i].gameObject.SetActive(true);
            navigation4TilemapPlayerAr[i].transform.localPosition = Vector3.zero;
            navigation4TilemapPlayerAr[i].vector2PlayerBoxRadius = vector2PlayerBoxRadius;
            navigation4TilemapPlayerAr[i].iNodeDistance = iNodeDistanceNavigation;
            navigation4TilemapPlayerAr[i].player = player.transform;
            navigation4TilemapPlayerAr[i].cameraMouseClick = cameraThis;

            navigation4TilemapButtonManagerAr[i].gameObject.SetActive(true);
            navigation4TilemapButtonManagerAr[i].transform.localPosition = Vector3.zero;

            transformMapEventTriggerGroupAr[i].gameObject.SetActive(true);
            transformMapEventTriggerGroupAr[i].localPosition = Vector3.zero;

            // doAwake receives array position i; onNavigationStartOrEnd_Player reads iIndex as a
            // position in this same array.
            navigation4TilemapPlayerAr[i].doAwake(i);

            // Each scaling of the camera's orthographic size calls countNodeIndexMapBorder on this
            // navigator.
            cameraManager.eventOrthographicSizeScaled.Register(navigation4TilemapPlayerAr[i].countNodeIndexMapBorder);

            navigation4TilemapPlayerAr[i].eventWalkState.Register(player.enterWalkingAnimation);
            navigation4TilemapPlayerAr[i].eventCameraFollow.Register(cameraManager.onCameraFollowPosition);

            navigation4TilemapPlayerAr[i].eventStartOrEnd.Register(onNavigationStartOrEnd_Player);

            navigation4TilemapButtonManagerAr[i].doAwake(navigation4TilemapPlayerAr[i]);
        }

        //貓咪設定
        navigation4TilemapCat.transform.parent.gameObject.SetActive(true);
        // The cat's navigator reuses the player's box radius and node distance but moves the cat.
        // It gets no camera-follow handler, so the camera keeps following the player.
        navigation4TilemapCat.gameObject.SetActive(true);
        navigation4TilemapCat.transform.localPosition = Vector3.zero;
        navigation4TilemapCat.vector2PlayerBoxRadius = vector2PlayerBoxRadius;
        navigation4TilemapCat.iNodeDistance = iNodeDistanceNavigation;
        navigation4TilemapCat.player = cat.transform;
        navigation4TilemapCat.cameraMouseClick = cameraThis;

        // The cat uses the special index -1, which lies outside the map array range.
        // onNavigationStartOrEnd_Cat filters on it, and the player handler rejects it as out of
        // range.
        navigation4TilemapCat.doAwake((int)TilemapIndexSpecial.Cat);

        cameraManager.eventOrthographicSizeScaled.Register(navigation4TilemapCat.countNodeIndexMapBorder);

        navigation4TilemapCat.eventWalkState.Register(cat.enterWalkingAnimation);

        navigation4TilemapCat.eventStartOrEnd.Register(onNavigationStartOrEnd_Cat);

        cat.onAwake(navigation4TilemapCat);

        //傳送選單
        canvasMainMenuBigMap.doAwake();
        // Navigation stays locked while the menu buttons animate.
        canvasMainMenuBigMap.menuButtonMovesAnimation.eventPlayingTween.Register(onMainMenuPlayingTween);
    }

    /// <summary>
    /// Any failed check returns silently and skips every later step, including the additive scene
    /// load that sets Started.
    /// </summary>
    private void Start()
    {
        if (SettingsOverScenes.instance.TilemapIndex < 0
            || SettingsOverScenes.instance.TilemapIndex >= tilemapGridBigMapAr.Length)
        {
            return;
        }

        // The selected map's navigator becomes the global instance that forceNavigate later moves.
        Navigation4Tilemap.Instance = navigation4TilemapPlayerAr[SettingsOverScenes.instance.TilemapIndex];

        if (SettingsOverScenes.instance.PlayerToTeleportPointIndex < 0
            || SettingsOverScenes.instance.PlayerToTeleportPointIndex >= teleportPointsManager.navigation4TilemapButtonAr.Length
            || teleportPointsManager.navigation4TilemapButtonAr[SettingsOverScenes.instance.PlayerToTeleportPointIndex] == null)
        {
            return;
        }

        SettingsOverScenes.instance.PlayerToTeleportPointIndex = SettingsOverScenes.instance.PlayerToTeleportPointIndex;

        // Entering the map always resets the stage and sets the traffic mode to walking.
        // setTrafficMode receives the enum name as a string and parses it back.
        SettingsOverScenes.instance.StageNow = StageLibrary.Stage.公寓;
        SettingsOverScenes.instance.TrafficModeNow = SettingsOverScenes.TrafficMode.Walk;
        setTrafficMode(SettingsOverScenes.instance.TrafficModeNow.ToString());

        cameraManager.doStart();
        canvasZoomMap.doStart();

        player.eventLoadScene.Register(trafficLoadScene);

        // Menu zoom managers are paired with map button managers by index, so both counts, and
        // each map's button count, must match. A mismatch returns before the clock, the scene load
        // and the scene-manager events are registered.
        if (canvasMainMenuBigMap.mapNavigationAnimationManager.navigation4TilemapButtonZoomManagerAr.Length != this.navigation4TilemapButtonManagerAr.Length)
        {
            return;
        }

        if (canvasMainMenuBigMap.mapNavigationAnimationManager.navigation4TilemapButtonZoomManagerAr.Length != 0)
        {
            for (int i = 0, l_iLength_navigation4TilemapButtonZoomManagerAr = canvasMainMenuBigMap.mapNavigationAnimationManager.navigation4TilemapButtonZoomManagerAr.Length; i < l_iLength_navigation4TilemapButtonZoomManagerAr; i++)
            {
                if (canvasMainMenuBigMap.mapNavigationAnimationManager.navigation4TilemapButtonZoomManagerAr[i].buttonNavigationAr.Length != navigation4TilemapButtonManagerAr[i].navigation4TilemapButtonAr.Length)
                {
                    return;
                }

                canvasMainMenuBigMap.mapNavigationAnimationManager.navigation4TilemapButtonZoomManagerAr[i].eventClickButtonIndex.Register(canvasMainMenuBigMap.mapNavigationAnimationManager.onButtonIndex);
                canvasMainMenuBigMap.mapNavigationAnimationManager.navigation4TilemapButtonZoomManagerAr[i].eventClickButtonIndex.Register(navigation4TilemapButtonManagerAr[i].onButtonIndex);
            }
        }
        // Zoom-map button groups are also paired with map button managers by index, so each click
        // index reaches both canvasZoomMap and the matching map.
        for (int i = 0, l_iLength_navigation4TilemapButtonZoomManagerAr = canvasZoomMap.navigation4TilemapButtonZoomManagerAr.Length; i < l_iLength_navigation4TilemapButtonZoomManagerAr; i++)
        {
            canvasZoomMap.navigation4TilemapButtonZoomManagerAr[i].eventClickButtonIndex.Register(canvasZoomMap.onButtonIndex);
            canvasZoomMap.navigation4TilemapButtonZoomManagerAr[i].eventClickButtonIndex.Register(navigation4TilemapButtonManagerAr[i].onButtonIndex);
        }

        CanvasStageTitle.instance.canvasTimeAndWeather.eventTimeSlotNow.Register(tilemapRendererManager.onTimeSlotNow);
        CanvasStageTitle.instance.canvasTimeAndWeather.doStart();

        // The handler is registered before the load starts, so the completion event cannot be
        // missed.
        LoadScene.instance.eventLoadAsyncSceneDone.Register(onLoadAsyncSceneDone);
        LoadScene.instance.loadSceneAsyncAdditive(strLoadSceneAsyncAdditiveOnStart);

        LoadScene.instance.eventLoadAsyncSceneDone.Register(SceneManagerAVG.instance.onLoadAsyncSceneDone);
        LoadScene.instance.eventUnloadAsyncSceneDone.Register(SceneManagerAVG.instance.onUnloadAsyncSceneDone);
        SceneManagerAVG.instance.eventChangingScene.Register(onSceneManagerChangingScene);


        CanvasStageTitle.instance.canvasTimeAndWeather.eventDateTimeNow.Register(NoteManager.instance.onDateTimeNow);


        // Outside debug mode the map starts hidden and locked until fade(true) or show reveals it.
        if (!SettingsOverScenes.instance.DebugBigMap)
        {
            hide();
        }
    }
    /// <summary>
    /// Ignores completions of other scenes, then unregisters itself so the flowchart setup runs
    /// only once. In debug mode it also switches straight to the big map. Started becomes true only
    /// here.
    /// </summary>
    public void onLoadAsyncSceneDone(string i_strScene)
    {
        if (i_strScene != strLoadSceneAsyncAdditiveOnStart)
        {
            return;
        }


        LoadScene.instance.eventLoadAsyncSceneDone.UnRegister(onLoadAsyncSceneDone);

        SceneFlowcharts.instance.doStart();

        if (SettingsOverScenes.instance.DebugBigMap)
        {
            SceneManagerAVG.instance.changeScene(SceneManagerAVG.SceneName.BigMap, SceneManagerAVG.SceneName.BigMap);
        }



        bStarted = true;
    }

    private void trafficLoadScene(string i_strLoadScene)
    {
        // A name that does not parse becomes SceneName.Error, which is then passed to changeScene
        // as the target.
        SceneManagerAVG.instance.changeScene(SceneManagerAVG.SceneName.BigMap, StaticFunctionEvbetec.convertStringToEnum(SceneManagerAVG.SceneName.Error, i_strLoadScene));
    }
    /// <summary>
    /// Adds or removes the caller's lock, then reapplies the UI canvas state. Example: sources A
    /// and B both disable, then A re-enables; the set still holds B, so the UI stays blocked until
    /// B re-enables. Repeated disables from one source count once, and removing an absent source
    /// only reapplies the state.
    /// </summary>
    public void disableControlUI(Transform i_transformSource, bool i_bDisable)
    {
        if (i_bDisable)
        {
            disableControlUISourceHashSet.Add(i_transformSource);
        }
        else
        {
            disableControlUISourceHashSet.Remove(i_transformSource);
        }

        if (disableControlUISourceHashSet.Count > 0)
        {
            canvasGroupUI.interactable = false;
            canvasGroupUI.blocksRaycasts = false;
        }
        else
        {
            canvasGroupUI.interactable = true;
            canvasGroupUI.blocksRaycasts = true;
        }
    }
    /// <summary>
    /// Follows the same source-set rule as disableControlUI and applies it to both navigation
    /// canvas groups together.
    /// </summary>
    public void disableControlNavigation(Transform i_transformSource, bool i_bDisable)
    {
        if (i_bDisable)
        {
            disableControlNavigationSourceHashSet.Add(i_transformSource);
        }
        else
        {
            disableControlNavigationSourceHashSet.Remove(i_transformSource);
        }

        if (disableControlNavigationSourceHashSet.Count > 0)
        {
            canvasGroupNavigation.interactable = false;
            canvasGroupNavigation.blocksRaycasts = false;
            canvasGroupNavigationButton.interactable = false;
            canvasGroupNavigationButton.blocksRaycasts = false;
        }
        else
        {
            canvasGroupNavigation.interactable = true;
            canvasGroupNavigation.blocksRaycasts = true;
            canvasGroupNavigationButton.interactable = true;
            canvasGroupNavigationButton.blocksRaycasts = true;
        }
    }
    /// <summary>
    /// Follows the same source-set rule, but instead of canvas flags it toggles the main menu's
    /// mouse-up subscription through registerInput.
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
    /// <summary>
    /// Locks or unlocks all three channels for one source; a release must use the same transform
    /// that took the lock.
    /// </summary>
    public void disableControlAll(Transform i_transformSource, bool i_bDisable)
    {
        disableControlUI(i_transformSource, i_bDisable);
        disableControlNavigation(i_transformSource, i_bDisable);
        disableInput(i_transformSource, i_bDisable);
    }

    /// <summary>
    /// While a player navigator is moving, UI and input are locked with that navigator as the
    /// source, and the lock is released when the walk ends. Navigation itself stays usable.
    /// Out-of-range indices, such as the cat's -1, are ignored.
    /// </summary>
    private void onNavigationStartOrEnd_Player(NavigationStartData i_data)
    {
        if (0 > i_data.iIndex || i_data.iIndex >= this.navigation4TilemapPlayerAr.Length)
        {
            return;
        }

        disableControlUI(this.navigation4TilemapPlayerAr[i_data.iIndex].transform, i_data.bStart);
        disableInput(this.navigation4TilemapPlayerAr[i_data.iIndex].transform, i_data.bStart);
    }
    /// <summary>
    /// Only the end of the cat's walk has an effect: the cat is hidden and the map is shown in
    /// ShowPlayer mode, which restores the player and re-enables control.
    /// </summary>
    private void onNavigationStartOrEnd_Cat(NavigationStartData i_data)
    {
        if (i_data.iIndex != (int)TilemapIndexSpecial.Cat)
        {
            return;
        }

        if (!i_data.bStart)
        {
            cat.gameObject.SetActive(false);
            show(LoadPlayerPositionMode.ShowPlayer);
        }
    }
    private void onMainMenuPlayingTween(bool i_bShow)
    {
        disableControlNavigation(canvasMainMenuBigMap.transform, i_bShow);
    }
    /// <summary>
    /// transformSceneManagerAVGInstead serves as this caller's key for the menu's disable state.
    /// </summary>
    private void onSceneManagerChangingScene(bool i_bChanging)
    {
        canvasMainMenuBigMap.setDisable(transformSceneManagerAVGInstead, i_bChanging);
    }


    /// <summary>
    /// Awake always requests 60 frames per second; false selects 30.
    /// </summary>
    private void setFPS60(bool i_bIsFPS60)
    {
        if (i_bIsFPS60)
        {
            Application.targetFrameRate = 60;
        }
        else
        {
            Application.targetFrameRate = 30;
        }
    }
    /// <summary>
    /// With the default base of 256, speeds are 256 for walking, 256 × 1.25 = 320 for a motorcycle
    /// and 256 × 1.5 = 384 for a car. A name that does not parse maps to Error and returns without
    /// changing the speed or TrafficModeNow.
    /// </summary>
    public void setTrafficMode(string i_strTrafficMode)
    {
        SettingsOverScenes.TrafficMode l_trafficMode = StaticFunctionEvbetec.convertStringToEnum<SettingsOverScenes.TrafficMode>(SettingsOverScenes.TrafficMode.Error, i_strTrafficMode);
        switch (l_trafficMode)
        {
            case SettingsOverScenes.TrafficMode.Walk:
                setNavigationSpeedPlayer(fPlayerWalkSpeedOriginal);
                break;
            case SettingsOverScenes.TrafficMode.Motorcycle:
                setNavigationSpeedPlayer(fPlayerWalkSpeedOriginal * 1.25f);
                break;
            case SettingsOverScenes.TrafficMode.Car:
                setNavigationSpeedPlayer(fPlayerWalkSpeedOriginal * 1.5f);
                break;
            default:
                return;
        }

        SettingsOverScenes.instance.TrafficModeNow = l_trafficMode;
    }

    /// <summary>
    /// Applies only to the player navigators; the cat's navigator keeps its own speed.
    /// </summary>
    private void setNavigationSpeedPlayer(float i_fSpeed)
    {
        int l_iLength_navigation4TilemapPlayerAr = navigation4TilemapPlayerAr.Length;
        for (int i = 0; i < l_iLength_navigation4TilemapPlayerAr; i++)
        {
            navigation4TilemapPlayerAr[i].smoothMoveSpeed = i_fSpeed;
        }
    }

    public void fade(bool i_bIn)
    {
        StartCoroutine(playTweenFadeAndShow(i_bIn));
    }
    /// <summary>
    /// If a flowchart id is pending (&gt;= 0), the player stays hidden and that flowchart plays
    /// after the fade instead of forced navigation. Fading in shows the map before the screen fade
    /// starts. Fading out locks controls first and hides the map only after the wait, so it stays
    /// visible during the fade.
    /// </summary>
    private IEnumerator playTweenFadeAndShow(bool i_bIn)
    {
        LoadPlayerPositionMode l_loadPlayerPositionMode = LoadPlayerPositionMode.FadeInThenForceNavigate;
        if (SettingsOverScenes.instance.ActiveFlowchartIdWhenFadeInBigMap >= 0)
        {
            l_loadPlayerPositionMode = LoadPlayerPositionMode.HidePlayer;
        }


        if (i_bIn)
        {
            show(l_loadPlayerPositionMode);

            FadeBlackScreen.instance.fade(false);
        }
        else
        {
            disableControlAll(transform, true);
            FadeBlackScreen.instance.fade(true);
        }


        yield return waitTweenFadeOver;


        if (i_bIn)
        {
            switch (l_loadPlayerPositionMode)
            {
                case LoadPlayerPositionMode.FadeInThenForceNavigate:
                    forceNavigateThenEnableControl();
                    break;
                case LoadPlayerPositionMode.HidePlayer:
                    // On this path controls stay locked; they are released when show later runs in
                    // ShowPlayer or AfterHideFlowchart mode.
                    SceneManagerAVG.instance.playFlowchartIdInOtherScene(SettingsOverScenes.instance.ActiveFlowchartIdWhenFadeInBigMap, true);
                    break;
                default:
                    break;
            }
        }
        else
        {
            hide();
        }
    }
    /// <summary>
    /// Releases the lock that hide and fade-out place under this transform.
    /// </summary>
    public void forceNavigateThenEnableControl()
    {
        forceNavigate(true);
        disableControlAll(transform, false);
    }
    private void forceNavigate(bool i_bEvent)
    {
        Navigation4Tilemap.Instance.moveToPlayerNodeOffset(NodeOffsetForcePlayerNavigationTo, i_bEvent, true, Navigation4Tilemap.UpdatePositionMode.None);
        // Resetting here means a pending offset applies to only one forced navigation.
        NodeOffsetForcePlayerNavigationTo = Vector2Int.zero;
    }
    //菸．有顯示主選單的過場要關閉輸入時，就需要調用registerInput
    private void registerInput(bool i_bRegister)
    {
        // Unregistering first means repeated calls with true leave a single subscription instead
        // of stacking copies.
        if (i_bRegister)
        {
            registerInput(false);
            
            InputManager.instance.eventMouseUp.Register(canvasMainMenuBigMap.onMouseUp);
        }
        else
        {
            InputManager.instance.eventMouseUp.UnRegister(canvasMainMenuBigMap.onMouseUp);
        }
    }
    public Vector2Int NodeOffsetForcePlayerNavigationTo
    {
        get
        {
            return nodeOffsetForcePlayerNavigationTo;
        }
        set
        {
            nodeOffsetForcePlayerNavigationTo = value;
        }
    }
    /// <summary>
    /// show rejects Error; each other value selects what show does with the player, the camera and
    /// the controls.
    /// </summary>
    public enum LoadPlayerPositionMode
    {
        Error = -1,
        FadeInThenForceNavigate,
        AfterHideFlowchart,
        HidePlayer,
        ShowPlayer,
    }
    public void show(LoadPlayerPositionMode i_loadPlayerPositionMode)
    {
        // Music plays only for the normal fade-in. Unlisted values return here, before any
        // rendering changes.
        switch (i_loadPlayerPositionMode)
        {
            case LoadPlayerPositionMode.FadeInThenForceNavigate:
                AudioManager.playBGM(iBgmIndex);
                break;
            case LoadPlayerPositionMode.AfterHideFlowchart:
                break;
            case LoadPlayerPositionMode.HidePlayer:
            case LoadPlayerPositionMode.ShowPlayer:
                break;
            default:
                return;
        }

        canvasSceneTitleShow.showAllExceptBackBtn(false, StageLibrary.Tilemap.蛋黃市.ToString(), string.Empty, false, false);

        //コ顯示大地圖相關的標籤
        cameraThis.cullingMask = (1 << LayerMask.NameToLayer(SceneManagerAVG.SceneName.BigMap.ToString())) + (1 << LayerMask.NameToLayer(SceneManagerAVG.SceneName.All.ToString()));
        //コ顯示大地圖的運鏡效果
        flareLayer.enabled = true;

        // FadeInThenForceNavigate only positions the map, player and camera; its forced navigation
        // runs after the fade in playTweenFadeAndShow. ShowPlayer clears the pending flowchart id
        // so the next fade-in does not hide the player again.
        switch (i_loadPlayerPositionMode)
        {
            case LoadPlayerPositionMode.FadeInThenForceNavigate:
                loadTilemapAndPlayerAndCameraPosition();
                break;
            case LoadPlayerPositionMode.AfterHideFlowchart:
                forceNavigateThenEnableControl();
                break;
            case LoadPlayerPositionMode.HidePlayer:
                player.gameObject.SetActive(false);
                break;
            case LoadPlayerPositionMode.ShowPlayer:
                SettingsOverScenes.instance.ActiveFlowchartIdWhenFadeInBigMap = -1;
                player.gameObject.SetActive(true);
                loadCameraPosition();
                forceNavigateThenEnableControl();
                break;
            default:
                return;
        }
    }
    public void hide()
    {
        // A zero culling mask renders nothing, so the map is hidden without deactivating objects.
        // Controls stay locked under this transform until forceNavigateThenEnableControl releases
        // them.
        cameraThis.cullingMask = 0;
        flareLayer.enabled = false;

        disableControlAll(transform, true);
    }
    /// <summary>
    /// Moves every map's grid, navigator, buttons, triggers and colliders to the hide position,
    /// then brings only the selected map back to the origin, so one map is live. The player is
    /// placed on the navigator's node for the chosen teleport point and turned to face its
    /// direction. This relies on the indices checked in Start.
    /// </summary>
    public void loadTilemapAndPlayerAndCameraPosition()
    {
        int l_iIndex = SettingsOverScenes.instance.TilemapIndex;

        int l_iTilemapAr_Length = tilemapGridBigMapAr.Length;
        for (int i = 0; i < l_iTilemapAr_Length; i++)
        {
            tilemapGridBigMapAr[i].localPosition = StaticFunctionEvbetec.s_positionHide;
            navigation4TilemapPlayerAr[i].transform.localPosition = StaticFunctionEvbetec.s_positionHide;
            navigation4TilemapButtonManagerAr[i].transform.localPosition = StaticFunctionEvbetec.s_positionHide;
            transformMapEventTriggerGroupAr[i].localPosition = StaticFunctionEvbetec.s_positionHide;
            if (colliderBigMapAr != null)
            {
                colliderBigMapAr[i].localPosition = StaticFunctionEvbetec.s_positionHide;
            }
        }
        tilemapGridBigMapAr[l_iIndex].localPosition = Vector3.zero;
        navigation4TilemapPlayerAr[l_iIndex].transform.localPosition = Vector3.zero;
        navigation4TilemapButtonManagerAr[l_iIndex].transform.localPosition = Vector3.zero;
        transformMapEventTriggerGroupAr[l_iIndex].localPosition = Vector3.zero;
        if (colliderBigMapAr != null)
        {
            colliderBigMapAr[l_iIndex].localPosition = Vector3.zero;
        }

        Navigation4Tilemap.NodeItem l_nodeItem = navigation4TilemapPlayerAr[SettingsOverScenes.instance.TilemapIndex].getNodeItem(teleportPointsManager.navigation4TilemapButtonAr[SettingsOverScenes.instance.PlayerToTeleportPointIndex].transformMoveTo.position);

        player.transform.position = l_nodeItem.pos;
        player.faceWalkDirection(teleportPointsManager.navigation4TilemapButtonAr[SettingsOverScenes.instance.PlayerToTeleportPointIndex].teleportPointDirection);

        loadCameraPosition();
    }
    /// <summary>
    /// Places the camera for the player's current position through the active map's navigator.
    /// </summary>
    private void loadCameraPosition()
    {
        navigation4TilemapPlayerAr[SettingsOverScenes.instance.TilemapIndex].checkIsNearMapBorderAndCameraFollow(player.transform.position, true);
    }

    /// <summary>
    /// Map 0 also sets the teleport point to 2, while maps 1 and 2 keep the current one.
    /// TilemapIndex is written before the switch, so an in-range index above 2 is stored but the
    /// scene is not changed.
    /// </summary>
    public void debugSetBigMap(int i_iMapIndex)
    {
        if (i_iMapIndex < 0
            || i_iMapIndex >= tilemapGridBigMapAr.Length
        )
        {
            return;
        }


        SettingsOverScenes.instance.TilemapIndex = i_iMapIndex;
        switch (i_iMapIndex)
        {
            case 0:
                SettingsOverScenes.instance.PlayerToTeleportPointIndex = 2;
                break;
            case 1:
                break;
            case 2:
                break;
            default:
                return;
        }

        SceneManagerAVG.instance.changeScene(SceneManagerAVG.SceneName.BigMap, SceneManagerAVG.SceneName.BigMap);
    }
    /// <summary>
    /// Holds pseudo-indices outside the map array for navigators that are not maps.
    /// </summary>
    private enum TilemapIndexSpecial
    {
        Cat = -1,
    }
}
