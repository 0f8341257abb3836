/*
 * Switches two inspector-set lists of GameObjects on and off, one list alone or both in either
 * order. When an object appears in both lists, whichever call runs last decides its final state.
 */
using UnityEngine;

public class GameObjectActiveControl : MonoBehaviour
{
    #region 物件欄位
    public GameObject[] gameObjectActiveAr;                     //設為active的物件
    public GameObject[] gameObjectInactiveAr;               //設為inactive的物件
    #endregion

    #region Function
    /// <summary>
    /// 設定物件為active
    /// </summary>
    public void setActive()
    {
        // Each element is used directly, so each slot needs an assigned object.
        for (int i = 0; i < gameObjectActiveAr.Length; i++)
        {
            gameObjectActiveAr[i].SetActive(true);
        }
    }
    /// <summary>
    /// 設定物件為inactive
    /// </summary>
    public void setInactive()
    {
        for (int i = 0; i < gameObjectInactiveAr.Length; i++)
        {
            gameObjectInactiveAr[i].SetActive(false);
        }
    }
    /// <summary>
    /// 先設定物件為active再設定物件為inactive
    /// </summary>
    public void setActiveThenInactive()
    {
        // The inactive list goes second, so objects listed in both end up inactive.
        setActive();
        setInactive();
    }
    /// <summary>
    /// 先設定物件為inactive再設定物件為active
    /// </summary>
    public void setInactiveThenActive()
    {
        // Here the active list goes second, so objects listed in both end up active.
        setInactive();
        setActive();
    }
    #endregion
}
