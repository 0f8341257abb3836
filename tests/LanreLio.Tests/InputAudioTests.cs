// Input, cursor, debug tools and audio (issue 16): InputManager and its subscribers, CursorManager's frames through Timer,
// CanvasDebug / DebugFlagListBox / TimeScaleManager, and music and effects through AudioManager, AudioPlay, AudioListenEvbetec.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fungus;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Editor data of a test flowchart: a command that notes, when the block enters it, that it ran and what music plays.
public class InputAudioHeard : Command
{
    /// <summary>
    /// Filled in by OnEnter and read by the tests: how many times the block entered this command,
    /// and whether the background music was playing at that moment, with its clip's name.
    /// </summary>
    public int count; public bool playing; public string clip;
    /// <summary>
    /// Reads the BGM source only when AudioCenter.instance exists, so a block run without an
    /// AudioCenter records not playing and a null clip. Continue() moves the block on to its next
    /// command, so a later command in the same block still runs.
    /// </summary>
    public override void OnEnter() { count++; var bgm = AudioCenter.instance ? AudioCenter.s_audioSourceBGM : null; playing = bgm && bgm.isPlaying; clip = bgm?.clip?.name; Continue(); }
}

/// <summary>
/// Each fact builds only the objects it needs on the fresh engine that GameTest's constructor sets
/// up, and ends by checking that the engine recorded no exceptions.
/// </summary>
public class InputAudioTests : GameTest
{
    const BindingFlags F = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
    /// <summary>
    /// Unlike the base's Set, this one also takes a System.Type: the field is then looked up on
    /// that type and set with a null target, which is how the constructor clears static fields.
    /// </summary>
    static void Set(object o, string field, object v) => (o as System.Type ?? o.GetType()).GetField(field, F).SetValue(o is System.Type ? null : o, v);
    /// <summary>
    /// A bare UI object holding only a RectTransform, placed under parent when one is given;
    /// components are added by the caller.
    /// </summary>
    static GameObject Go(string name, Transform parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent) go.transform.SetParent(parent, false);
        return go;
    }
    /// <summary>
    /// The flowchart's only block, named "Start", is bound to a MessageReceived handler for
    /// message, so sending that message runs it. The block is handed back through out so the caller
    /// can fill its CommandList.
    /// </summary>
    static Flowchart Chart(string name, Transform parent, string message, out Block block)
    {
        var go = Go(name, parent);
        var fc = go.AddComponent<Flowchart>();
        block = go.AddComponent<Block>();
        block.BlockName = "Start";
        var h = go.AddComponent<MessageReceived>(); h.message = message; h.ParentBlock = block;
        return fc;
    }
    /// <summary>
    /// Collects what the subscribers report during one Frame; Frame clears it first, so each result
    /// covers that frame alone.
    /// </summary>
    List<string> got = new List<string>();
    /// <summary>
    /// Keys are pressed before the single Engine.Step and released after it, so they are down for
    /// exactly that one frame. For example, Frame(W, RightArrow) yields "d,RightUp": the direction
    /// event first, then the move.
    /// </summary>
    string Frame(params KeyCode[] keys)
    {
        got.Clear();
        foreach (var k in keys) Engine.PressKey(k);
        Engine.Step();
        foreach (var k in keys) Engine.ReleaseKey(k);
        return string.Join(",", got);
    }

    public InputAudioTests()
    {
        // statics that live on from test to test
        Set(typeof(SettingsOverScenes), "playerFlagDictionary", new Dictionary<string, int>());
        // Cleared so that a listener choice made in an earlier test does not decide which
        // AudioListener wins in this one.
        Set(typeof(AudioListenEvbetec), "s_bListener", false);
    }

    /// <summary>
    /// Builds, in one deferred action, the input manager with SettingsOverScenes, a NoteManager and
    /// the debug canvas with its flag list. Callers use dbg as soon as this returns.
    /// </summary>
    CanvasDebug Debugging(bool open)
    {
        CanvasDebug dbg = null;
        Engine.Defer(() =>
        {
            Go("AVG").AddComponent<InputManager>().gameObject.AddComponent<SettingsOverScenes>();
            var notes = new GameObject("NoteManager"); notes.SetActive(false); NoteManager.instance = notes.AddComponent<NoteManager>();   // no notes on this path
            dbg = Go("CanvasDebug").AddComponent<CanvasDebug>();
            dbg.transformContent = Go("Content", dbg.transform).transform;
            var list = dbg.debugFlagListBox = Go("FlagList", dbg.transformContent).AddComponent<DebugFlagListBox>();
            // open decides whether the flag list keeps its rows: with false the list still keeps
            // flags, but its scroll view is gone after a step.
            list.isOpenDebug = open;
            list.ScrollViewFlag = Go("ScrollView", list.transform);
            list.contentPrent = Go("Content", list.ScrollViewFlag.transform).transform;
            list.contentSizeFitter = list.contentPrent.gameObject.AddComponent<ContentSizeFitter>();
            list.verticalLayoutGroup = list.contentPrent.gameObject.AddComponent<VerticalLayoutGroup>();
            // The flag list's rows are made from this prefab, which is why a row's label is found
            // with GetComponentInChildren<Text>.
            list.insertText = Engine.AsPrefab(Go("Text")); list.insertText.AddComponent<Text>();
        });
        return dbg;
    }

    [Fact]
    public void KeysAndClicksReachTheSubscribers()
    {
        var dbg = Debugging(true);
        // heard counts how often the Common flowchart's block runs; fm is set inside the deferred
        // action.
        var heard = default(InputAudioHeard); var fm = default(FungusManager);
        Engine.Defer(() =>
        {
            Go("SayDialog").AddComponent<DialogInput>();
            fm = Go("Fungus").AddComponent<FungusManager>();
            fm.canvasGroupAll = fm.gameObject.AddComponent<CanvasGroup>();
            // Common's Start block runs on the "MouseRightButtonPressDown" message, so only a
            // right button press should reach heard.
            var fc = Chart("Common", fm.transform, "MouseRightButtonPressDown", out var b);
            b.CommandList.Add(heard = fc.gameObject.AddComponent<InputAudioHeard>());
            Set(fm, "flowchartCommon", fc);
        });
        fm.disableInput(fm.transform, false);   // the story takes input (as when the notes close)
        Engine.Step();
        // After the first step the debug content sits at the shared hide position, before any hot
        // key is pressed.
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, dbg.transformContent.localPosition);
        Frame(KeyCode.Alpha1);                   // hot key 0: the debug canvas
        Assert.Equal(Vector3.zero, dbg.transformContent.localPosition);
        Engine.SetMousePosition(new Vector3(300, 200));
        // Press, step, release, step: the button down and the button up each fall in their own
        // frame.
        Engine.PressMouse(0); Engine.Step(); Engine.ReleaseMouse(0); Engine.Step();
        Assert.Equal(0, heard.count);            // a left click is not the story's right-button message
        Engine.PressMouse(1); Engine.Step(); Engine.ReleaseMouse(1); Engine.Step();
        Assert.Equal(1, heard.count);
        // The story's canvas group stays interactable after disableInput(..., false) and the
        // clicks.
        Assert.True(fm.canvasGroupAll.interactable);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DirectionsAndHotKeysWaitWhilePlayerControlIsBannedOrTimeStopped()
    {
        // Every event the manager raises is recorded into got as a short token, so each Frame
        // result reads as the ordered list of events that frame.
        var im = Go("Input").AddComponent<InputManager>();
        im.eventMove.Register(d => got.Add(d.ToString()));
        im.eventDirection.Register(d => got.Add("d"));
        im.eventHotKeyDown.Register(i => got.Add("hot" + i));
        im.eventConfirm.Register(i => got.Add("ok" + i));
        im.eventRestart.Register(() => got.Add("restart"));
        im.eventMouseUp.Register(c => got.Add("up" + c.iButton + "@" + c.mouseScreenPosition.x));
        im.eventMouseScrollWheel.Register(s => got.Add("scroll" + s.fScroll));
        Assert.Equal("d,RightUp", Frame(KeyCode.W, KeyCode.RightArrow));
        Assert.Equal("d,LeftDown", Frame(KeyCode.DownArrow, KeyCode.A));
        // A keypad digit is a hot key too: Keypad3 reports index 2, as Alpha1 reports 0. With no
        // arrow held the move is Idle, and a direction event is still sent.
        Assert.Equal("d,Idle,hot2", Frame(KeyCode.Keypad3));
        Engine.SetScroll(new Vector2(0, 0.005f));
        // A scroll of 0.005 gives no scroll event, while -1 later does. KeypadEnter confirms with
        // 1 and Return with 0.
        Assert.Equal("ok1,restart,d,Idle", Frame(KeyCode.KeypadEnter, KeyCode.R));
        im.BanPlayerControl = true;
        Engine.SetScroll(new Vector2(0, -1)); Engine.SetMousePosition(new Vector3(40, 0)); Engine.ReleaseMouse(1);
        // While control is banned, the arrow and the hot key are dropped, but mouse up (button 1
        // at x 40), scroll and confirm still come through, in that order.
        Assert.Equal("up1@40,scroll-1,ok0", Frame(KeyCode.UpArrow, KeyCode.Alpha3, KeyCode.Return));
        im.BanPlayerControl = false;
        var time = im.gameObject.AddComponent<TimeScaleManager>();
        // switchPause("menu") stops time; in that frame only the confirm survives.
        time.switchPause("menu");
        Assert.Equal("ok0", Frame(KeyCode.LeftArrow, KeyCode.Alpha1, KeyCode.Return));
        // A second switchPause with the same key resumes, and direction, move and hot key come
        // back.
        time.switchPause("menu");
        Assert.Equal("d,Left,hot0", Frame(KeyCode.LeftArrow, KeyCode.Alpha1));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CursorStateFramesPlayThroughTheTimer()
    {
        // Makes n 32x48 textures named name0, name1, and so on; the test follows the cursor by
        // these names.
        Texture2D[] Frames(string name, int n) => Enumerable.Range(0, n).Select(i => new Texture2D(32, 48) { name = name + i }).ToArray();
        var cm = default(CursorManager);
        Engine.Defer(() =>
        {
            var go = Go("Cursor");
            cm = go.AddComponent<CursorManager>();
            cm.timer = go.AddComponent<Timer>();
            cm.texture2D_IdleAr = Frames("idle", 1); cm.texture2D_MoveAr = Frames("move", 2); cm.texture2D_TalkAr = Frames("talk", 2);
            cm.texture2D_TouchAr = Frames("touch", 3); cm.texture2D_WatchAr = Frames("watch", 2);
        });
        // Before any zone is entered, the cursor shows the first idle frame with its hotspot at
        // zero.
        Assert.Equal(("idle0", Vector2.zero), (Engine.CursorTexture.name, Engine.CursorHotspot));
        var zone = Go("Zone").AddComponent<CursorManagerSet>();
        zone.cursorState = CursorManager.CursorState.Touch;   // as StageColliderManager.setCursorState sets it; the pointer entering loads it
        Assert.Equal("撫摸", cm.getCursorStateName((int)zone.cursorState));
        // The Idle state has an empty display name.
        Assert.Equal("", cm.getCursorStateName((int)CursorManager.CursorState.Idle));
        zone.loadState();
        var seen = new List<string> { Engine.CursorTexture.name };
        // Over 40 frames only the changes are kept: Touch's three frames run in order and wrap
        // back to touch0.
        for (int i = 0; i < 40; i++) { Engine.Step(); if (seen.Last() != Engine.CursorTexture.name) seen.Add(Engine.CursorTexture.name); }
        Assert.Equal(new[] { "touch0", "touch1", "touch2", "touch0" }, seen);
        // For these 32x48 frames the hotspot is (16, 24), half of each side, while the idle frame
        // keeps (0, 0).
        Assert.Equal(new Vector2(16, 24), Engine.CursorHotspot);
        zone.setState("Watch");
        Engine.Run(0.45f);
        Assert.Equal("watch0", Engine.CursorTexture.name);   // Watch frames last 0.5 s
        Engine.Run(0.1f);
        Assert.Equal("watch1", Engine.CursorTexture.name);
        // Going back to idle resets both the texture and the hotspot, whatever frame Watch was on.
        zone.loadStateIdle();
        Assert.Equal(("idle0", Vector2.zero), (Engine.CursorTexture.name, Engine.CursorHotspot));
        cm.texture2D_MoveAr = null; cm.texture2D_TalkAr = new Texture2D[0];   // states left without frames in the inspector
        zone.setState("Move"); zone.setState("Talk"); Engine.Run(0.5f);
        // Asking for a state with a null or an empty frame array falls back to the idle frame, and
        // the cursor timer is left paused.
        Assert.Equal(("idle0", Vector2.zero, true), (Engine.CursorTexture.name, Engine.CursorHotspot, cm.timer.bPause));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DebugFlagListAddsShowsAndRemovesStoryFlags()
    {
        var dbg = Debugging(true);
        var list = dbg.debugFlagListBox;
        var flags = SettingsOverScenes.instance.PlayerFlagDictionary;
        Engine.Step();
        // Rows are sorted by number, the key -1 makes no row, and four "5170&n" rows appear
        // although 5170 is not among the keys.
        list.doStart(new Dictionary<int, int> { { 5020, 0 }, { 5010, 0 }, { -1, 0 } });   // as FungusManager.doStart hands it the flowcharts
        var rows = list.contentPrent.Cast<Transform>().ToList();
        Assert.Equal(new[] { "5010", "5020", "5170&1", "5170&2", "5170&3", "5170&4" }, rows.Select(r => r.name));
        Assert.Equal("5010 春夢", rows[0].GetComponentInChildren<Text>(true).text);
        Assert.False(list.ScrollViewFlag.activeSelf);               // the list starts folded; its button opens it
        list.switchActiveButtonCollapse();
        Assert.True(list.ScrollViewFlag.activeSelf);
        // A row's button toggles its flag: the first click adds "5010" and turns the row red, the
        // second click removes it and turns it white.
        rows[0].GetComponent<Button>().onClick.Invoke();
        Assert.True(flags.ContainsKey("5010"));
        Assert.Equal(Color.red, rows[0].GetComponent<Image>().color);
        rows[0].GetComponent<Button>().onClick.Invoke();
        Assert.False(flags.ContainsKey("5010"));
        Assert.Equal(Color.white, rows[0].GetComponent<Image>().color);
        list.addDebugPlayerFlag("5290");                            // a story flag with no row of its own, as FungusManager sets it
        Assert.True(flags.ContainsKey("5290"));
        Frame(KeyCode.Alpha1);                                      // hot key 0 shows the debug canvas
        Assert.Equal(Vector3.zero, dbg.transformContent.localPosition);
        var time = dbg.gameObject.AddComponent<TimeScaleManager>();
        time.initialize();
        // Four raises take the time scale to 8.
        time.addGameSpeed(true); time.addGameSpeed(true); time.addGameSpeed(true); time.addGameSpeed(true);
        Assert.Equal(8f, Time.timeScale);
        // Two pauses under different keys stop time; lowering the speed while paused still leaves
        // Time.timeScale at 0.
        time.pause(new PauseData(true, "menu")); time.pause(new PauseData(true, "note"));
        time.addGameSpeed(false);
        Assert.Equal(0f, Time.timeScale);
        Frame(KeyCode.Alpha1);                                      // no hot keys while time stands
        Assert.Equal(Vector3.zero, dbg.transformContent.localPosition);
        // Releasing "menu" alone keeps time stopped, because "note" still holds it.
        time.pause(new PauseData(false, "menu"));
        Assert.Equal(0f, Time.timeScale);
        time.pause(new PauseData(false, "note"));
        // Once both keys are released, time runs at 4: the speed lowered from 8 while paused.
        Assert.Equal(4f, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClosedDebugListKeepsFlagsWithoutItsRows()
    {
        var dbg = Debugging(false);
        var flags = SettingsOverScenes.instance.PlayerFlagDictionary;
        Engine.Step();
        dbg.debugFlagListBox.doStart(new Dictionary<int, int> { { 5170, 0 } });
        dbg.debugFlagListBox.addDebugPlayerFlag("5170");            // a story flag, as FungusManager sets it
        Assert.True(flags.ContainsKey("5170"));
        dbg.debugFlagListBox.removeDebugPlayerFlag("5170");         // SceneManagerAVG's restart takes it back
        // Removing a flag that was never added throws nothing and leaves the dictionary as it was.
        dbg.debugFlagListBox.removeDebugPlayerFlag("336");
        Assert.Empty(flags);
        Engine.Step();
        // Unity's bool test on an object is false once the object is destroyed, so the closed
        // list's scroll view has been removed by the step.
        Assert.False(dbg.debugFlagListBox.ScrollViewFlag);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MusicByIndexInsideABlockEffectsAndStop()
    {
        var go = new GameObject("f");
        var fc = go.AddComponent<Flowchart>();
        var b = go.AddComponent<Block>();
        b.BlockName = "Start";
        var play = go.AddComponent<BGMControlCommand>();
        play.eBGMSwitch = BGMSwitch.Play;
        // eBGM is not public, so it is set by reflection with the enum value that Play should
        // start.
        Set(play, "eBGM", AudioLibrary.BGM.蛋黃市);
        var heard = go.AddComponent<InputAudioHeard>();
        var stop = go.AddComponent<BGMControlCommand>();
        stop.eBGMSwitch = BGMSwitch.Stop;
        var after = go.AddComponent<InputAudioHeard>();
        // heard runs between Play and Stop, and after runs after Stop, so the two record the music
        // before and after the stop.
        b.CommandList.AddRange(new Command[] { play, heard, stop, after });
        fc.ExecuteBlock("Start");
        Assert.True(heard.playing);
        Assert.Equal("蛋黃市", heard.clip);
        // after ran once and heard no music: the stop took effect inside the same block run, and
        // the block had finished by the time ExecuteBlock returned.
        Assert.Equal((1, false), (after.count, after.playing));
        Assert.False(b.IsExecuting());
        new GameObject("Title").AddComponent<AudioManagerCall>().playBGM((int)AudioLibrary.BGM.主題曲);   // as TilteManager does
        // Three seconds of engine time pass before the title music is checked.
        Engine.Run(3);
        Assert.True(AudioCenter.s_audioSourceBGM.isPlaying);
        Assert.Equal("主題曲", AudioCenter.s_audioSourceBGM.clip.name);
        // A playSE without a volume is recorded at scale 1, and index 99 adds no one-shot at all.
        AudioManager.playSE(25, 0.5f); AudioManager.playSE(3); AudioManager.playSE(99);
        Assert.Equal(new[] { "SE25:0.5", "SE3:1" }, AudioCenter.s_audioSourceSE.oneShots.Select(s => s.clip.name + ":" + s.volumeScale));
        AudioManager.stopBGMAll();
        Assert.False(AudioCenter.s_audioSourceBGM.isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AudioPlayModesAndOneListenerAtATime()
    {
        AudioPlay music = null, effect = null; AudioListener first = null, second = null;
        Engine.Defer(() =>
        {
            // bMusic marks this player as music: it starts by itself and loops, while the effect
            // player waits for playOneShot.
            music = Go("Music").AddComponent<AudioPlay>(); music.bMusic = true; music.audioClip = AudioClip.Create("theme", 44100, 2, 44100, false);
            effect = Go("Effect").AddComponent<AudioPlay>(); effect.audioClip = AudioClip.Create("click", 4410, 2, 44100, false);
            foreach (var name in new[] { "Camera", "CameraUI" })
            {
                // Both listeners start disabled; the AudioListenEvbetec next to each one decides
                // which of them gets enabled.
                var cam = Go(name); var l = cam.AddComponent<AudioListener>(); l.enabled = false; cam.AddComponent<AudioListenEvbetec>();
                if (first == null) first = l; else second = l;
            }
        });
        Engine.Run(0.1f);
        // The AudioSource on each player's object is where the playback state and the one-shots
        // are read.
        var musicSource = music.GetComponent<AudioSource>();
        var effectSource = effect.GetComponent<AudioSource>();
        Engine.Run(2);
        Assert.True(musicSource.isPlaying && musicSource.loop);
        Assert.False(effectSource.isPlaying);
        // Two one-shots of the same clip are both recorded, not merged.
        effect.playOneShot(); effect.playOneShot();
        Assert.Equal(2, effectSource.oneShots.Count(s => s.clip.name == "click"));
        music.stop();
        Assert.False(musicSource.isPlaying);
        // After start only the first camera's listener is on.
        Assert.Equal((true, false), (first.enabled, second.enabled));
        // Destroying the enabled listener's object lets the remaining one enable itself within 0.1
        // s.
        Object.Destroy(first.gameObject);
        Engine.Run(0.1f);
        Assert.True(second.enabled);
        Assert.Empty(Engine.Exceptions);
    }
}
