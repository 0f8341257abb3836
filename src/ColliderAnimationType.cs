/// <summary> ColliderAnimationCommand 的動作型態 </summary>
public enum ColliderAnimationType
{
    淡入淡出,
    旋轉,
}
