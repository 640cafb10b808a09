namespace GameLogic
{
    /// <summary>
    /// Per-battle state that a mainland script creates through its _CreateScriptData delegate and
    /// keeps in BattleObj.mainlandScriptData.
    /// </summary>
    interface IScriptData
    {
    }
}
