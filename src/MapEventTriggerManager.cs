/// <summary>
/// MapBigScene的事件觸發點管理
/// </summary>
using UnityEngine;

/// <summary>
/// Copies the inspector array into a static field in Awake so the static method can toggle entries
/// by index without a reference; the index must lie within that array, and before Awake the static
/// field is null.
/// </summary>
public class MapEventTriggerManager : MonoBehaviour
{
    public GameObject[] gameObjectFlowchartId_StayTheSameSceneAr;
    private static GameObject[] s_gameObjectFlowchartId_StayTheSameSceneAr;

    private void Awake()
    {
        s_gameObjectFlowchartId_StayTheSameSceneAr = gameObjectFlowchartId_StayTheSameSceneAr;
    }

    public static void activeFlowchartId_StayTheSameScene(int i_iIndex, bool i_bActive)
    {
        s_gameObjectFlowchartId_StayTheSameSceneAr[i_iIndex].SetActive(i_bActive);
    }
}
