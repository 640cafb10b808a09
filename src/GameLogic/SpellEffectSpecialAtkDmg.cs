using ProtoCSClass;
using System;
using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// Damage worked out from an attack value picked by param2, not from the caster's own attack.
    /// param3 is the per-mille damage rate.
    /// </summary>
    class SpellEffectSpecialAtkDmg : SpellEffectOnTarget
    {
        protected override void DoEffectInner(
            BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero attacker = caster;
            BattleHero tar = null;
            // param1 0 hits the effect target; 1 hits the trigger's target. Any other value, or no
            // trigger, leaves tar null and nothing is dealt.
            switch (desc.param1)
            {
                case 0: tar = target; break;
                case 1:
                    if (castParam.effectTrigger != null)
                    {
                        tar = castParam.effectTrigger.triggerTarget;
                    }
                    break;
            }

            if (tar == null)
            {
                battle.Error("SpellEffectSpecialAtkDmg.DoEffectInner target null {0}", castParam.SpellId);
                return;
            }

            long catk = 0;
            // Cases 1 and 4 need the casting spell object to be a buff: 1 uses its owner's attack,
            // 4 its attacker's. Case 2 averages and case 3 sums the caster's living friends.
            switch (desc.param2)
            {
                case 1:
                    {
                        if (castParam.spellObj is BattleBuff buff)
                        {
                            catk = buff.owner.prop.GetValueNoCheck(CSPropIDType.Atk);
                        }
                        break;
                    }
                case 2:
                    {
                        List<BattleHero> friends = BattleHeroSvc.GetAliveFriend(battle, caster);
                        if (friends.Count > 0)
                        {
                            long atkSum = 0;
                            foreach (BattleHero tmp in friends)
                            {
                                atkSum += tmp.prop.GetValueNoCheck(CSPropIDType.Atk);
                            }
                            // Integer average. Example: 1000, 1500 and 2001 give 4501/3 = 1500.
                            catk = atkSum / friends.Count;
                        }
                        break;
                    }
                case 3:
                    {
                        List<BattleHero> friends = BattleHeroSvc.GetAliveFriend(battle, caster);
                        foreach (BattleHero tmp in friends)
                        {
                            catk += tmp.prop.GetValueNoCheck(CSPropIDType.Atk);
                        }
                        break;
                    }
                case 4:
                    {
                        if (castParam.spellObj is BattleBuff buff)
                        {
                            catk = buff.attacker.prop.GetValueNoCheck(CSPropIDType.Atk);
                        }
                        break;
                    }
            }

            // Zero covers an unknown param2, no living friends, or a spell that is not a buff; all
            // of these skip the damage.
            if (catk <= 0)
            {
                battle.Error("BuffEffectBuffSpecialAtkDmg.DoEffectInner atk error {0} {1}", catk, desc.param2);
                return;
            }

            HurtDataOne hurt = CalcDamage(battle, castParam.spellObj, attacker, tar, desc.param3, catk);

            // The hurt goes to tar, which may differ from the target passed in.
            BattleHeroSvc.OnHurt(battle, caster, tar, castParam, hitIdx, hurt);
            hurt.attackId = attacker.objId;
            battle.NotifyHurtOutput(hurt);
        }

        private static HurtDataOne CalcDamage(BattleObj battle, ISpellObj spellObj, BattleHero attacker, BattleHero target, int dmgRate, long catk)
        {
            BattleParamDesc param = battle.battleParam;

            long easyHurtRate = target.prop.GetValueNoCheck(CSPropIDType.EasyHurtRate);
            long cdef = target.prop.GetValueNoCheck(CSPropIDType.Def);
            long undmgRate = target.prop.GetValueNoCheck(CSPropIDType.UndmgRate);

            // The floor keeps the divisor 1000 + undmgRate at 200 or more, so the reduction term
            // can at most multiply damage by 5.
            if (undmgRate < -800) undmgRate = -800;

            long dmgReviseRate = param.dmgReviseRate;
            //得出真实伤害点数
            long dmgVal = catk * catk / (catk + param.defDamageMul * cdef / 1000 + param.defDamageAdd);
            // Each division truncates in turn. Example: catk 1000, cdef 1000, defDamageMul 1000,
            // defDamageAdd 0 give 1000000/2000 = 500. dmgRate 1500 then gives 750, and
            // easyHurtRate 100 gives 825.
            dmgVal =  dmgVal * dmgRate / 1000 * (1000 + easyHurtRate) / (1000 + undmgRate);
            dmgVal = dmgVal* dmgReviseRate / 1000;

            // 伤害至少有1点
            dmgVal = Math.Max(1, dmgVal);

            HurtDataOne hurt = new HurtDataOne
            {
                attackId = attacker.objId,
                targetId = target.objId,
                damage = dmgVal,
                spellId = spellObj.SpellId,
                spellLv = spellObj.Level,
                hurtType = 0,
                type = (int)CSEventType.HuRtRs,
                hitIdx = 1,
            };
            return hurt;
        }
    }
}
