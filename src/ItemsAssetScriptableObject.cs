/*
 * Defines two kinds of asset. One is a shop commodity, whose name, text, price and icon bundle a
 * list of item id and count pairs under a shop tab. The other is a single item with an id, text,
 * icon and type.
 */
using System;
using UnityEngine;


[Serializable]
public class CommodityItemData
{
    public int iId;
    public int iCount;

    /// <summary>
    /// The parameterless constructor leaves both fields at 0, for serialization.
    /// </summary>
    public CommodityItemData() { }
    public CommodityItemData(int i_iId, int i_iCount)
    {
        iId = i_iId;
        iCount = i_iCount;
    }
    /// <summary>
    /// Copies both fields, so later changes to the copy leave i_data unchanged.
    /// </summary>
    public CommodityItemData(CommodityItemData i_data)
    {
        iId = i_data.iId;
        iCount = i_data.iCount;
    }
}

[CreateAssetMenu(fileName = "NewCommodity", menuName = "Items/Commodity")]
public class CommodityAsset : ScriptableObject
{

    [Header("抓取Asset的名稱 注意: 要與物件名稱相同")]
    public string AssetName;
    public string TitleName;
    public string Description;
    public int Price;
    public Sprite SpriteIcon;
    public CommodityItemData[] ItemDatas;

    [Header("要分配給Tabs的代號")]
    public WitchShopCommodityTab witchShopCommodityTab = WitchShopCommodityTab.Error;
}

[CreateAssetMenu(fileName = "NewItem", menuName = "Items/Item")]
public class ItemAsset : ScriptableObject
{
    public int iID;
    public string strName;
    public string strDescription;
    public Sprite spriteIcon;

    /// <summary>
    /// Error is the default until a type is assigned in the asset.
    /// </summary>
    public ItemType type = ItemType.Error;
}
