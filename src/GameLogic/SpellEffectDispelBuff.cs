namespace GameLogic
{
    /// <summary>
    /// buff驱散效果
    /// </summary>
    class SpellEffectDispelBuff : SpellEffectRemoveBuff
    {
        /// <summary>
        /// Adds only a trace. The removal runs in the base class with the configured desc
        /// unchanged.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectDispelBuff.DoEffectInner caster {0}-{1} target {2}-{3}",
                    caster.objId, caster.DescId, target.objId, target.DescId);
            }

            base.DoEffectInner(battle, caster, target, castParam, hitIdx, desc);
        }

    }
}
