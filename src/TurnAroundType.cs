/// <summary> 碰撞物件旋轉方向: 左為正向, 右為反向 </summary>
public enum TurnAroundType
{
    左,
    右,
}
