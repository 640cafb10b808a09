using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Heals the caster when desc.param4 is 1, otherwise the target. The base value comes from
    /// source param2, times param1/1000. When param3 is 1, the result is scaled by the caster's
    /// Heal and the receiver's BeHeal.
    /// </summary>
    class SpellEffectHpRateHeal : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero tar = target;
            if (desc.param4 == 1) {
                tar = caster;            
            }
            if (tar.IsDead()) {
                return;
            }
            long calValue = 0;
            // Target-based sources read the target's stats even when the heal goes to the caster.
            switch ((ValueSrcType)desc.param2) {
                case ValueSrcType.TargetMaxHp:
                    calValue = target.prop.GetValueNoCheck(CSPropIDType.HpMax);
                    break;
                case ValueSrcType.TargetLossHp:
                    calValue = target.prop.GetValueNoCheck(CSPropIDType.HpMax) - target.prop.GetValueNoCheck(CSPropIDType.Hp);
                    break;
                case ValueSrcType.TargetDef:
                    calValue = target.prop.GetValueNoCheck(CSPropIDType.Def);
                    break;
                case ValueSrcType.CasterDef:
                    calValue = caster.prop.GetValueNoCheck(CSPropIDType.Def);
                    break;
                case ValueSrcType.CasterMaxHp:
                    calValue = caster.prop.GetValueNoCheck(CSPropIDType.HpMax);
                    break;
                // A missing trigger, bullet or transfer param leaves the value at 0. The zero
                // check below then ends the effect without healing.
                case ValueSrcType.EventValue:
                    if (castParam.effectTrigger != null) {
                        calValue = castParam.effectTrigger.eventValue;
                    }
                    break;
                case ValueSrcType.BulletCreateValue:
                    if (castParam.bullet != null) {
                        calValue = castParam.bullet._createValue;
                    }
                    break;
                case ValueSrcType.EventTargetMaxHp:
                    if (castParam.effectTrigger != null && castParam.effectTrigger.triggerTarget != null) {
                        calValue = castParam.effectTrigger.triggerTarget.GetHpMax();
                    }
                    break;
                case ValueSrcType.TargetAtk:
                    calValue = target.prop.GetValueNoCheck(CSPropIDType.Atk);
                    break;
                case ValueSrcType.SpellRecordValue:
                    if (castParam.transParam != null) {
                        calValue = castParam.transParam.recordRate;
                    }
                    break;
                // An unknown source logs an error and heals nothing.
                default:
                    battle.Error("SpellEffectHpRateHeal.DoEffectInner error param {0}", desc.param2);
                    return;
            }
            // Example: 6000 lost hp with desc.param1 150 gives 900.
            long heal = calValue * desc.param1 / 1000;
            if (heal <= 0) {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                    battle.Trace("SpellEffectHpRateHeal.DoEffectInner healVal zero caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId, tar.objId, tar.DescId);
                }
                return;
            }
            // Heal and BeHeal are bonuses in thousandths. With 900, Heal 200 and BeHeal 100, the
            // result is 900 * 1200 * 1100 / 1000000 = 1188. This runs after the zero check, so
            // only the unscaled value is checked.
            if (desc.param3 == 1) {//计算治疗强度
                long heart = caster.prop.GetValueNoCheck(CSPropIDType.Heal);
                long beHeal = tar.prop.GetValueNoCheck(CSPropIDType.BeHeal);
                heal = heal * (1000 + heart) * (1000 + beHeal) / 1000000;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                battle.Trace("SpellEffectHpRateHeal.DoEffectInner caster {0}-{1} healTarget {2}-{3} healVal {4}", caster.objId, caster.DescId, tar.objId, tar.DescId, heal);
            }
            HurtDataOne data = new HurtDataOne() {
                attackId = caster.objId, targetId = tar.objId, damage = (int)heal, damageType = 0,
                hurtType = (int)CSHurtType.Heal,
                spellId = castParam.spellObj.SpellId,
                spellLv = castParam.spellObj.Level,
                type = 1001, hitIdx = 1,
            };
            if (HeroStateSvc.IsInState(tar, HeroStateID.HealToDmg)) {
                data.damageType = 0;
                BattleHeroSvc.OnHurt(battle, caster, tar, castParam, hitIdx, data);
            } else {
                BattleHeroSvc.OnHeal(battle, caster, tar, castParam, hitIdx, data);
            }
            battle.NotifyHurtOutput(data);
        }
    }
}
