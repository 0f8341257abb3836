/*
 * Lets notes be authored as assets and turned into runtime notes. NoteDataAsset holds the
 * settings, with start and end times split into year, month, day, hour and minute fields, and
 * ToNoteData builds a NoteData from it. The NoteData takes the asset's name as strSourceFlag,
 * starts as Normal, and joins the time parts into DateTime values with seconds at zero.
 * NoteManager looks assets up by that name, keeps the NoteData values and compares their times
 * with the game clock.
 */
using UnityEngine;

[System.Serializable]
public class NoteData
{
    public string strSourceFlag;
    public string strDoneFlag;
    public NoteManager.NoteState noteState;
    public System.DateTime dateTimeStart;
    public bool bShowEndTimeInInformation;
    public System.DateTime dateTimeEnd;
    public StageLibrary.Stage stage;
    public NoteManager.Target target;
    public NoteManager.Source source;

    public string strInformation;

    /// <summary>
    /// The DateTime constructor throws when a part is out of range, such as month 13, or day 31 in
    /// a 30-day month.
    /// </summary>
    public NoteData(NoteDataAsset i_asset)
    {
        // The asset name is what NoteManager.addNote compares to reject a note it already holds.
        strSourceFlag = i_asset.name;
        strDoneFlag = i_asset.strDoneFlag;
        noteState = NoteManager.NoteState.Normal;
        dateTimeStart = new System.DateTime(i_asset.iStartYear, i_asset.iStartMonth, i_asset.iStartDay, i_asset.iStartHour, i_asset.iStartMinute, 0);
        bShowEndTimeInInformation = i_asset.bShowEndTimeInInformation;
        dateTimeEnd = new System.DateTime(i_asset.iEndYear, i_asset.iEndMonth, i_asset.iEndDay, i_asset.iEndHour, i_asset.iEndMinute, 0);
        stage = i_asset.stage;
        target = i_asset.target;
        source = i_asset.source;
        strInformation = i_asset.strInformation;
    }
}

[CreateAssetMenu(fileName = "NewNoteData", menuName = "NoteData")]
public class NoteDataAsset : ScriptableObject
{
    [Header("讓筆記變為完成狀態的Flag，會是腳本Flag、或選項Flag，例如「5170&1」")]
    public string strDoneFlag;

    [Header("下個事件開始時間，會依此排序顯示")]
    public int iStartYear = 2018;
    public int iStartMonth = 10;
    public int iStartDay = 8;
    public int iStartHour;
    public int iStartMinute;

    [Header("下個事件結束時間，超過此時間=錯過，所以建議設為23:59之類，避免玩家誤會")]
    [Tooltip("是否在筆記內容中，顯示結束時間，通常不顯示，除非劇情中有明確告知玩家")]
    public bool bShowEndTimeInInformation;
    public int iEndYear = 2018;
    public int iEndMonth = 10;
    public int iEndDay = 8;
    public int iEndHour;
    /// <summary>
    /// With the default end hour of 0, the default end time is 00:59.
    /// </summary>
    public int iEndMinute = 59;

    [Header("下個事件目標圖示，優先顯示舞台圖示，讓玩家不必選取也知道目標地點，")]
    [Header("也可能是模糊情報（例如「吃的地方」）；角色家才顯示角色頭像")]
    public NoteManager.Target target;

    [Header("下個事件目標舞台，用來取得舞台背景當作縮圖")]
    [Header("考慮新增一個「不明」用來隱藏舞台背景縮圖，而不要用 Error")]
    public StageLibrary.Stage stage = StageLibrary.Stage.Error;

    [Header("筆記來源")]
    public NoteManager.Source source;

    [Tooltip("筆記內容")]
    public string strInformation = string.Empty;

    public NoteData ToNoteData()
    {
        return new NoteData(this);
    }
}
