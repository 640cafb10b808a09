namespace GameLogic
{
    /// <summary>
    /// Plain data holder with no logic; fields start at defaults.
    /// </summary>
    class BuffLinkData
    {
        public BattleHero attacker;
        public BattleHero owner;
        public int buffID;
        public bool needRemove;
    }



}
