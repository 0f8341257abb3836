/// <summary> 時段; Morning..Night 的數值是時段材質與舞台背景變化的索引 </summary>
public enum TimeSlot
{
    Error = -1,
    Morning = 0,    // 上午 5:00~10:59
    Noon = 1,       // 下午 11:00~16:59
    Evening = 2,    // 傍晚 17:00~19:59
    Night = 3,      // 夜晚 20:00~04:59
}
