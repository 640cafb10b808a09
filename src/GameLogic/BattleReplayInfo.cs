namespace GameLogic
{
    class BattleReplayInfo
    {
    }
}
