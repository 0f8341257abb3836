// Big map (issue 14): the BigMap scene built as the scene has it (a 100x60-node map, 32 px a node, with a wall on the
// "Wall" layer, triggers tagged BigMap_* on "EventTrigger", teleport points, player, cat, menus) over the objects that
// live across scenes and a Flowcharts_Newbie scene; loaded additively as the title screen does, in its debug start
// (SettingsOverScenes.DebugBigMap), which shows the map by itself. The tests click, right-click, scroll and call what
// the scene's buttons and the story's commands call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fungus;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so the constructor builds and loads the whole scene
/// again before every fact and every theory case.
/// </summary>
public class BigMapTests : GameTest
{
    /// <summary>
    /// Assigned inside the BigMap builder registered in Scenes, so they are set only once that
    /// builder has run.
    /// </summary>
    SceneBigMap map; Camera cam; Navigation4Tilemap nav; Player player; Cat cat; GameObject trigger, wall;
    CanvasMainMenuBigMap menu; MapNavigationAnimationManager route; CanvasZoomMap zoom; CanvasTimeAndWeather clock;
    TilemapRenderer ground; RectTransform morning;
    /// <summary>
    /// steps gathers every player position that nav reports, and ends counts its end events. Both
    /// are fed by handlers the constructor registers; Nodes and Walk read steps.
    /// </summary>
    readonly List<Vector3> steps = new List<Vector3>(); int ends;

    public BigMapTests()
    {   // the game's singletons (static fields of their own type) left by an earlier test
        // Clears each static field of a UnityEngine.Object type whose type is that same type, with
        // readonly ones left alone. The RunUntil check below then waits for this test's
        // SceneBigMap rather than one left behind.
        foreach (var t in typeof(SceneBigMap).Assembly.GetTypes().Where(t => typeof(UnityEngine.Object).IsAssignableFrom(t)))
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == t && !f.IsInitOnly) f.SetValue(null, null);
        // Resets every non-public static of AssetBundlesManager. A closed Dictionary type's Name
        // is Dictionary`2, which the prefix matches, so such fields get a new empty instance of
        // their exact type and all others become null.
        foreach (var f in typeof(AssetBundlesManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))   // the story data, loaded once a run
            f.SetValue(null, f.FieldType.Name.StartsWith("Dictionary") ? Activator.CreateInstance(f.FieldType) : null);
        // Both run before the load is requested: Persistent queues the cross-scene objects through
        // Engine.Defer, and Scenes registers the builders that the loads call.
        Persistent(); Scenes();
        SceneManager.LoadSceneAsync("BigMap", LoadSceneMode.Additive);         // as SceneTitle loads it
        // Waits until the new SceneBigMap exists and reports Started. On failure the message lists
        // Engine.Exceptions, so a broken setup shows what threw instead of a bare false.
        Assert.True(Engine.RunUntil(() => SceneBigMap.instance != null && SceneBigMap.instance.Started), string.Join("\n", Engine.Exceptions));
        Engine.Run(1.5f);                                                       // the debug start fades the map in
        // Registered only after the start has settled, so whatever the start reports is in neither
        // steps nor ends. Each test therefore counts from zero; the first route walk gives ends 1.
        nav.eventPlayerPosition.Register(p => steps.Add(p));
        // Adds 0 for a start and 1 for an end, so ends counts walks that finished or were refused.
        nav.eventStartOrEnd.Register(d => ends += d.bStart ? 0 : 1);
    }

    /// <summary>
    /// Gives the world centre of a 32-px node: Node(6, 0) is (208, 16) and Node(9, 2) is (304, 80).
    /// Nodes relies on the +16 to pick out centres.
    /// </summary>
    static Vector3 Node(int x, int y) => new Vector3(x * 32 + 16, y * 32 + 16, 0);
    /// <summary>
    /// Sets position, the world position, after parenting, so the point lands on world even under a
    /// parent that has been moved.
    /// </summary>
    static RectTransform At(string n, Transform p, Vector3 world) { var r = R(n, p); r.position = world; return r; }
    /// <summary>
    /// The size in pixels divided by 32 gives the node grid. The Wall mask ties the grid to
    /// colliders on the layer that Box puts walls on; the player's and the cat's navigation are
    /// both built this way.
    /// </summary>
    static Navigation4Tilemap Nav(string n) { var v = C<Navigation4Tilemap>(n, R("Group", R(n + "Root"))); ((RectTransform)v.transform).sizeDelta = new Vector2(3200, 1920); v.layerWall = LayerMask.GetMask("Wall"); return v; }
    static GameObject Box(string n, Transform p, string layer, Vector3 at, Vector2 size)
    {
        // With a null p the localPosition is the world position, as for the maze walls and the
        // strip. A box reaching into any part of a node is expected to claim it, as the strip and
        // corner-trigger checks show.
        var g = Go(n, p, typeof(BoxCollider2D)); g.layer = LayerMask.NameToLayer(layer); g.transform.localPosition = at; g.GetComponent<BoxCollider2D>().size = size;
        return g;
    }

    // the objects that live across scenes (made by the Logo and Title scenes, DontDestroyOnLoad)
    void Persistent() => Engine.Defer(() =>
    {
        // Created bare, with no fields set; SceneManagerAVG and SettingsOverScenes are the
        // instances the tests later read for SceneNameNow and StageNow.
        C<LoadScene>("LoadScene"); C<SceneManagerAVG>("SceneManagerAVG"); C<SettingsOverScenes>("SettingsOverScenes"); C<InputManager>("InputManager");
        var fade = C<Image>("FadeBlackScreen"); Set(fade.gameObject.AddComponent<FadeBlackScreen>(), "imageFadeBlackScreen", fade);
        var cv = R("CanvasStageTitle", null, 1920, 1080); var title = cv.gameObject.AddComponent<CanvasStageTitle>();
        title.rectCanvas = cv; title.rectTitleContent = R("TitleContent", cv); title.rectTimeAndWeather = R("TimeAndWeather", cv);
        title.rectBackBtn = R("Back", cv); title.backButton = title.rectBackBtn.gameObject.AddComponent<Button>();
        title.textTitle = C<Text>("Title", cv); title.textContent = C<Text>("Content", cv); Set(title, "transformHide", cv);
        // Kept in clock so that the start test can call settingTime and then check the map's tint.
        clock = title.canvasTimeAndWeather = title.rectTimeAndWeather.gameObject.AddComponent<CanvasTimeAndWeather>();
        clock.textDate = C<Text>("Date", cv); clock.textTime = C<Text>("Time", cv); clock.texWeather = C<Text>("Weather", cv); clock.textTemperature = C<Text>("Temperature", cv);
        var debug = C<CanvasDebug>("CanvasDebug"); debug.transformContent = R("Content", debug.transform); debug.debugFlagListBox = C<DebugFlagListBox>("Flags", debug.transform);
        var notes = new GameObject("NoteManager"); notes.SetActive(false); NoteManager.instance = notes.AddComponent<NoteManager>();   // the notes are not on this path
    });

    void Scenes()
    {
        // Each scene a map trigger leads to holds only an empty object, so the tests can check
        // that it loaded without building its content.
        foreach (var s in new[] { "SLIPUZ", "SpaewifeShop", "LanreLio" }) Engine.RegisterScene(s, 5, () => new GameObject("Scene" + s));
        // Flowcharts_Newbie: the story's scene, its managers with no flowcharts in them
        Engine.RegisterScene("Flowcharts_Newbie", 3, () =>
        {
            // The start test asserts that this scene is loaded once the map has started, so the
            // BigMap start is expected to load it.
            var fm = C<FungusManager>("Fungus"); fm.canvasGroupAll = fm.gameObject.AddComponent<CanvasGroup>();
            fm.cameraMain = C<Camera>("CameraFlowcharts"); fm.flareLayer = fm.cameraMain.gameObject.AddComponent<FlareLayer>();
            fm.transformFlowchartGroup = R("Flowcharts", fm.transform); Set(fm, "flowchartCommon", C<Flowchart>("Common", fm.transform));
            fm.imageStageBackground = C<Image>("StageBackground", fm.transform); fm.canvasGroupStage = C<CanvasGroup>("Stage", fm.transform);
            fm.canvasGroupUiFrontOfSayDialog = C<CanvasGroup>("UiFront", fm.transform); fm.gameObjectMenuDialog = Go("MenuDialog", fm.transform);
            var sc = fm.stageColliderManager = C<StageColliderManager>("StageColliders", fm.transform);
            sc.colliderMaster = R("Master", sc.transform); sc.colliderCommon = R("Common", sc.transform); sc.colliderChartacter = R("Character", sc.transform);
            var order = Go("OrderGame", fm.transform); order.SetActive(false); fm.orderGameManger = order.AddComponent<OrderGameManger>();
            C<DialogInput>("DialogInput");
            // This is the AssetBundlesManager whose statics the constructor resets; it reaches the
            // FungusManager through this field.
            var sf = C<SceneFlowcharts>("SceneFlowcharts"); sf.assetBundlesManager = C<AssetBundlesManager>("AssetBundles"); sf.assetBundlesManager.fungusManager = fm;
        });
        Engine.RegisterScene("BigMap", 2, () =>
        {
            // The camera's manager gets its transform and camera by field name; the last test uses
            // its iScreenSizeBest and doStart.
            cam = C<Camera>("CameraBigMap"); var cm = cam.gameObject.AddComponent<AVG.CameraManager>(); Set(cm, "transformThis", cam.transform); Set(cm, "cameraThis", cam);
            var tiles = C<TilemapRendererManager>("Tilemaps"); var grid = R("Grid0", tiles.transform); ground = C<TilemapRenderer>("Ground", grid);
            // Four materials with null shaders where only the names matter. They let the start
            // test read which one the ground's sharedMaterial is: Tint0 at 07:00, and Tint3 after
            // settingTime(20, 0).
            tiles.materialTimeSlotAr = Enumerable.Range(0, 4).Select(i => new Material((Shader)null) { name = "Tint" + i }).ToArray();
            var ui = R("CanvasBigMap", null, 1920, 1080); var show = C<CanvasStageTitleShow>("StageTitleShow", ui);
            // The morning image: expected at zero at 07:00 and at s_positionHide at 20:00.
            tiles.transformImageMorning = morning = R("Morning", ui);
            var walls = R("Walls0", R("Colliders"));
            // It stands between the start node (3, 2) and the SLIPUZ trigger at (9, 2), so a click
            // on the trigger has to detour over row 5.
            wall = Box("Wall", walls, "Wall", new Vector3(208, 80), new Vector2(32, 160));   // x node 6, y nodes 0..4
            nav = Nav("Navigation0"); var catNav = Nav("NavigationCat");
            var triggers = R("Triggers0", R("Group", R("MapEventTriggers")));
            // A 32-px box fills exactly node (9, 2). The theory tests retag and move this same
            // object to reach the other scenes.
            trigger = Box("SLIPUZ", triggers, "EventTrigger", Node(9, 2), new Vector2(32, 32)); trigger.tag = "BigMap_SLIPUZ";
            var points = R("Points", R("Teleports")); var tpm = points.gameObject.AddComponent<TeleportPointsManager>();
            // The order fixes the indices. Point 2 at (2, 2) is where the start puts the player.
            // Route button 1 is expected to walk to point 1 at (50, 30), and the whole-city place
            // 0 to point 0 at (5, 8).
            tpm.navigation4TilemapButtonAr = new[] { Node(5, 8), Node(50, 30), Node(2, 2) }.Select((p, i) =>
            {
                var b = Go("Point" + i, points, typeof(Button), typeof(Navigation4TilemapButton)).GetComponent<Navigation4TilemapButton>();
                b.transformMoveTo = At("MoveTo", b.transform, p); b.teleportPointDirection = Navigation4Tilemap.WalkDirection.Right;
                // As in the scene, clicking a point's button starts the walk to its MoveTo point.
                b.GetComponent<Button>().onClick.AddListener(() => b.moveToEventTrigger(true));
                return b;
            }).ToArray();
            // Only the first two points get navigation buttons; point 2, the start point, has
            // none.
            var buttons = C<Navigation4TilemapButtonManager>("Buttons0", R("NavigationButtons", ui)); buttons.navigation4TilemapButtonAr = tpm.navigation4TilemapButtonAr.Take(2).ToArray();
            // The player's trigger mask is the EventTrigger layer, which is the layer Box gives
            // the trigger.
            player = C<Player>("Player", R("Avatar")); player.animatorThis = player.gameObject.AddComponent<Animator>(); player.layerEventTrigger = LayerMask.GetMask("EventTrigger");
            cat = C<Cat>("Cat", R("CatAvatar")); cat.animatorThis = cat.gameObject.AddComponent<Animator>(); cat.rectTransformThis = (RectTransform)cat.transform;
            // The cat test starts the cat facing Left and expects the 48 by 32 horizontal size.
            cat.imageThis = cat.gameObject.AddComponent<Image>(); cat.imageSizeHorizon = new Vector2Int(48, 32); cat.imageSizeVertical = new Vector2Int(32, 48);
            // In the cat test, CatNavigatePoint 1 is expected to end at the second of these, (30,
            // 5).
            cat.transformNavigatePointAr = new[] { At("CatPoint0", null, Node(20, 5)), At("CatPoint1", null, Node(30, 5)) };
            var md = C<MapDialog>("MapDialog", R("MapDialogGroup", ui)); Set(md, "text", C<Text>("Text", md.transform));
            Set(md, "gameObjectOptionAr", new[] { Go("Yes", md.transform), Go("No", md.transform) }); Set(md, "transformButtonCancel", R("Cancel", md.transform)); Set(md, "transformDialog", R("Dialog", md.transform));
            menu = C<CanvasMainMenuBigMap>("CanvasMainMenu", ui); menu.gameObjectCanvasShowDialog = Go("ShowDialog", menu.transform);
            var mb = menu.menuButtonMovesAnimation = C<MenuButtonMovesAnimation>("Menu", menu.transform); mb.mainButton = R("Main", mb.transform); mb.isKill = false;
            // The menu tests watch option 1, which should sit at (120, 0) when the menu is open
            // and at s_positionHide when it is shut.
            mb.childrenButtons = new[] { new Vector3(0, 120), new Vector3(120, 0), new Vector3(0, -120) }.Select((p, i) => { var r = R("Option" + i, mb.transform); r.localPosition = p; return r; }).ToArray();
            route = menu.mapNavigationAnimationManager = C<MapNavigationAnimationManager>("MapNavigation", ui); route.canvasSceneTitleShow = show;
            // The route test expects this 1200 by 800 panel at zero once showPanelMain has run.
            var panel = route.mainAnimation = C<DialogMoveAnimation>("Route", route.transform); panel.killThis = false; panel.rectCanvas = ui; panel.rectPanel = R("Panel", panel.transform, 1200, 800);
            var zm = C<Navigation4TilemapButtonZoomManager>("RouteButtons0", panel.rectPanel); zm.buttonNavigationAr = new[] { C<Button>("Route0", zm.transform), C<Button>("Route1", zm.transform) };
            route.navigation4TilemapButtonZoomManagerAr = new[] { zm };
            // Wired as the scene wires it: the close button runs gotoAnimationEnd.
            route.buttonClose_NoAnimation = C<Button>("Close", route.transform); route.buttonClose_NoAnimation.onClick.AddListener(route.gotoAnimationEnd);
            // ZoomMap builds the whole-city canvas; the route test watches its Content child.
            map = C<SceneBigMap>("SceneBigMap"); zoom = map.canvasZoomMap = ZoomMap(ui, player);
            var zb = C<Navigation4TilemapButtonZoomManager>("PlaceButtons0", zoom.transform.Find("Content")); zb.buttonNavigationAr = new[] { C<Button>("Place0", zb.transform), C<Button>("Place1", zb.transform) };
            zoom.navigation4TilemapButtonZoomManagerAr = new[] { zb };
            // The tests read these groups' interactable flags: the UI goes off while walking, and
            // the navigation goes off while the menu moves.
            map.canvasGroupUI = ui.gameObject.AddComponent<CanvasGroup>(); map.canvasGroupNavigation = nav.gameObject.AddComponent<CanvasGroup>();
            map.canvasGroupNavigationButton = buttons.gameObject.AddComponent<CanvasGroup>(); map.canvasGroupMorning = morning.gameObject.AddComponent<CanvasGroup>();
            map.cameraThis = cam; map.flareLayer = cam.gameObject.AddComponent<FlareLayer>(); map.player = player; map.cat = cat;
            // Each of these arrays holds one entry, so index 0 is the only grid, wall group,
            // navigation and trigger group the map has.
            map.tilemapGridBigMapAr = new Transform[] { grid }; map.colliderBigMapAr = new Transform[] { walls }; map.navigation4TilemapPlayerAr = new[] { nav };
            map.navigation4TilemapCat = catNav; map.navigation4TilemapButtonManagerAr = new[] { buttons }; map.transformMapEventTriggerGroupAr = new Transform[] { triggers };
            map.teleportPointsManager = tpm; map.mapDialog = md; map.tilemapRendererManager = tiles; map.canvasMainMenuBigMap = menu;
            map.cameraManager = cm; map.canvasSceneTitleShow = show; Set(map, "transformSceneManagerAVGInstead", R("SceneManagerAVGInstead"));
        });
    }

    Vector3 Cam => cam.transform.position;
    /// <summary>
    /// The press is held over one Step and then released. The click reaches the map only through
    /// the onMouseClick call after it, which the scene would make from its click area.
    /// </summary>
    void ClickMap(Vector3 world)
    {
        Engine.SetMousePosition(cam.WorldToScreenPoint(world)); Engine.PressMouse(0); Engine.Step(); Engine.ReleaseMouse(0);
        nav.onMouseClick();                                                     // the map's click area (scene wiring)
    }
    /// <summary>
    /// Takes a screen point, not a world one. Unlike ClickMap it steps once more after the release,
    /// so the menu has handled the click before the caller asserts.
    /// </summary>
    void RightClick(Vector3 screen) { Engine.SetMousePosition(screen); Engine.PressMouse(1); Engine.Step(); Engine.ReleaseMouse(1); Engine.Step(); }
    /// <summary>
    /// Distinct uses Vector3.Equals, which is exact. The modulo filter drops the in-between
    /// positions of a smooth walk: (304, 80) is kept, (300, 80) is not.
    /// </summary>
    List<Vector3> Nodes() => steps.Distinct().Where(p => p.x % 32 == 16 && p.y % 32 == 16).ToList();   // the nodes walked through
    /// <summary>
    /// Clears steps first so that only this walk's nodes come back; callers pass more than three
    /// seconds for longer walks.
    /// </summary>
    List<Vector3> Walk(Vector3 to, float seconds = 3) { steps.Clear(); ClickMap(to); Engine.Run(seconds); return Nodes(); }

    [Fact]
    public void StartPlacesThePlayerAtItsTeleportPointAndTintsTheMapByTheClock()
    {
        // The map's start is expected to have loaded the story scene additively beside it.
        Assert.True(SceneManager.GetSceneByName("Flowcharts_Newbie").isLoaded);
        Assert.Equal(SceneManagerAVG.SceneName.BigMap, SceneManagerAVG.instance.SceneNameNow);
        Assert.Equal(Node(3, 2), player.transform.position);                  // point 2 at (2,2), then one node to its Right
        Assert.Equal(1, player.animatorThis.GetInteger("iDirection"));         // faces Right after the step
        // The expected half-height is half of the 1080-pixel canvases built here; the last test
        // checks that the start sets it again.
        Assert.Equal(540f, cam.orthographicSize);
        // The player is at (112, 80), but the camera is expected at (592, 336), pushed in from the
        // map's lower left edges.
        Assert.Equal(new Vector2(Node(18, 10).x, Node(18, 10).y), (Vector2)Cam);   // held inside the map's border
        // Bits for layers 8 and 9; when the scene changes, the mask is expected to drop to 0.
        Assert.Equal((1 << 9) + (1 << 8), cam.cullingMask);
        Assert.True(map.canvasGroupUI.interactable && map.canvasGroupNavigation.interactable);
        Assert.Equal("Tint0", ground.sharedMaterial.name); Assert.Equal(Vector3.zero, morning.localPosition);   // 07:00
        // No Run follows, so the tint and the morning image are expected to change within the
        // settingTime call itself.
        clock.settingTime(20, 0);
        Assert.Equal("Tint3", ground.sharedMaterial.name); Assert.Equal(StaticFunctionEvbetec.s_positionHide, morning.localPosition);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClickWalksAroundTheWallOntoTheSlipuzTriggerWhichChangesTheScene()
    {
        // One Step after the click should be enough for the map to take the UI away.
        steps.Clear(); ClickMap(Node(9, 2)); Engine.Step();
        Assert.False(map.canvasGroupUI.interactable);                           // no UI while walking
        Engine.Run(3);
        var path = Nodes();
        // Getting round the wall means 3 nodes up to row 5, 6 across and 3 down, which makes 12
        // nodes entered. The start node (3, 2) is not among them.
        Assert.Equal(12, path.Count);                                           // up to row 5, across, down: the shortest way
        // No node in column 6 (x 208) below row 5 (y 176), where the wall stands.
        Assert.DoesNotContain(path, p => p.x == Node(6, 0).x && p.y < Node(0, 5).y);
        Assert.Equal(Node(9, 2), path.Last());
        // Stepping onto the trigger within the three seconds should load SLIPUZ and set both
        // SceneNameNow and StageNow.
        Assert.True(SceneManager.GetSceneByName("SLIPUZ").isLoaded);
        Assert.Equal(SceneManagerAVG.SceneName.SLIPUZ, SceneManagerAVG.instance.SceneNameNow);
        Assert.Equal(StageLibrary.Stage.SLIPUZ, SettingsOverScenes.instance.StageNow);
        Assert.Equal(0, cam.cullingMask); Assert.False(map.canvasGroupUI.interactable);   // the map hides behind the game
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RouteMapButtonWalksThePlayerToItsPointWithTheCameraFollowingAndTheWheelZoomsTheMapWhoseButtonsWalkToo()
    {
        // Opens the route panel, which should be at zero after half a second.
        route.showPanelMain(true); Engine.Run(0.5f);
        Assert.Equal(Vector3.zero, route.mainAnimation.transform.localPosition);
        // No Run comes between this click and the assert below, so the panel is expected to be
        // gone at once.
        UIHost.Click(route.navigation4TilemapButtonZoomManagerAr[0].buttonNavigationAr[1].gameObject);
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, route.mainAnimation.transform.localPosition);   // closed at once
        // From (3, 2) to (50, 30) is 47 across plus 28 up, 75 nodes; eleven seconds are allowed
        // for the walk.
        Engine.Run(11);
        Assert.Equal(Node(50, 30), player.transform.position);
        // (1616, 976) lies inside the borders, so unlike at the start the camera is expected right
        // on the player.
        Assert.Equal(new Vector2(Node(50, 30).x, Node(50, 30).y), (Vector2)Cam);   // inside the borders the camera is on the player
        Assert.Equal(1, ends);

        // The whole-city content is hidden until the wheel turns.
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, zoom.transform.Find("Content").localPosition);
        Engine.SetScroll(new Vector2(0, -1)); Engine.Step(); Engine.Run(0.3f);  // wheel down: the whole city
        Assert.Equal(Vector3.zero, zoom.transform.Find("Content").localPosition); Assert.Equal(1f, zoom.canvasGroup.alpha);
        // Wheel up hides it again.
        Engine.SetScroll(new Vector2(0, 1)); Engine.Step(); Engine.Run(0.3f);
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, zoom.transform.Find("Content").localPosition);
        Engine.SetScroll(new Vector2(0, -1)); Engine.Step(); Engine.Run(0.3f);
        UIHost.Click(zoom.navigation4TilemapButtonZoomManagerAr[0].buttonNavigationAr[0].gameObject);   // a place on the whole city
        Engine.Run(11);
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, zoom.transform.Find("Content").localPosition);
        // Point 0 at (5, 8) is reached and ends is now 2, one per walk; choosing the place also
        // closed the content.
        Assert.Equal(Node(5, 8), player.transform.position); Assert.Equal(2, ends);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CatCommandsPlaceAndWalkTheCatThenTheMapShowsThePlayerAgain()
    {
        // The flowchart and block are built by hand. Fungus runs a block's commands in list order,
        // here init, face, go.
        var fc = C<Flowchart>("Flowchart"); var block = fc.gameObject.AddComponent<Block>(); block.BlockName = "NavigateCat";
        var init = fc.gameObject.AddComponent<InitializeCatCommand>(); init.walkDirectionStart = Navigation4Tilemap.WalkDirection.Left;
        var face = fc.gameObject.AddComponent<PlayerFaceWalkDirectionCommand>(); face.walkDirection = Navigation4Tilemap.WalkDirection.Up;
        // Casts 1 to the enum; the test expects it to pick the second cat point, (30, 5).
        var go = fc.gameObject.AddComponent<NavigateCatCommand>(); go.catNavigatePointEnd = (CatNavigatePoint)1;
        block.CommandList.AddRange(new Command[] { init, face, go });
        map.NodeOffsetForcePlayerNavigationTo = Vector2Int.up;                  // where the player steps when shown again
        // One Step should take the commands far enough that the cat is shown and walking.
        fc.ExecuteBlock("NavigateCat"); Engine.Step();
        Assert.True(cat.gameObject.activeSelf); Assert.Equal(new Vector2(48, 32), cat.rectTransformThis.sizeDelta);
        // 2 after facing Up, where the start test read 1 for Right.
        Assert.Equal(2, player.animatorThis.GetInteger("iDirection"));
        Assert.True(cat.animatorThis.GetBool("bWalking"));
        Engine.Run(2);
        // After two seconds the cat should have reached its point and be hidden again.
        Assert.False(cat.gameObject.activeSelf);
        Assert.Equal(Node(30, 5), cat.transform.position);
        // The start node (3, 2) plus the forced offset up gives (3, 3).
        Assert.Equal(Node(3, 3), player.transform.position);
        Assert.True(map.canvasGroupUI.interactable);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RightClickOpensTheMenuWhereClickedAndAgainClosesIt()
    {
        var mb = menu.menuButtonMovesAnimation; var option = mb.childrenButtons[1];
        RightClick(new Vector3(400, 300));
        // The clicked screen point becomes the menu's localPosition.
        Assert.Equal(new Vector3(400, 300), mb.transform.localPosition);
        Assert.False(map.canvasGroupNavigation.interactable);                  // no walking while the menu moves
        Engine.Run(1);
        // Once the move has run for a second, the option is out and walking is allowed again.
        Assert.Equal(new Vector3(120, 0), option.localPosition); Assert.True(map.canvasGroupNavigation.interactable);
        // A second right-click anywhere shuts the menu, and both option and menu go to
        // s_positionHide.
        RightClick(new Vector3(10, 10)); Engine.Run(1);
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, option.localPosition);
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, mb.transform.localPosition);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MenuOptionsOpenTheTrafficAndSkinPanelsAndTheBackButtonClosesThem()
    {
        TransportationAnimationManager traffic = null; SkinAnimationManager skin = null; var ui = menu.transform.parent; var title = CanvasStageTitle.instance;
        // traffic and skin are only assigned inside this deferred lambda. They are first read
        // after RightClick's Steps and the Run, by which time the test expects the lambda to have
        // run.
        Engine.Defer(() =>
        {
            traffic = C<TransportationAnimationManager>("Transportation", ui); traffic.canvasSceneTitleShow = map.canvasSceneTitleShow;
            traffic.backgroundAnimation = Go("Bg", traffic.transform, typeof(Button), typeof(BackgroundAnimation)).GetComponent<BackgroundAnimation>();
            var vehicles = traffic.btnArrayAnimation = C<ButtonArrayMoveAnimation>("Vehicles", traffic.transform); vehicles.isKillThis = false;
            vehicles.rectButtons = new[] { R("Walk", vehicles.transform), R("Motorcycle", vehicles.transform), R("Car", vehicles.transform) };
            var clothes = Go("Clothes", null, typeof(RawImage), typeof(RawImageRepeatAnimation)).GetComponent<RawImageRepeatAnimation>();   // wakes first
            skin = C<SkinAnimationManager>("Skin", ui); skin.canvasSceneTitleShow = map.canvasSceneTitleShow; skin.rectPanel = R("Panel", skin.transform);
            skin.rectBg = R("SkinBg", ui); skin.graphicBg = skin.imageBg = skin.rectBg.gameObject.AddComponent<Image>();
            // The clothes object is created before skin and moved under its panel only afterwards.
            skin.rawImageAnimation = clothes; clothes.transform.SetParent(skin.rectPanel, false);
        });
        RightClick(new Vector3(400, 300)); Engine.Run(1);
        // After a second the menu should be hidden and the panel at zero, with the title showing
        // the panel's name.
        menu.hideMenuFromLeftClickOption(traffic.transform); traffic.setActive(true); Engine.Run(1);   // the traffic option
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, menu.menuButtonMovesAnimation.transform.localPosition);
        Assert.Equal(("交通工具", Vector3.zero), (title.textTitle.text, traffic.transform.localPosition));
        // Picking the car is expected to change the speed of the player's navigation.
        map.setTrafficMode("Car");                                              // its car button
        Assert.Equal(384f, nav.smoothMoveSpeed);
        // The title canvas's back button closes whichever panel is open: traffic here, skin below.
        title.backButton.onClick.Invoke(); Engine.Run(1.5f);
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, traffic.transform.localPosition);
        skin.setActive(true); Engine.Run(1);                                    // the skin option
        Assert.Equal(("更衣室", Vector3.zero), (title.textTitle.text, skin.transform.localPosition));
        title.backButton.onClick.Invoke(); Engine.Run(1);
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, skin.transform.localPosition);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MenuStaysShutWhileItMovesWhileThePlayerWalksAndWhileTheSceneChanges()
    {
        var mb = menu.menuButtonMovesAnimation;
        RightClick(new Vector3(400, 300)); RightClick(new Vector3(10, 10));    // the second comes while the menu moves
        Engine.Run(1);
        // The second right-click came while the menu moved and was ignored, so option 1 is still
        // out.
        Assert.Equal(new Vector3(120, 0), mb.childrenButtons[1].localPosition);
        RightClick(new Vector3(10, 10)); Engine.Run(1);
        // The walk to (3, 8) is 6 nodes straight up; a right-click during it must leave the menu
        // shut.
        ClickMap(Node(3, 8)); Engine.Step(); RightClick(new Vector3(400, 300)); // while walking the map takes no right click
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, mb.transform.localPosition);
        // Lets the walk finish before the scene changes.
        Engine.Run(3);
        // The two Steps let the change take effect before the direct call below.
        SceneManagerAVG.instance.changeScene(SceneManagerAVG.SceneName.BigMap, SceneManagerAVG.SceneName.SLIPUZ); Engine.Step(); Engine.Step();
        // Button 1, as in RightClick, is handed straight to the menu rather than through the map's
        // input.
        menu.onMouseUp(new InputMouseClickData(1, new Vector3(400, 300)));     // even when the input reaches it
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, mb.transform.localPosition);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClickTakesTheShortestWayThroughAMazeOfWalls()
    {   // the map made 12x10 nodes: from S the shortest way to E is 8 nodes long
        // rows[0] is the top row, so y = 9 minus the index. S, in rows[8] at x 6, is node (6, 1);
        // E, in rows[2] at x 8, is node (8, 7).
        var rows = new[] { "..#...#...#.", "..#.....#..#", "####.#..E###", ".#.#...#....", "...##...##.#", "..#.......##", "..........#.", "...#.......#", "......S#...#", "..#.....#..." };
        // The big map's wall would cut through the maze, so it is switched off.
        wall.SetActive(false);
        // One 32-px box per # is placed. The navigation is then resized to 384 by 320 px, which is
        // 12 by 10 nodes, and rebuilt by initNavigationMap so that it reads these walls.
        for (int y = 0; y < 10; y++) for (int x = 0; x < 12; x++) if (rows[9 - y][x] == '#') Box("Wall", null, "Wall", Node(x, y), new Vector2(32, 32));
        ((RectTransform)nav.transform).sizeDelta = new Vector2(384, 320); nav.initNavigationMap();
        player.transform.position = Node(6, 1);
        // 8 is the plain distance, 2 across and 6 up. The way runs up column 6 to (6, 7), then
        // right through (7, 7) to E.
        Assert.Equal(8, Walk(Node(8, 7)).Count);
        Assert.Equal(Node(8, 7), player.transform.position);
    }

    [Theory]
    [InlineData("BigMap_SpaewifeShop", "SpaewifeShop")]
    [InlineData("BigMap_LanreLio", "LanreLio")]
    public void ShopAndCardGameTriggersChangeTheScene(string tag, string scene)
    {
        // The same trigger object gets a new tag and is moved four nodes straight up from the
        // start (3, 2), with no wall in between.
        trigger.tag = tag; trigger.transform.position = Node(3, 6);
        Walk(Node(3, 6), 4);
        Assert.True(SceneManager.GetSceneByName(scene).isLoaded);
        Assert.Equal(scene, SceneManagerAVG.instance.SceneNameNow.ToString());
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(Navigation4Tilemap.UpdatePositionMode.StepByStep)]
    [InlineData(Navigation4Tilemap.UpdatePositionMode.Blink)]
    public void StepByStepBlinkAndABlockedWayEndOnceAndGiveControlBack(Navigation4Tilemap.UpdatePositionMode mode)
    {
        // (3, 2) plus (0, 2) gives (3, 4), and the forced move should end once in either mode.
        nav.moveToPlayerNodeOffset(new Vector2Int(0, 2), true, true, mode); Engine.Run(2);   // as forceNavigate, control held till over
        Assert.Equal(Node(3, 4), player.transform.position); Assert.Equal(1, ends);
        // Node (6, 2) lies in the wall, so there is no way. The player stays put, yet one end is
        // still reported, making 2.
        nav.navigateToWorldPosition(Node(6, 2), true, true); Engine.Run(0.5f);  // into the wall: no way
        Assert.Equal(Node(3, 4), player.transform.position); Assert.Equal(2, ends);
        // Control has come back: a normal click from (3, 4) reaches (3, 6).
        Assert.Equal(Node(3, 6), Walk(Node(3, 6)).Last());                     // clicks walk again
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AQueuedBlinkEndsOnceAndWallsAndTriggersReachingIntoANodeCount()
    {
        // Counts starts, on top of the ends the constructor already counts.
        int starts = 0; nav.eventStartOrEnd.Register(d => starts += d.bStart ? 1 : 0);
        ClickMap(Node(3, 8)); Engine.Step();                                    // walking up
        // A second request while walking. Both requests count a start but only the last one ends,
        // which gives the (2, 1) checked below.
        nav.navigateToWorldPosition(Node(10, 2), true, false, Navigation4Tilemap.UpdatePositionMode.Blink);   // waits for the next node
        Engine.Run(1);
        Assert.Equal(Node(10, 2), player.transform.position); Assert.Equal((2, 1), (starts, ends));
        // Node (10, 4) spans y 128 to 160. The strip, centred at 157 with height 4, covers only
        // 155 to 159 along its top edge, yet the node is expected to count as a wall.
        Box("Strip", null, "Wall", Node(10, 4) + new Vector3(0, 13), new Vector2(32, 4)); nav.initNavigationMap();   // along the node's top edge
        // Node (10, 6) spans x 320 to 352 and y 192 to 224. The 4 by 4 box centred at (349, 221)
        // sits in its top right corner and should still make the node a trigger.
        trigger.transform.position = Node(10, 6) + new Vector3(13, 13); trigger.GetComponent<BoxCollider2D>().size = new Vector2(4, 4);   // in a corner
        var path = Walk(Node(10, 6));
        // The walk from (10, 2) goes round (10, 4) and still ends on the trigger node.
        Assert.DoesNotContain(Node(10, 4), path); Assert.Equal(Node(10, 6), path.Last());
        Assert.True(SceneManager.GetSceneByName("SLIPUZ").isLoaded);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BindingPanelClosedByBackOpensAgainAndTheCameraTakesItsSizeWithOddSettings()
    {
        SettingAnimationManager setting = null;
        Engine.Defer(() =>
        {
            // Built in a deferred lambda; the explicit Step below is expected to let it run before
            // setting is read.
            setting = C<SettingAnimationManager>("Setting", menu.transform.parent); setting.canvasSceneTitleShow = map.canvasSceneTitleShow;
            var b = setting.bindingAnimation = C<ScaleEnlargeAnimation>("Binding", setting.transform); b.rectTransformPlane = R("Plane", b.transform);
        });
        Engine.Step();
        var plane = setting.bindingAnimation.rectTransformPlane;
        setting.showPanelBinding(true); Engine.Run(1);
        // Opening should set the title text and scale the plane to one within a second.
        Assert.Equal(("綁定會員", Vector3.one), (CanvasStageTitle.instance.textTitle.text, plane.localScale));
        CanvasStageTitle.instance.backButton.onClick.Invoke(); Engine.Run(1);
        Assert.Equal(Vector3.zero, plane.localScale);
        setting.showPanelBinding(true); Engine.Run(1);
        Assert.Equal(Vector3.one, plane.localScale);
        // The size of 5 set here is expected to be replaced, since doStart puts 540 back.
        cam.orthographicSize = 5; map.cameraManager.iScreenSizeBest = 1081;     // an odd best size: the size kept from the start
        map.cameraManager.doStart();
        Assert.Equal(540f, cam.orthographicSize);
        Assert.Empty(Engine.Exceptions);
    }
}
