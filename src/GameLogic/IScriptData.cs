namespace GameLogic
{
    interface IScriptData
    {
    }
}
