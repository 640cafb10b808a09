using ProtoCSClass;
namespace GameLogic
{
	internal class SpellSelectCastTarget
	{
		public BattleHero hero = null;
		public int posX = 0;
		public int posZ = 0;
	}

    internal class HeroValue2
    {
        public BattleHero hero = null;
        public int value = 0;
        public int value2 = 0;
    }

    internal class SpellCriModify
    {
        public uint buffObjId = 0;
        public int spellId = 0;
        public int criRateAdd = 0;
        public int condType = 0;
        public int condParam1 = 0;
        public int condParam2 = 0;
        /// <summary>
        /// buffObjId is left out of the text, so two entries from different buffs can print the
        /// same.
        /// </summary>
        public override string ToString()
        {
            return string.Format("spellid {0} criRateAdd {1} cond {2} param1 {3} param2 {4}",
                spellId, criRateAdd, condType, condParam1, condParam2);
        }
    }

	//只免疫一定数量的伤害
	internal class DmgImmuneEx
	{
        public int dmgImmuneCount = 0;
        public int dmgImmuneBuffId = 0;
        public SpellRangeType dmgImmuneSpellRangeType;
        public int dmgImmuneHpLimitType = 0;
        public int dmg = 0;
	}
}
