/// <summary> BGMControlCommand 的音樂開關 </summary>
public enum BGMSwitch
{
    Play,
    Stop,
}
