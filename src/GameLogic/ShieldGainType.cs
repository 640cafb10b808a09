namespace GameLogic
{
    /// <summary>
    /// There is no zero member, so default(ShieldGainType) names no type.
    /// </summary>
    public enum ShieldGainType
    {
        SubHpRate = 1,      //已失去生命的百分之
    }
}
