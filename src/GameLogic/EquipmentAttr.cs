namespace GameLogic
{
    public enum EquipmentAttr
    {
    }
}
