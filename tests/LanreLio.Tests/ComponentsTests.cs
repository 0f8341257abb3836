// Scene components (issue 17): tweens and show/hide, layout, movement, the IMGUI text field. Each component is put on an
// object built as a scene has it (fields set before Awake, inside Engine.Defer); the tests then drive input or call what
// the scene's buttons and EventTriggers call.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Exercises the game's scene components on the test engine. Each test creates its objects through
/// Build or Engine.Defer, so their fields are set before Awake. It then runs a first frame with
/// Engine.Step, advances time with Engine.Run or drives input through UIHost, the GUI host helpers
/// and direct calls, and asserts positions, sizes, text and the order of raised events. The class
/// keeps no fields, so tests share nothing but the engine. Dispose turns any exception the engine
/// recorded during a test into a failure.
/// </summary>
public class ComponentsTests : GameTest
{
    /// <summary>
    /// The recorded exceptions are joined before base.Dispose runs, so the base cleanup always
    /// happens even when the test is about to fail. An exception raised inside base.Dispose itself
    /// is not part of the joined text. An empty join means nothing was recorded.
    /// </summary>
    public override void Dispose() { var ex = string.Join("\n", Engine.Exceptions); base.Dispose(); Assert.Equal("", ex); }

    /// <summary>
    /// The factory runs inside Engine.Defer and its result escapes through the captured local.
    /// Callers use the result at once, so this depends on Defer having invoked the lambda before it
    /// returns; otherwise r would still be default.
    /// </summary>
    static T Build<T>(Func<T> build) { T r = default; Engine.Defer(() => r = build()); return r; }

    [Fact]
    public void TweenRunsItsLoopsAndRaisesItsEventsInOrder()
    {
        var log = new List<string>();
        var move = Build(() =>
        {
            var m = C<DOTweenMove>("Balloon");
            m.valueEnd = new Vector3(100, 0, 0); m.fDelay = 0.5f; m.iLoop = 2; m.loopType = LoopType.Yoyo;
            m.onStart.AddListener(() => log.Add("start")); m.onStepStart.AddListener(() => log.Add("step"));
            m.onStepComplete.AddListener(() => log.Add("stepDone")); m.onComplete.AddListener(() => log.Add("done"));
            return m;
        });
        // One frame first so the component's own setup runs; Restart after that starts the tween
        // from the beginning, with its 0.5 s delay counted from this point.
        Engine.Step();
        move.Restart();                                               // as the scene's button does
        Engine.Run(0.4f);
        Assert.Empty(log);                                            // still in its delay
        // 0.6 s in total: 0.1 s past the delay, so onStart and the first onStepStart have fired.
        Engine.Run(0.2f);
        Assert.Equal(new[] { "start", "step" }, log);
        // The range implies a leg of about one second: 0.1 s into a move to x 100 gives about 10.
        Assert.InRange(move.transform.localPosition.x, 5, 15);
        // At 1.6 s the first leg ended at 1.5 s, raising onStepComplete, and the yoyo leg back
        // began, raising onStepStart again; 0.1 s into it x is near 90.
        Engine.Run(1f);
        Assert.Equal(new[] { "start", "step", "stepDone", "step" }, log);
        Assert.InRange(move.transform.localPosition.x, 85, 95);       // yoyo: on its way back
        // At 2.6 s both loops are over: the second onStepComplete comes before onComplete, which
        // fires once for the whole tween and not per loop.
        Engine.Run(1f);
        Assert.Equal(new[] { "start", "step", "stepDone", "step", "stepDone", "done" }, log);
        // A yoyo with an even loop count of 2 ends where it started, at the origin.
        Assert.Equal(Vector3.zero, move.transform.localPosition);
    }

    [Fact]
    public void DialogThatRewindsToHideSlidesInAndOut()
    {
        var dlg = Build(() =>
        {
            var cv = C<RectTransform>("Canvas"); cv.sizeDelta = new Vector2(1920, 1080);
            var d = C<DialogMoveAnimation>("Dialog", cv);
            // The panel is a child of the dialog, and the canvas width of 1920 is the x the panel
            // is expected to wait at off the right edge.
            d.rectCanvas = cv; d.rectPanel = C<RectTransform>("Panel", d.transform); d.rectPanel.sizeDelta = new Vector2(400, 300);
            // With b_PlayBackwards set, hiding is expected to bring the panel back to the same x
            // of 1920 it started at.
            d.b_PlayBackwards = true;
            return d;
        });
        // One frame runs the dialog's setup, which places the panel before anything is shown.
        Engine.Step();
        Assert.Equal(1920f, dlg.rectPanel.localPosition.x, 2);        // waits off the right edge
        // Showing puts the panel at anchoredPosition zero and the dialog at the local origin
        // within 0.5 s.
        dlg.setActive(true);
        Engine.Run(0.5f);
        Assert.Equal(Vector3.zero, dlg.transform.localPosition);
        Assert.Equal(Vector2.zero, dlg.rectPanel.anchoredPosition);
        // Hiding sends the panel back to x 1920 and parks the whole dialog at
        // StaticFunctionEvbetec.s_positionHide.
        dlg.setActive(false);
        Engine.Run(0.5f);
        Assert.Equal(1920f, dlg.rectPanel.localPosition.x, 2);
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, dlg.transform.localPosition);
    }

    [Fact]
    public void ScaledDialogClosedWhileTimeStandsHidesItsBackdrop()
    {
        var dlg = Build(() =>
        {
            // The plane to scale is a child of the dialog; the backdrop is built with a Button
            // next to its BackgroundAnimation, as a scene has it.
            var d = C<ScaleEnlargeAnimation>("Dialog"); d.rectTransformPlane = C<RectTransform>("Plane", d.transform);
            d.backgroundAnimation = Go("Backdrop", null, typeof(Button), typeof(BackgroundAnimation)).GetComponent<BackgroundAnimation>();
            return d;
        });
        Engine.Step();
        Time.timeScale = 0f;                                          // a pause stops the game's time; the dialog runs on real time
        // With timeScale 0, one second still fully opens it: plane scale one and backdrop at the
        // origin, so neither motion may depend on scaled time.
        dlg.setActive(true); Engine.Run(1);
        Assert.Equal((Vector3.one, Vector3.zero), (dlg.rectTransformPlane.localScale, dlg.backgroundAnimation.transform.localPosition));
        // Closing reverses both: the plane shrinks to zero and the backdrop is parked at
        // s_positionHide.
        dlg.setActive(false); Engine.Run(1);
        Assert.Equal((Vector3.zero, StaticFunctionEvbetec.s_positionHide), (dlg.rectTransformPlane.localScale, dlg.backgroundAnimation.transform.localPosition));
    }

    [Fact]
    public void LineRenderersSetAllTheirPoints()
    {
        LineRenderer fixedLine = null, wave = null;
        Engine.Defer(() =>
        {
            // Each component sits next to a LineRenderer on the same object and fills it by the
            // end of the first frame.
            fixedLine = Go("Line", null, typeof(LineRenderer), typeof(LineRendererControl)).GetComponent<LineRenderer>();
            wave = Go("Wave", null, typeof(LineRenderer), typeof(LineRendererMathfSin)).GetComponent<LineRenderer>();
        });
        Engine.Step();
        // LineRendererControl leaves six points, the last at (100, -100, 0).
        Assert.Equal(6, fixedLine.positionCount);
        Assert.Equal(new Vector3(100, -100, 0), fixedLine.GetPosition(5));
        Assert.Equal(20, wave.positionCount);
        // Point i of the wave is expected at y = sin(i + Time.time); the last of the 20, i = 19,
        // is checked to four decimals.
        Assert.Equal(Mathf.Sin(19 + Time.time), wave.GetPosition(19).y, 4);
        // No "out of bounds" log means every point index written stayed below positionCount.
        Assert.DoesNotContain(Logs, l => l.Contains("out of bounds"));
    }

    [Fact]
    public void NativeSizeImageGetsAFittingColliderAndWorldCanvasFitsTheScreen()
    {
        // The screen is 1280 by 1080; the expected world-canvas scale of 1280/1920, about 0.6667,
        // is the width ratio against 1920.
        Engine.SetScreen(1280, 1080);
        // The sprite's rect is 64 by 32, which becomes the expected native size of both the image
        // and its collider.
        var sprite = Sprite.Create(new Texture2D(64, 32), new Rect(0, 0, 64, 32), Vector2.zero);
        var (world, img) = Build(() =>
        {
            var w = Go("WorldCanvas", null, typeof(WorldSpaceCanvasScaler)).transform;
            var i = C<Image>("Button"); i.sprite = sprite;
            // The BoxCollider2D is added before AutoAdjustRectTransformCollider, so it already
            // exists when the adjuster is added.
            i.gameObject.AddComponent<ImageSetNativeSizeAuto>(); i.gameObject.AddComponent<BoxCollider2D>();
            i.gameObject.AddComponent<AutoAdjustRectTransformCollider>();
            return (w, i);
        });
        Engine.Step();
        Assert.Equal(1280 / 1920f, world.localScale.x, 4);            // Inside: the smaller ratio
        Assert.Equal(new Vector2(64, 32), img.rectTransform.sizeDelta);
        Assert.Equal(new Vector2(64, 32), img.GetComponent<BoxCollider2D>().size);
    }

    [Fact]
    public void RepeatedTextureWiderThanTheScreenStillScrolls()
    {
        Engine.SetScreen(1280, 720);
        // No Engine.Step comes before the width check, so uvRect's width must already be set when
        // Build returns.
        var img = Build(() => { var i = C<RawImage>("Clouds"); i.texture = new Texture2D(2048, 256); i.gameObject.AddComponent<RawImageRepeat>(); return i; });
        Assert.Equal(0.625f, img.uvRect.width);                       // the screen shows 1280 of the texture's 2048 pixels
        Engine.Run(1);
        Assert.InRange(img.uvRect.x, 0.02f, 0.03f);                   // a screen pixel a fixed step
    }

    [Fact]
    public void HoldingTheArrowsWalksThePlayerToItsTarget()
    {
        RepeatPressEventTrigger[] arrows = null; PlayerMoveArrow walk = null;
        var player = Build(() =>
        {
            var cv = C<RectTransform>("CanvasArrows");
            // Each arrow's strParameter is its direction name and each carries an Image; all four
            // share the CanvasArrows parent that gets PlayerMoveArrow.
            arrows = new[] { "Up", "Down", "Left", "Right" }.Select(s => { var a = C<RepeatPressEventTrigger>(s, cv); a.strParameter = s; a.gameObject.AddComponent<Image>(); return a; }).ToArray();
            walk = cv.gameObject.AddComponent<PlayerMoveArrow>();
            var p = Go("Player", null, typeof(Rigidbody2D), typeof(Rigidbody2DMovePosition), typeof(MoveEventSender), typeof(Animator)).transform;
            // The player's MoveEventSender gets the arrows and PlayerMoveArrow gets the player's
            // Animator: the two links between the arrows and the player.
            p.GetComponent<MoveEventSender>().repeatMoveArrowAr = arrows; walk.animatorPlayer = p.GetComponent<Animator>();
            return p;
        });
        Engine.Step();
        // Hold presses an arrow with both the UI press and the onPointerDown call its EventTrigger
        // makes, and steps the given number of frames. It then releases both and steps once more,
        // so any movement after release would show.
        void Hold(int i, int dir, int frames)
        {
            UIHost.Press(arrows[i].gameObject); walk.onPointerDown(dir);   // the arrow's EventTrigger
            for (int f = 0; f < frames; f++) Engine.Step();
            UIHost.Release(); walk.onPointerUp();
            Engine.Step();
        }
        // Arrow 0 (Up) with direction value 8, held for 10 frames.
        Hold(0, 8, 10);
        Assert.Equal(new Vector3(0, 80, 0), player.position);          // 8 a frame while held, none after release
        Assert.Equal(8, walk.animatorPlayer.GetInteger("iDirection"));
        // Arrow 3 (Right) with direction value 6 for 5 frames adds 5 × 8 = 40 in x, while y stays
        // 80.
        Hold(3, 6, 5);
        Assert.Equal(new Vector3(40, 80, 0), player.position);
        // After release the walking flag is cleared.
        Assert.False(walk.animatorPlayer.GetBool("bWalking"));
    }

    [Fact]
    public void FollowerWithoutAMouseObjectFollowsItsTarget()
    {
        // The target is created directly, not in Build, and placed before the follower starts.
        var target = Go("Target", null).transform; target.position = new Vector3(100, 50, 0);
        // The follower is expected to settle at the target plus vec2AddPosition: (100, 50) + (0,
        // 20) = (100, 70).
        var follower = Build(() => { var f = C<MoveFollow>("Balloon"); f.gobjTarget = target.gameObject; f.vec2AddPosition = new Vector2(0, 20); return f; });
        Engine.Run(3);
        Assert.InRange((follower.transform.position - new Vector3(100, 70, 0)).magnitude, 0f, 0.1f);
    }

    [Fact]
    public void ADirectionMovesABodyIn3D()
    {
        var mover = Build(() =>
        {
            var m = Go("Box", null, typeof(Rigidbody), typeof(Rigidbody2DMovePosition)).GetComponent<Rigidbody2DMovePosition>();
            // With bRigidbodyIs2D false the mover works on the 3D Rigidbody, and Space.World takes
            // directions along world axes.
            m.bRigidbodyIs2D = false; m.spaceType = Space.World;
            return m;
        });
        // No Engine.Step: one onMove call is expected to move the body at once, 8 units to the
        // left.
        mover.onMove(MoveEventSender.Direction.Left);
        Assert.Equal(new Vector3(-8, 0, 0), mover.transform.position);
    }

    [Fact]
    public void TextFieldScaledByAutoSizeFiltersTypingAndSendsReturn()
    {
        Engine.SetScreen(1600, 1200);                                  // twice the 800x600 layout
        // The skin is shared; its fontSize of 20 is what must come back when the field is
        // destroyed.
        var skin = ScriptableObject.CreateInstance<GUISkin>(); skin.textField.fontSize = 20;
        var focused = new List<string>(); int enters = 0;
        var tf = Build(() =>
        {
            var t = C<TextFieldEvbetec>("TextField");
            // The parallel arrays line up by index: index 0 is the field keyed account, index 1
            // the one keyed code, and every array has two entries.
            t.guiSkin = skin; t.strInxAr = new[] { "account", "code" }; t.bActiveAr = new[] { true, true }; t.strInputAr = new string[2];
            t.strInputDefaultAr = new[] { "Account", "Code" }; t.iCountMaxAr = new[] { 12, 4 }; t.bPasswordAr = new bool[2];
            // The asserts below show mode 3 keeping letters and mode 2 keeping digits.
            t.bCanInputAr = new[] { true, true }; t.iCanInputModeAr = new[] { 3, 2 }; t.bCanInputEscapeAr = new bool[2];
            t.bToLowerAr = new[] { true, false }; t.bRecoverWhenEmptyAr = new[] { true, true };
            // Positions and sizes are in the 800 by 600 layout; doubled they give the rects (200,
            // 100, 400, 60) and (200, 200, 400, 60).
            t.vec2PositionAr = new[] { new Vector2(100, 50), new Vector2(100, 100) }; t.vec2ScaleAr = new[] { new Vector2(200, 30), new Vector2(200, 30) };
            // AutoSize gets no transforms to scale, only the text field; with the screen at twice
            // the layout the skin font goes from 20 to 40.
            var a = C<AutoSize>("AutoSize"); a.transformThisAr = new Transform[0]; a.textField = t;
            t.evtFocused.Register(focused.Add); t.evtTextFieldEnter.Register(() => enters++);
            return t;
        });
        Engine.Step();
        Assert.Equal(40, skin.textField.fontSize);
        // Before focus, getInput returns the default text.
        Assert.Equal("Account", tf.getInput("account"));
        GUI.HostClickAt(new Vector2(300, 120)); Engine.Step();          // inside the first field, scaled to (200,100,400,60)
        Assert.Equal(new[] { "account" }, focused);
        Assert.Equal("", tf.getInput("account"));                      // the default text clears on focus
        GUI.HostType("0", "Ab3c!D"); Engine.Step();
        Assert.Equal("abcd", tf.getInput("account"));                  // letters only, lower case
        Event.current = new Event { type = EventType.KeyUp, keyCode = KeyCode.Return }; Engine.Step();
        Assert.Equal(1, enters);
        // (300, 220) falls inside the second rect, y 200 to 260, and moves focus to code.
        GUI.HostClickAt(new Vector2(300, 220)); Engine.Step();
        GUI.HostType("1", "12a45"); Engine.Step();
        Assert.Equal("124", tf.getInput("code"));                      // cut to 4, then digits only
        // Moving focus away leaves the first field's text as it was.
        Assert.Equal("abcd", tf.getInput("account"));
        // Destroy takes effect at the end of a frame, hence the Step before the check.
        UnityEngine.Object.Destroy(tf.gameObject); Engine.Step();
        Assert.Equal(20, skin.textField.fontSize);                     // the shared skin gets its size back
    }

    [Fact]
    public void TextFieldsGiveTheSharedSkinItsFirstSizeBack()
    {
        var skin = ScriptableObject.CreateInstance<GUISkin>(); skin.textField.fontSize = 20;
        // Field builds a text field with every array empty, so the only thing the two fields have
        // in common is the shared skin.
        TextFieldEvbetec Field(string n)
        {
            var t = C<TextFieldEvbetec>(n); t.guiSkin = skin; t.strInxAr = new string[0]; t.strInputAr = new string[0];
            t.strInputDefaultAr = new string[0]; t.bPasswordAr = new bool[0]; t.vec2PositionAr = new Vector2[0]; t.vec2ScaleAr = new Vector2[0];
            return t;
        }
        var (plain, scaled) = Build(() => (Field("Plain"), Field("Scaled")));
        Engine.Step();
        UnityEngine.Object.Destroy(plain.gameObject); Engine.Step();
        Assert.Equal(20, skin.textField.fontSize);                     // never scaled: the size stays
        // Scaling multiplies the current size: 20 × 2 = 40, then 40 × 1.5 = 60.
        scaled.multiplyFontSize(2); scaled.multiplyFontSize(1.5f);
        Assert.Equal(60, skin.textField.fontSize);
        UnityEngine.Object.Destroy(scaled.gameObject); Engine.Step();
        Assert.Equal(20, skin.textField.fontSize);                     // the size before the first scaling
    }

    [Fact]
    public void GridsLinesAndBackdropsFollowTheLatestCall()
    {
        var grids = Build(() =>
        {
            var g = C<GridLayoutGroupActive>("Grids"); g.contentSizeFitters = new ContentSizeFitter[0];
            // Both GridLayoutGroups are children of the group object.
            g.gridLayoutGroups = new[] { C<GridLayoutGroup>("Grid0", g.transform), C<GridLayoutGroup>("Grid1", g.transform) };
            return g;
        });
        Engine.Step();
        // Grid 1 is disabled by hand first, so its enabling can be seen.
        grids.gridLayoutGroups[1].enabled = false;
        // Both calls come before one Engine.Step, so neither may overwrite the other's target.
        grids.setActiveForIndex(false, 0); grids.setActiveForIndex(true, 1); Engine.Step();
        Assert.False(grids.gridLayoutGroups[0].enabled);               // the one asked closed, not the one opened
        Assert.True(grids.gridLayoutGroups[1].enabled);

        var line = Build(() =>
        {
            // The line sits under a Logo object, with a 0.5 s wait between sweeps.
            var l = C<ShiningLineAnimation>("Line", R("Logo", null, 200, 100)); l.fdelay = 0.5f;
            return l;
        });
        Engine.Step();
        var start = line.transform.localPosition;
        line.setActive(true); Engine.Run(0.3f);                        // one sweep done, waiting its delay
        Assert.NotEqual(start, line.transform.localPosition);
        // Stopped mid-wait: over 1.5 s the line is expected to end back at its start.
        line.setActive(false); Engine.Run(1.5f);
        Assert.Equal(start, line.transform.localPosition);             // no sweep after being stopped

        var bg = Build(() => Go("Bg", null, typeof(Image), typeof(Button), typeof(BackgroundAnimation)).GetComponent<BackgroundAnimation>());
        Engine.Step();
        var log = new List<string>();
        // Each addEventClick call replaces the previous click action instead of adding to it.
        bg.addEventClick(() => log.Add("a")); bg.addEventClick(() => log.Add("b"));
        UIHost.Click(bg.gameObject); UIHost.Click(bg.gameObject);
        Assert.Equal(new[] { "b" }, log);                              // the replaced action is gone; one click runs it once
    }

    [Fact]
    public void TextTestButtonAtTheFirstCharacterDoesNotReadBeforeTheText()
    {
        var test = Build(() =>
        {
            // The text has two characters; iCharIndex 0 is the first one, the edge case where a
            // look at the character before it would start before the text.
            var t = C<TextTest>("TextTest"); t.textComp = C<Text>("Text", R("Box", null, 200, 50)); t.textComp.text = "ab";
            t.gameObjectShow = new GameObject("Show");
            return t;
        });
        Engine.Step();
        // The click at (50, 50) triggers the test button; no exception may be recorded and the
        // show object must stay where it is.
        test.iCharIndex = 0; GUI.HostClickAt(new Vector2(50, 50)); Engine.Step();
        Assert.Empty(Engine.Exceptions);
        Assert.Equal(Vector3.zero, test.gameObjectShow.transform.position);
    }
}
