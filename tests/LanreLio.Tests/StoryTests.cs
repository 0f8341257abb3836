// Story core (issue 12): scene changes and fades (SceneManagerAVG, FadeBlackScreen), flowchart selection from the
// `fungus` bundle (FungusManager, AssetBundlesManager), stage title and in-game clock (CanvasStageTitle, CanvasTimeAndWeather).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fungus;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Scn = SceneManagerAVG.SceneName;

// Editor data of the Fungus prefab: the common flowchart's Start block invokes FungusManager.loadStageBackground and
// activeCurrentFlowchart (Fungus's Invoke Method); each story flowchart's first command tells that it ran.
public class StoryInvokeCommonStart : Command
{
    /// <summary>
    /// Gets the FungusManager from the parents, loads the stage background first and then activates
    /// the current flowchart. Continue lets the common Start block move on, so a flowchart without
    /// this command would stall here.
    /// </summary>
    public override void OnEnter() { var fm = GetComponentInParent<FungusManager>(); fm.loadStageBackground(); fm.activeCurrentFlowchart(); Continue(); }
}
/// <summary>
/// Writes "ran " plus the flowchart's name to the log. Ran reads these lines back, so a test can
/// check which story flowcharts played and in what order.
/// </summary>
public class StoryRanCommand : Command
{
    public override void OnEnter() { UnityEngine.Debug.Log("ran " + GetFlowchart().GetName()); Continue(); }
}

/// <summary>
/// Builds by hand the scene objects the story code expects and drives frames and time through
/// Engine. Each test builds only the part it needs: Main alone, or Main plus the Fungus prefab
/// through StartStory.
/// </summary>
public class StoryTests : GameTest
{
    /// <summary>
    /// Covers instance and static members, public or not, so the reflection below can reach private
    /// fields and statics alike.
    /// </summary>
    const BindingFlags F = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
    /// <summary>
    /// The Image that FadeBlackScreen fades. Main assigns it, and tests read its alpha and
    /// raycastTarget to see where a fade stands.
    /// </summary>
    Image black;
    FungusManager Fm => SceneFlowcharts.instance.assetBundlesManager.fungusManager;
    CanvasTimeAndWeather Clock => CanvasStageTitle.instance.canvasTimeAndWeather;
    Dictionary<string, int> Flags => SettingsOverScenes.instance.PlayerFlagDictionary;
    /// <summary>
    /// Keeps only the lines StoryRanCommand wrote. The other log output is ignored.
    /// </summary>
    IEnumerable<string> Ran => Logs.Where(l => l.StartsWith("ran "));

    /// <summary>
    /// xUnit makes a new instance for every test, but statics outlive it. The constructor resets
    /// them, so flags and loaded bundles from one test cannot decide another.
    /// </summary>
    public StoryTests()
    {
        // statics that live on from test to test (the game loads them once per run)
        typeof(SettingsOverScenes).GetField("playerFlagDictionary", F).SetValue(null, new Dictionary<string, int>());
        // Every static AssetBundle field of AssetBundlesManager is nulled and every static
        // dictionary is cleared. Any other static keeps its value.
        foreach (var f in typeof(AssetBundlesManager).GetFields(F).Where(f => f.IsStatic))
            if (f.FieldType == typeof(AssetBundle)) f.SetValue(null, null); else if (f.GetValue(null) is IDictionary d) d.Clear();
    }

    /// <summary>
    /// Writes a field by name, even a private one. If no such field exists, GetField returns null
    /// and the SetValue call throws.
    /// </summary>
    static void Set(object o, string field, object v) => o.GetType().GetField(field, F).SetValue(o, v);
    /// <summary>
    /// Each object gets a RectTransform, so code can cast its transform to RectTransform, as Main
    /// does for the canvas and the clock. The position is set after parenting, so x and y are local
    /// to the parent.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }
    static T Add<T>(string name, Transform parent) where T : Component => Go(name, parent).AddComponent<T>();
    /// <summary>
    /// One GameObject holds the flowchart, a "Start" block with the given command types in order,
    /// and a MessageReceived handler for "Start". SendFungusMessage("Start") therefore runs those
    /// commands.
    /// </summary>
    static Flowchart Chart(string name, Transform parent, params Type[] commands)
    {
        var go = Go(name, parent);
        var fc = go.AddComponent<Flowchart>();
        var b = go.AddComponent<Block>();
        b.BlockName = "Start";
        foreach (var t in commands) b.CommandList.Add((Command)go.AddComponent(t));
        var h = go.AddComponent<MessageReceived>();
        h.message = "Start";
        h.ParentBlock = b;
        return fc;
    }

    // The objects that live over the scenes (as the game's scenes have them) and the big map's few parts the story sets.
    void Main()
    {
        // The whole build runs inside Engine.Defer. Callers step the engine before they touch any
        // instance, as StartStory and the clock test do.
        Engine.Defer(() =>
        {
            var avg = Go("AVG");
            // LoadScene, InputManager, SettingsOverScenes and SceneManagerAVG share one object.
            avg.AddComponent<LoadScene>(); avg.AddComponent<InputManager>(); avg.AddComponent<SettingsOverScenes>(); avg.AddComponent<SceneManagerAVG>();
            var fade = Go("FadeBlackScreen").AddComponent<FadeBlackScreen>();
            fade.bTween = true;
            // Hands the fade its private image and keeps that same Image in black for the asserts.
            Set(fade, "imageFadeBlackScreen", black = Add<Image>("Black", fade.transform));
            var cst = Go("CanvasStageTitle").AddComponent<CanvasStageTitle>();
            cst.rectCanvas = (RectTransform)cst.transform;
            // A 1920x1080 canvas. The hidden places the tests expect for the clock (x -1920) and
            // for the back button (x 1920) match this width.
            cst.rectCanvas.sizeDelta = new Vector2(1920, 1080);
            // The title's shown place (-700, 480) is the one the clock test expects after the
            // title slides in.
            cst.rectTitleContent = (RectTransform)Go("TitleContent", cst.transform, -700, 480).transform;
            cst.textTitle = Add<Text>("Title", cst.rectTitleContent);
            cst.textContent = Add<Text>("Content", cst.rectTitleContent);
            cst.backButton = Go("Back", cst.transform, 800, 480).AddComponent<Button>();
            cst.rectBackBtn = (RectTransform)cst.backButton.transform;
            // The clock's shown place is (-700, 380). The hidden-clock test expects this place
            // after an AllShow and keeps y 380 once the clock is hidden.
            cst.canvasTimeAndWeather = Go("TimeAndWeather", cst.transform, -700, 380).AddComponent<CanvasTimeAndWeather>();
            cst.rectTimeAndWeather = (RectTransform)cst.canvasTimeAndWeather.transform;
            cst.canvasTimeAndWeather.textDate = Add<Text>("Date", cst.rectTimeAndWeather);
            cst.canvasTimeAndWeather.textTime = Add<Text>("Time", cst.rectTimeAndWeather);
            Set(cst, "transformHide", Go("Hide", cst.transform).transform);
            var dbg = Go("CanvasDebug").AddComponent<CanvasDebug>();
            dbg.transformContent = Go("Content", dbg.transform).transform;
            dbg.debugFlagListBox = Add<DebugFlagListBox>("FlagList", dbg.transformContent);
            dbg.debugFlagListBox.ScrollViewFlag = Go("ScrollView", dbg.debugFlagListBox.transform);
            var nm = Go("NoteManager").AddComponent<NoteManager>();
            nm.rectTransformOffset = (RectTransform)nm.transform;
            var anim = Go("Main", nm.transform);
            // The dialog move animation sits on an inactive object.
            anim.SetActive(false);
            nm.mainAnimation = anim.AddComponent<DialogMoveAnimation>();
            Set(nm, "noteAssetBundlesManager", nm.gameObject.AddComponent<NoteAssetBundlesManager>());
            Set(nm, "noteItemAr", new NoteItem[0]);
            // DialogInput lives on its own object. The night-club test uses DialogInput.instance
            // to end a line that is waiting.
            Go("SayDialog").AddComponent<DialogInput>();
            var map = Go("BigMap");
            var sbm = map.AddComponent<SceneBigMap>();
            sbm.canvasGroupUI = map.AddComponent<CanvasGroup>();
            sbm.player = Add<Player>("Player", map.transform);
            sbm.tilemapRendererManager = map.AddComponent<TilemapRendererManager>();
            // The big map gets empty arrays where the game would list materials and grids.
            sbm.tilemapRendererManager.materialTimeSlotAr = new Material[0];
            sbm.tilemapGridBigMapAr = new Transform[0];
            sbm.navigation4TilemapPlayerAr = new[] { Add<Navigation4Tilemap>("Navigation", map.transform) };
            sbm.teleportPointsManager = map.AddComponent<TeleportPointsManager>();
            // Eighty teleport slots, every one the same button.
            sbm.teleportPointsManager.navigation4TilemapButtonAr = Enumerable.Repeat(Add<Navigation4TilemapButton>("Point", map.transform), 80).ToArray();
            map.AddComponent<MapEventTriggerManager>().gameObjectFlowchartId_StayTheSameSceneAr = new[] { Go("Trigger", map.transform) };
            // Fm reaches the FungusManager through this object's AssetBundlesManager.
            var sf = Go("SceneFlowcharts").AddComponent<SceneFlowcharts>();
            sf.assetBundlesManager = sf.gameObject.AddComponent<AssetBundlesManager>();
        });
    }

    // The prefab "Fungus" of the fungus bundle, with the flowcharts the shipped rows name.
    static void FungusPrefab()
    {
        // Builds the object the fungus bundle would hold and registers it with Engine under bundle
        // "fungus", asset "Fungus".
        Engine.Defer(() =>
        {
            var root = Go("Fungus");
            var fm = root.AddComponent<FungusManager>();
            fm.canvasGroupAll = root.AddComponent<CanvasGroup>();
            var cam = Go("Camera", root.transform);
            // The tag lets Camera.main find this camera.
            cam.tag = "MainCamera";
            fm.cameraMain = cam.AddComponent<Camera>();
            fm.flareLayer = cam.AddComponent<FlareLayer>();
            fm.transformFlowchartGroup = Go("Flowcharts", root.transform).transform;
            // Each of these flowcharts only logs that it ran. The selection tests tell them apart
            // by these names.
            foreach (var id in new[] { "-1", "1020", "9003", "5200", "5260", "5060" }) Chart(id, fm.transformFlowchartGroup, typeof(StoryRanCommand));
            // Flowchart 1010 also changes the stage background to the bedroom stage. That is why
            // the new-game test expects StageNow and the background sprite to change after it
            // runs.
            var bg = Chart("1010", fm.transformFlowchartGroup, typeof(StoryRanCommand), typeof(ChangeStageBackgroundCommand)).GetComponent<ChangeStageBackgroundCommand>();
            bg.changeStageBgCommandType = ChangeStageBgCommandType.換舞台背景;
            bg.libraryStage = StageLibrary.Stage.臥室;
            // Flowchart 336 runs the failed-and-restart check and unloads the Newbie flowchart
            // scene, as the failed-trial test drives it.
            Chart("336", fm.transformFlowchartGroup, typeof(CheckCanFailedAndRestartCommand)).GetComponent<CheckCanFailedAndRestartCommand>().sceneNameUnload = Scn.Flowcharts_Newbie;
            // The private common flowchart. Its Start block runs StoryInvokeCommonStart.
            Set(fm, "flowchartCommon", Chart("Common", root.transform, typeof(StoryInvokeCommonStart)));
            fm.imageStageBackground = Add<Image>("StageBackground", root.transform);
            fm.canvasGroupStage = fm.imageStageBackground.gameObject.AddComponent<CanvasGroup>();
            fm.canvasGroupUiFrontOfSayDialog = Add<CanvasGroup>("UiFront", root.transform);
            fm.gameObjectMenuDialog = Go("Menu", root.transform);
            fm.stageColliderManager = Add<StageColliderManager>("Colliders", root.transform);
            fm.stageColliderManager.colliderMaster = Go("Master", fm.stageColliderManager.transform).transform;
            fm.stageColliderManager.colliderCommon = Go("Common", fm.stageColliderManager.transform).transform;
            fm.stageColliderManager.colliderChartacter = Go("Character", fm.stageColliderManager.transform).transform;
            var order = Go("OrderGame", root.transform);
            // Order-game manager object, added in the inactive state.
            order.SetActive(false);
            fm.orderGameManger = order.AddComponent<OrderGameManger>();
            Engine.RegisterPrefab("fungus", "Fungus", root);
        });
    }

    /// <summary>
    /// Builds both object sets, registers the Title scene with build index 1 and steps one frame so
    /// the deferred builds run. Only then can the singletons be wired and SceneFlowcharts started.
    /// </summary>
    void StartStory()
    {
        Main();
        FungusPrefab();
        Engine.RegisterScene("Title", 1, () => Go("SceneTitle"));
        Engine.Step();
        // as SceneBigMap.Start wires LoadScene to SceneManagerAVG and starts SceneFlowcharts once its scene is loaded
        LoadScene.instance.eventLoadAsyncSceneDone.Register(SceneManagerAVG.instance.onLoadAsyncSceneDone);
        LoadScene.instance.eventUnloadAsyncSceneDone.Register(SceneManagerAVG.instance.onUnloadAsyncSceneDone);
        // Starts SceneFlowcharts by hand, after the load and unload events are wired.
        SceneFlowcharts.instance.doStart();
    }

    [Fact]
    public void NewGameChangesFromTitleToTheStoryWithFadeTitleAndDate()
    {
        StartStory();
        // Title is loaded additively, and the test waits until it reports loaded before starting a
        // new game from it.
        SceneManager.LoadSceneAsync("Title", LoadSceneMode.Additive);
        Assert.True(Engine.RunUntil(() => SceneManager.GetSceneByName("Title").isLoaded));
        var changing = new List<bool>();
        // Records every true or false that SceneManagerAVG sends while the scene changes.
        SceneManagerAVG.instance.eventChangingScene.Register(changing.Add);
        SceneManagerAVG.instance.restartNewGameTrial(Scn.Title); // as SceneTitle does for a new game
        // At 2.5 seconds the fade is partway: alpha between 0.3 and 0.7, player control banned,
        // and only the start of the change has been told.
        Engine.Run(2.5f);
        Assert.InRange(black.color.a, 0.3f, 0.7f);
        Assert.True(InputManager.instance.BanPlayerControl);
        Assert.Equal(new[] { true }, changing);
        // Three more seconds finish the change. Title is unloaded, the Newbie flowchart scene is
        // current, the screen is clear and control is back.
        Engine.Run(3f);
        Assert.Equal(new[] { true, false }, changing);
        Assert.False(SceneManager.GetSceneByName("Title").isLoaded);
        Assert.Equal(Scn.Flowcharts_Newbie, SceneManagerAVG.instance.SceneNameNow);
        Assert.Equal(0f, black.color.a);
        Assert.False(InputManager.instance.BanPlayerControl);
        // Only 1010 ran, and its id became the only player flag.
        Assert.Equal(new[] { "ran 1010" }, Ran);
        Assert.Equal(new[] { "1010" }, Flags.Keys);
        Assert.Equal(StageLibrary.Stage.臥室, SettingsOverScenes.instance.StageNow);
        Assert.Equal("蛋黃市", CanvasStageTitle.instance.TitleDefault);
        Assert.Equal("臥室", CanvasStageTitle.instance.textTitle.text);
        // The date and 09:45 are shown with the bedroom title.
        Assert.Equal("2018年10月8日 星期一", Clock.textDate.text);
        Assert.Equal("09:45", Clock.textTime.text);
        Assert.Equal("Scene_003_00s", Fm.imageStageBackground.sprite.name);
    }

    [Fact]
    public void SelectionTakesTheRowWhoseFlagsHoldSkipsPlayedOnesAndFallsBackToCommonRows()
    {
        StartStory();
        SettingsOverScenes.instance.StageNow = StageLibrary.Stage.臥室;
        // Each showAndPlayFlowchart(true) moves the clock on 5 minutes. From 9:40 the first call
        // plays at 9:45 and the second at 9:50.
        Clock.DateTimeNow = new DateTime(2018, 10, 8, 9, 40, 0);
        SceneFlowcharts.instance.showAndPlayFlowchart(true); // 9:45: 1010 (1020 asks for flag 1010)
        SceneFlowcharts.instance.showAndPlayFlowchart(true); // 9:50: 1010 played, 1020 holds and ranks higher
        // Setting 10:00 makes the third call play at 10:05. That is the time text the last assert
        // checks.
        Clock.settingTime(10, 0);
        SceneFlowcharts.instance.showAndPlayFlowchart(true); // 10:05: no story row, a common row
        Assert.Equal(new[] { "ran 1010", "ran 1020", "ran 9003" }, Ran);
        // The common row 9003 ran but left no flag. Only the two story flowcharts did.
        Assert.Equal(new[] { "1010", "1020" }, Flags.Keys);
        Assert.Equal("10:05", Clock.textTime.text);
    }

    [Fact]
    public void TheNightClubTakesItsInStageTimeAndRepeatSayGoesOnAfterTheLine()
    {
        StartStory();
        SettingsOverScenes.instance.StageNow = StageLibrary.Stage.夜店;
        Clock.DateTimeNow = new DateTime(2018, 10, 8, 9, 40, 0);
        // The night club asks for its traffic time. The clock still moves 5 minutes, to 09:45, and
        // flowchart -1 plays.
        SceneFlowcharts.instance.showAndPlayFlowchart(true);   // its traffic time is asked for
        Assert.Equal(5f, StageLibrary.getStageTrafficTime(false));
        Assert.Equal("09:45", Clock.textTime.text);
        Assert.Equal(new[] { "ran -1" }, Ran);

        var say = SayDialog.GetSayDialog();
        // Puts a line in the say dialog so the repeat can be checked against it.
        say.StoryText.text = "早安";
        // The Repeat chart has no parent. Its RepeatSayCommand comes before the logging command,
        // so "ran Repeat" shows that the repeat has ended.
        Chart("Repeat", null, typeof(RepeatSayCommand), typeof(StoryRanCommand)).SendFungusMessage("Start");
        Engine.Step();
        Assert.Equal("早安", say.StoryText.text);
        // After one step the text is unchanged and only the earlier "ran -1" is logged, because
        // the repeated line waits for input.
        Assert.Single(Ran);                                     // the line waits for its click
        // Setting the next-line flag ends the line, and the next command runs and logs.
        DialogInput.instance.SetNextLineFlag();
        Assert.Equal("ran Repeat", Ran.Last());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BundlesAreLetGoWithTheirManagerAndANewManagerReadsThemAgain()
    {
        // Two managers. Only the first one loads, so the second one has nothing of its own to
        // release.
        var first = Go("First").AddComponent<AssetBundlesManager>();
        var idle = Go("Idle").AddComponent<AssetBundlesManager>();
        first.doStart();
        UnityEngine.Object.Destroy(first.gameObject); Engine.Step();
        // The first destroy has already cleared the statics. Destroying the idle manager must
        // still throw nothing.
        UnityEngine.Object.Destroy(idle.gameObject); Engine.Step();   // the statics are gone already
        Assert.Empty(Engine.Exceptions);
        string dir = System.IO.Path.Combine(Application.streamingAssetsPath, AssetBundlesManager.s_strAssetFolder);
        foreach (var name in new[] { "resourcetest", "stagebackground", "smallgamesprite", "fungus", "charactersface" })
        {
            // Unity refuses to load a bundle that is still loaded. So each file opening again
            // shows the destroyed manager let it go.
            var bundle = AssetBundle.LoadFromFile(System.IO.Path.Combine(dir, name));   // released: it opens again
            Assert.True(bundle != null, name);
            // Unloads each bundle again so the next manager can load it.
            bundle.Unload(false);
        }
        // A new manager must read its rows and sprites again rather than find stale statics.
        Go("Next").AddComponent<AssetBundlesManager>().doStart();    // the rows read before are read again
        // The bedroom on that date, with the "h9" key, gives two rows.
        Assert.Equal(2, AssetBundlesManager.getFlowchartData(StageLibrary.Stage.臥室, "2018-10-08", "h9").Count);
        Assert.NotNull(AssetBundlesManager.getSmallGameSprite("Izakaya_Bt_Cuisine_00"));
        // No "already loaded" message means no bundle was opened twice.
        Assert.DoesNotContain(Logs, l => l.Contains("already loaded"));
    }

    [Fact]
    public void ClockCrossesIntoTheNextTimeSlotAndTheTitleSlidesByType()
    {
        // Needs only Main, not the Fungus prefab, since the commands run on a chart built here.
        Main();
        Engine.Step();
        var slots = new List<TimeSlot>();
        // Records each time slot the clock reports.
        Clock.eventTimeSlotNow.Register(slots.Add);
        Clock.DateTimeNow = new DateTime(2018, 10, 8, 10, 50, 0);
        var fc = Chart("Story", null, typeof(SettingTimeCommand), typeof(SceneTitleCommand));
        fc.GetComponent<SettingTimeCommand>().iMinute = 15;
        // This type shows the title and sends the clock and the back button to their hidden
        // places.
        fc.GetComponent<SceneTitleCommand>().sceneTitleType = SceneTitleType.ShowSceneTitleAndHideTimeAndWeather;
        SettingsOverScenes.instance.StageNow = StageLibrary.Stage.公園;
        fc.SendFungusMessage("Start");
        // 10:50 plus 15 minutes gives 11:05 on the same day. The slots recorded are Morning, then
        // Noon.
        Assert.Equal(("2018年10月8日 星期一", "11:05"), (Clock.textDate.text, Clock.textTime.text));
        Assert.Equal(new[] { TimeSlot.Morning, TimeSlot.Noon }, slots);
        Assert.Equal("公園", CanvasStageTitle.instance.textTitle.text);
        Assert.Equal(new Vector3(-700, 480, 0), CanvasStageTitle.instance.rectTitleContent.localPosition);
        Assert.Equal(-1920f, CanvasStageTitle.instance.rectTimeAndWeather.localPosition.x);
        Assert.Equal(1920f, CanvasStageTitle.instance.rectBackBtn.localPosition.x);
        // 11:05 plus 14 hours is 01:05 the next day, so the date moves on one day and the last
        // slot is Night.
        new GameObject("AddTime").AddComponent<CanvasTimeAndWeatherAddTime>().addTimeHours(14);
        Assert.Equal(("2018年10月9日 星期二", "01:05"), (Clock.textDate.text, Clock.textTime.text));
        Assert.Equal(TimeSlot.Night, slots.Last());
    }

    [Fact]
    public void FailedTrialRestartsAtTheParkWithTheDebugListOffAndPlaysTheElseFlowchart()
    {
        StartStory();
        // These flags are set before the check runs. Once it is over they are gone, and exactly
        // 296, 301 and 5260 remain.
        foreach (var f in new[] { "5170", "336", "5220", "5170&1" }) Flags.Add(f, 0);
        // Starts flowchart 336 by its name inside the Fungus prefab.
        Fm.transformFlowchartGroup.Find("336").GetComponent<Flowchart>().SendFungusMessage("Start");
        Engine.Run(1.5f);
        Assert.Empty(Engine.Exceptions);
        // After 1.5 seconds the story has restarted in the park at 17:15, and only flowchart 5260
        // ran.
        Assert.Equal(StageLibrary.Stage.公園, SettingsOverScenes.instance.StageNow);
        Assert.Equal("17:15", Clock.textTime.text);
        Assert.Equal(new[] { "296", "301", "5260" }, Flags.Keys.OrderBy(k => k));
        Assert.Equal(new[] { "ran 5260" }, Ran);
    }

    [Fact]
    public void TitleShownWithTheClockHiddenPutsTheClockAtItsOwnHiddenPlace()
    {
        Main();
        Engine.Step();
        var cst = CanvasStageTitle.instance;
        // Both passes, with and without animation, must leave the clock at the same hidden place.
        foreach (bool animation in new[] { true, false })
        {
            // AllShow first puts the clock at its shown place, so each pass starts from the same
            // state.
            cst.setActive(true, SceneTitleType.AllShow, "公園", string.Empty, false, true);
            Assert.Equal(new Vector3(-700, 380, 0), cst.rectTimeAndWeather.localPosition);
            cst.setActive(true, SceneTitleType.ShowSceneTitleAndHideTimeAndWeather, "公園", string.Empty, animation, true);
            // Only x moves to -1920. The clock keeps its own y of 380 rather than taking the
            // title's.
            Assert.Equal(new Vector3(-1920, 380, 0), cst.rectTimeAndWeather.localPosition);
        }
    }

    [Fact]
    public void FadeOutStartedDuringAFadeInTellsItsEndOnlyWhenItIsOver()
    {
        Main();
        Engine.Step();
        var heard = new List<(bool, bool)>();
        FadeBlackScreen.instance.eventFade.Register(d => heard.Add((d.bIn, d.bIsFading)));
        // t is the normal fade time that both fades use.
        float t = SceneManagerAVG.s_floatFadeTimeDictionary[SceneManagerAVG.FadeTime.Normal];
        FadeBlackScreen.instance.fade(true);
        // The fade-out starts halfway through the fade-in.
        Engine.Run(t / 2);
        FadeBlackScreen.instance.fade(false);
        // The total time is now 1.25t. The fade-in's wait ended at t, but the fade-out's runs
        // until 1.5t.
        Engine.Run(t * 3 / 4); // the fade-in's wait is over, the fade-out's is not
        // Only the two starts have been heard. The fade-in told no end, because a fade-out took
        // its place.
        Assert.Equal(new[] { (true, true), (false, true) }, heard);
        // The black image still takes clicks, and player control stays banned until the fade-out
        // ends.
        Assert.True(black.raycastTarget);
        Assert.True(InputManager.instance.BanPlayerControl);
        // At 2.25t the fade-out is over: it tells (false, false), stops taking clicks and gives
        // control back.
        Engine.Run(t);
        Assert.Equal((false, false), heard.Last());
        Assert.False(black.raycastTarget);
        Assert.False(InputManager.instance.BanPlayerControl);
    }
}
