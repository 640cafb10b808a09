using ProtoCSClass;

namespace GameLogic
{
    /// 补天之柏 将目标能量补满，超出技能消耗的部分从施法者身上扣除

    class SpellEffectBtzbFullEnergy : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleSpell spell = castParam.spellObj as BattleSpell;
            if(spell == null)
            {
                battle.Error("SpellEffectBtzbFullEnergy.DoEffectInner error spell hero:{0}", caster.DescId);
                return;
            }

            // targetSub is the energy the target lacks. Only the part above the spell's own cost
            // is taken from the caster. For example, lacking 80 with cost 50 takes 30.
            long targetSub = target.GetPropNoCheck(CSPropIDType.EnergyMax) - target.GetPropNoCheck(CSPropIDType.Energy);
            long casterSub = targetSub - spell.CostEnergy;
            if(casterSub > 0)
            {
                // A caster holding less than that amount is only logged; the deduction still goes
                // ahead.
                if(casterSub > caster.GetPropNoCheck(CSPropIDType.Energy))
                {
                    battle.Error("SpellEffectBtzbFullEnergy.DoEffectInner sub:{0} sub:{1} add:{2} cost:{3}",
                                casterSub, caster.GetPropNoCheck(CSPropIDType.Energy), targetSub, spell.CostEnergy);
                }

                BattleEnergySvc.ChangeEnergy(caster, -1 * casterSub, ChgEnergyReason.CastSpell);
            }
            
            // The target always gets the full shortfall, however much the caster paid.
            BattleEnergySvc.ChangeEnergy(target, targetSub, ChgEnergyReason.SkillEffect);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectBtzbFullEnergy.DoEffectInner caster {0}-{1} target {2}-{3} sub:{4} add:{5}",
                                caster.objId, caster.DescId, target.objId, target.DescId, casterSub, targetSub);
            }
        }
    }
}
