/// <summary> SettingTimeCommand 的模式: 加入時間或設定時間 </summary>
public enum SettingTimeCommandType
{
    加入,
    設定,
}
