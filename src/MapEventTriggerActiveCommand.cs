/*
 * Fungus command that turns one map event trigger on or off through MapEventTriggerManager's
 * static method, naming it by index, then continues.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fungus;
using System.Linq;                                          // SequenceEqual、ToList

[CommandInfo("Evbetec",                        
             "MapEventTriggerActive", 
             "地圖事件觸發點控制")]
[AddComponentMenu("MapEventTriggerActive")]

/// <summary>
/// 地圖事件觸發點控制
/// </summary>
public class MapEventTriggerActiveCommand : Command
{
    [Tooltip("MapEventTriggerManager中的索引，而非腳本Id")]
    public int iIndex = -1;
    [Tooltip("開關")]
    public bool bActive = true;

    public override void OnEnter()
    {
        // True switches the trigger on and false switches it off; the summary shows which.
        MapEventTriggerManager.activeFlowchartId_StayTheSameScene(iIndex, bActive);

        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(79, 216, 255, 255);
    }

    public override string GetSummary()
    {
        return string.Format("{0} 地圖事件觸發點 索引：{1}", bActive ? "開啟" : "關閉", iIndex);
    }
}
