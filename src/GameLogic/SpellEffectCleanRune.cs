namespace GameLogic
{
    /// 清除符文
    class SpellEffectCleanRune : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectCleanRune.DoEffectInner caster {0}-{1} target {2}-{3} rune {4}", caster.objId, caster.DescId, target.objId, target.DescId, desc.param1);
            }

            // Clears the rune by adding the negated current value rather than resetting it. A rune
            // already at 0 still gets a zero-change call.
            int curValue = BattleSpellRuneSvc.GetRuneValue(target, desc.param1);
            BattleSpellRuneSvc.AddRune(target, desc.param1, -1 * curValue);
        }
    }
}
