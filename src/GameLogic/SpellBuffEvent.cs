using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
namespace GameLogic
{
    /// <summary>
    /// Raises buff events on units for combat happenings, and strips or reduces buffs whose removal
    /// conditions match.
    /// </summary>
    static class SpellBuffEvent
    {
        // 触发特定效果， 返回产生效果的Buff数量
        public static int ActiveBuffOnEvent(BattleObj battle, BattleHero hero,
            ProtoCSClass.BuffEffectEvent effectEvent, long timeParam1 = 0, EffectTrigger trigger = null)
        {
            int resp = 0;
            // An event index at or beyond the map length has no buffs, and the call returns 0.
            int effectEventIdx = (int)effectEvent;
            if (effectEventIdx < hero.buffEventMap.Length)
            {
                List<BattleBuff> buffList = hero.buffEventMap[effectEventIdx];

                if (buffList != null && buffList.Count > 0)
                {
                    // The count is taken before the loop, so buffs added while effects run are not
                    // visited in this pass.
                    int buffCnt = buffList.Count;
                    for (int i = 0; i < buffCnt; i++)
                    {
                        BattleBuff buff = buffList[i];
                        if (buff.needRemove)
                        {
                            continue;
                        }
                        // The counter rises on entry and falls after the effect, so it measures
                        // how deeply buff effects have re-entered this method across nested
                        // events.
                        battle._scriptBattle._stackOverFlowCallCounter++;
                        // Past 20 nested levels, the protect flag stops the rest of this list.
                        // Without the flag, the call is logged and paused, and the effect still
                        // fires.
                        if (battle._scriptBattle._stackOverFlowCallCounter > 20)
                        {
                            if (battle._scriptBattle._needStackOverflowProtect)
                            {
                                // Undo this call's increment here, because the break skips the
                                // decrement below and would otherwise leave the depth raised.
                                battle._scriptBattle._stackOverFlowCallCounter--;
                                break;
                            }

                            BattleLogExtension.Error(battle,
                                "SpellBuffEvent.ActiveBuffOnEvent StackOverFlowProtect {0}",
                                battle._scriptBattle._stackOverFlowCallCounter);
                            Thread.Sleep(20);
                        }

                        resp += SpellBuffSvc.ActiveBuffEffect(battle, buff, effectEvent, timeParam1, trigger);

                        // There is no try/finally, so an exception from the effect leaves the
                        // counter one higher.
                        battle._scriptBattle._stackOverFlowCallCounter--;
                    }
                }
            }

            // The sum of what each buff effect reported, not the number of buffs visited.
            return resp;
        }

        // 攻击后触发技能效果
        public static void OnSpellAttack(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam)
        {
            if (target.IsDead())
            {
                return;
            }
            // Attacks coming from a trigger flagged this way raise no events. This stops effects
            // fired by an attack from firing attack events again.
            if (castParam.effectTrigger != null && castParam.effectTrigger.notTriggerEvent)
            {
                return;
            }

            EffectTrigger trigger = new EffectTrigger
            {
                triggerCaster = caster,
                triggerTarget = target,
                triggerHitIdx = 0,
                triggerSpellCastParam = castParam,
                triggerSpellCastSeq = castParam.CastSeq,
                notTriggerEvent = true,
            };
            trigger.SetTriggerSpellObj(castParam.spellObj);

            if (castParam.spellObj is BattleSpell)
            {
                BattleSpell spell = (BattleSpell)castParam.spellObj;
                if (BattleSpellSvc.IsNormalSpell(spell))
                {
                    // The spell category is passed as param1, so buffs can filter by it.
                    ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.NormalSpellAttack, (int)spell.category, trigger);
                    ActiveBuffOnEvent(battle, target, ProtoCSClass.BuffEffectEvent.BeNormalSpellAttack, (int)spell.category, trigger);
                }
            }

            // A friendly target only gets FriendBlessSelf. None of the attack events below fire.
            if (BattleHeroSvc.CheckIsFriend(caster, target))
            {
                ActiveBuffOnEvent(battle, target, ProtoCSClass.BuffEffectEvent.FriendBlessSelf, 0, trigger);
                return;
            }
            ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.SelfAttackEnemy, 0, trigger);
            ActiveBuffOnEvent(battle, target, ProtoCSClass.BuffEffectEvent.EnemyAttackSelf, 0, trigger);
            var friends = BattleHeroSvc.GetFriend(battle, target);
            foreach (var friend in friends)
            {
                // The target and dead allies are excluded, so the target does not also get
                // EnemyAttackFriend.
                if (!friend.IsDead() && friend.objId != target.objId)
                {
                    ActiveBuffOnEvent(battle, friend, ProtoCSClass.BuffEffectEvent.EnemyAttackFriend, 0, trigger);
                }
            }
        }

        public static void BeforeBeActiveSpellAttack(BattleObj battle, SpellCastParam castParam)
        {
            BattleHero caster = castParam.caster;
            if (BattleHeroSvc.IsSystemNpc(caster))
            {
                return;
            }
            BattleSpell spellObj = castParam.spellObj as BattleSpell;

            // Only area type 1 goes on to raise BeforeBeAttack.
            if (spellObj.attackTargetDesc.areaType != 1)
            {
                return;
            }

            if (castParam.selectTarget == null)
            {
                return;
            }
            // Guard the trace so its arguments are only formatted at trace level.
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "SpellBuffEvent.BeforeBeActiveSpellAttack caster {0}-{1} spell {2}",
                    caster.objId, caster.DescId, castParam.spellObj.DescId);
            }

            int doneBuffCnt = 0;
            //我方
            //  直接同时触发各个单位的Buff动作
            BattleHero target = castParam.selectTarget;
            if (BattleHeroSvc.IsSystemNpc(target))
            {
                return;
            }
            EffectTrigger trigger = new EffectTrigger
            {
                triggerCaster = caster,
                triggerTarget = target,
            };
            // The spell's range type is passed as param1.
            doneBuffCnt += ActiveBuffOnEvent(battle, target, ProtoCSClass.BuffEffectEvent.BeforeBeAttack,
                (int)castParam.spellObj.RangeType, trigger);
        }

        public static void OnCastSpell(BattleObj battle, BattleHero caster, SpellCastParam castParam)
        {
            // Only real spells that count as active raise cast events.
            if (castParam.SpellObjType != SpellObjType.Spell)
            {
                return;
            }

            if (!BattleSpellSvc.IsActiveSpell(castParam.spellObj))
            {
                return;
            }

            EffectTrigger trigger = new EffectTrigger
            {
                triggerCaster = caster,
                triggerTarget = castParam.selectTarget,
                triggerHitIdx = 0,
                triggerSpellCastParam = castParam,
                triggerSpellCastSeq = castParam.CastSeq,
            };
            trigger.SetTriggerSpellObj(castParam.spellObj);
            ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.CastSpell, 0, trigger);
            // CastSpellToFriend fires in addition to CastSpell, and only when a friendly target is
            // selected.
            if (trigger.triggerTarget != null)
            {
                if (BattleHeroSvc.CheckIsFriend(caster, trigger.triggerTarget))
                {
                    ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.CastSpellToFriend, 0, trigger);
                }
            }
        }

        //如果释放伤害的人还活着，则需要触发相关的Buff的死亡事件
        public static void OnHeroDie(BattleObj battle, BattleHero target, BattleHero caster, SpellCastParam castParam, int hitIdx)
        {
            // Without a cast parameter the trigger stays null, and every event below receives
            // null.
            EffectTrigger trigger = null;
            if (castParam != null)
            {
                trigger = BattleSpellSvc.CreateEffectTrigger(caster, target, castParam, hitIdx);
            }
            //杀死的人
            if (!BattleHeroSvc.IsSystemNpc(caster))
            {
                // param1 is 2 when a summon is killed and 1 otherwise.
                int param1 = target.heroType == ProtoCSClass.HeroType.Summon ? 2 : 1;
                ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.Kill, param1, trigger);
                if (caster.creator != null && !caster.creator.IsDead())
                {
                    // The summoner's event gets no trigger.
                    ActiveBuffOnEvent(battle, caster.creator, ProtoCSClass.BuffEffectEvent.SelfSummonKill, param1);
                }

                if (castParam != null && BattleSpellSvc.IsManualSpell(castParam.spellObj))
                {
                    ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.ManualSpellKill, param1, trigger);
                }
                var friends = BattleHeroSvc.GetFriend(battle, target);
                foreach (BattleHero friend in friends)
                {
                    if (!friend.IsDead() && friend.objId != target.objId)
                    {
                        ActiveBuffOnEvent(battle, friend, ProtoCSClass.BuffEffectEvent.FriendKill, param1, trigger);
                    }
                }
            }

            // These are buffs the dead unit placed on others. Passing the buff as rmBuff checks
            // only that buff for CasterDead against the dead unit's id.
            int addOthersBuffCount = target.addOthersBuff.Count;
            for (int i = 0; i < addOthersBuffCount; i++)
            {
                var addOthersBuff = target.addOthersBuff[i];
                if (addOthersBuff.needRemove)
                {
                    continue;
                }
                int removeById = SpellBuffEvent.RemoveBuffOnEvent(battle, addOthersBuff.owner, ProtoCSClass.BuffRemoveEvent.CasterDead, (int)target.objId, 0, addOthersBuff);
                if (removeById > 0)
                {
                    SpellBuffSvc.RemoveBuffDealSign(addOthersBuff);
                }
            }

            //被杀死的人身上的Buff失去目标
            //大致分成两类
            //  1, 以这个人为目标的，此时这个Buff应该被移出; 实际上这类Buff并不会挂在this.container里
            //  2, 身上有这个人的Buff;
            int playerAlive = 0;
            int monsterAlive = 0;
            BattleHero lastPlayer = null;
            BattleHero lastMonster = null;
            // Dead units are skipped entirely. Units with no buffs are counted as alive but get
            // no events.
            for (int heroIdx = 0; heroIdx < battle.creatures.Count; heroIdx++)
            {
                BattleHero hero = battle.creatures[heroIdx];
                if (hero.IsDead())
                {
                    continue;
                }

                //仅剩英雄单位触发
                if (hero.initSide == 1)
                {
                    playerAlive++;
                    lastPlayer = hero;
                }
                else if (hero.initSide == 2)
                {
                    monsterAlive++;
                    lastMonster = hero;
                }

                if (hero.buffList.Count == 0)
                {
                    continue;
                }
                RemoveBuffOnEvent(battle, hero, ProtoCSClass.BuffRemoveEvent.CasterDead, (int)target.objId);

                //友军触发事件
                if (BattleHeroSvc.CheckIsFriend(hero, target) && hero.objId != target.objId)
                {
                    ActiveBuffOnEvent(battle, hero, ProtoCSClass.BuffEffectEvent.FriendDie, target.DescId, trigger);
                }

                //二次攻击的触发事件
                if ((!ReferenceEquals(caster, hero)) && target.beHurtHeros.Contains(hero.objId))
                {
                    ActiveBuffOnEvent(battle, hero, ProtoCSClass.BuffEffectEvent.SecondaryAttack, target.DescId, trigger);
                }
            }

            //仅剩英雄单位触发
            if (playerAlive == 1)
            {
                ActiveBuffOnEvent(battle, lastPlayer, ProtoCSClass.BuffEffectEvent.OnlySelfAlive, 0, trigger);
            }
            if (monsterAlive == 1)
            {
                ActiveBuffOnEvent(battle, lastMonster, ProtoCSClass.BuffEffectEvent.OnlySelfAlive, 0, trigger);
            }
            // The flag is set only after all the events above have fired, so it is first in place
            // for SelfDie.
            if (trigger != null)
            {
                trigger.isDeathTrigger = true;
            }
            // The dead unit's own SelfDie fires last, after allies and killers have reacted.
            ActiveBuffOnEvent(battle, target, ProtoCSClass.BuffEffectEvent.SelfDie, 1, trigger);

        }

        //某一伤害伤到敌人， 此时可以触发一些能力
        public static void OnHeroHurtEnemy(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, uint attackId, ProtoCSClass.HurtDataOne hurtOne)
        {
            // A hit from a flagged trigger raises no events, which blocks hurt → effect → hurt
            // chains.
            if (castParam.effectTrigger != null && castParam.effectTrigger.notTriggerEvent)
                return;
            
            if (!BattleSpellSvc.WhetherDamageTriggerEffect(caster, target))
                return;
            
            // Absolute damage. For example, -300 and 300 both give 300.
            long hurt = (hurtOne.damage < 0) ? -hurtOne.damage : hurtOne.damage;
            EffectTrigger trigger = BattleSpellSvc.CreateEffectTrigger(caster, target, castParam, hitIdx);
            trigger.notTriggerEvent = true;
            trigger.eventValue = hurt;
            trigger.eventValue2 = hurt;

            //这里是考虑到霸体在背后伤害的关系
            if (hurtOne.blockSubRate > 0)
            {
                // blockSubRate is per mille, and multiplying first keeps integer precision.
                // Example: hurt 1000 and rate 200 give 1000*1200/1000 = 1200. Only eventValue2
                // carries the raised value.
                long newHurt = hurt * (1000 + hurtOne.blockSubRate) / 1000;
                trigger.eventValue2 = newHurt;
            }
            //攻击者触发
            if (!BattleHeroSvc.IsSystemNpc(caster))
            {
                ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.SelfHurtEnemy, hurtOne.damageType, trigger);
            }
            ActiveBuffOnEvent(battle, target, ProtoCSClass.BuffEffectEvent.EnemyHurtSelf, 0, trigger);
            // chgHp is negated before it is passed as param1.
            ActiveBuffOnEvent(battle, target, ProtoCSClass.BuffEffectEvent.OneHurtAboveHpRate, -1 * hurtOne.chgHp, trigger);
            if (hurtOne.isCrit == 1)
            {
                if (!BattleHeroSvc.IsSystemNpc(caster))
                {
                    ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.CritHurt, (int)target.rangeType, trigger);
                }
                // Crit and block events for the target are skipped once the hit has killed it. The
                // caster's events still fire.
                if (target.IsDead() == false)
                {
                    ActiveBuffOnEvent(battle, target, ProtoCSClass.BuffEffectEvent.BeCritHurt, (int)caster.rangeType, trigger);
                }
            }
            if (hurtOne.isBlock == 1)
            {
                if (!BattleHeroSvc.IsSystemNpc(caster))
                {
                    // On a block, the attacker gets BeBlock and the target gets Block.
                    ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.BeBlock, 0, trigger);
                }
                if (target.IsDead() == false)
                {
                    ActiveBuffOnEvent(battle, target, ProtoCSClass.BuffEffectEvent.Block, 0, trigger);
                }
            }

            BattleSpell spell = castParam.SrcSpell;

            // For a child spell, the father spell is looked up on the caster. If the caster lacks
            // it, nothing further fires.
            if (spell != null && spell.fatherSpell > 0)
            {
                //是子技能， 此时的属性被替换
                spell = BattleSpellSvc.GetHeroSpell(caster, spell.fatherSpell);
            }
            if (spell == null)
            {
                return;
            }
            switch ((ProtoCSClass.SpellActiveParam)spell.categoryParam)
            {
                case ProtoCSClass.SpellActiveParam.Normal:
                    if (hurtOne.isCrit == 1)
                    {
                        ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.NormalSpellCrit, 0, trigger);
                        // A normal-spell crit also strips the caster's buffs that have a
                        // NorSpellCri removal rule.
                        RemoveBuffOnEvent(battle, caster, ProtoCSClass.BuffRemoveEvent.NorSpellCri);
                    }
                    else
                    {
                        ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.NormalSpellNoCrit, 0, trigger);
                    }
                    break;
                case ProtoCSClass.SpellActiveParam.Auto:
                    if (hurtOne.isCrit == 1)
                    {
                        ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.AutoSpellCrit, 0, trigger);
                    }
                    break;
            }

            //这里有可能已经在攻击的瞬间被释放， isActive并不是FALSE
            if (hurtOne.isDot == 0 && BattleSpellSvc.IsActiveSpell(spell))
            {
                SpellHurtTarget oneTarget;
                if (!spell.totalDmgTargets.ContainsKey(target.objId))
                {
                    spell.totalDmgTargets.Add(target.objId, new SpellHurtTarget
                    {
                        times = 0,
                        hero = target,
                    });
                    // HurtManyTarget fires from the second distinct target on. Example: hits on A,
                    // then B give eventValue 2.
                    if (spell.totalDmgTargets.Count > 1)
                    {
                        EffectTrigger refreshTxs = new EffectTrigger
                        {
                            extraParam1 = spell.DescId,
                            extraParam2 = spell.Level,
                            eventValue = spell.totalDmgTargets.Count,
                        };
                        ActiveBuffOnEvent(battle,
                                 caster,
                                 ProtoCSClass.BuffEffectEvent.HurtManyTarget,
                                 0,
                                 refreshTxs);
                    }
                }
                oneTarget = spell.totalDmgTargets[target.objId];
                oneTarget.times++;
                // HurtSameTargetManyTimes fires from the second hit on the same target. Example:
                // A, B, A gives times 2 on the third hit.
                if (oneTarget.times > 1)
                {
                    EffectTrigger refreshTx2 = new EffectTrigger
                    {
                        triggerCaster = caster,
                        triggerTarget = target,
                    };
                    refreshTx2.triggerSpellId = spell.DescId;
                    refreshTx2.triggerSpellLevel = spell.Level;

                    refreshTx2.eventValue = oneTarget.times;

                    ActiveBuffOnEvent(battle,
                             caster,
                             ProtoCSClass.BuffEffectEvent.HurtSameTargetManyTimes,
                             0,
                             refreshTx2);
                }
            }
        }

        public static void OnSelfHealTarget(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, ProtoCSClass.HurtDataOne hurt)
        {
            if (!BattleHeroSvc.CheckIsFriend(caster, target))
            {
                return;
            }
            if (BattleHeroSvc.IsSystemNpc(target))
            {
                return;
            }

            // damage is used as the heal amount as it stands. A heal of zero raises nothing.
            long healNum = hurt.damage;
            if (healNum == 0)
            {
                return;
            }
            EffectTrigger trigger = BattleSpellSvc.CreateEffectTrigger(caster, target, castParam, hitIdx);
            trigger.notTriggerEvent = true;
            trigger.eventValue = healNum;

            //治疗者回调
            ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.SelfHealFriend, 0, trigger);

            //被治疗者回调
            ActiveBuffOnEvent(battle, target, ProtoCSClass.BuffEffectEvent.OnHealed, 0, trigger);

            if (hurt.isCrit == 1)
            {
                //治疗者回调
                ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.HealCri, 0, trigger);
            }
        }

        //某个伤害触发一些能力
        public static void OnSetAbnormalState(BattleObj battle, BattleHero caster, BattleHero target, int abStateId)
        {
            if (target.IsDead())
            {
                return;
            }

            // Both events fire only while the target is alive, and the state id is passed as
            // param1.
            ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.AddAbnormalState, abStateId);
            ActiveBuffOnEvent(battle, target, ProtoCSClass.BuffEffectEvent.BeAddAbnormalState, abStateId);
        }

        //护盾破碎
        public static void OnBreakShield(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, uint attackId, int shdType)
        {
            if (target.IsDead())
            {
                return;
            }
            EffectTrigger trigger = BattleSpellSvc.CreateEffectTrigger(caster, target, castParam, hitIdx);
            ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.BreakShield, shdType, trigger);
            ActiveBuffOnEvent(battle, target, ProtoCSClass.BuffEffectEvent.BeBreakShield, shdType, trigger);
        }

        //敌人被击退
        public static void OnKnockback(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, uint attackId)
        {
            if (target.IsDead())
            {
                return;
            }
            EffectTrigger trigger = BattleSpellSvc.CreateEffectTrigger(caster, target, castParam, hitIdx);
            ActiveBuffOnEvent(battle, caster, ProtoCSClass.BuffEffectEvent.Knockback, 0, trigger);
        }

        //Buff创建调用事件
        //只有Buff才会有创建和中止这验事件
        //2018.8.6
        public static void OnBuffCreate(BattleObj battle, BattleBuff buff, SpellCastParam castParam, int hitIdx)
        {
            EffectTrigger trigger = null;
            if (castParam != null)
            {
                // The trigger carries the buff's id and level. Without a cast parameter it stays
                // null.
                trigger = BattleSpellSvc.CreateEffectTrigger(buff.caster, buff.owner, castParam, hitIdx);
                trigger.extraParam1 = buff.DescId;
                trigger.extraParam2 = buff.Level;
            }
            //先有无创建时的Buff
            SpellBuffSvc.ActiveBuffEffect(battle, buff, ProtoCSClass.BuffEffectEvent.Create, 0, trigger);
            // The first Interval effect fires at creation, once. Setting the left time to the full
            // interval makes the next tick wait a whole period.
            if (buff.intervalConfig > 0 && (!buff.doneCreateInterval) && buff.intervalLeftTime == 0)
            {
                buff.doneCreateInterval = true;
                buff.intervalLeftTime = buff.intervalConfig;
                SpellBuffSvc.ActiveBuffEffect(battle, buff, ProtoCSClass.BuffEffectEvent.Interval, 0, trigger);
            }


            // AddBuff goes to every buff on the owner, with the new buff's id as param1.
            ActiveBuffOnEvent(battle, buff.owner, ProtoCSClass.BuffEffectEvent.AddBuff, buff.DescId, trigger);

        }

        public static void OnBuffNumChg(BattleObj battle, BattleHero hero, int addType)
        {
            // RemoveBuffOnEvent passes addType 2 when buffs are removed.
            ActiveBuffOnEvent(battle, hero, ProtoCSClass.BuffEffectEvent.BuffNumChg,
                addType);
        }
        ///技能移动触发
        public static void OnSkillMoveBegin(BattleObj battle, BattleHero hero)
        {
            ActiveBuffOnEvent(battle, hero,
                ProtoCSClass.BuffEffectEvent.SkillMoveBegin, hero.aiData._skillMoveSpellId);
            // The Be* variant fires only when another unit started the movement.
            if (hero.aiData._skillMoveCasterObjid != hero.objId)
            {
                ActiveBuffOnEvent(battle, hero,
                    ProtoCSClass.BuffEffectEvent.BeSkillMoveBegin, hero.aiData._skillMoveSpellId);
            }
        }
        public static void OnSkillMoveEnd(BattleObj battle, BattleHero hero)
        {
            ActiveBuffOnEvent(battle, hero,
                ProtoCSClass.BuffEffectEvent.SkillMoveEnd, hero.aiData._skillMoveSpellId);
            if (hero.aiData._skillMoveCasterObjid != hero.objId)
            {
                ActiveBuffOnEvent(battle, hero,
                    ProtoCSClass.BuffEffectEvent.BeSkillMoveEnd, hero.aiData._skillMoveSpellId);
            }
        }
        public static void OnChargeBeBlock(BattleObj battle, BattleHero hero)
        {
            ActiveBuffOnEvent(battle, hero,
                ProtoCSClass.BuffEffectEvent.ChargeBeBlock, hero.aiData._skillMoveSpellId);
        }

        public static void OnLostHp(BattleObj battle, BattleHero hero, long lostHp)
        {
            // Accumulate before firing and before the removal check, because NeedRemove reads
            // lostHp for OwnerLostHp.
            hero.lostHp += lostHp;
            ActiveBuffOnEvent(battle, hero, ProtoCSClass.BuffEffectEvent.LostHp, 0, null);
            RemoveBuffOnEvent(battle, hero, ProtoCSClass.BuffRemoveEvent.OwnerLostHp);
        }

        public static void OnBuffAddProp(BattleHero hero, long propId, long chgVal)
        {
            // The sign of propId carries the direction: -propId means a decrease, and a zero
            // change counts as positive.
            if (chgVal < 0)
            {
                propId = -propId;
            }
            ActiveBuffOnEvent(hero.Battle, hero, ProtoCSClass.BuffEffectEvent.BuffAddProp, propId, null);
        }

        public static void OnGetEnergy(BattleObj battle, BattleHero hero, long energy)
        {
            hero.getEnergy += energy;
            ActiveBuffOnEvent(battle, hero, ProtoCSClass.BuffEffectEvent.GetEnergy, 0, null);
        }

        public static void OnChangeRage(BattleObj battle, BattleHero hero, ProtoCSClass.RageType rageType, long rageChange)
        {
            if (rageType == ProtoCSClass.RageType.ZhenQi)
            {
                // A zero change counts as -1.
                int param = (rageChange > 0) ? 1 : -1;
                EffectTrigger trigger = new EffectTrigger { eventValue = rageChange, };
                ActiveBuffOnEvent(battle, hero, ProtoCSClass.BuffEffectEvent.ChangeZhenQi, param, trigger);
            }
        }

        //触发一个伤害状态,并且移除相应removeDamageEvent的Buff
        public static int RemoveBuffOnEvent(BattleObj battle, BattleHero hero,
            ProtoCSClass.BuffRemoveEvent removeEvent, int param1 = 0, int param2 = 0, BattleBuff rmBuff = null)
        {
            if (hero == null)
            {
                BattleLogExtension.Error(battle, "SpellBuffEvent.RemoveBuffOnEvent battle {0}  removeEvent {1}" +
                    " hero is null", battle.BattleId, removeEvent);
                return 0;
            }
            // With rmBuff set, only that buff is checked, whatever the event maps hold.
            List<BattleBuff> checkBuffs = new List<BattleBuff>();
            if (rmBuff != null)
            {
                checkBuffs.Add(rmBuff);
            }
            else
            {
                if (removeEvent == ProtoCSClass.BuffRemoveEvent.OwnerDead)
                {
                    // OwnerDead checks every buff on the hero, not just those registered for the
                    // event.
                    checkBuffs = hero.buffList;
                }
                else
                {
                    if (hero.removeBuffEventMap.TryGetValue(removeEvent, out List<BattleBuff> removeBuffs))
                    {
                        checkBuffs = removeBuffs;
                    }
                }
            }
            int removeBuffCnt = 0;

            //2018.7.29 应该只针对this.container， 不能影响到其它挂在this.addOthersBuff的东西
            int checkBuffCnt = checkBuffs.Count;
            for (int buffIdx = 0; buffIdx < checkBuffCnt; buffIdx++)
            {
                BattleBuff buff = checkBuffs[buffIdx];
                if (buff.needRemove)
                {
                    continue;
                }
                int rmLayer;
                if (NeedRemove(battle, buff, removeEvent, param1, param2, out rmLayer))
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        BattleLogExtension.Trace(battle, "SpellBuffEvent.RemoveBuffOnEvent hero {0}-{1} time {2} param1 {3}"
                            + " param2 {4}", hero.objId, hero.DescId, removeEvent, param1, param2);
                    }

                    // A layer count of 0 or at least the stack size removes the whole stack.
                    // Example: Layer 5 with rmLayer 2 leaves 3, and with rmLayer 7 it leaves 0.
                    rmLayer = (0 < rmLayer && rmLayer < buff.Layer) ? rmLayer : buff.Layer;
                    // This is reached only when the buff already has zero layers.
                    if (rmLayer == 0)
                    {
                        //因血量改变而无需被移除的效果
                        continue;
                    }
                    buff.Layer -= rmLayer;
                    if (buff.Layer == 0)
                    {
                        // BuffRemove effects do not fire when buffs are cleared because the owner
                        // died.
                        if (removeEvent != ProtoCSClass.BuffRemoveEvent.OwnerDead && buff.activeOnBuffRemove)
                        {
                            SpellBuffSvc.ActiveBuffEffect(battle, buff, ProtoCSClass.BuffEffectEvent.BuffRemove, (int)removeEvent, null);
                        }
                        if (buff.buffType == ProtoCSClass.BuffType.Shield)
                        {
                            ActiveBuffOnEvent(battle, hero, ProtoCSClass.BuffEffectEvent.SheilBuffRemove, (int)removeEvent);
                        }
                        //主线教程buff移除
                        MainlandScriptSvc.RemoveBuff(battle, buff);

                        SpellBuffSvc.RemoveBuffDealSign(buff);

                        removeBuffCnt++;
                    }
                    // This runs for both partial and full removals, with the number of layers
                    // taken off.
                    SpellBuffSvc.RemoveBuffEffect(battle, buff, rmLayer, 0, 1, removeEvent);
                }
            }

            //添加/删除 某个Buff都会触发OnBuffNumChg表明自己的状态发生了变化
            if (removeBuffCnt != 0 && removeEvent != ProtoCSClass.BuffRemoveEvent.System)
            {
                OnBuffNumChg(battle, hero, 2);
            }
            // Only buffs whose stack reached zero are counted. Partial reductions are not.
            return removeBuffCnt;
        }

        public static bool NeedRemove(BattleObj battle, BattleBuff buff, ProtoCSClass.BuffRemoveEvent eventId, int param1, int param2, out int rmLayer)
        {
            rmLayer = 0;
            if (eventId == ProtoCSClass.BuffRemoveEvent.OwnerDead)
            {
                // OwnerDead depends only on whether the owner is dead, and leaves rmLayer 0, which
                // means the whole stack.
                return buff.owner.IsDead();
            }

            // remove_event, remove_layer and remove_param1 are parallel arrays. Non-positive
            // entries are ignored, and the first matching slot that passes decides.
            for (int i = 0; i < buff.remove_event.Length; i++)
            {
                if (0 < buff.remove_event[i] && buff.remove_event[i] == (int)eventId)
                {
                    rmLayer = buff.remove_layer[i];
                    bool isRemove = false;
                    switch (eventId)
                    {
                        case ProtoCSClass.BuffRemoveEvent.CasterDead:
                            isRemove = (int)buff.caster.objId == param1;
                            break;
                        case ProtoCSClass.BuffRemoveEvent.OwnerLostHp:
                            // The share of max HP lost since the buff was added, in per mille.
                            // Example: 2500 lost of 10000 gives 250, which meets a threshold of
                            // 200.
                            isRemove = (buff.owner.lostHp - buff.ownerLostHpOnBuffAdd) * 1000 / buff.owner.GetHpMax() >= buff.remove_param1[i];
                            break;
                        default:
                            // A param of 0 in the rule matches any param1.
                            isRemove = (0 == buff.remove_param1[i] || buff.remove_param1[i] == param1);
                            break;
                    }
                    //为了不影响性能，只能放在这里;
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        BattleLogExtension.Trace(battle, "SpellBuffEvent.NeedRemove hero {0}-{1} buff {2} remove event {3} param1 {4} param2 {5}" +
                                        " isRemove {6}", buff.owner.objId, buff.owner.DescId, buff.DescId, eventId, param1, param2, isRemove);
                    }

                    if (isRemove)
                    {
                        return isRemove;
                    }
                }
            }
            // Reset so a slot that matched but failed does not leak its layer count.
            rmLayer = 0;
            return false;
        }
    }

}
