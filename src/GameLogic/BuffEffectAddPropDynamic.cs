/*
 * Adds to one property (param1) an amount recomputed from battle state whenever the effect runs;
 * param4 picks the formula, param5 gives its extra argument, and most formulas are param2 plus
 * param3 times a measured quantity. DoEffectInner computes the amount, returns early when it
 * matches the prop and value already held in args, then applies it through the base AddProp and,
 * unless hidden, updates the owner's prop icon data and head icon. RemoveEffectInner undoes it
 * through ResetProp with the same args. Layer-by-layer removal only logs an error.
 */
using ProtoCSClass;
using System.Collections.Generic;
using System;

namespace GameLogic
{
    // 动态属性变化
    internal class BuffEffectAddPropDynamic : BuffEffectAddProp
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Values of param4 outside the enum's 1 to 13 fall to the default case, which returns
            // without applying anything.
            AddPropDynamicType cond = (AddPropDynamicType)desc.param4;
            int cond1 = desc.param5;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddPropDynamic.DoEffectInner hero {0}-{1} buff {2} cond {3} param1 {4}", buff.owner.objId, buff.owner.DescId, buff.DescId, cond, cond1);
            }

            long addValue = 0;
            int propId = desc.param1;
            bool showCli = true;

            // Cases that multiply by a ThousandRate-scaled value multiply before dividing, so
            // integer truncation happens once at the end.
            switch (cond)
            {

                case AddPropDynamicType.MulByEnemyNum:
                    addValue = desc.param2 + desc.param3 * GetEnemyAround(battle, buff.owner, cond1);
                    break;
                case AddPropDynamicType.MulLostHp:
                    {
                        long hpRate = buff.owner.GetHpRate();
                        // hpRate is in ThousandRate units, so the full param3 is added at zero HP
                        // and nothing extra at full HP; at 40% HP, 60% of param3 is added.
                        addValue = desc.param2 + desc.param3 * (BConst.ThousandRate - hpRate) / BConst.ThousandRate;
                        break;
                    }
                case AddPropDynamicType.MulCasterBuffLayer:
                    addValue = desc.param2 + desc.param3 * SpellBuffSvc.GetBuffLayer(buff.caster, cond1);
                    break;
                case AddPropDynamicType.MulOwnerBuffLayer:
                    addValue = desc.param2 + desc.param3 * SpellBuffSvc.GetBuffLayer(buff.owner, cond1);
                    break;
                case AddPropDynamicType.MulFriendNum:
                    addValue = desc.param2 + desc.param3 * GetFriendAround(battle, buff.owner, cond1);
                    break;
                case AddPropDynamicType.MulTotalDmg:
                    // The cast makes param3 times totalHurt a long multiplication; cond1, when
                    // positive, caps the result.
                    addValue = desc.param2 + (long)desc.param3 * buff.owner.totalHurt / BConst.ThousandRate;
                    if (cond1 > 0 && addValue > cond1)
                    {
                        addValue = cond1;
                    }
                    break;
                case AddPropDynamicType.MulCasterAtk:
                    {
                        addValue = desc.param2 + desc.param3 * buff.caster.GetPropNoCheck(CSPropIDType.Atk) / BConst.ThousandRate;
                        break;
                    }
                case AddPropDynamicType.MulCasterEnergyRate:
                    addValue = desc.param2 + desc.param3 * buff.caster.GetEergyRate() / BConst.ThousandRate;
                    break;
                // Compares the owner's attack with the caster's: only the excess above param3
                // counts, in thousandths of the caster's attack.
                case AddPropDynamicType.SubAtkDevRate:
                    long subRate = 0;
                    long casterAtk = buff.caster.GetPropNoCheck(CSPropIDType.Atk);
                    long targetAtk = buff.owner.GetPropNoCheck(CSPropIDType.Atk);

                    if(targetAtk > casterAtk)
                    {
                        // With caster attack 1000 and owner attack 1500, rate is half of
                        // ThousandRate.
                        long rate = ((targetAtk - casterAtk) * BConst.ThousandRate) / casterAtk;

                        if(rate > desc.param3)
                        {
                            subRate = rate - desc.param3;
                        }
                    }

                    // If the owner's attack is not high enough, addValue stays 0; otherwise param2
                    // is reduced by the excess but never below param5.
                    if (subRate > 0)
                    {
                        addValue = Math.Max((long)desc.param5, desc.param2 - subRate);
                    }
                    break;
                case AddPropDynamicType.Special_CJBQ:
                    // This case never updates the prop icons or head icon.
                    showCli = false;

                    // While the owner is stunned, addValue stays 0.
                    if (!HeroStateSvc.IsInState(buff.owner, HeroStateID.Stun))
                    {
                        long decLostHpPerLayer = buff.owner.GetHpMax() * desc.param5 / BConst.ThousandRate;
                        // Only HP lost since the buff was added counts.
                        long newLostHp = buff.owner.lostHp - buff.ownerLostHpOnBuffAdd;
                        // Whole layers of lost HP each add param3: with 500 HP per layer and 1200
                        // lost, two layers add 2 times param3 to param2.
                        addValue = desc.param2 + newLostHp / decLostHpPerLayer * desc.param3;

                        // param6, when positive, caps the amount.
                        if (desc.param6 > 0)
                        {
                            addValue = Math.Min(desc.param6, addValue);
                        }
                    }
                    break;
                case AddPropDynamicType.GlobalSignCount:
                    addValue = desc.param2 + desc.param3 * BattleGlobalSignSvc.GetSignCount(battle, cond1);
                    break;
                case AddPropDynamicType.HaveBuffEmemyCount:
                    addValue = desc.param2 + desc.param3 * GetHaveBuffEnemyCount(battle, buff.owner, cond1);
                    break;
                case AddPropDynamicType.MulCasterHpRate:
                    addValue = desc.param2 + desc.param3 * buff.caster.GetHpRate() / BConst.ThousandRate;
                    break;
                default:
                    // Unknown types apply nothing and leave args untouched.
                    return;

            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddPropDynamic.DoEffectInner prop {0} chgValue {1}", (CSPropIDType)propId, addValue);
            }

            if (propId == args.arg1 && addValue == args.arg2) // 相同的属性 相同的值 不需重复设置
            {
                return;
            }

            // args.arg1 and args.arg2 are passed by reference, so the same pair is read on the
            // next run and by ResetProp on removal.
            AddProp(battle, buff, propId, addValue, ref args.arg1, ref args.arg2, true, showCli);

            if (showCli)
            {
                buff.owner.propIconData.OnAddProp(propId, addValue, buff);
                battle.NotifyHeroHeadIcon(buff.owner);
            }
        }

        /// <summary>
        /// Restores the prop through the shared args, then clears this buff's icon data and
        /// refreshes the head icon.
        /// </summary>
        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddPropDynamic.RemoveEffectInner hero {0}-{1} buff {2} prop {3}", buff.owner.objId, buff.owner.DescId, buff.DescId, (CSPropIDType)desc.param1);
            }

            ResetProp(battle, buff, ref args.arg1, ref args.arg2);
            buff.owner.propIconData.DoRemoveBuff(buff);
            battle.NotifyHeroHeadIcon(buff.owner);
        }

        /// <summary>
        /// Removing by layer is not supported; this only logs an error and changes nothing.
        /// </summary>
        protected override void RemoveEffectByLayerInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc, int rmLayer)
        {
            battle.Error("BuffEffectAddPropDynamic.RemoveEffectByLayerInner Can Not Remove By Layer");
        }

        /// <summary>
        /// A radius of 0 counts every alive friend; any other radius counts friends around the
        /// hero's position.
        /// </summary>
        private int GetFriendAround(BattleObj battle, BattleHero hero, int radius)
        {
            if (radius == 0)
            {
                int friendCount = BattleHeroSvc.GetAliveFriend(battle, hero).Count;

                // While the hero is alive, one is taken off the count, and the count never goes
                // below zero.
                if (friendCount > 0 && !hero.isDead)
                {
                    friendCount--;
                }

                return friendCount;
            }

            return BattleHeroSvc.GetFriendAroundPos(battle, hero, hero.posX, hero.posZ, radius);
        }

        /// <summary>
        /// A radius of 0 counts every alive enemy; any other radius counts enemies around the
        /// hero's position.
        /// </summary>
        private int GetEnemyAround(BattleObj battle, BattleHero hero, int radius)
        {
            if (radius == 0)
            {
                return BattleHeroSvc.GetAliveEnemy(battle, hero).Count;
            }

            return BattleHeroSvc.GetEnemyAroundPos(battle, hero, hero.posX, hero.posZ, radius);
        }

        /// <summary>
        /// Counts alive enemies that currently hold a buff with the given id; with no enemies the
        /// count is 0.
        /// </summary>
        private int GetHaveBuffEnemyCount(BattleObj battle, BattleHero hero, int buffId)
        {
            List<BattleHero> enemyList = BattleHeroSvc.GetAliveEnemy(battle, hero);
            int count = 0;

            if (enemyList.Count > 0)
            {
                foreach (BattleHero enemy in enemyList)
                {
                    if (SpellBuffSvc.GetBuff(enemy, buffId) != null)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Formula selector read from param4.
        /// </summary>
        private enum AddPropDynamicType
        {
            MulByEnemyNum = 1,// 属性变化量是参数 * 攻击范围内敌人数量
            MulLostHp = 2, // 按已损失血量百分比变化
            MulCasterBuffLayer = 3,
            MulOwnerBuffLayer = 4,
            MulFriendNum = 5, // 按攻击范围内友军数
            MulTotalDmg = 6,
            MulCasterAtk = 7, // 按使用者自身攻击
            MulCasterEnergyRate = 8, // 气势值
            SubAtkDevRate = 9,
            Special_CJBQ = 10,
            GlobalSignCount = 11,
            HaveBuffEmemyCount = 12,
            MulCasterHpRate = 13, // 根据使用者血量百分比
        }

    }
}
