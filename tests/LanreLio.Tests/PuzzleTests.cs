// Sliding puzzle, CG album and diamonds (issue 09): the puzzle scene's objects built as the scene has them; swipes are
// mouse drags read by FingerAndMouseMove; the tests call what the scene's buttons and DoozyUI events call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DoozyUI;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each fact builds a fresh puzzle scene through Start and then drives it only through the calls
/// its buttons, DoozyUI events and mouse drags make; the fields keep the built objects so the
/// helpers and the assertions can reach them.
/// </summary>
public class PuzzleTests : GameTest
{
    /// <summary>
    /// These stay null until the action deferred in Build runs, which is why Start calls
    /// Engine.Step before it touches ready.
    /// </summary>
    SceneSlidingPuzzle puzzle; AutoGrid grid; LevelManager lv; LevelTimeManger time; PanelManger panel; ExitButton exit;
    AlbumCG album; MoneyManager money; SampleCG sample; GameReadyManager ready; Texture2D[] cgs;

    /// <summary>
    /// The exception text is taken before base.Dispose so the check sees what the run logged;
    /// base.Dispose runs before the assertion, so cleanup still happens when an exception makes the
    /// joined text non-empty and the fact fails.
    /// </summary>
    public override void Dispose() { var ex = string.Join("\n", Engine.Exceptions); base.Dispose(); Assert.Equal("", ex); }

    /// <summary>
    /// Creates c components named n followed by their index under p, so Cs&lt;Image&gt;("Tile",
    /// grid.transform, 121) gives Tile0 to Tile120.
    /// </summary>
    static T[] Cs<T>(string n, Transform p, int c) where T : Component => Enumerable.Range(0, c).Select(i => C<T>(n + i, p)).ToArray();
    /// <summary>
    /// Each sprite is its own object, so Assert.Same can tell which of the five a level button was
    /// given.
    /// </summary>
    static Sprite[] Sprs(int c) => Enumerable.Range(0, c).Select(i => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
    /// <summary>
    /// Registers a DoozyUI element under the name and category that UIManager and Shown look it up
    /// by; it starts hidden so that a later visible state comes from the scene.
    /// </summary>
    static UIElement Ui(string n, string cat, Transform p) { var e = C<UIElement>(n, p); e.elementName = n; e.elementCategory = cat; e.isVisible = false; return e; }
    /// <summary>
    /// True when at least one element of that name is visible; a name that was never built gives
    /// false.
    /// </summary>
    static bool Shown(string n) => UnityEngine.Object.FindObjectsOfType<UIElement>().Any(e => e.elementName == n && e.isVisible);

    // the puzzle scene: a 600x600 board at the middle of a 1920x1080 screen, 121 standby tiles, 3 CG pictures
    void Build() => Engine.Defer(() =>
    {
        // FadeBlackScreen keeps its image in a non-public field, so it is set by reflection on the
        // component just added.
        var fade = C<Image>("FadeBlackScreen", null); fade.gameObject.AddComponent<FadeBlackScreen>();
        typeof(FadeBlackScreen).GetField("imageFadeBlackScreen", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(fade.GetComponent<FadeBlackScreen>(), fade);
        // The canvas is 1920 by 1080, so the screen point (960, 540) that Swipe presses lies on
        // the middle of the board.
        var cv = C<RectTransform>("Canvas", null); cv.sizeDelta = new Vector2(1920, 1080);
        puzzle = C<SceneSlidingPuzzle>("SceneSlidingPuzzle", cv);
        puzzle.m_OrthographicCamera = C<Camera>("Camera", null);
        // Three 300 by 300 pictures; cgs keeps them so a fact can check which one the sample image
        // shows.
        puzzle.texture2Ds_CG = cgs = Enumerable.Range(0, 3).Select(i => new Texture2D(300, 300) { name = "cg" + i }).ToArray();
        // A 600 by 600 board: on three by three each tile is 200 px, which Board's arithmetic
        // assumes.
        grid = puzzle.grid = C<AutoGrid>("Grid", cv); ((RectTransform)grid.transform).sizeDelta = new Vector2(600, 600);
        // 121 standby tiles, each with a "White" child; the facts see 9 active on the first level,
        // 49 after level 2 and 25 after level 1.
        grid.images = Cs<Image>("Tile", grid.transform, 121).Select(i => { Go("White", i.transform); return i.gameObject; }).ToArray();
        // The same WinManger is shared by the grid and the puzzle, and it gets a CanvasGroup of
        // its own.
        var win = grid.winManger = puzzle.winManger = C<WinManger>("Win", cv); win.gameObject.AddComponent<CanvasGroup>();
        win.CG = C<Image>("WinCG", win.transform); win.rectTransformGrid = (RectTransform)grid.transform; win.transformBackBtn = C<RectTransform>("Back", win.transform);
        win.canvasGroupParts = C<CanvasGroup>("Parts", cv); win.canvasGroupGrid = grid.gameObject.AddComponent<CanvasGroup>();
        // One LevelTimeManger is shared by the win manager, the puzzle, SampleCG and the exit
        // button, so best and current times are read from a single place.
        time = win.levelTimeManger = puzzle.levelTimeManger = C<LevelTimeManger>("Time", cv);
        time.text_Hight = C<Text>("Best", cv); time.text_Now = C<Text>("Now", cv); time.text_LevelName = C<Text>("LevelName", cv);
        panel = puzzle.panelManger = C<PanelManger>("DialogPanel", cv);
        panel.ContentText = C<Text>("Content", panel.transform); panel.buttonYes = C<UIButton>("Yes", panel.transform); panel.buttonNo = C<UIButton>("No", panel.transform);
        // The panel's UIElement has the name and category that Answer hides and that
        // Shown("DialogPanel") checks.
        var dialog = panel.gameObject.AddComponent<UIElement>(); dialog.elementName = "DialogPanel"; dialog.elementCategory = "DialogUI"; dialog.isVisible = false;
        lv = puzzle.levelManager = C<LevelManager>("LevelManager", cv);
        lv.panelManger = panel; lv.autoGrid = grid; lv.winManger = win; lv.timeManger = time; lv.slidingPuzzle = puzzle;
        lv.imagesBtn = Cs<Image>("LevelBtn", cv, 5); lv.btn_c = Sprs(5); lv.btn_o = Sprs(5); lv.canvasGroupStars = Cs<CanvasGroup>("Star", cv, 5);
        // Each level button pays 6 × (index + 1) diamonds, so a win on level 0 pays 6, which the
        // first fact reads back.
        lv.levelBtnAr = lv.imagesBtn.Select((b, i) => { b.gameObject.AddComponent<ButtonLevelClick>().WinnerMoney = 6 * (i + 1); return (RectTransform)b.transform; }).ToArray(); win.levelManager = lv;
        sample = puzzle.sampleCG = C<SampleCG>("SampleCG", cv); sample.gameObject.AddComponent<Image>();
        sample.levelManager = lv; sample.sceneSlidingPuzzle = puzzle; sample.levelTime = time;
        exit = puzzle.exitButton = C<ExitButton>("Exit", cv);
        exit.sceneSlidingPuzzle = puzzle; exit.panelManger = panel; exit.levelTimeManger = time; exit.levelManager = lv; exit.uIElementDialogPanel = dialog;
        exit.imageYesButton = panel.buttonYes.gameObject.AddComponent<Image>(); exit.buttonYes = panel.buttonYes.gameObject.AddComponent<Button>();
        puzzle.canvasAlbum = C<CanvasAlbum>("CanvasAlbum", cv);
        album = puzzle.albumCG = C<AlbumCG>("Album", puzzle.canvasAlbum.transform);
        // Album pictures start gray; the unlock fact expects white once the picture is bought.
        album.CGStateAr = Cs<Image>("CG", album.transform, 3).Select(i => { i.color = Color.gray; return i.gameObject; }).ToArray();
        album.canvasGrouplocks = Cs<CanvasGroup>("Lock", album.transform, 3); album.panelManger = panel; album.sceneSlidingPuzzle = puzzle;
        // Album and win manager share one MoneyManager, so diamonds won are the ones spent.
        money = album.moneyManager = win.moneyManager = C<MoneyManager>("Money", cv); money.textMoneyCount = C<Text>("MoneyText", money.transform);
        ready = C<GameReadyManager>("Ready", cv);
        foreach (var (n, c) in new[] { ("cgList", "DialogUI"), ("changeMask", "Game"), ("changeImageMask", "Game"), ("win_P", "win"), ("News", "win"), ("ShowReady", "Game"), ("Book", "Album") })
            Ui(n, c, cv);
        // scene wiring: Go's end starts the round; the level mask, once in, changes the level
        Ui("ShowGo", "Game", cv).OnInAnimationsFinish.AddListener(puzzle.onMoveStart);
        // When the change mask has finished animating in, the level manager changes the level;
        // without this listener a confirmed level change would do nothing.
        UnityEngine.Object.FindObjectsOfType<UIElement>().First(e => e.elementName == "changeMask").OnInAnimationsFinish.AddListener(lv.changeLevel);
    });

    /// <summary>
    /// Build is deferred, so Step must run before ready exists; Ready and Go are then shown, and
    /// one second lets Go's in-animation finish, which fires onMoveStart and starts the round.
    /// </summary>
    void Start() { Build(); Engine.Step(); ready.showReady(); ready.showGo(); Engine.Run(1f); }
    // the Yes / No buttons of the dialog panel: their OnClick, and (DoozyUI button setting) the panel hides
    void Answer(bool yes) { (yes ? panel.buttonYes : panel.buttonNo).OnClick.Invoke(); UIManager.HideUiElement("DialogPanel", "DialogUI"); Engine.Run(1f); }

    /// <summary>
    /// Each drag is 100 px in screen space from the board's middle; the index is the direction
    /// number Solve returns.
    /// </summary>
    static readonly Vector2[] Drag = { new Vector2(0, 100), new Vector2(0, -100), new Vector2(100, 0), new Vector2(-100, 0) }; // Up Down Right Left
    static void Swipe(int d)
    {
        // The press is stepped on its own so FingerAndMouseMove sees a down before it sees the
        // release.
        Engine.SetMousePosition(new Vector3(960, 540)); Engine.PressMouse(0); Engine.Step();
        // 0.3 seconds after the release lets the tile finish sliding before the next swipe or
        // Board reads positions.
        Engine.SetMousePosition(new Vector3(960 + Drag[d].x, 540 + Drag[d].y)); Engine.ReleaseMouse(0); Engine.Step(); Engine.Run(0.3f);
    }
    // the board as seen: tile names by the cell (from bottom-left) each 200-px tile sits in
    string Board()
    {
        // Cells are numbered row × 3 + column with row 0 at the bottom, so "012345678" is the
        // solved board.
        var b = new char[9];
        foreach (var t in grid.images.Where(g => g.activeSelf))
            b[Mathf.RoundToInt((t.transform.position.y + 200) / 200) * 3 + Mathf.RoundToInt((t.transform.position.x + 200) / 200)] = t.name[0];
        return new string(b);
    }
    // breadth-first: the swipes that bring the board home ('8' is the gap; a swipe moves the tile next to it into it)
    static List<int> Solve(string s)
    {
        // Maps each board reached to the board it came from and the swipe that made it; the start
        // has no parent, and the solved board's chain ends there.
        var from = new Dictionary<string, (string, int)> { [s] = (null, -1) };
        var q = new Queue<string>(new[] { s });
        // Gap offsets for swipes Up, Down, Right, Left: an upward drag moves the tile below into
        // the gap, so the gap drops a row (-3) in the bottom-up numbering.
        int[] gap = { -3, 3, -1, 1 };
        while (q.Count > 0)
        {
            var c = q.Dequeue(); int k = c.IndexOf('8');
            for (int d = 0; d < 4; d++)
            {
                int n = k + gap[d];
                // Skips moves off the board and, for Right and Left, moves that would wrap the gap
                // from one row's edge onto the next row.
                if (n < 0 || n > 8 || (d == 2 && k % 3 == 0) || (d == 3 && k % 3 == 2)) continue;
                var a = c.ToCharArray(); (a[k], a[n]) = (a[n], a[k]);
                // Only the first visit of a board is kept, so the breadth-first order gives each
                // board its shortest swipe sequence.
                if (from.TryAdd(new string(a), (c, d))) q.Enqueue(new string(a));
            }
        }
        var path = new List<int>();
        // Walks back from the solved board to the start, putting each swipe in front; a start that
        // is already solved gives an empty list, and a board that cannot reach the solved one
        // makes the dictionary lookup throw.
        for (var c = "012345678"; from[c].Item1 != null; c = from[c].Item1) path.Insert(0, from[c].Item2);
        return path;
    }
    /// <summary>
    /// Plays the solution, then waits 2.5 s for the win sequence; the swipe count bounds the time
    /// the next fact expects.
    /// </summary>
    int SolveBySwipes() { var p = Solve(Board()); p.ForEach(Swipe); Engine.Run(2.5f); return p.Count; }

    [Fact]
    public void SwipesSolveTheShuffledBoardThenTheWinShowsAndTheTimeIsSaved()
    {
        Start();
        Assert.True(Shown("ShowReady") && Shown("ShowGo"));
        // The first level is three by three, so nine tiles are active.
        Assert.Equal(9, grid.images.Count(g => g.activeSelf));
        // This is the text when no best time is stored for the level and picture.
        Assert.Equal("-- : -- : --.---", time.text_Hight.text);
        int moves = SolveBySwipes();
        Assert.Equal("012345678", Board());
        Assert.True(Shown("win_P") && Shown("News"));
        // The best time is kept under "level-picture", here level 0 and the picture the round
        // chose.
        float best = PlayerPrefs.GetFloat("0-" + time.nowCGNmae);
        // Each swipe waits 0.3 s plus two frame steps, so the round lasts at least 0.3 s a swipe;
        // the upper bound adds slack for the steps and the start.
        Assert.InRange(best, 0.3f * moves, 0.4f * moves + 1.5f);
        Assert.Equal((6, "6"), (PlayerPrefs.GetInt("money"), money.textMoneyCount.text));   // the level's diamonds, saved and shown
        // Buying picture 1 costs 5 of the 6 diamonds, leaving 1, and its lock fades to 0.
        album.clickToImage(1); Answer(true);                                    // and spent in the album
        Assert.Equal(("1", 0f), (money.textMoneyCount.text, album.canvasGrouplocks[1].alpha));
        var now = time.text_Now.text;
        Swipe(0); // the round is over: the clock and the tiles stand still
        Assert.Equal(now, time.text_Now.text);
        Assert.Equal("012345678", Board());
    }

    [Fact]
    public void ASlowerWinKeepsTheBestTime()
    {
        // A best of 0.05 s is stored for all three pictures on level 0, so the round's time cannot
        // beat it whichever picture is chosen.
        for (int i = 0; i < 3; i++) PlayerPrefs.SetFloat("0-" + i, 0.05f);
        Start();
        Assert.Equal("00 : 00 : 00.050", time.text_Hight.text);
        SolveBySwipes();
        // News shows only for a new record, so it stays hidden here while win_P shows.
        Assert.True(Shown("win_P") && !Shown("News"));
        Assert.Equal(0.05f, PlayerPrefs.GetFloat("0-" + time.nowCGNmae));
    }

    [Fact]
    public void LevelAndPictureChangeThroughTheYesNoPanelAndTheLongPress()
    {
        Start();
        var b = Board();
        // Asking for level 2 marks its star at once, before any answer.
        lv.onChangelevel(2);
        Assert.Equal(1, lv.canvasGroupStars[2].alpha);
        Swipe(0); Assert.Equal(b, Board()); // the tiles wait while the panel asks
        Answer(false);
        // After No the board moves again under the same swipe.
        Swipe(0); Assert.NotEqual(b, Board());
        int cg = time.nowCGNmae;
        // A stored best of 65.5 s for level 2 and this picture shows as 00 : 01 : 05.500 once the
        // level is loaded.
        PlayerPrefs.SetFloat("2-" + cg, 65.5f);
        lv.onChangelevel(2); Answer(true);
        // Level 2 uses 49 tiles.
        Assert.Equal(49, grid.images.Count(g => g.activeSelf));
        Assert.Same(lv.btn_o[2], lv.imagesBtn[2].sprite);
        Assert.Equal("00 : 01 : 05.500", time.text_Hight.text);
        // A press held for 0.6 s on the sample opens the picture list.
        sample.onPointerDown(); Engine.Run(0.6f);
        Assert.True(Shown("cgList"));
        // The next picture, wrapping 2 back to 0.
        lv.onChangeImage((cg + 1) % 3); Assert.True(Shown("DialogPanel"));
        Answer(true);
        Assert.True(!Shown("cgList") && Shown("changeImageMask"));
        Assert.Equal((cg + 1) % 3, time.nowCGNmae);
        Assert.Same(cgs[(cg + 1) % 3], sample.GetComponent<Image>().sprite.texture);
    }

    [Fact]
    public void ExitAsksThenGoesBackToTheBigMap()
    {
        // Registers BigMap so the load after Yes has a scene to go to.
        Engine.RegisterScene("BigMap", 5, () => new GameObject("BigMapRoot"));
        Start();
        exit.OnPointerClick();
        Assert.True(Shown("DialogPanel")); Assert.Equal("離開遊戲", panel.ContentText.text);
        Answer(true);
        Assert.Equal("BigMap", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ACGBoughtWithDiamondsStaysUnlockedAfterARestartAndPlays()
    {
        // Seven diamonds: enough for one picture at 5, not for two.
        PlayerPrefs.SetInt("money", 7);
        Start();
        Assert.Equal("7", money.textMoneyCount.text);
        var b = Board();
        puzzle.canvasAlbum.show(); Swipe(0); Assert.Equal(b, Board()); // the tiles wait while the album is open
        // 7 − 5 leaves 2.
        album.clickToImage(1); Answer(true);
        Assert.Equal("2", money.textMoneyCount.text);
        Engine.Reset(); // a new run: the prefs come back from the file
        Start();
        Assert.Equal("2", money.textMoneyCount.text);
        Assert.Equal(0, album.canvasGrouplocks[1].alpha);
        Assert.Equal(Color.white, album.CGStateAr[1].GetComponent<Image>().color);
        album.clickToImage(1); Answer(true); // unlocked: it plays
        Assert.Equal(1, time.nowCGNmae);
        Assert.Same(cgs[1], sample.GetComponent<Image>().sprite.texture);
        var msg = panel.ContentText.text;
        var lockAt = album.canvasGrouplocks[2].transform.localPosition;
        // Fewer diamonds than the 5 a picture costs, so the panel text and the money stay as they
        // were.
        album.clickToImage(2); Engine.Run(0.2f); // locked, 2 diamonds: the lock shakes, nothing is asked
        Assert.NotEqual(lockAt, album.canvasGrouplocks[2].transform.localPosition);
        Assert.Equal(msg, panel.ContentText.text);
        Assert.Equal("2", money.textMoneyCount.text);
    }
    [Fact]
    public void UpAndDownMoveTheGapByARowOnAnyGridAndAnEvenGridIsSolvable()
    {
        PlayerPrefs.SetInt("money", 7);
        Start();
        // The grid keeps its tiles in a non-public array, read by reflection so the facts can see
        // their order and the gap.
        var tiles = (GameObject[])typeof(AutoGrid).GetField("gameObjectPuzzles", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
        grid.initialize(4, 4);                              // a four by four board: the tiles' order must be an even one
        var order = tiles.Take(15).Select(t => int.Parse(t.name)).ToArray();
        Assert.Equal("15", tiles[15].name);
        // Counts pairs out of order among tiles 0–14; for example an order 1, 0, 2, … has one such
        // pair, so it is odd and the check fails.
        Assert.Equal(0, Enumerable.Range(0, 15).Sum(i => order.Skip(i + 1).Count(o => o < order[i])) % 2);
        grid.initialize(4, 2);                              // four wide, two high: the gap (top right) goes one row down
        // On four by two the gap is the eighth tile, index 7, in the top right.
        var gap = tiles[7].transform; var at = gap.position;
        Swipe(0);
        // Two rows share 600 px, so one row is 300 px.
        Assert.Equal((at.x, at.y - 300), (gap.position.x, gap.position.y));
        Swipe(1);
        Assert.Equal((at.x, at.y), (gap.position.x, gap.position.y));
        puzzle.GetComponent<FingerAndMouseMove>().clearRectControl();   // no input region: a swipe beside the board moves too
        // (100, 100) lies outside the 600 px board in the middle of the screen.
        Engine.SetMousePosition(new Vector3(100, 100)); Engine.PressMouse(0); Engine.Step();
        Engine.SetMousePosition(new Vector3(100, 200)); Engine.ReleaseMouse(0); Engine.Step(); Engine.Run(0.3f);
        Assert.NotEqual(at.y, gap.position.y);
        int cg = time.nowCGNmae, k = (cg + 1) % 3;          // a picture picked in the album stays on a level change
        // The first click and Yes buy the picture with 5 of the 7 diamonds; the second click and
        // Yes play it.
        album.clickToImage(k); Answer(true); album.clickToImage(k); Answer(true);
        Assert.Equal(k, time.nowCGNmae);
        lv.onChangelevel(1); Answer(true);
        // Level 1 uses 25 tiles.
        Assert.Equal(25, grid.images.Count(g => g.activeSelf));
        Assert.Equal(k, time.nowCGNmae);
        Assert.Same(cgs[k], sample.GetComponent<Image>().sprite.texture);
    }
}
