// Stage click zones, portraits and expressions (issue 13): the stage's objects built as the story scene has them; the
// Fungus blocks a story holds run the game's commands. Zone art from StreamingAssets/StandaloneWindows/resourcetest,
// expression clips from charactersface (both read by AssetBundlesManager.doStart).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fungus;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using FStage = Fungus.Stage;
using Ch = StageLibrary.Characters;

/// <summary>
/// Each test builds its stage objects inside Engine.Defer, reads the bundles where it needs sprites
/// or clips, runs blocks by Fungus messages or zone clicks, and then checks parents, positions,
/// sprites, colours, timings or animator controllers; every test ends by requiring
/// Engine.Exceptions to be empty.
/// </summary>
public class StageTests : GameTest
{
    // a story command that notes when the block reached it
    public class Mark : Command { public List<float> at = new List<float>(); public override void OnEnter() { at.Add(Time.time); Continue(); } }

    /// <summary>
    /// Filled by ZoneStage: the collider manager, the two character layers, the two zones of each
    /// pool (master, common, people), and the Mark in the common flowchart's block, which the first
    /// test expects to run once when a zone is clicked.
    /// </summary>
    StageColliderManager scm; Transform front, behind; RectTransform[] master, common, people; Mark mask;
    /// <summary>
    /// Filled by PortraitStage: the Fungus stage with its left and right positions, the portrait
    /// controller, the say dialog and chars, the parent every portrait image is expected under.
    /// </summary>
    FStage stage; PortraitControllerOverride pc; SayDialog say; RectTransform chars, left, right;
    /// <summary>
    /// Filled by ExpressionStage; face is the controller every animator starts on, so Assert.Same
    /// against it shows that an expression command left an animator unchanged.
    /// </summary>
    CharacterAnimatorControl ctl; RuntimeAnimatorController face;

    /// <summary>
    /// xUnit makes a new instance of the class for each test, so this reset runs before every test,
    /// and the test that sends a command before Bundles can rely on charactersface not having been
    /// read yet.
    /// </summary>
    public StageTests()
    {   // the bundles' contents kept in statics by an earlier test's run
        // Readonly statics are skipped, dictionaries among them; every other static is either
        // emptied in place, when it holds an IDictionary, or set to null, which also covers a
        // dictionary field that is still null.
        foreach (var f in typeof(AssetBundlesManager).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            if (!f.IsInitOnly) { if (f.GetValue(null) is System.Collections.IDictionary d) d.Clear(); else f.SetValue(null, null); }
    }

    /// <summary>
    /// Sets the RectTransform from C to local position (x, y, 0) and a 100 by 100 size; the
    /// character zones are later checked to have that same 100 by 100 size.
    /// </summary>
    static RectTransform R(string n, Transform p = null, float x = 0, float y = 0) { var r = C<RectTransform>(n, p); r.localPosition = new Vector3(x, y); r.sizeDelta = new Vector2(100, 100); return r; }
    /// <summary>
    /// Adds command T to the flowchart's own GameObject and lets the caller set its fields before
    /// returning it; the command belongs to no block until Blk lists it.
    /// </summary>
    static T Cmd<T>(Flowchart f, Action<T> set = null) where T : Command { var c = f.gameObject.AddComponent<T>(); set?.Invoke(c); return c; }
    /// <summary>
    /// Puts a Block named n on the flowchart's GameObject with cmds in order; with a message it
    /// also adds a MessageReceived for it, so SendFungusMessage(message) starts the block, while a
    /// null message leaves the block to be started only as a zone's target block or by name.
    /// </summary>
    static Block Blk(Flowchart f, string n, string message, params Command[] cmds)
    {
        var b = f.gameObject.AddComponent<Block>(); b.BlockName = n; b.CommandList.AddRange(cmds);
        if (message != null) { var h = f.gameObject.AddComponent<MessageReceived>(); h.message = message; h.ParentBlock = b; }
        return b;
    }
    /// <summary>
    /// A 2 by 2 sprite whose name is all the tests read; profile sprites and portraits are told
    /// apart by it.
    /// </summary>
    static Sprite Spr(string n) { var s = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f)); s.name = n; return s; }
    /// <summary>
    /// Joins the controller's clip names in order, e.g. "Face,Eyes" for the common controller, so
    /// one string compare shows which controller an animator now has.
    /// </summary>
    static string Clips(Animator a) => string.Join(",", a.runtimeAnimatorController.animationClips.Select(c => c.name));
    /// <summary>
    /// Tests call this after building their scene; one expression test calls it part way through,
    /// to show that commands run before it leave the animators unchanged.
    /// </summary>
    static void Bundles() => C<AssetBundlesManager>("AssetBundlesManager").doStart();

    // the stage canvas: three pools of two zones (Image, Button, cursor, title), the character layers, the common flowchart
    void ZoneStage()
    {
        // Everything for the zones is built in one deferred callback, and Bundles is only called
        // after it.
        Engine.Defer(() =>
        {
            // Its 1920 width matches the -1920 start that the move test expects for a zone hidden
            // to the left.
            var cv = R("StageCanvas"); cv.sizeDelta = new Vector2(1920, 1080);
            behind = R("CharactersBehind", cv); front = R("CharactersFront", cv);
            // Zones shown with no layer are expected under front, and zones given the 後面 layer
            // under behind.
            scm = C<StageColliderManager>("StageColliderManager", cv); scm.stageRectTransform = cv; scm.charactersBehind = behind; scm.charactersFront = front;
            // Makes a pool under the manager with two zones named after the pool plus 0 or 1, each
            // with Image, Button, CursorManagerSet and CanvasStageTitleShow; the pool goes out
            // through the out parameter, so the manager's field is the parent that hidden zones
            // are expected back under.
            RectTransform[] Zones(string n, out Transform pool)
            {
                var p = pool = R(n, scm.transform);
                return Enumerable.Range(0, 2).Select(i => (RectTransform)Go(n + i, p, typeof(Image), typeof(Button), typeof(CursorManagerSet), typeof(CanvasStageTitleShow)).transform).ToArray();
            }
            // Each array keeps creation order, so master[1] is the zone that a command with
            // colliderIndex 1 is expected to use.
            master = Zones("ColliderMaster", out scm.colliderMaster); common = Zones("ColliderCommon", out scm.colliderCommon); people = Zones("ColliderCharacter", out scm.colliderChartacter);
            // The mask block has no message handler; the first test sees its Mark record once per
            // zone click.
            var fc = scm.flowchartCommon = C<Flowchart>("FlowchartCommon"); Blk(fc, "對話遮罩開啟", null, mask = Cmd<Mark>(fc));
            var cm = C<CursorManager>("CursorManager"); cm.timer = cm.gameObject.AddComponent<Timer>();
        });
        // The Scene_074_Counter sprite checked in the first test is expected to come from what
        // this reads.
        Bundles();
    }

    // the settings and a background-zone flowchart per name; flowchart i shows common zone i at (10, 20)
    static SettingsOverScenes BgZones(params string[] names)
    {
        // Assigned inside the deferred callback; tests set StageBackgroundName on the result at
        // once, so they need Defer to have run the callback by the time it returns.
        SettingsOverScenes set = null;
        Engine.Defer(() =>
        {
            set = C<SettingsOverScenes>("SettingsOverScenes");
            // The background flowcharts are children of transformStageBgCollider;
            // StageBgColliderCommand is expected to start the one whose name matches
            // StageBackgroundName.
            var bg = C<StageBgColliderManager>("StageBgColliderManager"); bg.transformStageBgCollider = R("StageBgColliders", bg.transform);
            for (int i = 0; i < names.Length; i++)
            {
                // Flowchart i gets colliderIndex i, so with two names flowchart 0 shows common[0]
                // and flowchart 1 shows common[1].
                var f = C<Flowchart>(names[i], bg.transformStageBgCollider); var index = i;
                // Each block listens for StartBgColliders. With twin names both flowcharts match,
                // yet only common[0] is expected at (10, 20) while common[1] stays hidden.
                Blk(f, "Bg", "StartBgColliders", Cmd<ShowColliderCommand>(f, s => { s.stageColliderType = StageColliderType.共用; s.colliderIndex = index; s.colliderPosition = new Vector2(10, 20); }));
            }
        });
        return set;
    }

    [Fact]
    public void ZoneShownByItsCommandRunsItsBlockWhenClickedAndThatBlockHidesIt()
    {
        ZoneStage();
        // The Clicked block below has no message, so the only way it runs here is as the zone's
        // targetBlock.
        var fc = C<Flowchart>("1010"); var ran = Cmd<Mark>(fc);
        // The 主要物件隱藏 hide type is checked after the click to return the master zone to
        // colliderMaster at s_positionHide.
        var clicked = Blk(fc, "Clicked", null, ran, Cmd<HideColliderCommand>(fc, h => h.hideColliderType = HideColliderType.主要物件隱藏));
        Blk(fc, "Start", "Start", Cmd<ShowColliderCommand>(fc, s =>
        {
            s.colliderIndex = 1; s.resourceSpriteName = StageLibrary.ResourceSpriteName.Scene_074_Counter; s.targetBlock = clicked;
            s.colliderPosition = new Vector2(120, -40); s.colliderSize = new Vector2(300, 200); s.colliderAlpha = 1; s.cursorState = CursorManager.CursorState.Talk;
        }));
        Engine.Step();
        fc.SendFungusMessage("Start");
        var zone = master[1]; var img = zone.GetComponent<Image>();
        // With no layer set, the zone goes under front at the command's position and size;
        // master[1] is used because colliderIndex is 1.
        Assert.Equal((front, new Vector3(120, -40, 0), new Vector2(300, 200)), (zone.parent, zone.localPosition, zone.sizeDelta));
        // The sprite is looked up by the ResourceSpriteName member's name, and a Talk cursor gives
        // the zone the title 說話.
        Assert.Equal(("Scene_074_Counter", 1f, "說話"), (img.sprite.name, img.color.a, zone.GetComponent<CanvasStageTitleShow>().strTitleContent));
        Assert.Equal(CursorManager.CursorState.Talk, zone.GetComponent<CursorManagerSet>().cursorState);

        // One click runs two blocks, the common flowchart's mask block and Clicked, and each Mark
        // records once.
        UIHost.Click(zone.gameObject); Engine.Step();
        Assert.Single(mask.at); Assert.Single(ran.at);
        // Clicked's hide command sends the zone back into its pool at s_positionHide.
        Assert.Equal((scm.colliderMaster, StaticFunctionEvbetec.s_positionHide), (zone.parent, zone.localPosition));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ZoneTweensRunOverTimeAndTheirCommandsGoOnAfterSpeedPlusDelayWhenAskedToWait()
    {
        ZoneStage();
        // The same Mark follows each of the six commands, so each entry in m.at is the time the
        // block moved past the command before it.
        var fc = C<Flowchart>("1010"); var m = Cmd<Mark>(fc); var zone = master[0];
        Blk(fc, "Start", "Start",
            Cmd<ShowColliderCommand>(fc, s => { s.isMove = true; s.hideTo = MoveDirection.Move.Left; s.movePosition = new Vector3(50, 0); s.fDelay = 0.25f; s.waitUntilFinished = true; }), m,
            Cmd<ColliderScaleToCommand>(fc, s => { s.startValue = Vector3.zero; s.endValue = new Vector3(2, 2, 1); s.waitUntilFinished = true; }), m,
            Cmd<ColliderMoveToCommand>(fc, s => { s.startValue = Vector3.zero; s.endValue = new Vector3(30, 40); s.waitUntilFinished = true; }), m,
            Cmd<ColliderAnimationCommand>(fc, s => { s.fToAlpha = 0; s.waitUntilFinished = true; }), m,
            Cmd<ColliderAnimationCommand>(fc, s => { s.colliderAnimationType = ColliderAnimationType.旋轉; s.turnAroundType = TurnAroundType.右; s.endValue = new Vector3(0, 0, 90); s.iLoopCount = 1; s.waitUntilFinished = true; }), m,
            Cmd<ShakeYPositionCommand>(fc, s => s.waitUntilFinished = true), m);
        Engine.Step();
        // Timing starts at the moment the message is sent.
        float last = Time.time;
        fc.SendFungusMessage("Start");
        Assert.Equal(new Vector3(-1920, 0, 0), zone.localPosition);   // starts off the stage's left side
        // Waits until one more Mark entry appears, then requires it to come wait seconds after the
        // previous one, allowing 1 ms early and 40 ms late for frame steps.
        void Next(float wait)
        {
            int n = m.at.Count;
            Assert.True(Engine.RunUntil(() => m.at.Count > n)); Engine.Step();
            Assert.InRange(m.at[n] - last, wait - 0.001f, wait + 0.04f); last = m.at[n];
        }
        // 0.75 s is the show's 0.25 s fDelay plus 0.5 s for the move, whose speed this test leaves
        // unset; no later command sets a delay, and each is timed at 0.5 s.
        Next(0.75f); Assert.Equal(new Vector3(50, 0, 0), zone.localPosition);
        Next(0.5f); Assert.Equal(new Vector3(2, 2, 1), zone.localScale);
        Next(0.5f); Assert.Equal(new Vector3(30, 40, 0), zone.localPosition);
        Next(0.5f); Assert.Equal(0f, zone.GetComponent<Image>().color.a);
        // Rounded because eulerAngles is worked out from the rotation and carries float noise;
        // endValue z 90 with the 右 turn and one loop is expected to read 270.
        Next(0.5f); Assert.Equal(270f, Mathf.Round(zone.eulerAngles.z));
        // The last step only times the shake, which also waits; its end position is checked in the
        // next test.
        Next(0.5f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShakeWaitsItsDelayGoesAtItsSpeedAndEndsInPlaceAndTheDebugColoursReachEveryZone()
    {
        ZoneStage();
        // Starting at y = 100 gives the shake a known home to return to.
        var zone = master[0]; zone.localPosition = new Vector3(0, 100);
        var fc = C<Flowchart>("1010");
        // fDelaySecond is the wait before the shake, fOffsetSpeed the time of one move, and
        // fKillTime when it stops; linear easing puts the half-time point at the middle of the
        // move.
        Blk(fc, "Start", "Start", Cmd<ShakeYPositionCommand>(fc, s => { s.fOffsetSpeed = 0.5f; s.fKillTime = 0.6f; s.fDelaySecond = 0.25f; s.easing = DG.Tweening.Ease.Linear; }));
        Engine.Step();
        fc.SendFungusMessage("Start");
        Engine.Run(0.2f); Assert.Equal(100f, zone.localPosition.y);          // still in its delay
        // 0.2 + 0.3 = 0.5 s since the message, 0.25 s past the delay: half of the 0.5 s move, so y
        // = 100 - 20 / 2 = 90, give or take 1 for frame timing.
        Engine.Run(0.3f); Assert.InRange(zone.localPosition.y, 89f, 91f);    // half of a 0.5 s move down by 20
        // By 1.0 s the kill time has passed whether it counts from the message (0.6 s) or from the
        // end of the delay (0.85 s).
        Engine.Run(0.5f); Assert.Equal(100f, zone.localPosition.y);          // stopped after 0.6 s, back in place

        // Giving one zone a sprite first shows that EditorDebugImageColor clears sprites as well
        // as setting colours.
        common[0].GetComponent<Image>().sprite = Spr("Scene_025_Cat_01");
        scm.EditorDebugImageColor();
        // Every common zone must end red at 0.3 alpha with no sprite.
        Assert.All(common, z => Assert.Equal((new Color(1, 0, 0, 0.3f), (Sprite)null), (z.GetComponent<Image>().color, z.GetComponent<Image>().sprite)));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CharacterZonesFollowTheirMarkersBgZonesStartByBackgroundNameLayersSwapAndHideGoesByType()
    {
        ZoneStage();
        // With StageBackgroundName set to the first name, only that flowchart's zone, common[0],
        // is shown; common[1] belongs to the other name.
        var set = BgZones("Scene_004_01s", "Scene_025_00s");
        set.StageBackgroundName = "Scene_004_01s";
        // The marker sits at world x 200, so its parts' world positions are 200 plus their local
        // x: Head (210.6, 300.2), Body (205, 100).
        var girl = C<CharacterColliderPosition>("Girl"); girl.transform.position = new Vector3(200, 0);
        girl.rectColliderPositions = new List<RectTransform> { R("Head", girl.transform, 10.6f, 300.2f), R("Body", girl.transform, 5, 100) };
        var fc = C<Flowchart>("1010"); var touched = Cmd<Mark>(fc);
        // The block shows the background zones, then the character zones, then the
        // LayerColliderCommand moves the shown common zone to the 後面 layer, so common[0] is
        // expected under behind.
        Blk(fc, "Start", "Start", Cmd<StageBgColliderCommand>(fc),
            Cmd<CharacterColliderCommand>(fc, c =>
            {
                // Both markers are listed, so people[0] follows Head and people[1] follows Body,
                // and the 後面 layer puts them under behind.
                c.characterColliderPosition = girl; c.childRectformPosition = girl.rectColliderPositions.ToArray(); c.stageColliderObjectLayer = StageColliderObjectLayer.後面;
                c.targetBlock = Blk(fc, "Touched", null, touched); c.cursorState = CursorManager.CursorState.Touch;
            }),
            Cmd<LayerColliderCommand>(fc, l => { l.stageColliderType = StageColliderType.共用; l.colliderObjectLayer = StageColliderObjectLayer.後面; }));
        // The hide is sent on its own, so the checks after it can show that only the character
        // pool is hidden while common[0] keeps its (10, 20).
        Blk(fc, "Hide", "Hide", Cmd<HideColliderCommand>(fc, h => h.hideColliderType = HideColliderType.人物物件隱藏));
        fc.SendFungusMessage("Start");

        Assert.Equal((behind, new Vector3(10, 20, 0)), (common[0].parent, common[0].localPosition));   // placed in front, then moved behind
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, common[1].localPosition);                  // another background's zone
        // Head's world (210.6, 300.2) is expected as (210, 300), whole numbers only, and the size
        // as the marker's 100 by 100.
        Assert.Equal((behind, new Vector3(210, 300, 0), new Vector2(100, 100)), (people[0].parent, people[0].position, people[0].sizeDelta));
        Assert.Equal(new Vector3(205, 100, 0), people[1].position);
        Assert.Equal(CursorManager.CursorState.Touch, people[1].GetComponent<CursorManagerSet>().cursorState);
        // The click goes to Body's zone, whose targetBlock Touched records into touched.
        UIHost.Click(people[1].gameObject);
        Assert.Single(touched.at);

        fc.SendFungusMessage("Hide");
        Assert.All(people, p => Assert.Equal((scm.colliderChartacter, StaticFunctionEvbetec.s_positionHide), (p.parent, p.localPosition)));
        Assert.Equal(new Vector3(10, 20, 0), common[0].localPosition);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ACharacterZoneFromOnePositionShowsAndBgZonesUnderTwinNamesStillStart()
    {
        ZoneStage();
        var set = BgZones("Scene_004_01s", "Scene_004_01s");   // two flowcharts under one background's name: the first one plays
        set.StageBackgroundName = "Scene_004_01s";
        var girl = C<CharacterColliderPosition>("Girl"); girl.transform.position = new Vector3(200, 0);
        var fc = C<Flowchart>("1010");
        Blk(fc, "Start", "Start", Cmd<StageBgColliderCommand>(fc), Cmd<CharacterColliderCommand>(fc, c =>
        {   // one position; the list of parts left empty, as the engine keeps it
            // The single marker sits at world (205, 100); with childRectformPosition empty,
            // people[0] is expected at that spot.
            c.characterColliderPosition = girl; c.rectTransformPosition = R("Body", girl.transform, 5, 100); c.childRectformPosition = new RectTransform[0];
        }));
        fc.SendFungusMessage("Start");
        Assert.Equal((new Vector3(10, 20, 0), StaticFunctionEvbetec.s_positionHide), (common[0].localPosition, common[1].localPosition));
        // No layer is set here, so the zone is under front, unlike the 後面 zones of the previous
        // test.
        Assert.Equal((front, new Vector3(205, 100, 0)), (people[0].parent, people[0].position));
        Assert.Empty(Engine.Exceptions);
    }

    // the stage with its named positions, the portraits' shared parent, the controller and the say dialog
    Character PortraitStage(string n, params string[] portraits)
    {
        // The stage is built in the deferred callback; Chara runs after Defer returns.
        Engine.Defer(() =>
        {
            var cv = R("StageCanvas");
            // With dimPortraits on, characters who are not speaking are expected to take
            // stage.dimColor.
            stage = cv.gameObject.AddComponent<FStage>(); stage.dimPortraits = true;
            // left sits at x -400 and right at x 400; tests hand the controller either these
            // transforms or the names "left" and "right".
            stage.positions.Add(left = R("left", cv, -400)); stage.positions.Add(right = R("right", cv, 400));
            chars = R("Characters", cv);
            // transformChartactersPrent is the parent every portrait image is expected under.
            pc = C<PortraitControllerOverride>("PortraitController", cv); pc.transformChartactersPrent = chars;
            say = C<SayDialog>("SayDialog");
        });
        return Chara(n, portraits);
    }
    /// <summary>
    /// The profile sprite takes the character's own name, and the first test checks that the sprite
    /// shown by default has that name.
    /// </summary>
    static Character Chara(string n, params string[] portraits) { var c = C<Character>(n); c.profileSprite = Spr(n); c.portraits = portraits.Select(Spr).ToList(); return c; }

    [Fact]
    public void PortraitShowsUnderTheSharedParentDimsWhileAnotherSpeaksAndHides()
    {
        var a = PortraitStage("西城日正"); var b = Chara("森岡青渚");
        int done = 0;
        // done is expected to be 1 once the show ends, so the callback runs once.
        pc.RunPortraitCommand(new PortraitOptions { character = a, display = DisplayType.Show, toPosition = left }, () => done++);
        // Shown by position name rather than by transform.
        pc.Show(b, "right");
        Engine.Run(1.1f);
        var img = a.State.portraitImage;
        Assert.Equal((chars, Color.white, "西城日正", left.position, 1), (img.transform.parent, img.color, img.sprite.name, img.transform.position, done));
        Assert.Equal(0, img.transform.childCount);   // the fading copy is gone
        // CharactersOnStage lists characters in the order they were shown.
        Assert.Equal(new[] { a, b }, stage.CharactersOnStage);

        say.SetCharacter(b); Engine.Run(1f);       // b says a line: the others dim
        Assert.Equal((stage.dimColor, Color.white), (img.color, b.State.portraitImage.color));

        // Once hidden, the image is transparent and no longer catches raycasts, and the character
        // is off screen and off the stage list.
        pc.Hide(a); Engine.Run(1f);
        Assert.Equal((0f, false, false), (img.color.a, img.raycastTarget, a.State.onScreen));
        Assert.Equal(new[] { b }, stage.CharactersOnStage);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PortraitSwapCrossFadesAndTheMaskedPairStaysLit()
    {
        var a = PortraitStage("西城日正", "smile"); var b = Chara("陌生男子"); var c = Chara("路人");
        // Three characters are shown to the same left position, in the order a, b, c.
        foreach (var x in new[] { a, b, c }) pc.Show(x, "left");
        Engine.Run(1f);
        // Changing the portrait shows the new sprite at once, with one child copy holding the old
        // face.
        pc.ShowPortrait(a, "smile"); Engine.Step();
        var img = a.State.portraitImage;
        Assert.Equal(("smile", 1), (img.sprite.name, img.transform.childCount));   // the old face fades out as a copy
        Engine.Run(1f);
        Assert.Equal((Color.white, 0), (img.color, img.transform.childCount));

        say.SetCharacter(b); Engine.Run(1f);        // 陌生男子 speaks: 西城日正 stays lit, the others dim
        Assert.Equal((Color.white, stage.dimColor), (img.color, c.State.portraitImage.color));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheOldFaceFadesOutOverTheNewOneAPortraitShownAgainDimsAgainAndShiftedShowsLeaveNoStartPoints()
    {
        var a = PortraitStage("西城日正", "smile"); var b = Chara("森岡青渚");
        pc.Show(a, "left"); pc.Show(b, "right"); Engine.Run(1f);
        // Both changes land in the same frame, and the checks come 0.25 s in, while both fades are
        // still running.
        pc.ShowPortrait(a, "smile"); say.SetCharacter(b); Engine.Run(0.25f);   // a new face as 森岡青渚 speaks
        // Child 0 is the copy of the old face, which keeps the profile sprite while img already
        // shows smile.
        var img = a.State.portraitImage; var old = img.transform.GetChild(0).GetComponent<Image>();
        Assert.True(old.gameObject.activeInHierarchy);
        Assert.Equal(("西城日正", "smile"), (old.sprite.name, img.sprite.name));
        Assert.InRange(old.color.a, 0.1f, 0.4f);                     // the old face half way out
        Engine.Run(1f);
        Assert.Equal(0, img.transform.childCount);

        // Hide, then show at left again, each given a second to finish.
        pc.Hide(a); Engine.Run(1f); pc.Show(a, "left"); Engine.Run(1f);
        Assert.Equal(Color.white, img.color);                         // shown again: lit
        say.SetCharacter(b); Engine.Run(1f);
        Assert.Equal(stage.dimColor, img.color);                      // and dimmed again by the next line

        // shiftIntoPlace with OffsetLeft starts the portrait beside right and slides it into
        // place; the checks require it to end on right and no object named right(Clone) to remain.
        pc.RunPortraitCommand(new PortraitOptions { character = b, display = DisplayType.Show, toPosition = right, shiftIntoPlace = true, offset = PositionOffset.OffsetLeft }, null);
        Engine.Run(1.1f);
        Assert.Equal(right.position, b.State.portraitImage.transform.position);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<RectTransform>(), r => r.name == "right(Clone)");
        Assert.Empty(Engine.Exceptions);
    }

    // the character and CG animators, all on the common controller (its two clips and the blink state behaviours)
    void ExpressionStage() => Engine.Defer(() =>
    {
        ctl = C<CharacterAnimatorControl>("CharacterAnimatorControl");
        // The common controller has two clips, Face and Eyes, plus the blink behaviours
        // RandomAnimator and EyesAnimator.
        ctl.animatorCommon = face = new RuntimeAnimatorController
        {
            clips = { new AnimationClip { name = "Face" }, new AnimationClip { name = "Eyes" } },
            behaviours = { ScriptableObject.CreateInstance<RandomAnimator>(), ScriptableObject.CreateInstance<EyesAnimator>() }
        };
        // One Animator per enum name, in declaration order; tests find one by casting the enum
        // value to int, which only lines up while the values run 0, 1, 2 and so on in that order.
        Animator[] Anims(Type e) => Enum.GetNames(e).Select(n => C<Animator>(n, ctl.transform)).ToArray();
        ctl.animatorCharacters = Anims(typeof(Ch)); ctl.animatorCG = Anims(typeof(StageLibrary.CG_Expression));
        // Every animator starts on face, so an animator still holding face shows that a command
        // changed nothing.
        foreach (var an in ctl.animatorCharacters.Concat(ctl.animatorCG)) an.runtimeAnimatorController = face;
    });
    /// <summary>
    /// Sets the command type, the character and the expression, an int cast to CharacterExpression;
    /// the CG test passes character 0 and expression 0.
    /// </summary>
    static ExpressionAnimtionCommand Expr(Flowchart f, Ch c, int x, ExpressionCommandType t = ExpressionCommandType.角色) =>
        Cmd<ExpressionAnimtionCommand>(f, e => { e.expressionCommandType = t; e.characters = c; e.characterExpression = (CharacterExpression)x; });

    [Fact]
    public void ExpressionCommandsSwapTheCharactersAndTheCGsClipsAndTheBlinkStatesSetTheirValues()
    {
        // Bundles runs before any command here, so charactersface has been read.
        ExpressionStage(); Bundles();
        var fc = C<Flowchart>("1010");
        // character_038 with expression 1 is expected to get clips named character_038_1_Face and
        // character_038_1_Eyes.
        Blk(fc, "Start", "Start", Expr(fc, Ch.character_038, 1), Expr(fc, 0, 0, ExpressionCommandType.CG));
        fc.SendFungusMessage("Start");
        var an = ctl.animatorCharacters[(int)Ch.character_038];
        Assert.Equal("character_038_1_Face,character_038_1_Eyes", Clips(an));
        Assert.Equal("CG_1030_Interview_0_Face,CG_1030_Interview_0_Eyes", Clips(ctl.animatorCG[(int)StageLibrary.CG_Expression.CG_1030_Interview]));
        // character_039 got no command and keeps the common clips.
        Assert.Equal("Face,Eyes", Clips(ctl.animatorCharacters[(int)Ch.character_039]));

        // bWinkComplete is set true before the blink state is entered; the state's behaviour is
        // expected to reset it to false, pick a speed from 0.2 to 1 and set a wink count.
        an.SetBool("bWinkComplete", true); an.Play("Blink");   // the state machine enters the blink state
        Assert.InRange(an.GetFloat("fSpeed"), 0.2f, 1f); Assert.False(an.GetBool("bWinkComplete"));
        Assert.InRange(an.GetInteger("iWinkCount"), 0, 1);     // 1 or 2 picked, one wink counted
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ExpressionsWithoutTheirDataLeaveTheAnimatorAndAnUnknownOneTakesTheFirst()
    {
        ExpressionStage();
        var fc = C<Flowchart>("1010"); var m = Cmd<Mark>(fc);
        Blk(fc, "Start", "Start", Expr(fc, Ch.character_038, 1), m);
        fc.SendFungusMessage("Start");                          // charactersface not read yet
        // Before the bundles are read the command leaves face in place, and the Mark after it
        // still runs.
        Assert.Same(face, ctl.animatorCharacters[(int)Ch.character_038].runtimeAnimatorController);
        Bundles();
        // character_039 has no expression data; expression 7 of character_038 has no clips and is
        // expected to fall back to expression 0.
        Blk(fc, "Next", "Next", Expr(fc, Ch.character_039, 1), Expr(fc, Ch.character_038, 7), m);
        fc.SendFungusMessage("Next");
        Assert.Same(face, ctl.animatorCharacters[(int)Ch.character_039].runtimeAnimatorController);   // no asset for it
        Assert.Equal("character_038_0_Face,character_038_0_Eyes", Clips(ctl.animatorCharacters[(int)Ch.character_038]));
        // One Mark from Start, run before the bundles were read, and one from Next, so missing
        // data stopped neither block.
        Assert.Equal(2, m.at.Count);
        Assert.Empty(Engine.Exceptions);
    }
}
