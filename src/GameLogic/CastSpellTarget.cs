namespace GameLogic
{
    /// <summary>
    /// Where a cast is aimed: a hero (heroId, 0 for none) and a map point in logic units.
    /// </summary>
    class CastSpellTarget
    {
        public uint heroId;
        public int posX;
        public int posZ;
    }
}
