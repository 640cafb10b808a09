namespace GameLogic
{
    class SpellEffectSetShieldZero : SpellEffectOnTarget
    {
        /// <summary>
        /// This effect only writes a trace; no shield or other state on the target changes.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectSetShieldZero.DoEffectInner caster {0}-{1} target {2}-{3}",
                    caster.objId, caster.DescId, target.objId, target.DescId);
            }
        }
    }
}
