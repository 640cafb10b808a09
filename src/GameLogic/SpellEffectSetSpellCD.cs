using ProtoCSClass;

namespace GameLogic
{
    // 增加技能cd
    // param1：选择技能的方式（1：所有，2：指定技能，3：随机类的主动技）
    // param2 : 指定技能id
    // param3 : cd
    class SpellEffectSetSpellCD : SpellEffectOnTarget
    {
        /// <summary>
        /// param3 is passed to AddSpellCD for every spell of the target that matches; if none
        /// match, nothing changes.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectSetSpellCD.DoEffectInner caster {0}-{1} target {2}-{3}",
                    caster.objId, caster.DescId, target.objId, target.DescId);
            }
            for (int i = 0; i < target.spellList.Count; ++i)
            {
                var spell = target.spellList[i];
                if (CheckCanAdd(spell, desc.param1, desc.param2))
                {
                    BattleSpellCDSvc.AddSpellCD(target, spell, desc.param3);
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("SpellEffectSetSpellCD.DoEffectInner spell {0} new cd {1}", spell.DescId, spell.cd);
                    }
                }
            }
        }

        /// <summary>
        /// An unknown way matches no spell. PointSpell matches param against DescId; OnlyAuto
        /// matches active spells whose category is Random.
        /// </summary>
        private bool CheckCanAdd(BattleSpell spell, int way, int param)
        {
            switch ((ChooseSpellWay)way)
            {
                case ChooseSpellWay.All:
                    return true;
                case ChooseSpellWay.PointSpell:
                    return spell.DescId == param;
                case ChooseSpellWay.OnlyAuto:
                    return BattleSpellSvc.IsActiveSpell(spell) && spell.categoryParam == (int)CSTable.SpellCategoryEvent.Random;
                default:
                    return false;
            }
        }
    }

    class SpellEffectRandomNormalSpellCD : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Skipped when enterRandomNormalCd is not positive or the hero has no normal spell;
            // otherwise the normal attack cd is replaced by a random value bounded by
            // enterRandomNormalCd.
            if (target.enterRandomNormalCd > 0 && target.normalSpell != null)
            {
                target.normalSpell.cd = battle.Random.Next(target.enterRandomNormalCd);
            }
        }
    }
}
