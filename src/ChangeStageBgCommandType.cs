/// <summary> ChangeStageBackgroundCommand 的背景替換模式 </summary>
public enum ChangeStageBgCommandType
{
    換CG,
    換舞台背景,
    透明舞台背景,
    換舞台背景加事件判斷,
}
