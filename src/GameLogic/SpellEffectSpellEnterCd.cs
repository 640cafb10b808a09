namespace GameLogic
{
    class SpellEffectSpellEnterCd : SpellEffectOnTarget
    {
        /// <summary>
        /// param1 and param2 each name a spell whose cd is set to 0. Ids of zero or below, and
        /// spells the target does not own, are skipped without an error.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (desc.param1 > 0)
            {
                BattleSpell spell = BattleSpellSvc.GetHeroSpell(target, desc.param1);
                if (spell != null)
                {
                    BattleSpellCDSvc.SetSpellCD(target, spell, 0);
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("SpellEffectSpellEnterCd.DoEffectInner hero {0} {1} spell {2}",
                            target.objId, target.DescId, spell.DescId);
                    }
                }
            }

            // The second id is handled independently of the first.
            if (desc.param2 > 0)
            {
                BattleSpell spell = BattleSpellSvc.GetHeroSpell(target, desc.param2);
                if (spell != null)
                {
                    BattleSpellCDSvc.SetSpellCD(target, spell, 0);
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("SpellEffectSpellEnterCd.DoEffectInner hero {0} {1} spell {2}",
                            target.objId, target.DescId, spell.DescId);
                    }
                }
            }
        }
    }
}
