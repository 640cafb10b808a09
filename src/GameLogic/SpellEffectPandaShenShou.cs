using System.Collections.Generic;

using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// 目标选择己方战力最高
    /// </summary>
    internal class SpellEffectPandaShenShou : SpellEffectOnTarget
    {
        /// <summary>
        /// Heals one alive friend and ignores target2. A melee top attacker is healed at rate
        /// param1. Otherwise the friend with the lowest HP rate is healed at rate param2.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target2,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            List<BattleHero> heros = BattleHeroSvc.GetAliveFriend(battle, caster);

            if (heros.Count == 0)
            {
                return;
            }

            // 最大攻击
            BattleHero maxAtkHero = heros[0];
            long maxAtk = maxAtkHero.prop.GetValueNoCheck(CSPropIDType.Atk);

            // Strict comparison keeps the earliest hero when attack values tie.
            for (int i = 1; i < heros.Count; ++i)
            {
                long atk = heros[i].prop.GetValueNoCheck(CSPropIDType.Atk);

                if (atk > maxAtk)
                {
                    maxAtk = atk;
                    maxAtkHero = heros[i];
                }
            }

            // Only the top attacker's range type picks the branch. The ranged branch may then heal
            // a different friend.
            if (maxAtkHero.rangeType == HeroRangeType.Melee)
            {
                BaseDamageCalParam _param = new BaseDamageCalParam();

                _param.atkRate = desc.param1;
                HurtDataOne hurtData = BattleDamageCalc.CalcHeal(battle, caster, maxAtkHero,
                    castParam.spellObj, 0, _param, castParam);

                // A non-positive heal is dropped before OnHeal, so nothing is applied or notified.
                if (hurtData.damage <= 0)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace(
                            "SpellEffectPandaShenShou.DoEffectInner caster {0}-{1} maxAtkHero {2}-{3} heal {4} <= 0",
                            caster.objId, caster.DescId, maxAtkHero.objId, maxAtkHero.DescId, hurtData.damage);
                    }

                    return;
                }

                // The heal is applied before the output is notified.
                BattleHeroSvc.OnHeal(battle, caster, maxAtkHero, castParam, hitIdx, hurtData);

                battle.NotifyHurtOutput(hurtData);
            }
            else
            {
                // 寻找最低血量
                BattleHero minHpHero = heros[0];

                // Strict comparison keeps the earliest hero when HP rates tie.
                for (int i = 1; i < heros.Count; ++i)
                {
                    if (heros[i].GetHpRate() < minHpHero.GetHpRate())
                    {
                        minHpHero = heros[i];
                    }
                }

                BaseDamageCalParam _param = new BaseDamageCalParam();

                _param.atkRate = desc.param2;
                HurtDataOne hurtData = BattleDamageCalc.CalcHeal(battle, caster, minHpHero,
                    castParam.spellObj, 0, _param, castParam);

                if (hurtData.damage <= 0)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace(
                            "SpellEffectPandaShenShou.DoEffectInner caster {0}-{1} minHpHero {2}-{3} heal {4} <= 0",
                            caster.objId, caster.DescId, minHpHero.objId, minHpHero.DescId, hurtData.damage);
                    }

                    return;
                }

                BattleHeroSvc.OnHeal(battle, caster, minHpHero, castParam, hitIdx, hurtData);

                battle.NotifyHurtOutput(hurtData);
            }
        }
    }
}
