/// <summary> 碰撞物件放在人物前面或後面 </summary>
public enum StageColliderObjectLayer
{
    前面,
    後面,
}
