using System;

namespace GameLogic
{
    /// <summary>
    /// 仅仅机械师职业技能可以使用
    /// </summary>
    class SpellEffectRobotHeal : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (target.IsDead())
            {
                return ;
            }

            int rate = desc.param1;
            var dist = BattleMapSvc.GetDistance(caster, target);
            // Each full 1000 units beyond param4 cuts 300 from the rate. E.g. param1 2000, param4
            // 1000, distance 3500: (2500 / 1000) * 300 = 600, rate 1400.
            if (dist > desc.param4)
            {
                rate -= (int)(dist - desc.param4) / 1000 * 300;
            }

            // param2 is the floor, so the rate never drops below it however far away the target
            // is.
            rate = Math.Max(desc.param2, rate);
            if (castParam.transParam != null)
            {
                castParam.transParam.recordRate = rate;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectRobotHeal.DoEffectInner caster {0}-{1} target {2}-{3} hitIdx {4} rate:{5}",
                    caster.objId, caster.DescId, target.objId, target.DescId, hitIdx, rate);
            }

            var spell = castParam.spellObj;
            var atkParam = new BaseDamageCalParam
            {
                atkRate = rate,
                calType = BaseDamgeCalType.Common,
            };
            ProtoCSClass.HurtDataOne dmgData = BattleDamageCalc.CalcHeal(battle, caster, target, spell, 0, atkParam, castParam);

            if (dmgData.damage <= 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectHeal.DoEffectInner caster {0}-{1} target {2}-{3} hitIdx {4} heal {5} <= 0",
                        caster.objId, caster.DescId, target.objId, target.DescId, hitIdx, dmgData.damage);
                }
                return;
            }

            // 层数加成
            if (spell.Layer > 1)
            {
                // A stacked spell multiplies the heal by its layer count, e.g. 3 layers triple it.
                dmgData.damage *= spell.Layer;
                dmgData.damageType = (int)ProtoCSClass.DamageType.Normal;
            }

            //治疗转伤害下无治疗效果
            if (HeroStateSvc.IsInState(target, ProtoCSClass.HeroStateID.HealToDmg))
            {
                dmgData.damageType = (int)ProtoCSClass.DamageType.Normal;
                BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, dmgData);
            }
            else
            {
                BattleHeroSvc.OnHeal(battle, caster, target, castParam, hitIdx, dmgData);
            }

            battle.NotifyHurtOutput(dmgData);
        }
    }
}
