/// <summary> 角色表情; 數值是 CharacterExpressionAsset.animationClip 的索引 (成員名屬表情資料) </summary>
public enum CharacterExpression
{
}
