/*
 * Animates the mouse cursor from per-state texture arrays. setState picks an array, a hot-spot
 * offset and a frame period, and each alarm of the shared Timer advances one frame through
 * setNextFrame and loadCursor. A single instance lives across scenes as a singleton, and later
 * copies destroy their GameObject in Awake before they register with the timer. getCursorStateName
 * maps a state value to its name in the private zh-TW enum.
 */
using UnityEngine;
using System;

public class CursorManager : MonoBehaviour
{
    public enum CursorState
    {
        Error = -1,                                  //發生錯誤
        Idle = 0,
        Move = 1,
        Talk = 101,
        Touch = 102,
        Watch = 103,
        Peep = 104,
        Grab = 105,
        TakeOff = 106,
        Take = 107,
        Pull = 108,
    }
    /// <summary>
    /// Mirrors CursorState value for value so getCursorStateName can look names up by the same
    /// integer.
    /// </summary>
    private enum CursorStateZhTw
    {
        錯誤 = -1,                                  //發生錯誤
        待機 = 0,
        移動 = 1,
        說話 = 101,
        撫摸 = 102,
        觀察 = 103,
        偷窺 = 104,
        抓揉 = 105,
        脫 = 106,
        拿 = 107,
        拉 = 108,   
    }

    /// <summary>
    /// Set by the first instance to run Awake; CursorManagerSet reaches the manager through it.
    /// </summary>
    public static CursorManager instance = null;

    #region 欄位
    public CursorMode cursorMode = CursorMode.Auto;

    /// <summary>
    /// Cursor hot spot in texture pixels: zero for Idle, and the centre of the first frame for any
    /// other loaded state.
    /// </summary>
    private Vector2 offsetNow = Vector2.zero;

    public Timer timer;

    public Texture2D[] texture2D_IdleAr;
    public Texture2D[] texture2D_MoveAr;

    public Texture2D[] texture2D_TalkAr;
    public Texture2D[] texture2D_TouchAr;
    public Texture2D[] texture2D_WatchAr;
    public Texture2D[] texture2D_PeepAr;
    public Texture2D[] texture2D_GrabAr;
    public Texture2D[] texture2D_TakeOffAr;
    public Texture2D[] texture2D_TakeAr;
    public Texture2D[] texture2D_PullAr;

    /// <summary>
    /// Points at one of the public arrays; several states share the Touch or Watch arrays.
    /// </summary>
    private Texture2D[] texture2D_NowAr;

    /// <summary>
    /// Current frame; setNextFrame wraps it to 0 when it reaches iFrameMax.
    /// </summary>
    private int iFrameIndex;
    private int iFrameMax;
    #endregion

    #region Function
    /// <summary>
    /// 類別初始化前檢查Instance單例模式
    /// </summary>
    /// <returns></returns>
    private bool checkSingleton()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            return true;
        }
        else if (instance == this)
        {
            return true;
        }
        // A second manager removes its whole GameObject, not just this component.
        Destroy(this.gameObject);
        return false;
    }

    /// <summary>
    /// The singleton check runs first so a duplicate never registers onAlarm; the survivor forces
    /// software cursor mode over the inspector value, subscribes to the timer and shows Idle.
    /// </summary>
    public void Awake()
    {
        //Instance單例模式
        if (!checkSingleton())
        {
            return;
        }

        //初始化
        cursorMode = CursorMode.ForceSoftware;

        //註冊Timer事件
        timer.eventAlarm.Register(onAlarm);

        //其他函數
        setStateIdle();
    }

    public string getCursorStateName(int i_CursorStateValue)
    {
        // Idle and Error have no display name and give an empty string; any other value returns
        // the CursorStateZhTw member with the same number, e.g. 103 gives the Watch counterpart,
        // and Enum.GetName gives null for a number with no member.
        if (i_CursorStateValue == (int)CursorState.Idle || i_CursorStateValue == (int)CursorState.Error)
        {
            return string.Empty;
        }
        return Enum.GetName(typeof(CursorStateZhTw), i_CursorStateValue);
    }

    /// <summary>
    /// 未指定值的待機指針
    /// </summary>
    public void setStateIdle()
    {
        setState(CursorState.Idle);
    }

    /// <summary>
    /// Timer事件
    /// </summary>
    private void onAlarm()
    {
        setNextFrame();
    }

    /// <summary>
    /// 設定下一個影格
    /// </summary>
    public void setNextFrame()
    {
        // Pre-increment, then wrap: with 4 frames, index 3 becomes 4, which is not below 4, so it
        // goes back to 0.
        if ((++iFrameIndex) >= this.iFrameMax)
        {
            iFrameIndex = 0;
        }
        loadCursor();
    }

    /// <summary>
    /// 載入指針
    /// </summary>
    private void loadCursor()
    {
        // setState calls this only after confirming that the array is non-null and non-empty.
        Cursor.SetCursor(texture2D_NowAr[iFrameIndex], offsetNow, cursorMode);
    }

    private void reset()
    {
        // Passes 0 to the timer's reset and zeroes the frame index, so a new state starts on its
        // first frame.
        this.timer.resetTimeNow(0f);
        iFrameIndex = 0;
    }

    /// <summary>
    /// 設定指針
    /// </summary>
    /// <param name="i_strCursorState"></param>
    public void setState(string i_strCursorState)
    {
        // Error is passed to the conversion as its default; an Error result reaches the switch's
        // default case, which returns before any new image is loaded.
        setState(StaticFunctionEvbetec.convertStringToEnum<CursorManager.CursorState>(CursorManager.CursorState.Error, i_strCursorState));      //static
    }
    public void setState(CursorManager.CursorState i_cursorState)
    {
        // Reset comes before the switch, so even an unhandled state has already zeroed the frame
        // index.
        reset();
        switch (i_cursorState)
        {
            case CursorState.Idle:
                texture2D_NowAr = texture2D_IdleAr;
                offsetNow = new Vector2(0 , 0);
                // Each state writes its own fTimeMax on the shared timer: 0.5 for Watch and Peep,
                // and 0.2 for the rest.
                timer.fTimeMax = 0.2f;
                break;
            case CursorState.Move:
                texture2D_NowAr = texture2D_MoveAr;                                 
                timer.fTimeMax = 0.2f;
                break;

            case CursorState.Talk:
                texture2D_NowAr = texture2D_TalkAr;
                timer.fTimeMax = 0.2f;
                break;
            case CursorState.Touch:
                texture2D_NowAr = texture2D_TouchAr;
                timer.fTimeMax = 0.2f;
                break;
            case CursorState.Watch:
                texture2D_NowAr = texture2D_WatchAr;
                timer.fTimeMax = 0.5f;
                break;
            case CursorState.Peep:
                // Peep reuses the Watch frames; Grab, TakeOff, Take and Pull below all reuse the
                // Touch frames.
                texture2D_NowAr = texture2D_WatchAr;
                timer.fTimeMax = 0.5f;                                 
                break;
            case CursorState.Grab:
                texture2D_NowAr = texture2D_TouchAr;                                 
                timer.fTimeMax = 0.2f;
                break;
            case CursorState.TakeOff:
                texture2D_NowAr = texture2D_TouchAr;
                timer.fTimeMax = 0.2f;
                break;
            case CursorState.Take:
                texture2D_NowAr = texture2D_TouchAr;
                timer.fTimeMax = 0.2f;
                break;
            case CursorState.Pull:
                texture2D_NowAr = texture2D_TouchAr;
                timer.fTimeMax = 0.2f;
                break;
            default:
                // Error and any unlisted value leave the texture array and the shown cursor as
                // they were.
                return;
        }

        //貼圖確認
        if (texture2D_NowAr == null)
        {
            // With no frames, the timer is paused so alarms stop calling loadCursor; the previous
            // cursor image stays on screen.
            timer.bPause = true;
            return;
        }

        //數量為0
        if (texture2D_NowAr.Length == 0)
        {
            timer.bPause = true;
            return;
        }

        //解除暫停
        timer.bPause = false;

        //資訊
        iFrameMax = texture2D_NowAr.Length;
        // The hot spot is the first frame's centre by integer division, e.g. a 33x32 texture gives
        // (16,16); Idle keeps the (0,0) set in the switch.
        if (i_cursorState != CursorManager.CursorState.Idle)
            offsetNow = new Vector2(texture2D_NowAr[0].width / 2, texture2D_NowAr[0].height / 2);
        // Shows frame 0 immediately instead of waiting for the first alarm.
        loadCursor();
    }
    #endregion
}
