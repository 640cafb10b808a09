namespace GameLogic
{
    class SpellEffectReplaceManualSpell : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Only a manual spell the target already owns can become its active manual spell;
            // anything else logs an error and changes nothing.
            var spell = BattleSpellSvc.GetHeroSpell(target, desc.param1);
            if (spell == null || !BattleSpellSvc.IsManualSpell(spell))
            {
                battle.Error("SpellEffectReplaceManualSpell.DoEffectInner hero {0}-{1} error spell {2}",
                    target.objId, target.DescId, desc.param1);
                return;
            }

            target.manualActiveSpell = spell;

            BattleIOSvc.NotifyReplaceManualSpell(target, spell);
        }
    }
}
