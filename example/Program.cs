// The start (not part of the game; stands in for the Unity player): it does the engine's part and no more. It registers
// the Logo and Title scenes (their root objects, fields wired as the scenes have them), loads Logo, runs the frames in
// real time, clicks the title screen as the player would and prints what happens. With GAME_SERVER_URL pointing at the
// server stand-in (stubs/GameServer) the title screen also logs in (checkLogin). The new game goes through as little of
// BigMap and Flowcharts_Newbie as it needs, to the story's first flowchart (from the `fungus` bundle's data).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Fungus;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static readonly Stopwatch clock = Stopwatch.StartNew();
    static readonly List<(string what, Func<string> state, string[] last)> watch = new List<(string, Func<string>, string[])>();
    static SceneTitle title;
    static Button screen;

    static void Main()
    {
        Engine.LogSink = (t, m) => Say(t == LogType.Log ? "Debug.Log: " + m : t + ": " + m.Split('\n')[0]);
        SceneManager.sceneLoaded += (s, m) => Say("scene loaded: " + s.name + (m == LoadSceneMode.Additive ? " (additive)" : ""));
        SceneManager.sceneUnloaded += s => { if (s.buildIndex >= 0) Say("scene unloaded: " + s.name); };
        Engine.RegisterScene("Logo", 0, Logo);
        Engine.RegisterScene("Title", 1, Title);
        Engine.RegisterScene("BigMap", 2, BigMap);
        Engine.RegisterScene("Flowcharts_Newbie", 3, Flowcharts);
        SceneManager.LoadScene("Logo");
        Frames(5, () => title);
        bool online = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL"));
        if (online) MemberSaveDataManager.instance.setUserKey_Only();   // the title scene asks the server for the news key
        Frames(1);
        Click();                                                        // during the intro: the intro completes at once
        Frames(1.5);
        if (online)
        {
            Say("checkLogin (the title's login)");
            title.checkLogin();
            Frames(10, () => watch.Any(w => w.what.EndsWith("dialog") && w.last[0] != "hidden"));
            Frames(2.5);
        }
        else Say("GAME_SERVER_URL is not set: no login (start stubs/GameServer and set it to its address)");
        Click();                                                        // after the intro: logo click, then a new game
        Frames(10, () => SceneManagerAVG.instance.SceneNameNow == SceneManagerAVG.SceneName.Flowcharts_Newbie);
        Frames(5.5);                                                    // the story's slow fade-in (5 s)
        Say("end (the story goes on from its first flowchart)");
    }

    static void Say(string s) => Console.WriteLine($"[{Time.time,6:0.00}s] {s}");
    static void Click() { Say("the player clicks the title screen"); UIHost.Click(screen.gameObject); }

    // Steps the engine at 60 frames a second of real time, printing each watched state that changes.
    static void Frames(double seconds, Func<bool> until = null)
    {
        double end = Time.time + seconds;
        while (Time.time < end && !(until?.Invoke() ?? false))
        {
            Engine.Step();
            foreach (var w in watch)
            {
                string s; try { s = w.state(); } catch (Exception) { s = "gone"; }
                if (s != w.last[0]) { w.last[0] = s; Say(w.what + ": " + s); }
            }
            int wait = (int)(Engine.FrameCount * 1000 / 60 - clock.ElapsedMilliseconds);
            if (wait > 0) System.Threading.Thread.Sleep(wait);
        }
    }
    static void Watch(string what, Func<string> state) => watch.Add((what, state, new string[1]));
    static string Seen(Graphic g) => g.color.a >= 0.99f ? "shown" : g.color.a <= 0.01f ? "hidden" : "fading";
    static string At(Transform t) => t.localPosition == StaticFunctionEvbetec.s_positionHide ? "hidden" : "shown";

    static GameObject Go(string n, Transform p, params Type[] t)
    {
        var g = new GameObject(n, new[] { typeof(RectTransform) }.Concat(t).ToArray());
        if (p) g.transform.SetParent(p, false);
        return g;
    }
    static T C<T>(string n, Transform p = null) where T : Component => Go(n, p, typeof(T)).GetComponent<T>();
    static RectTransform R(string n, Transform p, float w, float h) { var r = C<RectTransform>(n, p); r.sizeDelta = new Vector2(w, h); return r; }
    static void Set(object o, string f, object v) => o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, v);
    static T Tween<T>(Graphic g, Color from, Color to, float delay, float duration, bool onAwake) where T : DOTweenBasic
    {
        g.color = from;
        var t = g.gameObject.AddComponent<T>();
        if (t is DOTweenColor c) c.valueEnd = to;
        t.fDelay = delay; t.fDuration = duration; t.bPlayOnAwake = onAwake;
        return t;
    }

    // Logo: the loader and the event system that live on, and SceneLogo (waits 2 s, then loads Title).
    static void Logo()
    {
        new GameObject("LoadScene", typeof(LoadScene));
        new GameObject("EventSystem", typeof(EventSystem), typeof(EventSystemSingleton));
        new GameObject("SceneLogo", typeof(SceneLogo));
    }

    // Title: the intro (logo and name fade in, then the shining line and the leaves), the screen button, the new-game
    // mark; the managers that live on: FadeBlackScreen, SceneManagerAVG, SettingsOverScenes, InputManager,
    // MemberSaveDataManager with its loading cover and member dialog, and the common message dialog.
    static void Title()
    {
        var cv = R("CanvasTitle", null, 1920, 1080);
        cv.gameObject.AddComponent<Canvas>();
        var dyn = cv.gameObject.AddComponent<CanvasDynamic>();
        var bg = Tween<DOTweenColor>(C<Image>("Background", cv), Color.clear, Color.white, 0, 1.5f, false);
        var group = R("DOTweenStartGroup", cv, 1920, 1080);
        var logo = C<Image>("Logo", group);
        Tween<DOTweenColor>(logo, Color.clear, Color.white, 0.5f, 1.5f, true);
        var name = C<Text>("GameName", group); name.text = "LanreLio";
        Tween<DOTweenColor>(name, Color.clear, Color.white, 1.5f, 1.5f, true).onComplete.AddListener(dyn.onDOTweenComplete);
        Set(dyn, "gameObjectDOTweenStartGroup", group.gameObject);
        dyn.shiningLineAnimationLogo = C<ShiningLineAnimation>("ShiningLine", logo.transform);
        var glow = C<Image>("LogoGlow", cv);
        dyn.dotweenColorClickLogo = Tween<DOTweenColor>(glow, Color.clear, Color.white, 0, 0.5f, false);
        dyn.dotweenScaleClickLogo = Tween<DOTweenScale>(glow, Color.clear, Color.clear, 0, 0.5f, false);
        dyn.dotweenScaleClickLogo.valueEnd = new Vector3(1.1f, 1.1f, 1);
        screen = C<Button>("Screen", cv);
        var effect = C<CanvasTitleEffect>("CanvasTitleEffect");
        effect.particleLeafFly = C<ParticleSystem>("LeafFly", effect.transform);

        title = C<SceneTitle>("SceneTitle");
        title.cameraThis = C<Camera>("Main Camera"); title.cameraTitleEffect = C<Camera>("CameraTitleEffect");
        title.canvasGroupAll = cv.gameObject.AddComponent<CanvasGroup>(); title.canvasDynamic = dyn; title.canvasTitleEffect = effect;
        title.dotweenColorBg = bg; title.transformNewGame = R("NewGame", cv, 300, 80);
        screen.onClick.AddListener(title.onClickScreen);

        var fade = C<Image>("FadeBlackScreen"); var fader = fade.gameObject.AddComponent<FadeBlackScreen>();
        Set(fader, "imageFadeBlackScreen", fade); fader.bTween = true;
        C<SceneManagerAVG>("SceneManagerAVG"); C<SettingsOverScenes>("SettingsOverScenes"); C<InputManager>("InputManager");

        var mc = R("MemberSaveDataManager", null, 1920, 1080);
        mc.gameObject.AddComponent<MemberSaveDataManager>().memberAnimationManager = mc.gameObject.AddComponent<MemberAnimationManager>();
        var anim = mc.GetComponent<MemberAnimationManager>();
        anim.LoadingAnimation = Go("Loading", mc, typeof(Button), typeof(BackgroundAnimation)).GetComponent<BackgroundAnimation>();
        anim.memberDataAnimation = C<DialogMoveAnimation>("MemberData", mc);
        anim.memberDataAnimation.rectCanvas = mc; anim.memberDataAnimation.rectPanel = R("Panel", anim.memberDataAnimation.transform, 600, 200);
        anim.memberDataDisplay = anim.memberDataAnimation.rectPanel.gameObject.AddComponent<MemberDataDisplay>();
        anim.memberDataDisplay.textTitle = C<Text>("Title", anim.memberDataAnimation.rectPanel);
        anim.memberDataDisplay.textAccountContent = C<Text>("Account", anim.memberDataAnimation.rectPanel);

        var cd = C<CommonDialogAction>("CommonDialog");
        cd.buttonConfirm = C<Button>("Confirm", cd.transform); cd.buttonClose = C<Button>("Close", cd.transform);
        cd.rectConfirm = (RectTransform)cd.buttonConfirm.transform; cd.rectClose = (RectTransform)cd.buttonClose.transform;
        cd.textTitle = C<Text>("Title", cd.transform); cd.textContent = C<Text>("Content", cd.transform);
        var scale = C<ScaleEnlargeAnimation>("Dialog", cd.transform); scale.rectTransformPlane = R("Plane", scale.transform, 800, 400);
        Set(cd, "ScaleEnlargeAnimation", scale);

        Watch("logo", () => Seen(logo)); Watch("game name", () => Seen(name) + (name.color.a > 0.99f ? " \"" + name.text + "\"" : ""));
        Watch("background", () => Seen(bg.GetComponent<Image>()));
        Watch("leaves effect", () => effect.particleLeafFly.isPlaying ? "playing" : "stopped");
        Watch("new-game mark", () => At(title.transformNewGame));
        Watch("screen", () => title.canvasGroupAll.interactable ? "takes clicks" : "locked");
        Watch("black fade", () => Seen(fade));
        Watch("loading cover", () => At(anim.LoadingAnimation.transform));
        Watch("member dialog", () => At(anim.memberDataAnimation.transform) == "hidden" ? "hidden"
            : anim.memberDataDisplay.textTitle.text + " " + anim.memberDataDisplay.textAccountContent.text);
        Watch("message dialog", () => cd.getActive() ? cd.textTitle.text + ": " + cd.textContent.text : "hidden");
    }

    // BigMap, only what the new game passes through: the canvases that live on (the stage title with the clock, the debug
    // flag list, the notes) and SceneBigMap with one map (no walls, routes, triggers or menu options), which loads
    // Flowcharts_Newbie and hides until the story sends the player out.
    static void BigMap()
    {
        var cv = R("CanvasStageTitle", null, 1920, 1080); var st = cv.gameObject.AddComponent<CanvasStageTitle>(); st.rectCanvas = cv;
        st.rectTitleContent = R("TitleContent", cv, 400, 80); st.textTitle = C<Text>("Title", st.rectTitleContent); st.textContent = C<Text>("Content", st.rectTitleContent);
        st.backButton = C<Button>("Back", cv); st.rectBackBtn = (RectTransform)st.backButton.transform; Set(st, "transformHide", cv);
        var clock = st.canvasTimeAndWeather = C<CanvasTimeAndWeather>("TimeAndWeather", cv); st.rectTimeAndWeather = (RectTransform)clock.transform;
        clock.textDate = C<Text>("Date", clock.transform); clock.textTime = C<Text>("Time", clock.transform);
        var debug = C<CanvasDebug>("CanvasDebug"); debug.transformContent = R("Content", debug.transform, 600, 800);
        debug.debugFlagListBox = C<DebugFlagListBox>("Flags", debug.transformContent);
        var notes = C<NoteManager>("NoteManager"); notes.rectTransformOffset = (RectTransform)notes.transform;
        notes.mainAnimation = C<DialogMoveAnimation>("Notes", notes.transform); notes.mainAnimation.gameObject.SetActive(false);
        Set(notes, "noteAssetBundlesManager", notes.gameObject.AddComponent<NoteAssetBundlesManager>()); Set(notes, "noteItemAr", new NoteItem[0]);

        var map = C<SceneBigMap>("SceneBigMap"); var m = map.transform; var ui = R("CanvasBigMap", m, 1920, 1080);
        map.canvasGroupUI = ui.gameObject.AddComponent<CanvasGroup>(); map.canvasGroupNavigation = C<CanvasGroup>("Navigation", ui);
        map.canvasGroupNavigationButton = C<CanvasGroup>("NavigationButtons", ui);
        map.cameraThis = C<Camera>("CameraBigMap", m); map.flareLayer = map.cameraThis.gameObject.AddComponent<FlareLayer>();
        map.cameraManager = map.cameraThis.gameObject.AddComponent<AVG.CameraManager>(); Set(map.cameraManager, "cameraThis", map.cameraThis);
        map.player = C<Player>("Player", m);
        var zoom = map.canvasZoomMap = C<CanvasZoomMap>("CanvasZoomMap", ui); zoom.canvasGroup = zoom.gameObject.AddComponent<CanvasGroup>();   // the zoom map: hidden till the wheel turns down
        zoom.navigation4TilemapButtonZoomManagerAr = new Navigation4TilemapButtonZoomManager[0];
        Set(zoom, "sprite2DMapAr", new[] { Sprite.Create(new Texture2D(640, 384), new Rect(0, 0, 640, 384), Vector2.zero) });
        Set(zoom, "transformContent", R("Content", zoom.transform, 640, 384)); Set(zoom, "imageMap", C<Image>("Map", zoom.transform));
        Set(zoom, "canvasScalerMatchMode", Go("Scaler", zoom.transform, typeof(CanvasScaler), typeof(CanvasScalerMatchMode)).GetComponent<CanvasScalerMatchMode>());
        var sw = R("SwitchButtons", zoom.transform, 200, 80); Set(zoom, "transformSwitchButtonAr", new Transform[] { R("ZoomIn", sw, 100, 80), R("ZoomOut", sw, 100, 80) });
        Set(zoom, "player", map.player); Set(zoom, "animatorPlayerZoom", C<Animator>("PlayerZoom", R("PlayerMark", zoom.transform, 32, 32)));
        map.tilemapRendererManager = C<TilemapRendererManager>("Tilemaps", m); map.tilemapRendererManager.materialTimeSlotAr = new Material[0];
        map.tilemapGridBigMapAr = new Transform[] { R("Grid0", map.tilemapRendererManager.transform, 0, 0) }; map.colliderBigMapAr = new Transform[0];
        map.navigation4TilemapPlayerAr = new[] { C<Navigation4Tilemap>("Navigation0", map.canvasGroupNavigation.transform) };
        map.navigation4TilemapButtonManagerAr = new Navigation4TilemapButtonManager[0];
        map.teleportPointsManager = C<TeleportPointsManager>("Teleports", m);   // points by stage: 2 (the default) and 3 (臥室) are asked for
        map.teleportPointsManager.navigation4TilemapButtonAr = Enumerable.Repeat(C<Navigation4TilemapButton>("Point", map.teleportPointsManager.transform), 4).ToArray();
        map.canvasMainMenuBigMap = C<CanvasMainMenuBigMap>("CanvasMainMenu", ui);
        map.canvasMainMenuBigMap.mapNavigationAnimationManager = C<MapNavigationAnimationManager>("MapNavigation", ui);
        map.canvasMainMenuBigMap.mapNavigationAnimationManager.navigation4TilemapButtonZoomManagerAr = new Navigation4TilemapButtonZoomManager[0];
        map.gameObject.AddComponent<MapEventTriggerManager>().gameObjectFlowchartId_StayTheSameSceneAr = new[] { Go("WeaponTrigger", m) };

        Watch("story scene", () => SceneManagerAVG.instance.SceneNameNow.ToString().Replace("Error", "none"));
        Watch("stage title", () => st.rectTitleContent.localPosition == Vector3.zero ? "shown \"" + st.textTitle.text + "\"" : "hidden");
        Watch("clock", () => st.rectTimeAndWeather.localPosition == Vector3.zero ? "shown " + clock.textDate.text + " " + clock.textTime.text : "hidden");
    }

    // Flowcharts_Newbie: SceneFlowcharts, which loads the story data from the `fungus` bundle, the say dialog's input and
    // Fungus, the story's stage: FungusManager with its parts, the common flowchart and the story's flowcharts by id:
    // -1 (played when no id matches) and 1010 (the story's first: the bedroom). Fungus is wired in the scene: the bundle's
    // "Fungus" prefab would be made in the active scene, Title, which the new game unloads.
    static void Flowcharts()
    {
        var sf = C<SceneFlowcharts>("SceneFlowcharts"); sf.assetBundlesManager = sf.gameObject.AddComponent<AssetBundlesManager>();
        C<DialogInput>("SayDialog");
        var fm = C<FungusManager>("Fungus"); var t = fm.transform;
        fm.canvasGroupAll = fm.gameObject.AddComponent<CanvasGroup>();
        fm.cameraMain = C<Camera>("CameraFlowcharts", t); fm.flareLayer = fm.cameraMain.gameObject.AddComponent<FlareLayer>();
        fm.transformFlowchartGroup = R("Flowcharts", t, 0, 0);
        Chart("-1", fm.transformFlowchartGroup, typeof(FlowchartPlays));
        var bg = Chart("1010", fm.transformFlowchartGroup, typeof(FlowchartPlays), typeof(ChangeStageBackgroundCommand)).GetComponent<ChangeStageBackgroundCommand>();
        bg.changeStageBgCommandType = ChangeStageBgCommandType.換舞台背景; bg.libraryStage = StageLibrary.Stage.臥室;
        Set(fm, "flowchartCommon", Chart("Common", t, typeof(InvokeCommonStart)));
        fm.imageStageBackground = C<Image>("StageBackground", t); fm.canvasGroupStage = fm.imageStageBackground.gameObject.AddComponent<CanvasGroup>();
        fm.canvasGroupUiFrontOfSayDialog = C<CanvasGroup>("UiFront", t); fm.gameObjectMenuDialog = Go("MenuDialog", t);
        var sc = fm.stageColliderManager = C<StageColliderManager>("StageColliders", t);
        sc.colliderMaster = R("Master", sc.transform, 0, 0); sc.colliderCommon = R("Common", sc.transform, 0, 0); sc.colliderChartacter = R("Character", sc.transform, 0, 0);
        var order = Go("OrderGame", t); order.SetActive(false); fm.orderGameManger = order.AddComponent<OrderGameManger>();
        sf.assetBundlesManager.fungusManager = fm;
        Watch("stage background", () => fm.imageStageBackground.sprite?.name ?? "none");
    }
    static Flowchart Chart(string name, Transform p, params Type[] commands)
    {
        var g = Go(name, p, typeof(Flowchart), typeof(Block), typeof(MessageReceived)); var b = g.GetComponent<Block>(); b.BlockName = "Start";
        foreach (var c in commands) b.CommandList.Add((Command)g.AddComponent(c));
        var h = g.GetComponent<MessageReceived>(); h.message = "Start"; h.ParentBlock = b;
        return g.GetComponent<Flowchart>();
    }
}

// Editor data of Fungus: the common flowchart's Start block invokes FungusManager.loadStageBackground and
// activeCurrentFlowchart (Fungus's Invoke Method); a story flowchart's first command here tells that it plays.
class InvokeCommonStart : Command
{
    public override void OnEnter() { var fm = GetComponentInParent<FungusManager>(); fm.loadStageBackground(); fm.activeCurrentFlowchart(); Continue(); }
}
class FlowchartPlays : Command
{
    public override void OnEnter() { UnityEngine.Debug.Log("flowchart " + GetFlowchart().GetName() + " plays"); Continue(); }
}
