namespace GameLogic
{
    /// <summary>
    /// The DBEquipment fields EntityItemOperate reads and writes. Valid values lie strictly
    /// between None and Max.
    /// </summary>
    public enum EquipmentAttr
    {
        None = 0,
        Exp = 1,
        Level = 2,
        OwnerHeroSerialNum = 3,
        Max = 4,
    }
}
