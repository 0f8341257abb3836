/// <summary> 舞台碰撞物件的種類 (StageColliderManager 的三組碰撞陣列) </summary>
public enum StageColliderType
{
    主要,
    共用,
    人物,
}
