/// <summary> SceneTitleCommand 的模式 </summary>
public enum SceneTitleTypeCommand
{
    顯示,
    隱藏,
}
