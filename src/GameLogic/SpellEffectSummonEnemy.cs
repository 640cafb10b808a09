namespace GameLogic
{
    /// <summary>
    /// 召唤对方英雄、随行兵
    /// </summary>
    class SpellEffectSummonEnemy : SpellEffectBase
    {
        /// <summary>
        /// A side-1 caster summons for side 2; any other side summons for side 1.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            //召唤对方阵容
            var summonSide = 1;
            if (caster.initSide == 1)
                summonSide = 2;
            SpellEffectSummon.DoSummon(battle, caster, hitIdx, desc.param1, desc.param2, desc.param3
                , desc.param4, desc.param5, desc.param6, summonSide, target.posX, target.posZ);
        }

        /// <summary>
        /// Same as the hero overload, but at given coordinates.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, int posX, int posZ, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            //召唤对方阵容
            var summonSide = 1;
            if (caster.initSide == 1)
                summonSide = 2;
            SpellEffectSummon.DoSummon(battle, caster, hitIdx, desc.param1, desc.param2, desc.param3
                , desc.param4, desc.param5, desc.param6, summonSide, posX, posZ);
        }
    }
}
