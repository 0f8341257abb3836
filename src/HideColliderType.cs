/// <summary> HideColliderCommand 的隱藏模式 </summary>
public enum HideColliderType
{
    指定隱藏,
    全部隱藏,
    主要物件隱藏,
    共用物件隱藏,
    人物物件隱藏,
}
