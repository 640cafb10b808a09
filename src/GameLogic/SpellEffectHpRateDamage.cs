using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Deals desc.param1 thousandths of the target's max hp, so 50000 max hp with param1 80 gives
    /// 4000. When param4 is above 0, the amount is capped at stat param4 of the chosen fighter
    /// times param5/1000.
    /// </summary>
    class SpellEffectHpRateDamage : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            long hpMax = target.prop.GetValueNoCheck(CSPropIDType.HpMax);
            long dmg = hpMax * desc.param1 / 1000;
            BattleHero newCaster = caster;
            // Only desc.param3 above 0 can swap the fighter that reads the cap stat and is
            // credited with the hit.
            if (desc.param3 > 0) {
                newCaster = GetCaster(castParam, caster, desc.param3);
            }
            if (desc.param4 > 0) {
                dmg = System.Math.Min(newCaster.GetProp((CSPropIDType)desc.param4) * desc.param5 / 1000, dmg);
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                battle.Trace("SpellEffectHpRateDamage.DoEffectInner caster {0}-{1} target {2}-{3} newCaster {4}-{5} dmg {6} hpMax {7}", caster.objId, caster.DescId, target.objId, target.DescId, newCaster.objId, newCaster.DescId, dmg, hpMax);
            }
            // With desc.param2 equal to 1, the hit leaves the target at 1 hp and never kills it.
            if (desc.param2 == 1) {
                long hp = target.prop.GetValueNoCheck(CSPropIDType.Hp);
                if (dmg >= hp) {
                    dmg = hp - 1;
                }
            }
            HurtDataOne data = new HurtDataOne() {
                attackId = castParam.AttackerId, targetId = target.objId, damage = dmg,
                spellId = castParam.spellObj.SpellId, spellLv = castParam.spellObj.Level,
                hurtType = (int)CSHurtType.Hurt, type = 1001, hitIdx = 1,
            };
            BattleHeroSvc.OnHurt(battle, newCaster, target, castParam, hitIdx, data);          
            battle.NotifyHurtOutput(data);
        }
        static BattleHero GetCaster(SpellCastParam castParam, BattleHero caster, int type)
        {
            BattleHero newCaster = caster;

            // Type 1 uses the trigger's caster when one is present. Any other type keeps the
            // original caster.
            if (type == 1 && castParam.effectTrigger != null && castParam.effectTrigger.triggerCaster != null) {
                newCaster = castParam.effectTrigger.triggerCaster;
            }
            return newCaster;
        }
    }
}
