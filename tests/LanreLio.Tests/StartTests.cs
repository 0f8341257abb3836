// The start (issue 07): Logo waits 2 s and loads Title through LoadScene; the title screen plays its intro, and the
// player's clicks complete the intro, then start a new game (logo click, black fade, loading cover, BigMap, whose start
// loads Flowcharts_Newbie, then the story: Title unloaded, the bedroom's first flowchart). The scenes are built as
// example/ builds them, with only the parts these paths use.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Fungus;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Editor data of Fungus: the common flowchart's Start block invokes these (Fungus's Invoke Method).
public class StartInvokeCommonStart : Command
{
    /// <summary>
    /// Finds the FungusManager above the command, calls loadStageBackground and then
    /// activeCurrentFlowchart, and continues the block; in the scene built below, the Common
    /// flowchart is a child of the Fungus object, so fm is found.
    /// </summary>
    public override void OnEnter() { var fm = GetComponentInParent<FungusManager>(); fm.loadStageBackground(); fm.activeCurrentFlowchart(); Continue(); }
}

/// <summary>
/// Each test builds the four scenes through Begin and drives them only by Engine time and clicks,
/// ending with no exceptions recorded.
/// </summary>
public class StartTests : GameTest
{
    /// <summary>
    /// Kept by the Title builder for the checks: the click surface, the logo and name graphics, the
    /// black fade and the owner of the loading cover.
    /// </summary>
    SceneTitle title; Button screen; Image logo, fade; Text name; MemberAnimationManager member;

    public StartTests()
    {   // the game's singletons and the story data (static, loaded once a run) left by an earlier test
        // For every UnityEngine.Object type in the game's assembly, each writable static field of
        // that same type, such as a static instance of its own class, is set to null, so each
        // test's Begin makes the singletons afresh.
        foreach (var t in typeof(SceneBigMap).Assembly.GetTypes().Where(t => typeof(UnityEngine.Object).IsAssignableFrom(t)))
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == t && !f.IsInitOnly) f.SetValue(null, null);
        // Only non-public statics of AssetBundlesManager: AssetBundle fields are set to null and
        // dictionaries are cleared in place; IsInitOnly is not checked here, so readonly
        // dictionaries are cleared too.
        foreach (var f in typeof(AssetBundlesManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (f.FieldType == typeof(AssetBundle)) f.SetValue(null, null); else if (f.GetValue(null) is IDictionary d) d.Clear();
    }

    /// <summary>
    /// Sizes the RectTransform w by h; unlike R in StageTests it leaves the position as it is.
    /// </summary>
    static RectTransform R(string n, Transform p, float w = 0, float h = 0) { var r = C<RectTransform>(n, p); r.sizeDelta = new Vector2(w, h); return r; }
    /// <summary>
    /// One GameObject holds the flowchart, a Block named Start with the given commands added in
    /// order, and a MessageReceived for Start; with no commands the block is empty.
    /// </summary>
    static Flowchart Chart(string n, Transform p, params Type[] commands)
    {
        var g = Go(n, p, typeof(Flowchart), typeof(Block), typeof(MessageReceived)); var b = g.GetComponent<Block>(); b.BlockName = "Start";
        foreach (var c in commands) b.CommandList.Add((Command)g.AddComponent(c));
        var h = g.GetComponent<MessageReceived>(); h.message = "Start"; h.ParentBlock = b;
        return g.GetComponent<Flowchart>();
    }
    /// <summary>
    /// Clears the graphic so it starts invisible; a colour tween gets white as its end value, and
    /// the delay, duration and bPlayOnAwake are set as given.
    /// </summary>
    static T Tween<T>(Graphic g, float delay, float duration, bool onAwake) where T : DOTweenBasic
    {
        g.color = Color.clear;
        var t = g.gameObject.AddComponent<T>();
        if (t is DOTweenColor c) c.valueEnd = Color.white;
        t.fDelay = delay; t.fDuration = duration; t.bPlayOnAwake = onAwake;
        return t;
    }

    void Begin()
    {
        // LoadScene and EventSystemSingleton are later found in DontDestroyOnLoad, while SceneLogo
        // is gone after Title loads.
        Engine.RegisterScene("Logo", 0, () =>
        {
            new GameObject("LoadScene", typeof(LoadScene));
            new GameObject("EventSystem", typeof(EventSystem), typeof(EventSystemSingleton));
            new GameObject("SceneLogo", typeof(SceneLogo));
        });
        Engine.RegisterScene("Title", 1, () =>
        {
            var cv = C<RectTransform>("CanvasTitle"); cv.sizeDelta = new Vector2(1920, 1080);
            var dyn = cv.gameObject.AddComponent<CanvasDynamic>();
            var group = C<RectTransform>("DOTweenStartGroup", cv);
            // Once Title loads, the logo fades in from 0.5 s to 2.0 s and the name from 1.5 s to
            // 3.0 s; the name tween's onComplete calls dyn.onDOTweenComplete.
            logo = C<Image>("Logo", group); Tween<DOTweenColor>(logo, 0.5f, 1.5f, true);
            name = C<Text>("GameName", group); Tween<DOTweenColor>(name, 1.5f, 1.5f, true).onComplete.AddListener(dyn.onDOTweenComplete);
            Set(dyn, "gameObjectDOTweenStartGroup", group.gameObject);
            dyn.shiningLineAnimationLogo = C<ShiningLineAnimation>("ShiningLine", logo.transform);
            var glow = C<Image>("LogoGlow", cv);
            // The logo click's glow tweens last 0.5 s and do not play on awake; the new game is
            // expected to show the loading cover only after that 0.5 s.
            dyn.dotweenColorClickLogo = Tween<DOTweenColor>(glow, 0, 0.5f, false); dyn.dotweenScaleClickLogo = Tween<DOTweenScale>(glow, 0, 0.5f, false);
            screen = C<Button>("Screen", cv);
            title = C<SceneTitle>("SceneTitle");
            title.cameraThis = C<Camera>("Main Camera"); title.cameraTitleEffect = C<Camera>("CameraTitleEffect");
            title.canvasGroupAll = cv.gameObject.AddComponent<CanvasGroup>(); title.canvasDynamic = dyn;
            title.canvasTitleEffect = C<CanvasTitleEffect>("CanvasTitleEffect");
            title.canvasTitleEffect.particleLeafFly = C<ParticleSystem>("LeafFly", title.canvasTitleEffect.transform);
            // The background's 1.5 s tween does not play on awake; NewGame is expected at the
            // origin once it is done.
            title.dotweenColorBg = Tween<DOTweenColor>(C<Image>("Background", cv), 0, 1.5f, false);
            title.transformNewGame = C<RectTransform>("NewGame", cv);
            // Every screen click goes to title.onClickScreen: during the intro it completes the
            // intro, and after the intro it starts the new game.
            screen.onClick.AddListener(title.onClickScreen);
            // With bTween on, the fade is expected to take 0.3 s to black at the new game and 5 s
            // back to clear once the story starts.
            fade = C<Image>("FadeBlackScreen"); var f = fade.gameObject.AddComponent<FadeBlackScreen>(); Set(f, "imageFadeBlackScreen", fade); f.bTween = true;
            C<SceneManagerAVG>("SceneManagerAVG"); C<SettingsOverScenes>("SettingsOverScenes"); C<InputManager>("InputManager");
            var m = C<MemberSaveDataManager>("MemberSaveDataManager");
            m.memberAnimationManager = member = m.gameObject.AddComponent<MemberAnimationManager>();
            // The loading cover counts as shown only while its local position is the origin.
            member.LoadingAnimation = Go("Loading", m.transform, typeof(Button), typeof(BackgroundAnimation)).GetComponent<BackgroundAnimation>();
        });
        // BigMap, only what the new game passes through: the canvases that live on and a map with no walls, routes or triggers
        Engine.RegisterScene("BigMap", 2, () =>
        {
            // The stage title and the time-and-weather parts are read once the story starts: their
            // texts, and both rects at the origin.
            var cv = R("CanvasStageTitle", null, 1920, 1080); var st = cv.gameObject.AddComponent<CanvasStageTitle>(); st.rectCanvas = cv;
            st.rectTitleContent = R("TitleContent", cv, 400, 80); st.textTitle = C<Text>("Title", cv); st.textContent = C<Text>("Content", cv);
            st.backButton = C<Button>("Back", cv); st.rectBackBtn = (RectTransform)st.backButton.transform; Set(st, "transformHide", cv);
            var clock = st.canvasTimeAndWeather = C<CanvasTimeAndWeather>("TimeAndWeather", cv); st.rectTimeAndWeather = (RectTransform)clock.transform;
            clock.textDate = C<Text>("Date", cv); clock.textTime = C<Text>("Time", cv);
            var debug = C<CanvasDebug>("CanvasDebug"); debug.transformContent = R("Content", debug.transform); debug.debugFlagListBox = C<DebugFlagListBox>("Flags", debug.transform);
            var notes = C<NoteManager>("NoteManager"); notes.rectTransformOffset = (RectTransform)notes.transform;
            notes.mainAnimation = C<DialogMoveAnimation>("Notes", notes.transform); notes.mainAnimation.gameObject.SetActive(false);
            Set(notes, "noteAssetBundlesManager", notes.gameObject.AddComponent<NoteAssetBundlesManager>()); Set(notes, "noteItemAr", new NoteItem[0]);
            var map = C<SceneBigMap>("SceneBigMap"); var m = map.transform;
            map.canvasGroupUI = C<CanvasGroup>("UI", m); map.canvasGroupNavigation = C<CanvasGroup>("Navigation", m); map.canvasGroupNavigationButton = C<CanvasGroup>("Buttons", m);
            map.cameraThis = C<Camera>("CameraBigMap", m); map.flareLayer = map.cameraThis.gameObject.AddComponent<FlareLayer>();
            map.cameraManager = map.cameraThis.gameObject.AddComponent<AVG.CameraManager>(); Set(map.cameraManager, "cameraThis", map.cameraThis);
            map.player = C<Player>("Player", m); map.canvasZoomMap = ZoomMap(m, map.player); map.tilemapRendererManager = C<TilemapRendererManager>("Tilemaps", m); map.tilemapRendererManager.materialTimeSlotAr = new Material[0];
            map.tilemapGridBigMapAr = new Transform[] { R("Grid0", m) }; map.colliderBigMapAr = new Transform[0];
            map.navigation4TilemapPlayerAr = new[] { C<Navigation4Tilemap>("Navigation0", m) }; map.navigation4TilemapButtonManagerAr = new Navigation4TilemapButtonManager[0];
            map.teleportPointsManager = C<TeleportPointsManager>("Teleports", m);
            // Enumerable.Repeat fills all four entries with the same single Point component.
            map.teleportPointsManager.navigation4TilemapButtonAr = Enumerable.Repeat(C<Navigation4TilemapButton>("Point", m), 4).ToArray();
            map.canvasMainMenuBigMap = C<CanvasMainMenuBigMap>("CanvasMainMenu", m); map.canvasMainMenuBigMap.mapNavigationAnimationManager = C<MapNavigationAnimationManager>("MapNavigation", m);
            map.canvasMainMenuBigMap.mapNavigationAnimationManager.navigation4TilemapButtonZoomManagerAr = new Navigation4TilemapButtonZoomManager[0];
            map.gameObject.AddComponent<MapEventTriggerManager>().gameObjectFlowchartId_StayTheSameSceneAr = new[] { Go("WeaponTrigger", m) };
        });
        // Flowcharts_Newbie: SceneFlowcharts (story data from the `fungus` bundle) and Fungus with the flowcharts -1 and 1010
        Engine.RegisterScene("Flowcharts_Newbie", 3, () =>
        {
            // The SayDialog object here holds only a DialogInput.
            var sf = C<SceneFlowcharts>("SceneFlowcharts"); sf.assetBundlesManager = sf.gameObject.AddComponent<AssetBundlesManager>(); C<DialogInput>("SayDialog");
            var fm = sf.assetBundlesManager.fungusManager = C<FungusManager>("Fungus"); var t = fm.transform;
            fm.canvasGroupAll = fm.gameObject.AddComponent<CanvasGroup>(); fm.cameraMain = C<Camera>("CameraFlowcharts", t); fm.flareLayer = fm.cameraMain.gameObject.AddComponent<FlareLayer>();
            // Flowchart -1 has an empty Start block, and 1010 changes the stage background to 臥室,
            // whose title and Scene_003_00s sprite the second test checks.
            fm.transformFlowchartGroup = R("Flowcharts", t); Chart("-1", fm.transformFlowchartGroup);
            var bg = Chart("1010", fm.transformFlowchartGroup, typeof(ChangeStageBackgroundCommand)).GetComponent<ChangeStageBackgroundCommand>();
            bg.changeStageBgCommandType = ChangeStageBgCommandType.換舞台背景; bg.libraryStage = StageLibrary.Stage.臥室;
            // The Common flowchart's Start block is StartInvokeCommonStart, which calls back into
            // fm.
            Set(fm, "flowchartCommon", Chart("Common", t, typeof(StartInvokeCommonStart)));
            fm.imageStageBackground = C<Image>("StageBackground", t); fm.canvasGroupStage = C<CanvasGroup>("Stage", t);
            fm.canvasGroupUiFrontOfSayDialog = C<CanvasGroup>("UiFront", t); fm.gameObjectMenuDialog = Go("MenuDialog", t);
            // The three collider pools exist but hold no zones.
            var sc = fm.stageColliderManager = C<StageColliderManager>("StageColliders", t); sc.colliderMaster = R("Master", t); sc.colliderCommon = R("Common", t); sc.colliderChartacter = R("Character", t);
            var order = Go("OrderGame", t); order.SetActive(false); fm.orderGameManger = order.AddComponent<OrderGameManger>();
        });
        // Loading Logo starts the chain; every later scene is loaded by the game's own code.
        SceneManager.LoadScene("Logo");
    }
    /// <summary>
    /// Any position but the local origin, hide positions included, counts as hidden.
    /// </summary>
    static bool Shown(Transform t) => t.localPosition == Vector3.zero;

    [Fact]
    public void LogoLoadsTitleAfterTwoSecondsAndTheIntroPlays()
    {
        Begin();
        // After 1.9 s the scene is still Logo, and after 2.1 s it is Title, so the 2 s wait falls
        // between the two checks.
        Engine.Run(1.9f);
        Assert.Equal("Logo", SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.True(LoadScene.instance && EventSystemSingleton.eventSystemInstance);   // kept across the load
        Assert.Equal("DontDestroyOnLoad", LoadScene.instance.gameObject.scene.name);
        Assert.False(UnityEngine.Object.FindObjectOfType<SceneLogo>());
        // Just after the load the logo's 0.5 s delay has not ended, and NewGame is not yet at the
        // origin.
        Assert.True(logo.color.a < 0.01f && !Shown(title.transformNewGame));
        // 2.1 + 3.2 = 5.3 s, about 3.3 s after Title loaded: past the name tween's end at 3.0 s
        // and the background's 1.5 s.
        Engine.Run(3.2f);                                              // the intro's tweens run to their end
        Assert.Equal(1f, name.color.a, 3);
        Assert.True(title.canvasTitleEffect.particleLeafFly.isPlaying); // onDOTweenComplete: the leaves fly
        Assert.True(Shown(title.transformNewGame));                     // the background's tween is done
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClicksCompleteTheIntroThenStartANewGameThatReachesTheStory()
    {
        Begin();
        // Title loaded at about 2.0 s, so the intro is about 0.5 s in and the logo has barely
        // started.
        Engine.Run(2.5f);
        UIHost.Click(screen.gameObject);                                // during the intro: completeAll
        // Completing the intro puts every intro tween at its end, and the name's onComplete starts
        // the leaves.
        Assert.True(logo.color.a > 0.99f && name.color.a > 0.99f && title.canvasTitleEffect.particleLeafFly.isPlaying);
        Engine.Run(0.1f);
        UIHost.Click(screen.gameObject);                                // after it: the logo click, then startNewGame
        // The title's canvas group stops taking input as soon as the new game starts.
        Assert.False(title.canvasGroupAll.interactable);
        Engine.Run(0.45f);
        Assert.False(Shown(member.LoadingAnimation.transform));         // waits the logo click's 0.5 s
        Engine.Run(0.1f);
        // At 0.55 s after the click, past the logo click's 0.5 s, the cover shows and player
        // control is banned.
        Assert.True(Shown(member.LoadingAnimation.transform) && InputManager.instance.BanPlayerControl);
        Engine.Run(0.35f);                                              // the black fade (0.3 s) is done
        Assert.Equal(1f, fade.color.a, 3);
        // Behind the black fade, the title canvas is transparent and its camera renders no layers.
        Assert.True(title.canvasGroupAll.alpha == 0 && title.cameraThis.cullingMask == 0);
        // Allows up to 2 s for BigMap to start and for Flowcharts_Newbie to become the current
        // scene.
        Assert.True(Engine.RunUntil(() => SceneManagerAVG.instance.SceneNameNow == SceneManagerAVG.SceneName.Flowcharts_Newbie, 2));
        Assert.True(SceneBigMap.instance.Started && SceneManager.GetSceneByName("Flowcharts_Newbie").isLoaded);
        Assert.Equal(0, SceneBigMap.instance.cameraThis.cullingMask);           // the map hides behind the story
        Assert.False(Shown(member.LoadingAnimation.transform));
        // PlayerFlagDictionary holds only the key 1010; flowcharts -1 and Common added none.
        Assert.Equal(new[] { "1010" }, SettingsOverScenes.instance.PlayerFlagDictionary.Keys);   // the story's first flowchart played
        var st = CanvasStageTitle.instance; var clock = st.canvasTimeAndWeather;
        // The stage title comes from 1010's background command, with its rect at the origin.
        Assert.Equal(("臥室", Vector3.zero), (st.textTitle.text, st.rectTitleContent.localPosition));
        // The clock's texts are set, and its rect is at the origin, by the time the story starts.
        Assert.Equal(("2018年10月8日 星期一", "09:45", Vector3.zero), (clock.textDate.text, clock.textTime.text, st.rectTimeAndWeather.localPosition));
        Assert.Equal("Scene_003_00s", SceneFlowcharts.instance.assetBundlesManager.fungusManager.imageStageBackground.sprite.name);
        // Title is only checked as unloaded after one more Step.
        Engine.Step();
        Assert.False(SceneManager.GetSceneByName("Title").isLoaded);
        Engine.Run(5.2f);                                               // the story fades in slowly (5 s)
        // Once the fade ends the black image is clear and the player has control again.
        Assert.True(fade.color.a == 0 && !InputManager.instance.BanPlayerControl);
        Assert.Empty(Engine.Exceptions);
    }
}
