namespace GameLogic
{
    /// 单独提供属性加成计算
    class SpellEffectAddPropOutsideBattle : SpellEffectBase
    {
        /// <summary>
        /// Both overrides are empty, so this effect has no result when cast in battle.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            
        }

        public override void DoEffect(BattleObj battle, BattleHero caster, int posX, int posZ, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            
        }

        
    }
}
