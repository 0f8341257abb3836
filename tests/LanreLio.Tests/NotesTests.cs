// Notes (quest log), tutorial pages and the order game (issues 11 and 15): the scenes' objects built as the scenes have
// them; the tests call what the scenes' buttons and flowcharts call. Notes come from StreamingAssets/StandaloneWindows/
// notedata (5010 ended before the clock's start, 5060 ends at 12:59 on its first day, 5020 is done by flag 5030), the
// foods from smallgamesprite.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fungus;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shared by the notes, tutorial and order-game tests: builders for the objects that persist across
/// scenes, flowcharts that record which block ran, and resets of statics that survive from one test
/// to the next.
/// </summary>
public abstract class NotesTestBase : GameTest
{
    /// <summary>
    /// Static so that HeardCommand, which has no reference to the running test, can write to it;
    /// the constructor clears it for each test.
    /// </summary>
    protected static readonly List<string> Heard = new List<string>();

    // editor data of a flowchart: the block run by a message records that it ran
    public class HeardCommand : Command
    {
        /// <summary>
        /// Records "flowchart name:block name", for example "FlowchartOrderGame:Good", then lets
        /// the block go on.
        /// </summary>
        public override void OnEnter() { Heard.Add(GetFlowchart().GetName() + ":" + ParentBlock.BlockName); Continue(); }
    }

    protected NotesTestBase()
    {   // statics left by an earlier test's run
        Heard.Clear();
        typeof(SettingsOverScenes).GetField("playerFlagDictionary", All).SetValue(null, new Dictionary<string, int>());
        typeof(NoteAssetBundlesManager).GetField("assetBundleThis", All).SetValue(null, null);
        // Both bundle fields are cleared so that Bundles loads them again in this test.
        foreach (var f in new[] { "s_assetBundleStageBackground", "s_assetBundleSmallGameSprite" }) typeof(AssetBundlesManager).GetField(f, All).SetValue(null, null);
    }

    /// <summary>
    /// count 2x2 sprites named n0, n1, and so on, pivoted at their centre; the tests compare these
    /// names, for example "Target5".
    /// </summary>
    protected static Sprite[] Sprites(string n, int count) => Enumerable.Range(0, count).Select(i => { var s = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.one / 2); s.name = n + i; return s; }).ToArray();
    protected static CanvasTimeAndWeather Clock => CanvasStageTitle.instance.canvasTimeAndWeather;
    /// <summary>
    /// LoadScene followed by two steps; the tests read the scene's objects only after this.
    /// </summary>
    protected static void Load(string scene) { SceneManager.LoadScene(scene); Engine.Step(); Engine.Step(); }
    protected static void Bundles(params string[] loaders)
    {   // what AssetBundlesManager.doStart loads (the scene's manager; inactive here, so its OnDestroy never runs)
        var go = new GameObject("AssetBundlesManager"); go.SetActive(false);
        var abm = go.AddComponent<AssetBundlesManager>();
        // Each name must match a method of AssetBundlesManager; it is called with no arguments.
        foreach (var l in loaders) typeof(AssetBundlesManager).GetMethod(l, All).Invoke(abm, null);
    }
    /// <summary>
    /// One block per message, named after that message and holding a HeardCommand, so sending
    /// "Good" to FlowchartOrderGame adds "FlowchartOrderGame:Good" to Heard.
    /// </summary>
    protected static Flowchart Chart(string name, Transform p, params string[] messages)
    {
        var fc = Go(name, p, typeof(Flowchart)).GetComponent<Flowchart>();
        foreach (var m in messages)
        {
            var b = fc.gameObject.AddComponent<Block>(); b.BlockName = m; b.CommandList.Add(fc.gameObject.AddComponent<HeardCommand>());
            var h = fc.gameObject.AddComponent<MessageReceived>(); h.message = m; h.ParentBlock = b;
        }
        return fc;
    }
    protected static DialogMoveAnimation Dialog(Transform p, RectTransform canvas)
    {
        // The dialog animation gets the 800x600 panel it moves and the canvas it moves across.
        var d = C<DialogMoveAnimation>("MainAnimation", p); d.rectCanvas = canvas; d.rectPanel = R("Panel", d.transform, 800, 600);
        return d;
    }

    // the objects that live across scenes: SettingsOverScenes and the stage title with its in-game clock
    protected static void Persistent() => Engine.Defer(() =>
    {
        C<SettingsOverScenes>("SettingsOverScenes");
        // A 1920x1080 stage-title canvas; its hide transform is the canvas itself.
        var cv = R("CanvasStageTitle", null, 1920, 1080); var title = cv.gameObject.AddComponent<CanvasStageTitle>();
        title.rectCanvas = cv; title.rectTitleContent = R("TitleContent", cv); title.rectTimeAndWeather = R("TimeAndWeather", cv);
        title.rectBackBtn = R("Back", cv); title.backButton = title.rectBackBtn.gameObject.AddComponent<Button>();
        title.textTitle = C<Text>("Title", cv); title.textContent = C<Text>("Content", cv); Set(title, "transformHide", cv);
        // The clock hangs under the title's time-and-weather rect and writes into four texts.
        var clock = title.canvasTimeAndWeather = title.rectTimeAndWeather.gameObject.AddComponent<CanvasTimeAndWeather>();
        clock.textDate = C<Text>("Date", cv); clock.textTime = C<Text>("Time", cv); clock.texWeather = C<Text>("Weather", cv); clock.textTemperature = C<Text>("Temperature", cv);
    });
}

public class NotesTests : NotesTestBase
{
    /// <summary>
    /// The book's two item slots; one page of the book shows two notes.
    /// </summary>
    NoteItem[] items;

    // the map scene's canvas holds the note book (a child, so it is rebuilt with each scene and restores its notes)
    void NoteScene()
    {
        var cv = R("Canvas", null, 1920, 1080);
        // The note book and its bundle manager sit under the scene's canvas, so each load of
        // BigMap builds them anew.
        var nm = C<NoteManager>("NoteManager", cv); var t = nm.transform;
        Set(nm, "noteAssetBundlesManager", t.gameObject.AddComponent<NoteAssetBundlesManager>());
        var nn = C<NoteNotification>("NoteNotification", cv); Set(nn, "imageTargetIcon", C<Image>("Icon", nn.transform));
        nn.dotweenMove = nn.gameObject.AddComponent<DOTweenMove>(); nn.dotweenMove.valueEnd = new Vector3(0, -120, 0);
        Set(nm, "noteNotification", nn);
        // Two slots per page: three notes give two pages, the second one with an empty slot.
        items = Enumerable.Range(0, 2).Select(i =>
        {
            var it = C<NoteItem>("Item" + i, t); it.toggleThis = it.gameObject.AddComponent<Toggle>();
            Set(it, "imageTargetIcon", C<Image>("Icon", it.transform)); Set(it, "imageFrame", it.gameObject.AddComponent<Image>());
            // The gray material and the two state-light sprites are set as a scene would set them.
            Set(it, "materialGray", new Material((Shader)null)); Set(it, "imageStateLight", C<Image>("Light", it.transform)); Set(it, "spriteStateLightAr", Sprites("Light", 2));
            return it;
        }).ToArray();
        Set(nm, "noteItemAr", items);
        nm.imageStageBackground = C<Image>("StageBackground", t); nm.imageSource = C<Image>("Source", t); nm.imageState = C<Image>("State", t);
        // Icon arrays of 17 targets, 44 sources and 2 states; the tests check their sprites by
        // names such as "Target5" and "State1".
        nm.spriteTargetIconAr = Sprites("Target", 17); nm.spriteSourceIconAr = Sprites("Source", 44); nm.spriteStateAr = Sprites("State", 2);
        nm.textStartDate = C<Text>("StartDate", t); nm.textStartTime = C<Text>("StartTime", t); nm.textStageInformation = C<Text>("StageInfo", t); nm.textInformation = C<Text>("Info", t);
        nm.toggleGroup = t.gameObject.AddComponent<ToggleGroup>();
        nm.transformSelectAr = new Transform[] { R("SelectBack", t), R("SelectFront", t) };
        nm.buttonPageAr = new[] { C<Button>("Prev", t), C<Button>("Next", t) };
        // The page text sits under its own "Pager" object.
        nm.textPage = C<Text>("Page", R("Pager", t));
        nm.rectTransformOffset = R("Offset", t);
        nm.mainAnimation = Dialog(t, cv);
    }

    /// <summary>
    /// The note names in SettingsOverScenes, in list order.
    /// </summary>
    static string Names => string.Join(",", SettingsOverScenes.instance.NoteDataNameList);
    /// <summary>
    /// A slot's state, plus ":" and its target icon's name unless the slot is Null, for example
    /// "Miss:Target0" or "Null".
    /// </summary>
    string Item(int i) => items[i].NoteStateNow + (items[i].NoteStateNow == NoteManager.NoteState.Null ? "" : ":" + Get<Image>(items[i], "imageTargetIcon").sprite.name);
    /// <summary>
    /// Reads a private field by name through reflection.
    /// </summary>
    static T Get<T>(object o, string f) => (T)o.GetType().GetField(f, All).GetValue(o);

    [Fact]
    public void NotesAreAddedMissedDoneListedInOrderAndKeptAcrossAScene()
    {
        Persistent(); Bundles("loadAssetBundleStageBackground");
        // BigMap is registered with NoteScene as its builder, so every load of it runs NoteScene.
        Engine.RegisterScene("BigMap", 1, NoteScene); Load("BigMap");
        var nm = NoteManager.instance; var call = new GameObject("NoteButtons").AddComponent<NoteManagerCall>();
        Clock.eventDateTimeNow.Register(nm.onDateTimeNow);   // as SceneBigMap.Start joins them
        // A lone flag list, used only to set story flags.
        var flags = new GameObject("Flags").AddComponent<DebugFlagListBox>();

        // flowchart 5020 adds its note by its NoteCommand; the others come from a button (NoteManagerCall)
        var fc = Chart("5020", null); var b = fc.gameObject.AddComponent<Block>(); b.BlockName = "Start"; b.CommandList.Add(fc.gameObject.AddComponent<NoteCommand>());
        fc.ExecuteBlock("Start");
        // Adding "5020" again changes nothing and "9999" adds no entry, so the list keeps the
        // first-come order 5020, 5060, 5010.
        call.addNote("5060"); call.addNote("5010"); call.addNote("5020"); call.addNote("9999");
        Assert.Equal("5020,5060,5010", Names);
        // After the adds, the notification shows the Target0 icon.
        Assert.Equal("Target0", Get<Image>(Get<NoteNotification>(nm, "noteNotification"), "imageTargetIcon").sprite.name);

        flags.addDebugPlayerFlag("5030");    // flowchart 5030 played (FungusManager): its note 5020 is done
        Clock.addTimeHours(6);               // 13:00: 5060 is missed
        // Opening page 0 brings the book up with its first page filled.
        call.show(0);
        Assert.Equal("1 / 2", nm.textPage.text);
        // On the first page only the next button is shown.
        Assert.False(nm.buttonPageAr[0].gameObject.activeSelf); Assert.True(nm.buttonPageAr[1].gameObject.activeSelf);
        // Page one holds the two missed notes; the done note lands on page two.
        Assert.Equal("Miss:Target0 Miss:Target5", Item(0) + " " + Item(1));
        Assert.Equal("State1", nm.imageState.sprite.name);
        Assert.Equal(0f, nm.imageStageBackground.color.a);         // 5010 has no stage
        // Turning forward by one reaches the last of the two pages.
        call.addPage(1);
        Assert.Equal("2 / 2", nm.textPage.text);
        // With three notes, the second slot on the last page stays Null.
        Assert.Equal("Done:Target1 Null", Item(0) + " " + Item(1));
        // Compared in lower case, since bundle sprite names may differ in case.
        Assert.Equal("scene_025_00s", nm.imageStageBackground.sprite.name.ToLowerInvariant());
        // The selected note's source icon, state sprite, start date, start time and button text.
        Assert.Equal("Source1 State0 10/08 12:00 Start", $"{nm.imageSource.sprite.name} {nm.imageState.sprite.name} {nm.textStartDate.text} {nm.textStartTime.text}");
        Assert.Equal("2018/10/08　12:00～\n2018/10/09　23:59\n優香的貓不見了，中午到公園找找看。", nm.textInformation.text);
        // Back on page one, selecting by the second slot's transform shows that note's details.
        call.addPage(-1); nm.showSelectedNoteDataFromTransform(items[1].transform);
        Assert.Equal("Source4 09:00 Start", nm.imageSource.sprite.name + " " + nm.textStartTime.text);
        Assert.Equal("2018/10/08　09:00～\n深田未來12點會去車站。", nm.textInformation.text);
        nm.setOnlyOnePage(1);                // one page alone: that page's notes
        Assert.Equal("Done:Target1 Null", Item(0) + " " + Item(1));
        // Hiding, then one second for the dialog's move to finish.
        call.hide(); Engine.Run(1f);

        Load("BigMap");                      // a new note book restores the list from SettingsOverScenes
        // The reload built a new note book, yet the names come back in the same order.
        Assert.NotSame(nm, NoteManager.instance);
        Assert.Equal("5020,5060,5010", Names);
        // show(1) opens straight on the second page.
        NoteManager.instance.show(1);
        Assert.Equal("2 / 2", NoteManager.instance.textPage.text);
        NoteManager.instance.addPage(-1);
        // The restored notes keep the states they had before the reload.
        Assert.Equal("Miss:Target0 Miss:Target5", Item(0) + " " + Item(1));
        Assert.Empty(Engine.Exceptions);
    }
}

public class TutorialTests : NotesTestBase
{
    /// <summary>
    /// The tutorial's scroll view and its ScrollRect; the tests read the horizontal position from
    /// it.
    /// </summary>
    GameObject scroll; ScrollRect rect;

    // the tutorial dialog: three pages side by side in a horizontal scroll view
    void TutorialScene()
    {
        var cv = R("Canvas", null, 1920, 1080);
        var tm = C<TutorialManager>("Tutorial", cv); var t = tm.transform;
        tm.rectTransformOffset = R("Offset", t);
        var view = R("Scroll", t, 400, 300); scroll = view.gameObject;
        // Content of 1200 against a 400 viewport holds three 400-wide pages, so pages 0, 1 and 2
        // sit at normalized positions 0, 0.5 and 1.
        rect = scroll.AddComponent<ScrollRect>(); rect.vertical = false; rect.viewport = view; rect.content = R("Content", view, 1200, 300);
        for (int i = 0; i < 3; i++) R("Page" + i, rect.content, 400, 300);
        // bAutoAwake is off; the tutorial manager drives the centring itself.
        var center = scroll.AddComponent<ScrollRectTweenCenter>(); center.bAutoAwake = false;
        tm.transformContent = rect.content; tm.scrollRectTweenCenter = center;
        tm.mainAnimation = Dialog(t, cv);
        tm.buttonPageAr = new[] { C<Button>("Prev", t), C<Button>("Next", t) };
        tm.textPage = C<Text>("Page", R("Pager", t));
    }

    [Fact]
    public void TutorialIsPagedThroughAndItsSeenPagesRecorded()
    {
        Persistent(); Engine.RegisterScene("BigMap", 1, TutorialScene); Load("BigMap"); Engine.Run(0.5f);
        var tm = TutorialManager.instance; var call = new GameObject("TutorialButtons").AddComponent<TutorialManagerCall>();
        // reported gathers every page index that eventNewPageShowed announces.
        var reported = new List<int>(); tm.eventNewPageShowed.Register(reported.Add);
        var seen = SettingsOverScenes.instance.TutorialShowedIndexHashSet;
        // Page text, whether the previous and next buttons are shown, and the scroll position
        // rounded to two places.
        string Page() => $"{tm.textPage.text} {tm.buttonPageAr[0].gameObject.activeSelf} {tm.buttonPageAr[1].gameObject.activeSelf} {rect.horizontalNormalizedPosition:0.##}";

        // Opening page 0 marks it as seen.
        call.show(0);
        Assert.Equal(new[] { 0 }, seen);
        Assert.Equal("1 / 3 False True 0", Page());
        call.setPage(2);
        Assert.Equal("3 / 3 True False 1", Page());
        // Adding a page while on the last one keeps the view on the last page.
        call.addPage(1); Engine.Run(0.5f);
        Assert.Equal("3 / 3 True False 1", Page());
        call.setPage(0);
        UIHost.Drag(scroll, Vector2.zero, new Vector2(-250, 0)); Engine.Run(0.5f);   // past half a page: snaps to the next
        Assert.Equal("2 / 3 True True 0.5", Page());
        // A downward scroll moves one page forward, an upward one moves back.
        UIHost.Scroll(scroll, new Vector2(0, -1)); Engine.Run(0.5f);
        Assert.Equal("3 / 3 True False 1", Page());
        UIHost.Scroll(scroll, new Vector2(0, 1)); Engine.Run(0.5f);
        Assert.Equal("2 / 3 True True 0.5", Page());
        call.hide(); Engine.Run(1f);
        // Although pages 1 and 2 were shown by paging, reported holds only 0.
        Assert.Equal(new[] { 0 }, reported);

        call.show_Unrepeatable(0);           // seen already: stays closed
        // A single page shown alone is recorded as seen and reported, and its pager is moved to
        // the hide position.
        call.showOnlyOnePage(1);
        Assert.Equal(new[] { 0, 1 }, seen.OrderBy(i => i));
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, tm.textPage.transform.parent.localPosition);
        call.setOnlyOnePage(2);
        // Jumping to page 2 puts the scroll at position 1.
        Assert.Equal(1f, rect.horizontalNormalizedPosition, 2);
        call.hide(); Engine.Run(1f);
        Assert.Equal(new[] { 0, 1 }, reported);
        Assert.Empty(Engine.Exceptions);
    }
}

public class OrderGameTests : NotesTestBase
{
    /// <summary>
    /// The scene's order game and the parent of its eight food buttons.
    /// </summary>
    OrderGameManger game; Transform foods;

    // the izakaya: food buttons (frame, icon, correct and wrong marks), the order balloon, the pressure bar, two flowcharts
    void IzakayaScene()
    {
        var cv = R("Canvas", null, 1920, 1080);
        game = C<OrderGameManger>("OrderGame", cv); var t = game.transform;
        foods = R("Foods", t, 800, 400); game.foodCollidersParent = foods; game.gridOrderLayoutGroup = foods.gameObject.AddComponent<GridLayoutGroup>();
        // Each food button's children are in a fixed order: frame, icon, correct mark, wrong mark.
        // The tests reach them by index 1, 2 and 3.
        for (int i = 0; i < 8; i++)
        {
            var f = Go("Food" + i, foods, typeof(Image), typeof(Button)).transform;
            C<Image>("Frame", f); C<Image>("Icon", f); C<Image>("Correct", f).gameObject.AddComponent<DOTweenScale>(); C<Image>("Wrong", f).gameObject.AddComponent<DOTweenScale>();
        }
        game.flowchartCommon = Chart("FlowchartCommon", t, "OrderGameOpen", "OrderGameClose");
        // One flowchart opens and closes the game; the other takes the round's result as Good, Bad
        // or TimeOut.
        game.flowchartOrderGame = Chart("FlowchartOrderGame", t, "Good", "Bad", "TimeOut");
        game.SayMaskBg = C<Image>("SayMask", t); game.sayDialog = C<SayDialog>("SayDialog", t);
        var bar = C<Image>("PressureBar", t);
        game.doTweenTimeBarColor = bar.gameObject.AddComponent<DOTweenColor>(); game.doTweenTimeBarColor.valueEnd = Color.red;
        game.doTweenTimeBarScale = bar.gameObject.AddComponent<DOTweenScale>(); game.doTweenTimeBarScale.valueEnd = new Vector3(0, 1, 1);
        // Both pressure-bar tweens last 5 s; the time-out round later runs 6 s.
        game.doTweenTimeBarColor.fDuration = game.doTweenTimeBarScale.fDuration = 5f;
        game.imageAngryIcon = C<Image>("Angry", t); game.imageAngryIcon.gameObject.AddComponent<DOTweenScale>();
        game.imageSuccess = C<Image>("Success", t); game.imageSuccess.gameObject.AddComponent<DOTweenMove>(); game.imageSuccess.gameObject.AddComponent<DOTweenScale>();
        var topic = C<CanvasGroup>("TopicDialog", t); game.canvasGroupTopicDialog = topic;
        game.doTweenMoveTopicDialog = topic.gameObject.AddComponent<DOTweenMove>(); game.doTweenMoveTopicDialog.fDuration = 0.5f;
        game.gridTopicFoodLayoutGroup = topic.gameObject.AddComponent<GridLayoutGroup>();
        // Five topic icons, so an order shows between one and five foods.
        game.topicFoodIcons = Enumerable.Range(0, 5).Select(i => C<Image>("Topic" + i, topic.transform)).ToArray();
    }

    static string Icon(Transform food) => food.GetChild(1).GetComponent<Image>().sprite.name.ToLowerInvariant();   // bundle names are case-blind
    // a round starts; the player reads the order once the balloon is in and the pressure bar runs
    List<Transform> Round()
    {
        game.StartOrderGame();
        // A round moves the game to the canvas centre: 1920x1080 halved gives (960, 540).
        Assert.Equal(new Vector3(960, 540, 0), game.transform.localPosition);
        // The order's icon names have "icon" changed to "bt", to match the food buttons' icon
        // names.
        var order = game.topicFoodIcons.Where(i => i.gameObject.activeSelf).Select(i => i.sprite.name.ToLowerInvariant().Replace("icon", "bt")).ToList();
        Assert.InRange(order.Count, 1, 5);
        // The round is ready once the angry icon is fully shown, within two seconds.
        Assert.True(Engine.RunUntil(() => game.imageAngryIcon.color.a == 1f, 2f));
        // The food buttons whose icon is among the ordered foods.
        return foods.Cast<Transform>().Where(f => order.Contains(Icon(f))).ToList();
    }

    [Fact]
    public void OrderRoundsAnswerGoodBadAndTimeOut()
    {
        Persistent(); Engine.RegisterScene("Izakaya", 1, IzakayaScene); Load("Izakaya");
        Bundles("loadAssetBundleSmallGameSprite"); game.doStart();   // as AssetBundlesManager.doStart and FungusManager.doStart do
        // Eight buttons get icons izakaya_bt_cuisine_00 to _07, in child order.
        Assert.Equal(Enumerable.Range(0, 8).Select(i => "izakaya_bt_cuisine_0" + i), foods.Cast<Transform>().Select(Icon));

        // With isDebug off, the check sends OrderGameClose; with it on, OrderGameOpen.
        game.checkOpenOrderGameMenu(); game.isDebug = true; game.checkOpenOrderGameMenu();
        Assert.Equal(new[] { "FlowchartCommon:OrderGameClose", "FlowchartCommon:OrderGameOpen" }, Heard);
        Heard.Clear();

        var order = Round();
        // Clicking every ordered food answers the round as Good.
        foreach (var f in order) UIHost.Click(f.gameObject);
        Assert.Equal(new[] { "FlowchartOrderGame:Good" }, Heard);
        // A good answer shows the success image and fades out the order balloon.
        Assert.Equal(1f, game.imageSuccess.color.a); Assert.Equal(0f, game.canvasGroupTopicDialog.alpha);
        // Every ordered food shows its correct mark.
        Assert.All(order, f => Assert.Equal(1f, f.GetChild(2).GetComponent<Image>().color.a));

        // A new round; wrong is the first food that is not in this order.
        var wrong = foods.Cast<Transform>().Except(Round()).First();
        // Starting a round hides the previous round's success image.
        Assert.Equal(0f, game.imageSuccess.color.a);
        UIHost.Click(wrong.gameObject);
        // A wrong click shows that food's wrong mark and sends Bad.
        Assert.Equal(1f, wrong.GetChild(3).GetComponent<Image>().color.a);
        // A round left unanswered for 6 s, past the 5 s bar, ends as TimeOut.
        Round(); Engine.Run(6f);
        game.hideThisCanvas();
        Assert.Equal(new[] { "FlowchartOrderGame:Good", "FlowchartOrderGame:Bad", "FlowchartOrderGame:TimeOut" }, Heard);
        // Hiding puts the game back at the shared hide position.
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, game.transform.localPosition);
        Assert.Empty(Engine.Exceptions);
    }
}
