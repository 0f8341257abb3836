/// <summary> 貓咪導航點; 數值是 Cat.transformNavigatePointAr 的索引 (成員名屬場景資料) </summary>
public enum CatNavigatePoint
{
}
