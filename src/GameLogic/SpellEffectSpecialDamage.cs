/*
 * Applies three kinds of spell damage to a target. SpellEffectSpecialDamage scales the value of
 * the event that triggered the spell into real damage. SpellEffectDmgAddByDistance gets normal
 * damage from SpecialDmg, which wraps BattleDamageCalc and multiplies by the spell's layer count,
 * then adjusts it by caster–target distance. Both effects finish the same way: OnHurt with the
 * HurtDataOne record, then NotifyHurtOutput.
 */
using ProtoCSClass;

namespace GameLogic
{
    class SpellEffectSpecialDamage : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAbsDamage.DoEffectInner caster {0}-{1} target {2}-{3}",
                    caster.objId, caster.DescId, target.objId, target.DescId);
            }
            var dmg = GetDmg(battle,caster,target,castParam,desc);
            // A non-positive value only comes from an unsupported param1, because GetDmg clamps
            // every other path to at least 1.
            if (dmg <= 0)
            {
                return;
            }
            var dmgData = new HurtDataOne
            {
                attackId = caster.objId,
                targetId = target.objId,
                damage = dmg,
                damageType = (int)DamageType.Real,
                spellId = castParam.spellObj.SpellId,
                spellLv = castParam.spellObj.Level,
                hurtType = (int)CSHurtType.Hurt,
                type = (int)CSOpType.Hurt,
                hitIdx = 0 + 1,
            };

            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, dmgData);
            battle.NotifyHurtOutput(dmgData);
        }

        private static long GetDmg(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, EffectDesc desc)
        {
            long dmg = 0;
            // Only mode 1 (event-driven) is supported; any other param1 logs an error and yields
            // 0, so no hit is applied.
            if(desc.param1 == 1)
            {
                // Worked example: eventValue 5000, param2 300 gives 5000*300/1000 = 1500. Integer
                // division truncates, so eventValue 3 with param2 300 gives 0.
                if (castParam.effectTrigger != null)
                {
                    //param2*eventValue/1000
                    dmg = castParam.effectTrigger.eventValue*desc.param2/1000;
                }
                else
                {
                    battle.Error("SpellEffectSpecialDamage.GetDmg error event spell:{0}", castParam.spellObj.SpellId);
                }
            }
            else
            {
                battle.Error("SpellEffectSpecialDamage.GetDmg error param:{0}", desc.param1);
                return 0;
            }

            // A missing trigger or a truncated product of 0 is raised to 1 here, so mode 1 always
            // deals at least one point.
            return System.Math.Max(1, dmg);
        }
    }

    class SpecialDmg
    {
        public static HurtDataOne GetHurtDate(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, EffectDesc desc)
        {
            var spell = castParam.spellObj;

            HurtDataOne dmgData = BattleDamageCalc.CalcDamage(battle, caster, target, castParam, desc, null);
            // Layer 0 or 1 leaves the damage unchanged; layer 3 triples it.
            if (spell != null && spell.Layer > 1)
            {
                dmgData.damage *= spell.Layer;
            }

            return dmgData;
        }
    }


    /// <summary>
    /// 技能伤害加成/减成根据距离
    /// # DamageReal(%1=攻击目标1，%2=攻击目标2，%3=技能基础攻击倍数千分比，%4=实际伤害加成千分比，%5=距离目标加成与减成距离米，%6=加成比率)
    /// </summary>
    class SpellEffectDmgAddByDistance : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Rebuilt as a plain Damage effect carrying only param1–param3 for the standard
            // calculation; param4–param6 are read separately by GetAddRate.
            var param = new EffectDesc
            {
                effectType = (int)EffectType.Damage,
                param1 = desc.param1,
                param2 = desc.param2,
                param3 = desc.param3,
            };

            var dmgData = SpecialDmg.GetHurtDate(battle, caster, target, castParam, param);
            var addRate = GetAddRate(battle, caster, target, desc);
            // The rate is per mille: addRate 200 gives damage*1200/1000 (+20%), and addRate -1000
            // gives zero.
            dmgData.damage = dmgData.damage * (1000 + addRate) / 1000;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectDmgAddByDistance.DoEffectInner caster:{0}-{1} target:{2}-{3}  addRate:{4} pram:{5}-{6}-{7}-{8}-{9}-{10}",
                    caster.objId, caster.DescId, target.objId, target.DescId, addRate,
                    desc.param1, desc.param2, desc.param3, desc.param4, desc.param5, desc.param6);
            }

            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, dmgData);
            battle.NotifyHurtOutput(dmgData);
        }


        private long GetAddRate(BattleObj battle, BattleHero caster, BattleHero target, EffectDesc desc)
        {
            long baseRate = desc.param4;
            // Example: param4 100, param5 5, param6 20, and a raw distance of 8000 gives dis 8.
            // The rate is then 100+20*(8-5) = 160. At a dis of 5 or less it stays 100.
            var dis = BattleMapSvc.GetDistance(caster, target) / 1000;
            if (dis > desc.param5)
            {
                baseRate += desc.param6 * (dis - desc.param5);
            }
            return baseRate;
        }
    }
}
