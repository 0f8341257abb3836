/*
 * Switches an expression through CharacterAnimatorControl, either on a character or on a CG,
 * depending on expressionCommandType. The block continues at once. GetSummary reports whichever
 * target the chosen mode actually uses.
 */
using Fungus;
using UnityEngine;


[CommandInfo("Ralsadex", //分類

"AnimExpression", //命令選單上的標題

"表情切換")]

[AddComponentMenu("")]
public class ExpressionAnimtionCommand : Command
{
    //模式
    [SerializeField] public ExpressionCommandType expressionCommandType;

    //人物
    [SerializeField] public StageLibrary.Characters characters;

    //CG
    [SerializeField] public StageLibrary.CG_Expression cG_Expression;

    //表情
    [SerializeField] public CharacterExpression characterExpression;

    //建構式
    public ExpressionAnimtionCommand()
    {
    }

    //覆寫OnEnter()
    public override void OnEnter()
    {
        // Only the 角色 mode drives a character; every other mode value goes to the CG path, and
        // characters is then ignored.
        if(expressionCommandType == ExpressionCommandType.角色)
        {
            CharacterAnimatorControl.instance.setExpressionAnimation(characters, characterExpression);
        }

        else
        {
            // In CG mode the characters field is unused, and the same characterExpression is
            // applied to the CG.
            CharacterAnimatorControl.instance.setCGAnimation(cG_Expression, characterExpression);
        }

        Continue();
    }

    //顯示在介面上的字串
    public override string GetSummary()
    {
        string returnText = string.Empty;

        if (expressionCommandType == ExpressionCommandType.角色)
        {
            returnText = string.Format("模式:{0}  名稱:{1} 表情:{2}", expressionCommandType, characters, characterExpression);
        }

        else
        {
            // Shows cG_Expression instead of characters, so the label matches the target OnEnter
            // uses.
            returnText = string.Format("模式:{0}  名稱:{1} 表情:{2}", expressionCommandType, cG_Expression, characterExpression);

        }

        return returnText;
    }

    public override Color GetButtonColor()
    {
        return new Color32(175,179,255,255);
    }
}
