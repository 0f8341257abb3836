/// <summary> 加入時間的單位 </summary>
public enum AddDateTimeType
{
    時,
    分鐘,
}
