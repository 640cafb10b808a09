namespace GameLogic
{
    public enum CommanderAttr
    {
    }
}
