/// <summary> 移動的目標方位: 四邊與九宮格位置 (StaticAlnozaAnimation.GetTargetPosition) </summary>
public class MoveDirection
{
    /// <summary>
    /// The four edge targets come first, then the 3×3 grid positions, row by row from top left to
    /// bottom right.
    /// </summary>
    public enum Move
    {
        Left,
        Right,
        Top,
        Bottom,
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
    }
}
