/// <summary>
/// 場景換場後所存放的資料
/// </summary>

using UnityEngine;
using System.Collections.Generic;
using static StageLibrary;

/// <summary>
/// A singleton that survives scene loads and keeps state such as the current stage, flags, tutorial
/// and note data. Assigning TilemapIndex or PlayerToTeleportPointIndex reaches into
/// SceneBigMap.instance, so those setters need that scene object to exist.
/// </summary>
public class SettingsOverScenes : MonoBehaviour
{
    public enum TrafficMode
    {
        /// <summary>
        /// Error is -1; the other modes start at 1.
        /// </summary>
        Error = -1, Walk = 1, Motorcycle = 2, Car = 3,
    }

    public static SettingsOverScenes instance;

    private bool bDebugBigMap = true;
    private bool bDebugFlowchart = true;
    private int iActiveFlowchartIndexInFlowchart = -1;
    private int iActiveFlowchartIdWhenFadeInBigMap = -1;

    private float fCameraOrthographicSize;//相機尺寸
    private TrafficMode trafficModeNow = TrafficMode.Walk;
    private Stage stageNow = Stage.公寓;
    private string strStageBackgroundName = string.Empty;
    private bool bStageBackgroundAlpha;
    private int tilemapIndex;
    /// <summary>
    /// The initializer bypasses the setter, so this default does not update SceneBigMap until the
    /// property is assigned.
    /// </summary>
    private int iPlayerToTeleportPointIndex = 2;//預設2是SLIPUZ按摩院
    private HashSet<int> tutorialShowedIndexHashSet = new HashSet<int>();
    /// <summary>
    /// Static, so the flags live apart from any instance; resetPlayerFlag swaps in a new
    /// dictionary, so references taken earlier keep the old flags.
    /// </summary>
    private static Dictionary<string, int> playerFlagDictionary = new Dictionary<string, int>();
    private List<string> noteDataNameList = new List<string>();

    /// <summary>
    /// The first instance claims instance and is kept across loads; a later copy destroys its
    /// GameObject and returns false.
    /// </summary>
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
        else
        {
            Destroy(gameObject);
            return false;
        }
    }

    public bool DebugBigMap
    {
        get { return bDebugBigMap; }
        set { bDebugBigMap = value; }
    }

    public bool DebugFlowchart
    {
        get { return bDebugFlowchart; }
        set { bDebugFlowchart = value; }
    }

    public int ActiveFlowchartIndexInFlowchart
    {
        get { return iActiveFlowchartIndexInFlowchart; }
        set { iActiveFlowchartIndexInFlowchart = value; }
    }

    public int ActiveFlowchartIdWhenFadeInBigMap
    {
        get { return iActiveFlowchartIdWhenFadeInBigMap; }
        set { iActiveFlowchartIdWhenFadeInBigMap = value; }
    }

    public float CameraOrthographicSize
    {
        get { return fCameraOrthographicSize; }
        set { fCameraOrthographicSize = value; }
    }

    public TrafficMode TrafficModeNow
    {
        get { return trafficModeNow; }
        set { trafficModeNow = value; }
    }

    public Stage StageNow
    {
        get { return stageNow; }
        set { stageNow = value; }
    }

    public string StageBackgroundName
    {
        get { return strStageBackgroundName; }
        set { strStageBackgroundName = value; }
    }

    public bool StageBackgroundAlpha
    {
        get { return bStageBackgroundAlpha; }
        set { bStageBackgroundAlpha = value; }
    }

    public int TilemapIndex
    {
        get { return tilemapIndex; }
        set {
            // Also makes the navigator at this index in SceneBigMap's array the current
            // Navigation4Tilemap.Instance; the index must be in range.
            tilemapIndex = value;
            Navigation4Tilemap.Instance = SceneBigMap.instance.navigation4TilemapPlayerAr[tilemapIndex];
        }
    }

    /// <summary>
    /// 玩家行走的目標點
    /// </summary>
    public int PlayerToTeleportPointIndex
    {
        get { return iPlayerToTeleportPointIndex; }
        set
        {
            // The setter looks up the teleport button at this index and stores its node offset as
            // the forced navigation target, e.g. 63 for WitchShop reads button 63.
            iPlayerToTeleportPointIndex = value;
            SceneBigMap.instance.NodeOffsetForcePlayerNavigationTo =
                SceneBigMap.instance.teleportPointsManager.navigation4TilemapButtonAr[PlayerToTeleportPointIndex]
                .getTeleportPositionNodeOffset();
        }
    }

    public Dictionary<string, int> PlayerFlagDictionary
    {
        get { return playerFlagDictionary; }
        set { playerFlagDictionary = value; }
    }

    public void resetPlayerFlag()
    {
        // Clears all flags; the debug buttons are then turned white only when that list is on, and
        // all note data is removed.
        playerFlagDictionary = new Dictionary<string, int>();
        CanvasDebug.instance.debugFlagListBox.resetFlagListBox();
        NoteManager.instance.removeNoteDataAll();
    }

    /// <summary>
    /// TutotialID中的Tutorial群組index，代表有群組被顯示過，不再次顯示
    /// </summary>
    public HashSet<int> TutorialShowedIndexHashSet
    {
        get { return tutorialShowedIndexHashSet; }
        set { tutorialShowedIndexHashSet = value; }
    }

    public List<string> NoteDataNameList
    {
        get { return noteDataNameList; }
        set { noteDataNameList = value; }
    }

    private void Awake() //MapScene(主場景)
    {
        // A duplicate stops here after destroying its own GameObject.
        if (!checkSingleton()) return;
        //此腳本沒有屬於任何場景，故Awake等同於Start。
    }
}
