using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Heals the target desc.param1 thousandths of its max hp. Each layer of the caster's buff
    /// param2 lowers the rate by param3. Example: param1 200, param3 30 and 4 layers give a rate of
    /// 80, so 10000 max hp heals 800.
    /// </summary>
    class SpellEffectHpRateHealLTBY : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero tar = target;
            long maxHp = target.prop.GetValueNoCheck(CSPropIDType.HpMax);
            int rate = desc.param1;
            BattleBuff buff = SpellBuffSvc.GetBuff(caster, desc.param2);
            if (buff != null) {
                rate -= desc.param3 * buff.Layer;
                // A rate cut to 0 or below logs an error and heals nothing.
                if (rate <= 0) {
                    battle.Error("SpellEffectHpRateHealLTBY.DoEffectInner rate error {0}_{1}", buff.DescId, buff.Layer);
                    return;
                }
            }
            long heal = maxHp * rate / 1000;
            // desc.param3 is both the per-layer cut and the heal-stat switch, so stat scaling
            // applies only when it equals 1.
            if (desc.param3 == 1) {//计算治疗强度
                long heart = caster.prop.GetValueNoCheck(CSPropIDType.Heal);
                long beHeal = tar.prop.GetValueNoCheck(CSPropIDType.BeHeal);
                heal = heal * (1000 + heart) * (1000 + beHeal) / 1000000;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                battle.Trace("SpellEffectHpRateHealLTBY.DoEffectInner caster {0}-{1} healTarget {2}-{3} healVal {4}", caster.objId, caster.DescId, tar.objId, tar.DescId, heal);
            }
            // Checked after scaling, so the stat bonuses can also push the heal to 0 and skip it.
            if (heal <= 0) {
                return;
            }
            HurtDataOne data = new HurtDataOne() {
                attackId = caster.objId,
                targetId = tar.objId,
                damage = (int)heal,
                damageType = 0,
                hurtType = (int)CSHurtType.Heal,
                spellId = castParam.spellObj.SpellId,
                spellLv = castParam.spellObj.Level,
                type = 1001, hitIdx = 1,
            };
            if (HeroStateSvc.IsInState(tar, HeroStateID.HealToDmg)) {
                data.damageType = 0;
                BattleHeroSvc.OnHurt(battle, caster, tar, castParam, hitIdx, data);
            }
            else {
                BattleHeroSvc.OnHeal(battle, caster, tar, castParam, hitIdx, data);
            }
            battle.NotifyHurtOutput(data);
        }
    }
}
