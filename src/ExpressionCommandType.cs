/// <summary> 表情切換的對象: 角色或CG </summary>
public enum ExpressionCommandType
{
    角色,
    CG,
}
