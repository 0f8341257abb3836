/*
 * Drives the sliding-puzzle scene: it wires the input, grid, timer, album and win managers
 * together, picks a CG texture and pushes it to the grid, sample and win views. Swipe directions
 * read each frame reach the grid only while move_flag is set. levelManager, winManger and
 * canvasAlbum set or clear that flag through their eventMoveSwitch events, which Awake registers
 * before Start begins the first 3x3 game.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static FingerAndMouseMove;

public class SceneSlidingPuzzle : MonoBehaviour
{
    FingerAndMouseMove fingerAndMouseMove;
    public SampleCG sampleCG;

    public AutoGrid grid;

    public WinManger winManger;

    public LevelManager levelManager;
    public LevelTimeManger levelTimeManger;

    public PanelManger panelManger;

    private GameManger gameManger = new GameManger();
    public ExitButton exitButton;
    public AlbumCG albumCG;
    public CanvasAlbum canvasAlbum;

    private EventSenderT<FingerAndMouseMove.Direction> eventMovePuzzle = new EventSenderT<FingerAndMouseMove.Direction>();
    /// <summary>
    /// Gate for swipe input; it is cleared by WinManger.winnerShow and set again by onMoveStart or
    /// any eventMoveSwitch sender.
    /// </summary>
    private bool move_flag = true;

    public Camera m_OrthographicCamera;

    //開場Ready Image
    public DoozyUI.UIElement uIElementReady;
    [Header("CG 圖包")] public Texture2D[] texture2Ds_CG;

    private int cgIndex;
    /// <summary>
    /// -1 means no CG has been picked yet, so the first changecgIndex draw never repeats.
    /// </summary>
    private int setCgIndex = -1;

    private void Awake()
    {
        //螢幕適性
        OrthographicCameraSize();
        // The input component is added at runtime and limited to the grid's rect.
        fingerAndMouseMove = gameObject.AddComponent<FingerAndMouseMove>();
        fingerAndMouseMove.setRectControl(grid.GetComponent<RectTransform>().rect);

        gameManger.DataInit();

        //事件註冊
        eventMovePuzzle.Register(grid.onMovePuzzle);

        // All three senders drive the same flag through onMoveSwitch.
        levelManager.eventMoveSwitch.Register(onMoveSwitch);
        winManger.eventMoveSwitch.Register(onMoveSwitch);
        canvasAlbum.eventMoveSwitch.Register(onMoveSwitch);
    }

    // Start is called before the first frame update
    void Start()
    {
        grid.doAwake();

        //清空回合
        levelManager.doAwake();

        //消除計時器
        levelTimeManger.doAwake(gameManger);
        albumCG.moneyManager.doAwake(gameManger);
        albumCG.doAwake(gameManger);

        //打開第一層
        levelManager.openBtnSprite(0);

        exitButton.doStart();

        // First game: a fresh random CG, level 0 and a 3x3 grid; the timer is then initialized
        // again.
        ResetGame(3, 3, 0, true);
        levelTimeManger.init_Time();

        FadeBlackScreen.instance.fade(false);
    }

    // Update is called once per frame
    void Update()
    {
        //移動檢查
        var moveCheck = fingerAndMouseMove.doUpdate_MoveBy();
        // Nothing, Enter, Move and Began are not moves; any other direction goes to
        // grid.onMovePuzzle while input is allowed.
        if (move_flag && moveCheck != Direction.Nothing &&
            moveCheck != Direction.Enter &&
            moveCheck != Direction.Move &&
            moveCheck != Direction.Began)
        {
            eventMovePuzzle.DoSomething(moveCheck);
        }

        // The timer and the sample view update every frame, even while moves are blocked.
        levelTimeManger.doUpdate();
        sampleCG.doUpdate();
    }

    private void OrthographicCameraSize()
    {
        float w = 0, h = 0, Ratio = 0;
        w = Screen.width;
        h = Screen.height;
        // Orthographic size is half the view height, so 960*h/w keeps 1920 units of width visible:
        // 1920x1080 gives 540 and 1024x768 gives 720. 2560x1080 gives 405, which is raised to the
        // 540 floor so at least 1080 units of height stay visible.
        Ratio = Mathf.Round(960 * h / w);
        if (Ratio <= 540)
        {
            Ratio = 540;
        }
        m_OrthographicCamera.orthographicSize = Ratio;
    }

    private void moveSwitch(bool i_move_flag)
    {
        move_flag = i_move_flag;
    }

    private void changecgIndex()
    {
        cgIndex = Random.Range(0, texture2Ds_CG.Length);
        // Draws again until the pick differs from the current CG; with a single texture the loop
        // is skipped and the same index comes back.
        while (cgIndex == setCgIndex && texture2Ds_CG.Length > 1)
        {
            cgIndex = Random.Range(0, texture2Ds_CG.Length);
        }
        setCgIndex = cgIndex;
    }

    public void ResetGame(int row, int col,int level,bool changeCG)
    {
        if (changeCG)
        {
            changecgIndex();
        }
        // With changeCG false the stored index is reused, so a CG must already have been chosen;
        // at -1 the texture lookup is out of range.
        setTexture2DToClass(setCgIndex);
        levelTimeManger.nowLevel = level;
        grid.initialize(row, col);
    }

    //啟用CGIndex
    public void imageCGReset(int cgIndex)
    {
        setCgIndex = cgIndex;
        setTexture2DToClass( cgIndex);
        grid.initialize(0, 0);

        //計時器初始化
        levelTimeManger.init_Time();
    }

    //啟用目前CGIndex
    public void imageCGReset()
    {
        setTexture2DToClass(setCgIndex);
        grid.initialize(0, 0);

        //計時器初始化
        levelTimeManger.init_Time();
    }

    public void setTexture2DToClass( int cgIndex)
    {
        //獲得當前的cgIndex
        levelTimeManger.nowCGNmae = cgIndex;

        //計時器初始化
        levelTimeManger.init_Time();

        // The same texture goes to the grid, the sample preview and the win screen, keeping all
        // three in step.
        var texture2D = get_texture2DToCGIndex(cgIndex);
        grid.onSetCGTexture2D(texture2D);
        sampleCG.onChangeCGSample(texture2D);
        winManger.onChangeCGWinner(texture2D);
    }

    //拼圖遊戲切換
    public void onChangePuzzleGame(int cgIndex)
    {
        //獲得當前的cgIndex
        levelTimeManger.nowCGNmae = cgIndex;
        setCgIndex = cgIndex;

        //計時器初始化
        levelTimeManger.init_Time();

        setTexture2DToClass(cgIndex);
        grid.initialize(0, 0);
    }

    public void onMoveSwitch(bool moveState)
    {
        move_flag = moveState;
    }

    public void onMoveStart()
    {
        move_flag = true;
        // Re-enables moves and restarts the timer together.
        levelTimeManger.TimeSwitch(true);
    }

    public void DebugResetAllGame()
    {
        gameManger.ResetGameMangerData();
    }

    //依遊戲InCGindex回傳 CG Texture
    public Texture2D get_texture2DToCGIndex(int cgIndex)
    {
        // An index outside texture2Ds_CG throws IndexOutOfRangeException.
        return texture2Ds_CG[cgIndex];
    }

    //逃離後做的事情
    public void onActionEscape()
    {
    }

    public void playSE(int i_iIndex)
    {
        // Instance wrapper around the static AudioManager call.
        AudioManager.playSE(i_iIndex);
    }

    public void playBGM(int i_iIndex)
    {
        AudioManager.playBGM(i_iIndex);
    }

    public void stopBGMAll()
    {
        AudioManager.stopBGMAll();
    }
}
