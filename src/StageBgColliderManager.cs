/*
 * Maps the names of Flowchart components under transformStageBgCollider to their array indices. On
 * request it sends "StartBgColliders" to the flowchart named after the current stage background.
 * Awake sets the static instance only if none exists, then builds the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fungus;
using UnityEngine;

public class StageBgColliderManager : MonoBehaviour
{
    public Transform transformStageBgCollider;
    public static StageBgColliderManager instance;
    private Dictionary<string, int> flowchartArDictionary = new Dictionary<string, int>();

    private Flowchart[] stageBackgroundCollideFlowchartrAr;
    public CanvasGroup canvasGroupStage;

    #region Awake

    private void Awake()
    {
        if (instance == null) instance = this;
        if (!flowchartArChangeToDictionary()) return;
    }

    private bool flowchartArChangeToDictionary()
    {
        try
        {
            stageBackgroundCollideFlowchartrAr = transformStageBgCollider.GetComponentsInChildren<Flowchart>();
            // Grouping by name means duplicate names keep the first flowchart in child order. If
            // building fails, the method returns false and the dictionary stays as it was.
            flowchartArDictionary = stageBackgroundCollideFlowchartrAr.GroupBy(key => key.name).ToDictionary(group => group.Key,
                group => Array.IndexOf(stageBackgroundCollideFlowchartrAr, group.First()));
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    private int getFlowchartIndex(string i_strStageBgName)
    {
        try
        {
            return flowchartArDictionary[i_strStageBgName];
        }
        catch
        {
            // A missing name returns 99999, which loadStageBgCommonCollider treats as no match.
            return 99999;
        }
    }

    public void loadStageBgCommonCollider()
    {
        if (string.IsNullOrEmpty(SettingsOverScenes.instance.StageBackgroundName))
            return;
        var l_iIndex = getFlowchartIndex(SettingsOverScenes.instance.StageBackgroundName);
        if (l_iIndex == 99999)
            return;
        stageBackgroundCollideFlowchartrAr[l_iIndex].SendFungusMessage("StartBgColliders");
    }

    #endregion
}
