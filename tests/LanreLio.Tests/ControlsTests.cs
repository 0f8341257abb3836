// 002 controls (issue 18): buttons on planes with the mouse through the engine's OnMouse* messages, IMGUI chat and text,
// panels and timing on FixedUpdate/LateUpdate, and the utilities (QuickSort, RegexUtilities, CardFromExcel, SampleScript).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the control components through the test engine. Mouse input goes in as screen points
/// projected from a tagged main camera and stepped, so the engine's OnMouse* messages reach the
/// colliders hit. IMGUI typing and clicks go through the GUI host helpers, and timing runs on the
/// fixed step. Small helpers build placed objects and read the texture or colour on each renderer's
/// material. The constructor resets two private static fields by reflection before every test,
/// because those fields keep their values across instances.
/// </summary>
public class ControlsTests : GameTest
{
    /// <summary>
    /// F covers static and instance, public and non-public members, so GetField finds the private
    /// statics.
    /// </summary>
    const BindingFlags F = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
    /// <summary>
    /// Test textures default to 20 by 20 and carry a name.
    /// </summary>
    static Texture2D Tex(string name, int w = 20, int h = 20) => new Texture2D(w, h) { name = name };
    /// <summary>
    /// Obj places a new object with the given components at a world position, which the mouse
    /// helpers aim at.
    /// </summary>
    static GameObject Obj(string name, Vector3 pos, params Type[] types) { var go = new GameObject(name, types); go.transform.position = pos; return go; }
    /// <summary>
    /// Both read renderer.material, each renderer's own material, so whatever a button set on
    /// itself is what they return.
    /// </summary>
    static Texture Pic(Component c) => c.GetComponent<Renderer>().material.mainTexture;
    static Color Tint(Component c) => c.GetComponent<Renderer>().material.color;
    /// <summary>
    /// The TextMesh and MeshRenderer are on the object before Label is added.
    /// </summary>
    static Label MakeLabel(string name, Vector3 pos) => Obj(name, pos, typeof(TextMesh), typeof(MeshRenderer)).AddComponent<Label>();
    // the mouse over a world point, and a click there, as the player does it (the engine sends OnMouse* to the collider hit)
    static void Hover(Vector3 world) { Engine.SetMousePosition(Camera.main.WorldToScreenPoint(world)); Engine.Step(); }
    /// <summary>
    /// Press and release each get their own frame after the hover frame, so down and up are seen on
    /// separate frames.
    /// </summary>
    static void Click(Vector3 world) { Hover(world); Engine.PressMouse(0); Engine.Step(); Engine.ReleaseMouse(0); Engine.Step(); }
    /// <summary>
    /// Far from every collider these tests place, so hovering here ends any hover.
    /// </summary>
    static readonly Vector3 Away = new Vector3(-100, -100);

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test: the listener flag
    /// back to false and the ScrollingText slots to three free ones.
    /// </summary>
    public ControlsTests()
    {
        typeof(AudioListen).GetField("s_bListener", F).SetValue(null, false);
        typeof(ScrollingText).GetField("s_bInxAr", F).SetValue(null, new bool[3]);
    }

    [Fact]
    public void ButtonsOnPlanesTintToggleFlashAndKeepOneRadioSelected()
    {
        Texture2D exit = Tex("exit"), enter = Tex("enter"), down = Tex("down");
        RadioGroupBox group = null; LabelButtonDouble toggle = null; ButtonFlash flash = null; BoxShow box = null;
        Engine.Defer(() =>
        {
            // Camera.main finds this camera by its MainCamera tag; at z -10, facing +z by default,
            // it sees the objects at z 0.
            Obj("Main Camera", new Vector3(0, 0, -10), typeof(Camera)).tag = "MainCamera";
            group = new GameObject("Radio").AddComponent<RadioGroupBox>();
            // Radio 1 starts selected.
            group.iOnIndex = 1;
            group.btnRadioAr = Enumerable.Range(0, 3).Select(i =>
            {
                // Radios sit at x -2, 0 and 2 on y 3, so Click(2, 3) hits radio 2 and Click(-2, 3)
                // hits radio 0.
                var b = Obj("Radio" + i, new Vector3(2 * i - 2, 3), typeof(MeshRenderer), typeof(BoxCollider)).AddComponent<ButtonRadio>();
                b.picExit = exit; b.picEnter = enter; b.picDowm = down; return b;
            }).ToArray();
            toggle = new GameObject("Sound").AddComponent<LabelButtonDouble>();
            toggle.label = MakeLabel("SoundText", new Vector3(0, 0, 1));
            toggle.btnColor = Obj("SoundBtn", Vector3.zero, typeof(MeshRenderer), typeof(BoxCollider)).AddComponent<ButtonColor>();
            flash = Obj("Flash", new Vector3(0, -3), typeof(MeshRenderer), typeof(BoxCollider)).AddComponent<ButtonFlash>();
            flash.picExit = exit; flash.picEnter = enter; flash.picDown = down;
            box = Obj("Box", new Vector3(3, -3), typeof(MeshRenderer), typeof(BoxCollider)).AddComponent<BoxShow>();
        });
        var ups = new List<int>(); var toggled = new List<bool>(); int boxUps = 0;
        // Listeners are registered before the first frame runs.
        group.evtBtnUp.Register(ups.Add); toggle.evtBtnUp.Register(toggled.Add); box.evtBtnUp.Register(() => boxUps++);
        Engine.Step();
        // Only the selected radio shows its down picture; the others show exit.
        Assert.Equal(new[] { exit, down, exit }, group.btnRadioAr.Select(Pic));
        // Hover(Away) after the clicks so no radio is left showing its enter picture.
        Click(new Vector3(2, 3)); Hover(Away);
        Assert.Equal(new[] { exit, exit, down }, group.btnRadioAr.Select(Pic));
        // Clicking the already selected radio 2 still raises evtBtnUp with 2, as ups shows, and
        // then radio 0 takes the selection.
        Click(new Vector3(2, 3)); Click(new Vector3(-2, 3)); Hover(Away);
        Assert.Equal(new[] { 2, 2, 0 }, ups);
        Assert.Equal(new[] { down, exit, exit }, group.btnRadioAr.Select(Pic));

        // The label text switches from this string to the other one on release.
        Assert.Equal("開啟狀態", toggle.label.getText());
        Assert.Equal(Color.white, Tint(toggle.btnColor));
        // Tints follow the mouse: white idle, green over, red while pressed, green again after
        // release, white once the mouse leaves.
        Hover(Vector3.zero); Assert.Equal(Color.green, Tint(toggle.btnColor));
        Engine.PressMouse(0); Engine.Step(); Assert.Equal(Color.red, Tint(toggle.btnColor));
        Engine.ReleaseMouse(0); Engine.Step(); Assert.Equal(Color.green, Tint(toggle.btnColor));
        Assert.Equal("關閉狀態", toggle.label.getText());
        Hover(Away); Assert.Equal(Color.white, Tint(toggle.btnColor));

        // BoxShow keeps its renderer off, turns it on when clicked, turns it off again when the
        // mouse leaves, and raises evtBtnUp once for the click.
        Assert.False(box.GetComponent<Renderer>().enabled);
        Click(new Vector3(3, -3)); Assert.True(box.GetComponent<Renderer>().enabled);
        Hover(Away); Assert.False(box.GetComponent<Renderer>().enabled); Assert.Equal(1, boxUps);

        // While flashing the picture alternates: sampled at 0.55 s it shows enter and at 1.05 s
        // exit, so each picture holds about 0.5 s.
        flash.setFlashing(true);
        Engine.Run(0.55f); Assert.Same(enter, Pic(flash));
        Engine.Run(0.5f); Assert.Same(exit, Pic(flash));
        // After setFlashing(false) a further second leaves it on exit.
        flash.setFlashing(false); Engine.Run(1f); Assert.Same(exit, Pic(flash));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ChatReturnAddsTheTypedLineToTheLogAndTextScrolls()
    {
        TextBox input = null; LabelArea log = null; ScrollingText news = null;
        Engine.Defer(() =>
        {
            log = Obj("Log", new Vector3(10, 0, -20), typeof(LabelArea)).GetComponent<LabelArea>();
            log.transform.localScale = new Vector3(300, 1, 200);
            input = Obj("Input", new Vector3(10, 0, -230), typeof(TextBox)).GetComponent<TextBox>();
            input.transform.localScale = new Vector3(300, 1, 30);
            var chat = new GameObject("Chat").AddComponent<Chat>(); chat.labArea = log; chat.textBox = input;
            news = new GameObject("News").AddComponent<ScrollingText>();
            // The box is 100 wide in x; the label is a child of the ScrollingText object.
            news.objBox = Obj("NewsBox", Vector3.zero, typeof(BoxCollider)); news.objBox.transform.localScale = new Vector3(100, 10, 10);
            news.labText = MakeLabel("NewsText", Vector3.zero); news.labText.transform.SetParent(news.transform, false);
            news.labText.GetComponent<TextMesh>().text = "welcome";
        });
        Engine.Step();
        Event.current = new Event { type = EventType.KeyDown, keyCode = KeyCode.H, character = 'h' };
        // HostTypeAt types hello at a GUI point that lands on the input box.
        GUI.HostTypeAt(new Vector2(20, 240), "hello"); Engine.Step();
        Assert.Equal("hello", input.getText());
        // Across these two Return presses the log gets hello once and the input is cleared; a
        // Return on an empty input adds no empty line.
        Event.current = new Event { type = EventType.KeyDown, keyCode = KeyCode.Return }; Engine.Step();
        Event.current = new Event { type = EventType.KeyDown, keyCode = KeyCode.Return }; Engine.Step();
        Assert.Equal("hello\n", log.strText);
        Assert.Equal("", input.getText());
        // The log's text is drawn through an IMGUI label.
        Assert.Contains("hello\n", GUI.HostLabels);

        // evtTextMoveEnd counts finished passes of the text across the box.
        int ends = 0; news.evtTextMoveEnd.Register(() => ends++);
        news.onAddText("sale");
        Engine.RunUntil(() => ends == 1);
        Assert.Equal("sale", news.labText.getText());
        // The expected x of 50 is half the box's x scale of 100.
        Assert.Equal(50, news.labText.transform.localPosition.x, 3);
        // By the fourth finished pass the added text has given way to the original welcome text.
        Engine.RunUntil(() => ends == 4);
        Assert.Equal("welcome", news.labText.getText());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PanelIsSizedOpenedAndClosedWhileTimersRunOnTheFixedStep()
    {
        PanelFreeSize panel = null; TimeCount timer = null; Anime anime = null; GameObject hud = null, map = null;
        AudioListener first = null, second = null; CreatePlane card = null; DropSample drop = null;
        var frames = new[] { Tex("f0"), Tex("f1") };
        Engine.Defer(() =>
        {
            // FixedUpdateTime sets the fixed step; the assert right after Defer shows it is 0.1 s
            // before any frame runs.
            new GameObject("Step").AddComponent<FixedUpdateTime>();
            panel = new GameObject("Panel").AddComponent<PanelFreeSize>();
            panel.picAr = Enumerable.Range(0, 9).Select(i => Tex("p" + i)).ToArray();
            panel.objLook = GameObject.CreatePrimitive(PrimitiveType.Plane);
            // The look plane is a 10-unit primitive scaled to 100 by 60.
            panel.objLook.transform.SetParent(panel.transform, false); panel.objLook.transform.localScale = new Vector3(10, 1, 6);
            hud = new GameObject("Hud"); map = new GameObject("Map"); map.SetActive(false);
            var sw = new GameObject("Switch").AddComponent<PanelObjectSwitch>(); sw.objPanel = panel.gameObject; sw.objShowAr = new[] { hud, map };
            timer = new GameObject("Timer").AddComponent<TimeCount>(); timer.fBlackTime = 0.5f; timer.bLoop = false;
            anime = new GameObject("Anime", typeof(MeshRenderer)).AddComponent<Anime>(); anime.bLoop = true;
            anime.fTimeList = new List<float> { 0.2f, 0.3f }; anime.pngList = frames.ToList();
            first = new GameObject("Ear1", typeof(AudioListener), typeof(AudioListen)).GetComponent<AudioListener>();
            second = new GameObject("Ear2", typeof(AudioListener)).GetComponent<AudioListener>(); second.enabled = false; second.gameObject.AddComponent<AudioListen>();
            card = new GameObject("Card").AddComponent<CreatePlane>(); card.material = new Material(Shader.Find("Unlit/Texture")) { mainTexture = Tex("card", 256, 128) };
            var hand = new GameObject("Hand", typeof(RectTransform));
            for (int i = 0; i < 3; i++) new GameObject("C" + i, typeof(RectTransform), typeof(Image)).transform.SetParent(hand.transform, false);
            drop = hand.transform.GetChild(0).gameObject.AddComponent<DropSample>();
        });
        Assert.Equal(0.1f, Time.fixedDeltaTime);
        Assert.False(panel.gameObject.activeSelf);                  // sized at Awake, then closed
        Vector3 At(int i) => panel.transform.Find("Panel_" + i).localPosition;
        // The pieces form a 3x3 grid indexed row by row from +z. The expected numbers fit 20-unit
        // borders on the 100 by 60 look: a 60 by 20 centre, which a 10-unit plane reaches at scale
        // (6, 1, 2), with edge centres at ±40 in x and ±20 in z.
        Assert.Equal(new Vector3(0, 0, 0), At(4)); Assert.Equal(new Vector3(-40, 0, 20), At(0)); Assert.Equal(new Vector3(40, 0, -20), At(8));
        Assert.Equal(new Vector3(40, 0, 0), At(5)); Assert.Equal(new Vector3(0, 0, -20), At(7));
        Assert.Equal(new Vector3(6, 1, 2), panel.transform.Find("Panel_4").localScale);
        Assert.Equal(new Vector3(200, 1, 200), panel.objLook.transform.localScale);
        Engine.Step();
        int ups = 0; panel.evtBtnUp.Register(() => ups++);
        // Opening the panel hides the objects the switch lists; hud is inactive after 0.2 s.
        panel.setActive(true); Engine.Run(0.2f);
        Assert.False(hud.activeSelf);
        panel.transform.Find("Panel_7").gameObject.SendMessage("OnMouseUp"); Assert.Equal(1, ups);   // as the engine sends it to a clicked piece
        panel.setActive(false); Engine.Run(0.2f);
        // Closing puts each listed object back as it was before opening: hud active again, map
        // still inactive.
        Assert.True(hud.activeSelf); Assert.False(map.activeSelf);

        int over = 0; timer.evtTimeOver.Register(() => over++);
        // No loop and a 0.5 s time: at 0.35 s not over, at 0.65 s over once, and a further second
        // raises nothing more.
        timer.resetRun(); Engine.Run(0.35f); Assert.Equal(0, over);
        Engine.Run(0.3f); Assert.Equal(1, over); Assert.True(timer.isTimeEnd());
        Engine.Run(1f); Assert.Equal(1, over);

        // Waiting for frame 0 and then frame 1 makes t0 the moment frame 1 appears.
        Engine.RunUntil(() => Pic(anime) == frames[0]); Engine.RunUntil(() => Pic(anime) == frames[1]); float t0 = Time.time;
        Engine.RunUntil(() => Pic(anime) == frames[0]); Assert.InRange(Time.time - t0, 0.25f, 0.35f);   // frame 1 shows 0.3 s

        // Only one listener is enabled; once its object is destroyed, the other AudioListen
        // enables its own listener within 0.2 s.
        Assert.True(first.enabled); Assert.False(second.enabled);
        UnityEngine.Object.Destroy(first.gameObject); Engine.Run(0.2f);
        Assert.True(second.enabled);

        // The mesh matches the material texture's 256 by 128 pixels, centred on the origin, and
        // the MeshCollider is given a mesh.
        Assert.Equal(new Bounds(Vector3.zero, new Vector3(256, 128, 0)), card.GetComponent<MeshFilter>().mesh.bounds);
        Assert.NotNull(card.GetComponent<MeshCollider>().sharedMesh);

        // Pressing lifts the card to the last of the three sibling slots and stops it catching
        // raycasts; after release and 1.1 s it is back at index 0 and catching again.
        UIHost.Press(drop.gameObject);
        Assert.False(drop.GetComponent<Image>().raycastTarget); Assert.Equal(2, drop.transform.GetSiblingIndex());
        UIHost.Release(); Engine.Run(1.1f);
        Assert.True(drop.GetComponent<Image>().raycastTarget); Assert.Equal(0, drop.transform.GetSiblingIndex());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UtilitiesSortValidateAndSampleScriptRuns()
    {
        // A fixed seed gives the same 200 values, -20 to 19 with many duplicates, on every run.
        var rnd = new System.Random(7);
        var data = Enumerable.Range(0, 200).Select(_ => rnd.Next(-20, 20)).ToList();
        var copy = data.ToList();
        // quick_sort_list gets data itself; the copy check below shows it returns a sorted result
        // without reordering its input.
        Assert.Equal(data.OrderBy(x => x), QuickSort.quick_sort_list(data, true));
        Assert.Equal(data.OrderByDescending(x => x), QuickSort.quick_sort(data.ToArray(), false));
        Assert.Equal(copy, data);
        // An empty list sorts to an empty result.
        Assert.Empty(QuickSort.quick_sort_list(new List<int>(), true));

        var re = new RegexUtilities();
        Assert.True(re.IsValidEmail("david.jones@proseware.com"));
        Assert.False(re.IsValidEmail("j..s@proseware.com"));
        Assert.False(re.IsValidEmail(""));

        // A fresh CardFromExcel has an empty, non-null dataArray.
        Assert.Empty(ScriptableObject.CreateInstance<CardFromExcel>().dataArray);

        new GameObject("Sample").AddComponent<SampleScript>();
        // Runs SampleScript for 125 s of game time; Unity logs "couldn't be called" when Invoke
        // names a method it cannot find, so no such log may appear.
        Engine.Run(125f, 0.25f);
        Assert.DoesNotContain(Logs, l => l.Contains("couldn't be called"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BalloonsAndMessagePanelsCloseAndOpenAgain()
    {
        LabelBalloon balloon = null; PanelBalloon tip = null; PanelMessage msg = null; Button ok = null;
        Engine.Defer(() =>
        {
            balloon = new GameObject("Balloon").AddComponent<LabelBalloon>();
            // Caps are 6 wide and the middle is 10; the left cap centred at x -3 spans -6 to 0,
            // ending where the middle begins.
            balloon.picAr = new[] { Tex("l", 6, 20), Tex("m", 10, 20), Tex("r", 6, 20) };
            balloon.labText = MakeLabel("Say", Vector3.zero); balloon.labText.transform.SetParent(balloon.transform, false);
            tip = new GameObject("Tip").AddComponent<PanelBalloon>(); tip.iWidth = 1920; tip.iHeigth = 1080;
            tip.objBackground = GameObject.CreatePrimitive(PrimitiveType.Plane); tip.objBackground.transform.SetParent(tip.transform, false);
            tip.objBackground.transform.localScale = new Vector3(20, 1, 10);
            tip.objActiveRect = GameObject.CreatePrimitive(PrimitiveType.Plane);
            tip.objActiveRect.transform.position = new Vector3(500, 0, -500); tip.objActiveRect.transform.localScale = new Vector3(100, 1, 100);
            msg = new GameObject("Message").AddComponent<PanelMessage>(); msg.labText = MakeLabel("MsgText", Vector3.zero);
            msg.labText.transform.SetParent(msg.transform, false);
            ok = new GameObject("OK", typeof(RectTransform), typeof(Image)).AddComponent<Button>();
            ok.onClick.AddListener(msg.onBtnOk);                   // the scene's OK button
        });
        Engine.Step();
        Assert.Equal(-3, balloon.transform.Find("Panel_0").localPosition.x, 3);      // cap meets the middle piece
        // Closing hides the label; new text brings back the label and the middle piece.
        balloon.onShowClose(); Assert.False(balloon.labText.gameObject.activeInHierarchy);
        balloon.onShowText("again");
        Assert.True(balloon.labText.gameObject.activeInHierarchy);
        Assert.True(balloon.transform.Find("Panel_1").gameObject.activeInHierarchy);

        Assert.False(tip.gameObject.activeSelf);                 // Start closes it
        tip.onOpen(960, 540); Assert.True(tip.gameObject.activeSelf);
        Engine.SetMousePosition(new Vector3(10, 10)); Engine.PressMouse(0); Engine.Step(); Engine.ReleaseMouse(0); Engine.Step();
        Assert.False(tip.gameObject.activeSelf);                 // a click outside its area closes it

        int oks = 0; msg.evtBtnOK.Register(() => oks++);
        // strList already holds page 2 and onMessage queues page 3 behind it while page 1 is
        // shown. Each OK shows the next queued page, and an OK with none left closes the panel.
        msg.strList = new List<string> { "page 2" };
        msg.onMessage("page 3"); msg.labText.setText("page 1");
        UIHost.Click(ok.gameObject); Assert.Equal("page 2", msg.labText.getText());
        UIHost.Click(ok.gameObject); Assert.Equal("page 3", msg.labText.getText());
        UIHost.Click(ok.gameObject); Assert.False(msg.gameObject.activeSelf); Assert.Equal(3, oks);
        // A message after closing reopens the panel and shows at once.
        msg.onMessage("news"); Assert.True(msg.gameObject.activeSelf); Assert.Equal("news", msg.labText.getText());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MaskClipsAPlaneMovedOutOnBothAxes()
    {
        GameObject page = null;
        Engine.Defer(() =>
        {
            var mask = GameObject.CreatePrimitive(PrimitiveType.Plane).AddComponent<MaskBox>();
            page = GameObject.CreatePrimitive(PrimitiveType.Plane);
            page.transform.SetParent(mask.transform, false); page.transform.localRotation = new Quaternion(0, 180, 0, 0);
            // Both are 10-unit planes, so the mask covers -5 to 5 in x and z; the page is turned
            // by a rotation about y.
            mask.readPlaneAr = new[] { page.transform };
        });
        Engine.Step();
        // At (3, 0, 2) the page would span -2 to 8 in x and -3 to 7 in z; clipped to the mask, its
        // bounds become -2 to 5 and -3 to 5.
        page.transform.localPosition = new Vector3(3, 0, 2); Engine.Step();
        var b = page.GetComponent<Renderer>().bounds;
        Assert.Equal(new Vector3(-2, 0, -3), b.min); Assert.Equal(new Vector3(5, 0, 5), b.max);
        // At (-4, 0, 0) it would span -9 to 1 in x; clipped, x runs -5 to 1 and z keeps -5 to 5.
        page.transform.localPosition = new Vector3(-4, 0, 0); Engine.Step();
        b = page.GetComponent<Renderer>().bounds;
        Assert.Equal(new Vector3(-5, 0, -5), b.min); Assert.Equal(new Vector3(1, 0, 5), b.max);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SecondMessageWaitsItsTurnAndOddInputNeitherCrashesNorTakesAnotherSlot()
    {
        PanelMessage msg = null; ScrollingText[] texts = null;
        Engine.Defer(() =>
        {
            msg = new GameObject("Message").AddComponent<PanelMessage>(); msg.labText = MakeLabel("MsgText", Vector3.zero);
            texts = Enumerable.Range(0, 4).Select(i =>
            {
                var t = new GameObject("News" + i).AddComponent<ScrollingText>();
                t.objBox = Obj("Box" + i, Vector3.zero, typeof(BoxCollider)); t.labText = MakeLabel("Text" + i, Vector3.zero);
                return t;
            }).ToArray();
        });
        Engine.Step();
        // Closing first means both messages arrive at a closed panel.
        msg.onClose();
        // The first opens the panel and the second waits behind it.
        msg.onMessage("first"); msg.onMessage("second");
        Assert.Equal("first", msg.labText.getText());                 // the second waits for OK
        msg.onBtnOk(); Assert.Equal("second", msg.labText.getText());
        msg.onBtnOk(); Assert.False(msg.gameObject.activeSelf);

        // The static slot array reset in the constructor holds three entries.
        var slots = (bool[])typeof(ScrollingText).GetField("s_bInxAr", F).GetValue(null);
        // The first three texts take slots 0 to 2.
        Assert.Equal(new[] { 0, 1, 2 }, texts.Take(3).Select(t => t.iInx));
        // The fourth finds no free slot and does not get the slot-0 shader.
        Assert.NotEqual("ModifiedTextShader0", texts[3].labText.GetComponent<Renderer>().material.shader?.name);
        UnityEngine.Object.Destroy(texts[3].gameObject); Engine.Step();
        Assert.Equal(new[] { true, true, true }, slots);              // the fourth had no slot to free

        // A doubled dot in the domain is rejected.
        Assert.False(new RegexUtilities().IsValidEmail("js@proseware..com"));
        var sample = new GameObject("Sample").AddComponent<SampleScript>();
        // addValue with a null middle argument must not throw.
        sample.addValue(new SampleScript.DoAfterAddData(SampleScript.AddType.CoinFromAds, null, 5));
        Assert.Empty(Engine.Exceptions);
    }
}
