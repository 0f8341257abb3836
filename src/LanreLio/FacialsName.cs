namespace LanreLio
{
    /// <summary> 魔法少女的表情; 數值是 MagicGirlManager.Q_spritesFacial 的索引 </summary>
    public enum FacialsName
    {
        Standby = 0,
        Taunt = 1,
        Surprise = 2,
        Smile = 3,
        Angry = 4,
        Suspicion = 5,
        Laughing = 6,
        Shy = 7,
    }
}
