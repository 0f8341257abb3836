/// <summary> 道具種類; 數值是背包面板的索引 (0 是全部) </summary>
public enum ItemType
{
    Error = 0,
    消耗品 = 1,
    道具 = 2,
    特殊道具 = 3,
}
