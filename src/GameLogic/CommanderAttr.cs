namespace GameLogic
{
    /// <summary>
    /// The DBCommander fields EntityItemOperate reads. Valid values lie strictly between None and
    /// Max.
    /// </summary>
    public enum CommanderAttr
    {
        None = 0,
        Exp = 1,
        Level = 2,
        HeroSlot = 3,   // 1-based index into Slots
        Lock = 4,
        Max = 5,
    }
}
