/*
 * Per-object front end to the CursorManager singleton, letting a scene object switch the shared
 * cursor to its own configured state, to a given state, or to Idle; it holds no state besides that
 * configured value.
 */
using UnityEngine;

public class CursorManagerSet : MonoBehaviour
{
    #region 欄位
    /// <summary>
    /// Error here means no state chosen; loadState then forwards Error, which the manager's switch
    /// ignores.
    /// </summary>
    public CursorManager.CursorState cursorState = CursorManager.CursorState.Error;
    #endregion

    #region Function
    /// <summary>
    /// 設定指針
    /// </summary>
    /// <param name="i_cursorState"></param>
    public void setState(CursorManager.CursorState i_cursorState = CursorManager.CursorState.Error)
    {
        // An Error argument means use this object's cursorState, so a call with no argument
        // behaves like loadState.
        CursorManager.instance.setState((i_cursorState != CursorManager.CursorState.Error) ? i_cursorState : this.cursorState);
    }

    /// <summary>
    /// 設定指針
    /// </summary>
    /// <param name="i_strCursorState"></param>
    public void setState(string i_strCursorState)
    {
        CursorManager.instance.setState(i_strCursorState);
    }

    /// <summary>
    /// 讀取此物件指針狀態
    /// </summary>
    public void loadState()
    {
        CursorManager.instance.setState(this.cursorState);
    }

    /// <summary>
    /// 讀取待機指針
    /// </summary>
    public void loadStateIdle()
    {
        CursorManager.instance.setState(CursorManager.CursorState.Idle);
    }
    #endregion
}
