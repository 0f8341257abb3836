/*
 * Plain data for one save slot, kept as display-ready strings: scene name, in-game date, save
 * date, money and slot number. It also holds a sprite, passed null by every constructor call in
 * the controller.
 */
using UnityEngine;

public class SaveDataModel
{
    public int iID ;
    public string strSceneName;
    public string strGameDate;
    public string strSaveDate;
    public string strMoney;
    public string strNumbering;

    public Sprite spriteSceneIcon;

    /// <summary>
    /// True once the slot has been written; the controller uses it to decide whether to hide the
    /// mask.
    /// </summary>
    public bool bIsOpen;

    public SaveDataModel(int i_iID, string i_strSceneName, string i_strGameDate, string i_strSaveDate, string i_strMoney, string i_strNumbering, Sprite i_spriteSceneIcon, bool i_bIsOpen)
    {
        iID = i_iID;
        strSceneName = i_strSceneName;
        strGameDate = i_strGameDate;
        strSaveDate = i_strSaveDate;
        strMoney = i_strMoney ;
        strNumbering = i_strNumbering;
        spriteSceneIcon = i_spriteSceneIcon;
        bIsOpen = i_bIsOpen;
    }
}
