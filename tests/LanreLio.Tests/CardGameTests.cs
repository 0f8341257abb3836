/*
 * Builds the card game's scene in code and drives it with clicks, drags and elapsed engine time.
 * BuildGame creates each manager and sets their references to one another as fields. LoadGame
 * registers BuildGame under build index 2 and loads it. PressStart plays the start sequence until
 * the card mask goes inactive, and only then may Click flip cards. The facts cover the caps on the
 * saved level and score, a won round, a round lost on a bat followed by a restart, the title scene
 * handing over to the game, taps on the witch that reach a local GameServer, and a character
 * carousel that snaps to its items.
 */
using System;
using System.Linq;
using DoozyUI;
using LanreLio;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The fields are set only when BuildGame or the title builder runs, so a fact must load a scene
/// before it reads them. A second LoadGame after Engine.Reset points them at the new scene's
/// objects.
/// </summary>
public class CardGameTests : GameTest
{
    /// <summary>
    /// Writes values above the caps and reads them back after a restart. 12345 returns as 9998 and
    /// 123456789 as 9999999, so whichever side clamps, the stored prefs never exceed these limits.
    /// </summary>
    [Fact]
    public void GameManagerCapsLevelAndScoreAndKeepsThemInPlayerPrefs()
    {
        GameManager.Level = 12345;
        GameManager.Score = 123456789;
        Engine.Reset(); // a new run reads the prefs back from the file
        Assert.Equal(9998, GameManager.Level);
        Assert.Equal(9999999, GameManager.Score);
    }

    // ---- the card game's scene (build index 2), its objects wired as the scene has them ----
    LanreLio.LanreLio game; CardManager cards; ScoreManager score; TimeManager time; MagicGirlManager girl; StartControl start;
    /// <summary>
    /// mask is the CardManager's cardMask. While it is active the board takes no clicks, which is
    /// why PressStart waits for it to go inactive and Click asserts that it is.
    /// </summary>
    GameOverManager over; Text level; UIElement panel, newBest, globalMask; GameObject mask; ResetClickEvent reset; TilteManager tilte;

    /// <summary>
    /// Asks Go for an object that has T among its components, so the GetComponent&lt;T&gt; that
    /// follows finds the component that was just added.
    /// </summary>
    static T Add<T>(string n, Transform p) where T : Component => Go(n, p, typeof(T)).GetComponent<T>();
    /// <summary>
    /// A 1x1 sprite with a given name. Tests compare sprites by reference, so each call yields a
    /// distinct identity.
    /// </summary>
    static Sprite Spr(string n) { var t = new Texture2D(1, 1); t.name = n; return Sprite.Create(t, new Rect(0, 0, 1, 1), Vector2.zero); }
    /// <summary>
    /// Makes c sprites named n0 to n(c-1). For example, Sprs("face", 8) gives face0 to face7, and
    /// these are indexed by FacialsName in the witch fact.
    /// </summary>
    static Sprite[] Sprs(string n, int c) => Enumerable.Range(0, c).Select(i => Spr(n + i)).ToArray();
    /// <summary>
    /// Makes c components of type T on sibling objects named n0 to n(c-1), all under p.
    /// </summary>
    static T[] Many<T>(string n, Transform p, int c) where T : Component => Enumerable.Range(0, c).Select(i => Add<T>(n + i, p)).ToArray();
    /// <summary>
    /// Sets elementName and elementCategory, so calls that go by name and category can reach the
    /// element, as UIManager.HideUiElement("panel", "gameOver") does. Passing autoHide false keeps
    /// an element shown until something hides it.
    /// </summary>
    static UIElement Ui(string n, string cat, Transform p, bool autoHide = true)
    {
        var e = Add<UIElement>(n, p);
        e.elementName = n; e.elementCategory = cat; e.isVisible = false; e.autoHide = autoHide; e.autoHideDelay = 0.3f;
        return e;
    }

    /// <summary>
    /// Lays out the game scene on a 1080x1920 canvas. The listeners added here take the place of
    /// the scene's event wiring, and listeners on one UnityEvent run in the order they were added.
    /// </summary>
    void BuildGame()
    {
        var cv = Go("Canvas", null).transform;
        ((RectTransform)cv).sizeDelta = new Vector2(1080, 1920);
        // The chained assignments give the LanreLio component and the test's fields the same
        // manager instances, so the assertions observe exactly what the game uses.
        game = Add<LanreLio.LanreLio>("LanreLio", cv);
        cards = game.cardManager = Add<CardManager>("CardManager", cv);
        time = game.timeManager = Add<TimeManager>("Time", cv);
        score = game.scoreManager = Add<ScoreManager>("Score", cv);
        girl = game.magicGirlManager = Add<MagicGirlManager>("MagicGirl", cv);
        start = game.startControl = Add<StartControl>("Start", cv);
        game.audioManagerCall = Add<AudioManagerCall>("Audio", cv);
        game.elratraNet = Add<ElratraNet>("ElratraNet", cv);
        level = game.textLevel = Add<Text>("Level", cv);
        var bg = Add<GamebackgroundAnimation>("Background", cv);
        // The background animation gets two trees, two fire particle systems and the candle eyes.
        // The candle eyes' RectTransform is taken from the same object as their CanvasGroup.
        bg.rectTransformTrees = Many<RectTransform>("Tree", cv, 2); bg.particleSystemsFires = Many<ParticleSystem>("Fire", cv, 2);
        bg.canvasGroupCandleEyes = Add<CanvasGroup>("CandleEyes", cv); bg.rectTransformCandleEyes = (RectTransform)bg.canvasGroupCandleEyes.transform;
        time.textTime = Add<Text>("TimeText", cv); time.imagesTimeBackground = Many<Image>("TimeBg", cv, 1);
        time.startControl = start; time.scoreManager = score; time.magicGirlManager = girl;
        score.nowText = Add<Text>("Now", cv); score.hightText = Add<Text>("Best", cv); score.timeManager = time;
        // The assignment inside the cast creates the Image and keeps its RectTransform as well, so
        // both fields name one object.
        girl.rectTransformMagicGirl = (RectTransform)(girl.imageMagicGirl = Add<Image>("Girl", cv)).transform;
        girl.uIElementContent = Ui("girlContent", "dialog", cv); girl.rectTransformTempAudio = Add<RectTransform>("TempAudio", cv);
        // Eight facial sprites. The witch fact indexes them with FacialsName.Laughing, so that
        // value has to be below 8 or the lookup throws.
        girl.girlContent = Add<Text>("GirlText", cv); girl.Q_spritesFacial = Sprs("face", 8);
        // start menu: its button is the Start button; Ready's end shows Go, Go's end starts the clock and frees the cards
        start.magicGirlManager = girl; start.cardManager = cards; start.gamebackgroundAnimation = bg; start.rectTransformCanvas = (RectTransform)cv;
        start.rectTransformStartGroup = Add<RectTransform>("StartGroup", start.transform);
        start.rectTransformImageGirl_Q = (RectTransform)(start.imageGirl_Q = Add<Image>("GirlQ", cv)).transform;
        start.particleSystemGirl_Q = Add<ParticleSystem>("GirlQFx", cv); start.particleSystemStart = Add<ParticleSystem>("StartFx", cv);
        start.animatorGirl = Add<Animator>("GirlAnim", cv); start.animatorSmallBats = Many<Animator>("SmallBatAnim", cv, 2);
        // The Button sits on the start ball's own object, so UIHost clicking that object fires
        // both listeners added further down.
        start.imageStartBall = Add<Image>("StartBall", start.rectTransformStartGroup); start.buttonStart = start.imageStartBall.gameObject.AddComponent<Button>();
        // spriteStartOrNext[1] is the sprite the won round expects on the ball once the next
        // level's start menu is back.
        start.spriteStandby = Spr("standby"); start.spriteStartOrNext = Sprs("startOrNext", 2); start.spriteStartOrNext_SpriteState = Sprs("pressed", 2);
        start.imageGirl = Add<Image>("GirlBig", cv); start.canvasGroupBg = Add<CanvasGroup>("StartBg", cv);
        var readyGo = Add<ReadyGoControl>("ReadyGo", cv);
        readyGo.uIElementReady = Ui("ready", "dialog", cv); readyGo.uIElementGo = Ui("go", "dialog", cv);
        readyGo.uIElementCountDown5 = Ui("countDown5", "dialog", cv); readyGo.uIElementCountDown1 = Ui("countDown1", "dialog", cv);
        // The menu's hide listener is added first, so it runs before Ready begins on the same
        // click.
        start.buttonStart.onClick.AddListener(start.tweeningHideStartMeau);
        start.buttonStart.onClick.AddListener(readyGo.addListener_ReadyGo);
        // The clock is switched on before onResetCardClick runs, so time is already counting when
        // the cards become clickable.
        readyGo.uIElementGo.OnOutAnimationsFinish.AddListener(() => time.timeSwitch(true));
        readyGo.uIElementGo.OnOutAnimationsFinish.AddListener(cards.onResetCardClick);
        // The global mask is the one dialog-category element built with autoHide off.
        globalMask = Ui("globalMask", "dialog", cv, false);
        // a cleared board: "complete" adds the 200 of the level (the time bonus is the other add), then the level-up
        var complete = Ui("complete", "dialog", cv);
        var levelUp = Go("LevelUp", cv, typeof(Image), typeof(CanvasGroup), typeof(LevelUpAnimations)).GetComponent<LevelUpAnimations>();
        levelUp.textLevel = level; levelUp.rectTransformLevel = (RectTransform)level.transform; levelUp.levelEffect = Add<ParticleSystem>("LevelFx", cv); levelUp.startControl = start;
        // Each cleared board adds 200 when the complete dialog's entrance finishes. The level-up
        // only plays after that dialog's exit.
        complete.OnInAnimationsFinish.AddListener(() => score.addScore(200));
        complete.OnOutAnimationsFinish.AddListener(levelUp.show);
        // the board
        var grid = Go("Grid", cv, typeof(GridLayoutGroup), typeof(CanvasGroup), typeof(GridGroupCardBtn)).GetComponent<GridGroupCardBtn>();
        // Sixteen cards fill the largest 4x4 board. Smaller boards leave the rest inactive, which
        // is why Dealt filters on activeSelf: a 3x3 board deals 9 and a 4x3 board deals 12.
        cards.cardControls = Enumerable.Range(0, 16).Select(i =>
        {
            var c = Go("Card" + i, grid.transform, typeof(CanvasGroup), typeof(Card)).GetComponent<Card>();
            c.thisCanvasGroup = c.GetComponent<CanvasGroup>();
            c.gameObjectBackground = (c.thisImageBg = Add<Image>("Back", c.transform)).gameObject;
            c.gameObjectFace = (c.thisImage = Add<Image>("Face", c.transform)).gameObject;
            c.spritesCardBg = Sprs("back", 2); c.particleSystemMerge = Add<ParticleSystem>("Merge", c.transform);
            return c;
        }).ToArray();
        // The grid's buttons are the same card objects, listed in the same order.
        grid.gameObjectsCardBtn = cards.cardControls.Select(c => c.gameObject).ToArray();
        grid.gameObjectBat = Go("Bat", cv); grid.gameObjectBat.SetActive(false);
        // A single BatFly is shared by the grid and the game, and its GameOverManager is also the
        // grid's.
        var batFly = grid.batFly = game.batFly = Go("BatFly", cv, typeof(Animator), typeof(CanvasGroup), typeof(BatFly)).GetComponent<BatFly>();
        over = grid.gameOverManager = batFly.gameOverManager = Add<GameOverManager>("GameOver", cv);
        // Each colour is a single Sprite instance, so grouping dealt cards by sprite reference
        // pairs up matching cards. The bat is one sprite compared by reference.
        cards.spritesColor = Sprs("color", 8); cards.spritesBomb = Spr("bat");
        cards.SelectCardEffects = Many<CanvasGroup>("Select", cv, 2); cards.particleSystemsSelectCard = Many<ParticleSystem>("SelectFx", cv, 2);
        cards.gridGroupCardBtn = grid; cards.cardMask = mask = Go("CardMask", cv);
        cards.timeManager = time; cards.scoreManager = score; cards.magicGirlManager = girl; cards.readyGoControl = readyGo; cards.startControl = start;
        (cards.levelControl = Add<LevelControl>("LevelControl", cv)).gameObjectsSmallBats = Enumerable.Range(0, 3).Select(i => Go("SmallBat" + i, cv)).ToArray();
        cards.gamebackgroundAnimation = bg; cards.textLevel = level;
        // Board size and bat count per level index. Index 0 is 3x3 with one bat, giving level 1
        // four pairs plus a bat. Index 1 is 4x3, giving level 2 twelve cards. Index 5 is again 3x3
        // with one bat, which the lost-round fact relies on.
        cards.vector2Level = new[] { new Vector2Int(3, 3), new Vector2Int(4, 3), new Vector2Int(4, 4), new Vector2Int(4, 4), new Vector2Int(4, 4), new Vector2Int(3, 3), new Vector2Int(4, 4), new Vector2Int(4, 4) };
        cards.bombLevel = new[] { 1, 2, 2, 2, 2, 1, 2, 2 };
        // game over: the panel's entrance runs the tallies; its confirm button hides it and, once out, starts over
        over.cardManager = cards; over.scoreManager = score; over.imageGirl = Add<Image>("OverGirl", cv); over.spritesFace = Sprs("overFace", 8);
        over.textLevel = Add<Text>("OverLevel", cv); over.textLines = Add<Text>("OverLines", cv); over.textBest = Add<Text>("OverBest", cv); over.textScore = Add<Text>("OverScore", cv);
        over.imageLevel = Add<Image>("FillLevel", cv); over.imageBest = Add<Image>("FillBest", cv); over.imageScore = Add<Image>("FillScore", cv);
        over.canvasGroupLevelText = Add<CanvasGroup>("LevelText", cv); over.canvasGroupBestText = Add<CanvasGroup>("BestText", cv); over.canvasGroupScoreText = Add<CanvasGroup>("ScoreText", cv);
        (panel = Ui("panel", "gameOver", cv, false)).OnInAnimationsFinish.AddListener(over.showOverAnimations);
        // The other gameOver elements only need to exist under that category. newBest is kept so a
        // fact can check that it stays hidden when the best is not beaten.
        Ui("bg", "gameOver", cv, false); newBest = Ui("new", "gameOver", cv, false); Ui("girl", "gameOver", cv, false);
        reset = Add<ResetClickEvent>("Reset", cv);
        // The reset handler restarts through the game, the clock and the end panel given here.
        reset.lanreLio = game; reset.timeManager = time; reset.uIElementEnd = panel;
    }

    /// <summary>
    /// Registers the builder and loads index 2, then runs one engine step before setting sound
    /// clips on the audio center. The clips are named se0 to se29 so that Se can count plays by
    /// index.
    /// </summary>
    void LoadGame()
    {
        Engine.RegisterScene("LanreLio", 2, BuildGame);
        SceneManager.LoadScene(2);
        Engine.Step();
        AudioManager.getAudioCenter().audioClipSEAr = Enumerable.Range(0, 30).Select(i => AudioClip.Create("se" + i, 100, 1, 100, false)).ToArray();
    }

    // the Start button, then bats shown and hidden, Ready, Go: true once the cards can be clicked
    bool PressStart()
    {
        // Runs one second before the click. RunUntil's result says whether the mask went inactive.
        Engine.Run(1);
        UIHost.Click(start.buttonStart.gameObject);
        return Engine.RunUntil(() => !mask.activeSelf);
    }
    /// <summary>
    /// Only active cards are on the current board.
    /// </summary>
    Card[] Dealt => cards.cardControls.Where(c => c.gameObject.activeSelf).ToArray();
    /// <summary>
    /// Fails the fact if the mask is up rather than letting the click be lost. A short wait after a
    /// first card keeps it face up for its partner.
    /// </summary>
    void Click(Card c, float wait = 1.5f) { Assert.False(mask.activeSelf); UIHost.Click(c.gameObject); Engine.Run(wait); }
    /// <summary>
    /// Counts one-shots on the shared SE source whose clip is sei. Index 17 is the score counter's
    /// tick in these facts.
    /// </summary>
    int Se(int i) => AudioCenter.s_audioSourceSE.oneShots.Count(s => s.clip.name == "se" + i);

    [Fact]
    public void ARoundWonGoesToTheNextLevelWithLevelAndScoreSaved()
    {
        LoadGame();
        Assert.Equal("1", level.text);
        Assert.Equal(9, Dealt.Length);
        Assert.True(PressStart());
        Assert.True(Dealt.All(c => c.gameObjectBackground.activeSelf)); // the bat shown at the start is face down again
        // With the single bat set aside, a level-1 board splits into four groups of two.
        var pairs = Dealt.Where(c => c.thisImage.sprite != cards.spritesBomb).GroupBy(c => c.thisImage.sprite).Select(g => g.ToArray()).ToArray();
        Assert.Equal(4, pairs.Length);
        Click(pairs[0][0], 0.1f); Click(pairs[1][0]); // a miss closes both
        Assert.True(pairs[0][0].gameObjectBackground.activeSelf && pairs[1][0].gameObjectBackground.activeSelf);
        // Matches every pair in turn. The 0.6 s after each second card lets the match finish
        // before the next click.
        foreach (var p in pairs) { Click(p[0], 0.1f); Click(p[1], 0.6f); }
        // The cleared level is saved as soon as the last pair matches, before the time bonus is
        // added.
        Assert.Equal(1, GameManager.Level);
        int saved = GameManager.Score, before = Se(17);
        Assert.True(saved > 200 + 900);    // 200 a level and 10 a second left of 99
        Engine.Run(7);                     // time bonus counted, the board of level 2 (4x3) dealt, the start menu back
        Assert.True(Se(17) > before);      // the score counter ticks while it counts ("scoreAudio")
        // The saved score already includes the time bonus, and the counter reaches exactly that
        // figure, shown with seven digits.
        Assert.Equal(saved, score.getNowScroe());
        Assert.Equal(saved.ToString("0000000"), score.nowText.text);
        Assert.Equal("2", level.text);
        Assert.Equal(12, Dealt.Length);
        Assert.Same(start.spriteStartOrNext[1], start.imageStartBall.sprite);
        before = Se(17); Engine.Run(1);
        Assert.Equal(before, Se(17));      // and stops with it
        Engine.Reset();                    // a new run goes on from the saved level and score
        LoadGame();
        Assert.Equal("2", level.text);
        Assert.Equal(saved.ToString("0000000"), score.nowText.text);
        Assert.Equal(12, Dealt.Length);
    }

    [Fact]
    public void AGameLostOnABatShowsTheDialogAndConfirmStartsOver()
    {
        // With Level 5 stored, the board uses index 5, a 3x3 board with one bat, so nine cards are
        // dealt and the dialog shows level 6.
        GameManager.Level = 5; GameManager.Score = 1234; GameManager.Best = 5000;
        LoadGame();
        Assert.Equal(9, Dealt.Length);
        UIHost.Click(start.buttonStart.gameObject);
        // At 0.8 s into the start sequence the bat is shown face up. Single asserts that exactly
        // one bat card is visible.
        Engine.Run(0.8f);
        var shown = Dealt.Single(c => c.thisImage.sprite == cards.spritesBomb && c.gameObjectFace.activeSelf);
        Assert.True(Engine.RunUntil(() => !mask.activeSelf));
        var bat = Dealt.Single(c => c.thisImage.sprite == cards.spritesBomb);
        Assert.NotSame(shown, bat);        // above level 4 the bat changes places with a card
        // The 8 s cover the bat's flight and the dialog's entrance.
        Click(bat, 8);
        Assert.True(panel.isVisible);
        Assert.Equal("6", over.textLevel.text);
        Assert.StartsWith("年輕人，太嫩啦！", over.textLines.text);
        Assert.Same(over.spritesFace[0], over.imageGirl.sprite);
        // A score of 1234 does not beat the best of 5000, so both are shown unchanged and the
        // new-best element stays hidden.
        Assert.Equal("0001234", over.textScore.text);
        Assert.Equal("0005000", over.textBest.text);
        Assert.False(newBest.isVisible);
        // The loss clears the stored level and score but keeps the best.
        Assert.Equal((0, 0, 5000), (GameManager.Level, GameManager.Score, GameManager.Best));
        // Calls the reset handler directly, then hides the panel as the confirm button does. The
        // fresh level-1 board comes after the panel's exit.
        reset.onConfirmEvent();
        UIManager.HideUiElement("panel", "gameOver"); // the confirm button
        Engine.Run(1);
        Assert.Equal("1", level.text);
        Assert.Equal("0000000", score.nowText.text);
        Assert.Equal(9, Dealt.Length);
        Assert.True(PressStart());
    }

    [Fact]
    public void MatchedCardsLetClicksThroughAndPointsStillCountingAreKeptByAGameOver()
    {
        // A best of zero means any score counted here becomes the new best.
        GameManager.Best = 0;
        LoadGame();
        Assert.True(PressStart());
        var pair = Dealt.Where(c => c.thisImage.sprite != cards.spritesBomb).GroupBy(c => c.thisImage.sprite).First().ToArray();
        Click(pair[0], 0.1f); Click(pair[1], 0.6f);
        // A matched card stops blocking raycasts, so a click on its place passes through.
        Assert.True(pair.All(c => !c.thisCanvasGroup.blocksRaycasts));   // faded out: a click there reaches no card
        int before = Se(17);
        score.addScore(300); Engine.Run(1.5f);                           // one count-up alone: the counter ticks, then stops
        Assert.True(Se(17) > before);
        before = Se(17); Engine.Run(1);
        Assert.Equal(before, Se(17));
        score.addScore(300);                                             // a bat while the points still count
        Click(Dealt.Single(c => c.thisImage.sprite == cards.spritesBomb), 8);
        // 300 plus 300 gives 600. The second add is still counting when the bat is hit, yet both
        // the best and the dialog take the full target.
        Assert.Equal((600, "0000600"), (GameManager.Best, over.textScore.text));
        reset.onConfirmEvent(); UIManager.HideUiElement("panel", "gameOver"); Engine.Run(1);
        // After the restart every card blocks raycasts again, so the matched pair's faded state is
        // not carried over.
        Assert.True(Dealt.All(c => c.thisCanvasGroup.blocksRaycasts));   // dealt again: every card takes clicks
    }

    [Fact]
    public void TheTitleLoopsAndATouchStopsTheMusicAndLoadsTheGame()
    {
        // A single BGM clip gives the title something to play.
        AudioManager.getAudioCenter().audioClipBGMAr = new[] { AudioClip.Create("bgm", 100, 1, 100, false) };
        Engine.RegisterScene("Title", 1, () =>
        {
            var cv = Go("Canvas", null).transform;
            var title = Add<Title>("Title", cv);
            title.canvasScalerTitle = cv.gameObject.AddComponent<CanvasScaler>();
            tilte = title.tilteManager = Add<TilteManager>("TilteManager", cv);
            tilte.canvasGroupTitleManager = Add<CanvasGroup>("All", cv); tilte.canvasGroupCard = Add<CanvasGroup>("Card", cv);
            tilte.canvasGroupTouch = Add<CanvasGroup>("Touch", cv); tilte.rectTransformTouch = (RectTransform)tilte.canvasGroupTouch.transform;
            tilte.canvasGroupLight = Add<CanvasGroup>("Light", cv); tilte.audioManagerCall = Add<AudioManagerCall>("Audio", cv);
            tilte.uIElementLogo = Ui("logo", "title", cv, false); tilte.uIElementTouch = Ui("touch", "title", cv, false);
            tilte.gameObjectMask = Go("Mask", cv); tilte.gameObjectMask.SetActive(false);
            // Both alphas start at 0, so the fades can be seen to rise.
            tilte.canvasGroupTitleManager.alpha = tilte.canvasGroupLight.alpha = 0;
        });
        Engine.RegisterScene("LanreLio", 2, BuildGame);
        SceneManager.LoadScene("Title");
        Engine.Run(1.5f);
        Assert.True(AudioCenter.s_audioSourceBGM.isPlaying);
        // After 1.5 s the title group is fully shown and the logo and touch elements are visible.
        Assert.Equal(1f, tilte.canvasGroupTitleManager.alpha);
        Assert.True(tilte.uIElementLogo.isVisible && tilte.uIElementTouch.isVisible);
        float card = tilte.canvasGroupCard.alpha, light = tilte.canvasGroupLight.alpha;
        Engine.Run(0.5f);
        Assert.True(tilte.canvasGroupCard.alpha > card && tilte.canvasGroupLight.alpha > light); // the looping fades
        tilte.onStartScene();              // the touch button
        tilte.cardLoopControl(false);      // and the card loop's end: only the title's loops stop
        Assert.True(tilte.gameObjectMask.activeSelf);
        Assert.False(AudioCenter.s_audioSourceBGM.isPlaying);
        Engine.Run(0.4f);
        // The touch prompt scales up after the touch, before the game scene loads.
        Assert.True(tilte.rectTransformTouch.localScale.x > 1.5f);
        Engine.Run(0.3f);
        Assert.Equal("LanreLio", SceneManager.GetActiveScene().name);
        // The game scene built by BuildGame now shows level 1.
        Assert.Equal("1", level.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TwentyTapsOnTheWitchThenOneMoreAskElratraNetAndAClosedGiftEndsHerSecret()
    {
        // The previous GAME_SERVER_URL is kept and restored in finally, so later facts see the old
        // value.
        using var server = StandIn.Server.GameServer.Start();
        var url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
        try
        {
            LoadGame();
            Engine.Run(1);
            bool? open = null;
            game.elratraNet.eventGift.Register(b => open = b);
            // Each tap runs 1.5 s in 0.05 s steps and returns the witch's line.
            string Tap() { girl.onClickMagicGirl(); Engine.Run(1.5f, 0.05f); return girl.girlContent.text; }
            Assert.Equal("討厭，好癢噢！", Tap());
            // The first tap sets the Laughing face.
            Assert.Same(girl.Q_spritesFacial[(int)FacialsName.Laughing], girl.imageMagicGirl.sprite);
            for (int i = 2; i <= 20; i++) Tap(); // 20 taps tickle her
            // No reply arrives during the first 20 taps.
            Assert.Null(open);
            Assert.StartsWith("居然真的被你", Tap()); // the next one asks ElratraNet
            // Engine.Step every 5 ms lets the reply reach the Register callback. The 20 s limit
            // keeps a silent server from hanging the fact.
            for (var until = DateTime.UtcNow.AddSeconds(20); open == null && DateTime.UtcNow < until; System.Threading.Thread.Sleep(5)) Engine.Step(); // the reply comes in real time
            Assert.False(open ?? true);            // the 2018-11-01 limit is past: no gift
            // Taps 22 to 25, then the 26th gives the line checked next.
            for (int i = 22; i < 26; i++) Tap();
            Assert.StartsWith("哎呀", Tap());
            Assert.Equal("討厭，好癢噢！", Tap());   // and with no gift she starts over
        }
        finally { Environment.SetEnvironmentVariable("GAME_SERVER_URL", url); }
    }

    [Fact]
    public void TheCharacterCarouselSnapsToTheNextOnAClickADragAndAPick()
    {
        // The carousel is built through Engine.Defer, and the fact reads it only after that call
        // returns.
        ScrollPanelCharacter carousel = null;
        Engine.Defer(() =>
        {
            var view = Go("Scroll", null, typeof(ScrollRect), typeof(ScrollPanelCharacter));
            ((RectTransform)view.transform).sizeDelta = new Vector2(600, 400);
            var content = Go("Content", view.transform, typeof(GridLayoutGroup), typeof(GridLayoutGroupActive));
            // With no inertia and no vertical scrolling, the horizontal position depends only on
            // the snap.
            var sr = view.GetComponent<ScrollRect>(); sr.content = (RectTransform)content.transform; sr.inertia = false; sr.vertical = false;
            carousel = view.GetComponent<ScrollPanelCharacter>();
            carousel.scrollRect = sr; carousel.rectContent = sr.content; carousel.tContentParent = content.transform; carousel.tTempParent = Go("Temp", null).transform;
            (carousel.gridLayoutGroupContent = content.GetComponent<GridLayoutGroup>()).cellSize = new Vector2(400, 400);
            carousel.gridLayoutGroupActive = content.GetComponent<GridLayoutGroupActive>();
            carousel.gridLayoutGroupActive.gridLayoutGroups = new[] { carousel.gridLayoutGroupContent };
            carousel.gridLayoutGroupActive.contentSizeFitters = new ContentSizeFitter[0];
            carousel.characterAsset = ScriptableObject.CreateInstance<CharacterAsset>();
            // Both prefab entries are the same object, yet each yields its own child under the
            // content.
            var face = Engine.AsPrefab(Go("Character", null));
            ((RectTransform)face.transform).sizeDelta = new Vector2(400, 400);
            carousel.characterAsset.Prefabs = new[] { face, face };
        });
        // The two children created from the prefab list, in order.
        var kids = Enumerable.Range(0, 2).Select(i => (RectTransform)carousel.tContentParent.GetChild(i)).ToArray();
        void Shows(int i)
        {
            Engine.Run(1.5f);
            // At this size, item 0 sits at a normalized position of 0.1 and item 1 at 0.9. The
            // selected item is scaled to 1.2 and the other to 1.
            Assert.Equal(i == 0 ? 0.1f : 0.9f, carousel.scrollRect.horizontalNormalizedPosition, 2);
            Assert.Equal(1.2f, kids[i].localScale.x, 2);
            Assert.Equal(1f, kids[1 - i].localScale.x, 2);
        }
        Shows(0);
        // Moves the carousel forward by one item.
        carousel.onClickChangeIndex(true);
        Shows(1);
        UIHost.Drag(carousel.gameObject, new Vector2(300, 200), new Vector2(360, 200)); // 60 px of 200 to the left one
        Shows(0);
        // Clicking a child selects that child.
        UIHost.Click(kids[1].gameObject);
        Shows(1);
    }
}
