/// <summary> 魔女商店商品分頁; 數值是 CommodityManager.tabsContent 的索引 </summary>
public enum WitchShopCommodityTab
{
    Error = -1,
    Kindness = 0,
    Fun = 1,
    Common = 2,
    Consumables = 3,
    ItemFun = 4,
    Note = 5,
    Cloud = 6,
    Fashion = 7,
    Swim = 8,
}
