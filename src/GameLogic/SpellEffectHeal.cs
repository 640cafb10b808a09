using ProtoCSClass;

namespace GameLogic
{
    class SpellEffectHeal : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (target.IsDead()) {
                return;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                battle.Trace("SpellEffectHeal.DoEffectInner caster {0}-{1} target {2}-{3} hitIdx {4}", caster.objId, caster.DescId, target.objId, target.DescId, hitIdx);
            }
            ISpellObj sp = castParam.spellObj;
            BaseDamageCalParam calParam = new BaseDamageCalParam();
            calParam.atkRate = desc.param1;
            calParam.calType = (BaseDamgeCalType)desc.param3;
            calParam.param1 = desc.param4;
            calParam.param2 = desc.param5;
            calParam.param3 = desc.param6;
            HurtDataOne data = BattleDamageCalc.CalcHeal(battle, caster, target, sp, desc.param2, calParam, castParam);
            // A zero or negative heal stops here, before layer scaling and before anything is
            // reported.
            if (data.damage <= 0) {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                    battle.Trace("SpellEffectHeal.DoEffectInner caster {0}-{1} target {2}-{3} hitIdx {4} heal {5} <= 0", caster.objId, caster.DescId, target.objId, target.DescId, hitIdx, data.damage);
                }
                return;
            }
            // Stacked spells multiply the heal by the layer count, for example 400 with 3 layers
            // gives 1200. In that case damageType is reset to desc.param2.
            if (sp.Layer > 1) {
                data.damage *= sp.Layer;
                data.damageType = desc.param2;
            }

            // Under HealToDmg the amount is dealt as damage with damageType 0 instead of being
            // healed. The result is reported in both cases.
            if (HeroStateSvc.IsInState(target, HeroStateID.HealToDmg)) {
                data.damageType = 0;
                BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, data);
            } else {
                BattleHeroSvc.OnHeal(battle, caster, target, castParam, hitIdx, data);
            }
            battle.NotifyHurtOutput(data);
        }
    }
}
