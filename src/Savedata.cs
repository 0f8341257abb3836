/*
 * Serializable wrapper for a list of commodity item data. The parameterless constructor starts
 * with an empty list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Savedata
{
    public List<CommodityItemData> commodityItemDataList;

    public Savedata()
    {
        commodityItemDataList = new List<CommodityItemData>();
    }

    public Savedata(List<CommodityItemData> i_commodityItemDataList)
    {
        // Keeps the caller's list reference, so later changes to that list show here.
        commodityItemDataList = i_commodityItemDataList;
    }
}
