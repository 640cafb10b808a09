using SkillSystem;
using System;
using System.Collections.Generic;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// Buff相关的逻辑
    /// </summary>
    static class SpellBuffSvc
    {
        /// <summary>
        /// Shield buffs count as positive.
        /// </summary>
        public static bool IsPositiveBuff(BuffType buffType)
        {
            return buffType == BuffType.Positive || buffType == BuffType.Shield;
        }

        /// <summary>
        /// Damage and Control buffs count as negative together with Negative.
        /// </summary>
        public static bool IsNegativeBuff(BuffType buffType)
        {
            return buffType == BuffType.Negative || buffType == BuffType.Damage || buffType == BuffType.Control;
        }

        /// <summary>
        /// Returns the first live buff with this id. Buffs already flagged needRemove are skipped.
        /// </summary>
        public static BattleBuff GetBuff(this BattleHero hero, int descId)
        {
            foreach (var buff in hero.buffList)
            {
                if (!buff.needRemove && buff.DescId == descId)
                {
                    return buff;
                }
            }
            return null;
        }

        public static BattleBuff GetBuffByObjId(BattleHero hero, uint buffObjId)
        {
            foreach (var buff in hero.buffList)
            {
                if (!buff.needRemove && buff.objId == buffObjId)
                {
                    return buff;
                }
            }
            return null;
        }

        public static bool CheckHaveGroupBuff(BattleHero hero, int groupId)
        {
            var groupCfg = SpellBuffGroupDescMgr.Instance.GetConfig(groupId);
            if (groupCfg == null)
            {
                return false;
            }

            // Only the first num entries of the group's spellId list are checked, each used as a
            // buff id.
            for (int i = 0; i < groupCfg.num; i++)
            {
                int spellId = groupCfg.spellId[i];
                var buff = GetBuff(hero, spellId);
                if (buff != null)
                {
                    return true;
                }
            }

            return false;
        }

        // 若不存在该buff返回0
        public static int GetBuffLayer(BattleHero hero, int descId)
        {
            // Reports the layer of the first live match only.
            foreach (var buff in hero.buffList)
            {
                if (!buff.needRemove && buff.DescId == descId)
                {
                    return buff.Layer;
                }
            }
            return 0;
        }

        public static int GetDeBuffNum(BattleHero hero)
        {
            int debuffNum = 0;
            // Counts buff objects, not layers.
            foreach (var buff in hero.buffList)
            {
                if (!buff.needRemove && IsNegativeBuff(buff.buffType))
                {
                    debuffNum++;
                }
            }
            return debuffNum;
        }

        public static int RemoveBuff(BattleObj battle, BattleHero hero, int buffId, int layer, BuffRemoveEvent removeEvent, int timeParam = 0, int spellStage = 0)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "SpellBuffSvc.RemoveBuff hero {0}-{1} buff {2} rm layer {3} removeEvent {4} {5} spellStage {6}",
                                        hero.objId, hero.DescId, buffId, layer, removeEvent, timeParam, spellStage);
            }
            int removeLayer = 0;
            int removeNum = 0;
            // Walks from the end. Every live buff object with this id is processed, not just the
            // first.
            for (int i = hero.buffList.Count - 1; i >= 0; i--)
            {
                var buff = hero.buffList[i];
                if (!buff.needRemove && buff.DescId == buffId)
                {
                    // A requested layer count of 0, or one at or above the current stack, removes
                    // every layer. For example, with Layer 5, asking for 2 leaves 3, while asking
                    // for 0 or 7 removes all 5.
                    int rmLayer = ( 0 < layer && layer < buff.Layer)? layer : buff.Layer;
                    if (rmLayer != 0)
                    {
                        removeLayer += rmLayer;
                        buff.Layer -= rmLayer;
                        if (buff.Layer == 0)
                        {
                            // This runs while the buff is not yet flagged needRemove, so GetBuff
                            // and GetBuffByObjId still find it during its own removal effect.
                            // Moving RemoveBuffDealSign above this would hide the buff from those
                            // lookups. An owner death never fires the removal effect.
                            if (removeEvent != BuffRemoveEvent.OwnerDead && buff.activeOnBuffRemove)
                            {
                                ActiveBuffEffect(battle, buff, BuffEffectEvent.BuffRemove, (int)removeEvent, null);
                            }

                            if (buff.buffType == BuffType.Shield)
                            {
                                SpellBuffEvent.ActiveBuffOnEvent(battle, hero, BuffEffectEvent.SheilBuffRemove, (int)removeEvent, null);
                            }

                            MainlandScriptSvc.RemoveBuff(battle, buff);
                            RemoveBuffDealSign(buff);
                            removeNum++;
                        }
                        
                        // For SpellRemove, timeParam carries the removing spell's id, which is
                        // forwarded to the view. For other events, 0 is sent.
                        int rmSpellId = removeEvent == BuffRemoveEvent.SpellRemove ? timeParam : 0;
                        // This runs after Layer has been decremented, because RemoveBuffEffect
                        // picks full or per-layer removal by testing buff.Layer == 0. It runs for
                        // partial removals too, so effects and the view see every layer drop.
                        RemoveBuffEffect(battle, buff, rmLayer, rmSpellId, spellStage, removeEvent);
                    }
                }
            }

            // Fires once for the whole call, and only when at least one buff object lost all its
            // layers. System removals never raise the buff count change.
            if (removeNum > 0 && removeEvent != BuffRemoveEvent.System)
            {
                SpellBuffEvent.OnBuffNumChg(battle, hero, 2);
            }

            return removeLayer;
        }

        public static int RemoveBuffObj(BattleObj battle, BattleHero hero, BattleBuff buff, int layer, BuffRemoveEvent removeEvent, int timeParam = 0, int spellStage = 0, EffectTrigger trigger = null)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "SpellBuffSvc.RemoveBuffObj hero {0}-{1} buff {2} rm layer {3} removeEvent {4} {5} spellStage {6}",
                                        hero.objId, hero.DescId, buff.DescId, layer, removeEvent, timeParam, spellStage);
            }
            int removeLayer = 0;
            int rmLayer = (0 < layer && layer < buff.Layer) ? layer : buff.Layer;
            if (rmLayer != 0)
            {
                removeLayer += rmLayer;
                buff.Layer -= rmLayer;
                if (buff.Layer == 0)
                {
                    if (removeEvent != BuffRemoveEvent.OwnerDead && buff.activeOnBuffRemove)
                    {
                        ActiveBuffEffect(battle, buff, BuffEffectEvent.BuffRemove, (int)removeEvent, trigger);
                    }

                    if (buff.buffType == BuffType.Shield)
                    {
                        SpellBuffEvent.ActiveBuffOnEvent(battle, hero, BuffEffectEvent.SheilBuffRemove, (int)removeEvent, trigger);
                    }

                    MainlandScriptSvc.RemoveBuff(battle, buff);
                    RemoveBuffDealSign(buff);

                    // Unlike RemoveBuff, this raises the count change once per buff object. The
                    // RemoveAll* helpers therefore raise it once for each buff they clear.
                    if (removeEvent != BuffRemoveEvent.System)
                    {
                        SpellBuffEvent.OnBuffNumChg(battle, hero, 2);
                    }
                }

                int rmSpellId = removeEvent == BuffRemoveEvent.SpellRemove ? timeParam : 0;
                RemoveBuffEffect(battle, buff, rmLayer, rmSpellId, spellStage, removeEvent);
            }

            return removeLayer;
        }

        // 获取Buff Effect实现类
        static IBuffEffect GetBuffEffect(int effectType)
        {
            return EffectMgr.Instance.GetEffect(effectType) as IBuffEffect;
        }

        public static int ActiveBuffEffect(BattleObj battle, BattleBuff buff, BuffEffectEvent effectEvent,long timeParam1, EffectTrigger trigger)
        {
            if (buff.execLimit > 0 && buff.execCount >= buff.execLimit)
            {
                return 0;
            }

            if (buff.activeEventCdConfig > 0 && buff.activeEventCd > 0)
            {
                return 0;
            }

            // 检查事件是否匹配
            uint activeFlag;
            // A zero flag means no configured event matched. Consumption, targeting and cooldown
            // are all skipped.
            CalcActiveFlagOnEvent(battle, buff, effectEvent, timeParam1, trigger, out activeFlag);
            if (activeFlag == 0)
            {
                return 0;
            }

            // 检查消耗
            if (!SpellConsumeSvc.CheckConsume(battle, buff.caster, buff))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(battle, "SpellBuffSvc.ActiveBuffEffect buff {0} CheckConsume fail", buff.DescId);
                }
                return 0;
            }

            // 先选择施法目标
            var selectTarget = TargetSelectSvc.SelectBuffCastTarget(battle, buff, trigger);
            if (selectTarget == null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(battle, "SpellBuffSvc.ActiveBuffEffect buff {0} caster {1} owner {1} event {2} param {3} no cast target",
                                                        buff.DescId, buff.owner.objId, effectEvent, timeParam1);
                }
                return 0;
            }

            // 检查施法目标条件
            if (buff.activeCond > 0 && !SpellConditionSvc.CheckCasterTargetCondition(battle, buff.caster, selectTarget, buff.activeCond, buff.activeCondParam1, buff.activeCondParam2))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(battle, "SpellBuffSvc.ActiveBuffEffect buff {0} owner {1} event {2} check target cond failed, target {3}", buff.DescId, buff.owner.objId, effectEvent, selectTarget.objId);
                }
                return 0;
            }

            // 检查事件冷却
            if (buff.activeEventCdConfig > 0)
            {
                // The cooldown starts only after the event, consumption check, target and target
                // condition have all passed, so a failed attempt never starts it. It is set before
                // DoConsume and the effect run.
                buff.activeEventCd = buff.activeEventCdConfig;
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(battle, "SpellBuffSvc.ActiveBuffEffect buff {0} owner {1} set activeEventCd {2}", buff.DescId, buff.owner.objId, buff.activeEventCd);
                }
            }

            // 执行消耗
            SpellConsumeSvc.DoConsume(battle, buff.caster, buff, buff);

            // 激活Buff的效果
            var castParam = new SpellCastParam(battle.GenCastSpellSeq())
            {
                caster = buff.caster,
                spellObj = buff,
                selectTarget = selectTarget,
                selectPosition = new Vector3IntFloat { x = selectTarget.posX, z = selectTarget.posZ },
                transParam = buff.TransParam,
                attackTargetList = new List<EffectTarget>()
            };
            castParam.attackTargetList.Add(TargetSelectSvc.BattleHeroToEffectTarget(selectTarget, EffectTargetType.None));
            castParam.SetAttacker(buff.attacker);

            int triggerSpellId = 0;
            int triggerSpellCastSeq = 0;
            // For BeforeBeAttack the trigger is still used to match the event and select the
            // target, but it is not attached to the cast parameters.
            if (trigger != null && effectEvent != BuffEffectEvent.BeforeBeAttack)
            {
                castParam.effectTrigger = trigger;
                triggerSpellId = trigger.triggerSpellId;
                triggerSpellCastSeq = trigger.triggerSpellCastSeq;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "SpellBuffSvc.ActiveBuffEffect buff {0} owner {1}-{2} event {3} param {4} trigger spell {5} seq {6}", 
                            buff.DescId, buff.owner.objId, buff.owner.DescId, effectEvent, timeParam1, triggerSpellId, triggerSpellCastSeq);
            }

            // execCount is not advanced here. The effect receives the count this activation will
            // have, e.g. 1 on the first run. The exec limit check at the top relies on execCount
            // being raised elsewhere.
            BattleSpellSvc.DoSpellBuffEffect(battle, castParam, buff.execCount + 1, activeFlag);

            return 1;
        }

        static void CalcActiveFlagOnEvent(BattleObj battle, BattleBuff buff, BuffEffectEvent time, long timeParam1, EffectTrigger trigger,out uint activeFlag)
        {
            activeFlag = 0;
            // A buff with notActive == 1 never activates on any event.
            if (buff.notActive == 1)
            {
                return;
            }

            // A non-zero totalActiveEvent overrides the per-slot events. A match sets the whole
            // flag to 255 instead of a single slot's bit.
            if (buff.totalActiveEvent != 0)
            {
                activeFlag = (uint)(CheckBuffActiveEvent(battle, buff, -1,
                                                        time, timeParam1, trigger) ? 255 : 0);
            }
            else
            {
                for (int i = 0; i < buff.active_event.Length; i++)
                {
                    if (buff.active_event[i] != 0 && CheckBuffActiveEvent(battle, buff, i,
                                                    time, timeParam1, trigger))
                    {
                        // Slot i is recorded at bit position i + 1, so several slots can match the
                        // same event in one call.
                        activeFlag = BitUtils.BitSet(activeFlag, i + 1);
                    }
                }
            }
        }

        static bool CheckBuffActiveEvent(BattleObj battle, BattleBuff buff, int eventIdx, BuffEffectEvent eventId, long param1, EffectTrigger trigger)
        {
            int configEventId;
            int configParam1;
            int configParam2;
            GetBuffActiveEventByIdx(buff, eventIdx, out configEventId, out configParam1, out configParam2);

            if (configEventId != (int)eventId)
            {
                return false;
            }

            // A configured param1 of 0, or one equal to the event's own parameter, matches
            // outright. Only other values fall through to the event-specific checks. Events not
            // listed below then never match.
            if (configParam1 == 0 || configParam1 == param1)
            {
                return true;
            }

            bool isActive = false;

            switch (eventId)
            {
                case BuffEffectEvent.SelfHurtEnemy:
                case BuffEffectEvent.SelfAttackEnemy:
                case BuffEffectEvent.EnemyHurtSelf:
                    isActive = CheckHurtEvent(battle, buff, configParam1, configParam2, param1, trigger);
                    break;

                case BuffEffectEvent.Kill:
                case BuffEffectEvent.ManualSpellKill:
                    isActive = CheckKillEnemyEvent(battle, configParam1, trigger);
                    break;

                case BuffEffectEvent.HpChg:
                    isActive = CheckHpChgEvent(buff, configParam1, configParam2);
                    break;

                case BuffEffectEvent.LostHp:
                    isActive = CheckLostHpEvent(buff, configParam1, configParam2);
                    break;

                case BuffEffectEvent.GetEnergy:
                    isActive = CheckGetEnergyEvent(buff, configParam1, configParam2);
                    break;

                case BuffEffectEvent.CastSpell:
                    isActive = CheckCastSpellEvent(battle, configParam1, trigger);
                    break;

                case BuffEffectEvent.OneHurtAboveHpRate:
                    isActive = CheckChangeHp(buff.owner, configParam1, param1);
                    break;
                case BuffEffectEvent.PrepareCastSpell:
                    isActive = CheckPrepareCastSpell(battle, configParam1, trigger);
                    break;
                case BuffEffectEvent.FriendDie:
                    isActive = CheckFriendDieEvent((int)param1, configParam1, configParam2);
                    break;

                case BuffEffectEvent.BeforeCastSpell:
                    isActive = CheckBeforeCastSpell(battle, configParam1, configParam2, trigger);
                    break;

                case BuffEffectEvent.AddBuff:
                    isActive = CheckAddBuff(battle, configParam1, configParam2, trigger); 
                    break;

                case BuffEffectEvent.AddAbnormalState:
                case BuffEffectEvent.BeAddAbnormalState:
                    isActive = param1 == configParam2;
                    break;

                case BuffEffectEvent.HurtManyTarget:
                    isActive = CheckHurtManyTarget(configParam1, configParam2, trigger);
                    break;
                case BuffEffectEvent.HurtSameTargetManyTimes:
                    isActive = CheckHurtSameTargetManyTimes(configParam1, configParam2, trigger);
                    break;
            }

            return isActive;
        }

        private static void  GetBuffActiveEventByIdx(BattleBuff buff, int idx, out int active_event, out int active_param1, out int active_param2)
        {
            // Index -1 selects the total event fields. Any index outside active_event yields all
            // zeros.
            if (idx == -1)
            {
                active_event = buff.totalActiveEvent;
                active_param1 = buff.totalActiveParam1;
                active_param2 = buff.totalActiveParam2;

                return;
            }

            if (0 <= idx && idx < buff.active_event.Length)
            {
                active_event = buff.active_event[idx];
                active_param1 = buff.active_param1[idx];
                active_param2 = buff.active_param2[idx];
            }
            else
            {
                active_event = 0;
                active_param1 = 0;
                active_param2 = 0;
            }
        }

        static bool CheckHurtEvent(BattleObj battle, BattleBuff buff, int param1, int param2, long timeParam1, EffectTrigger trigger)
        {
            if (trigger == null)
            {
                battle.Error("SpellBuffSvc.CheckHurtEvent no trigger");
                return false;
            }

            var triggerSpellCfg = SpellDescMgr.Instance.GetConfig(trigger.triggerSpellId, trigger.triggerSpellLevel);
            var addBuffCfg = SpellBuffDescMgr.Instance.GetConfig(trigger.triggerSpellId, trigger.triggerSpellLevel);

            bool ret = false;
            // Values 0 to 9 are filter codes. Any other value is compared as a spell id against
            // the triggering spell.
            switch (param1)
            {
                case 0:
                    ret = true;
                    break;

                case 1:
                    ret = trigger.triggerSpellType == SpellObjType.Spell;
                    break;

                case 2:
                    ret = trigger.triggerSpellType == SpellObjType.Buff;
                    break;

                case 3:
                    ret = (trigger.triggerSpellType == SpellObjType.Spell) && trigger.triggerSpellRangeType == SpellRangeType.Melee;
                    break;

                case 4:
                    ret = (trigger.triggerSpellType == SpellObjType.Spell) && trigger.triggerSpellRangeType == SpellRangeType.Remote;
                    break;

                // Without a trigger caster this stays false.
                case 5:
                    if (trigger.triggerCaster != null)
                    {
                        ret = param2 == trigger.triggerCaster.RelatedHeroDescId;
                    }
                    break;

                case 6:
                    ret = buff.caster == trigger.triggerCaster;
                    break;

                case 7:
                    ret = triggerSpellCfg != null && !BattleSpellSvc.IsNormalSpell(triggerSpellCfg);
                    break;

                case 8:
                    // Looks up the trigger's spell id and level in the buff table. The check
                    // passes unless that buff lists buffType2 value 2, and it also passes when no
                    // such buff config exists.
                    if (addBuffCfg == null)
                    {
                        ret = true;
                    }
                    else
                    {
                        ret = true;
                        for (int i = 0; i < addBuffCfg.buffType2.Length; ++i)
                        {
                            if (addBuffCfg.buffType2[i] == 2)
                            {
                                ret = false;
                                break;
                            }
                        }
                    }
                    break;

                case 9:
                    ret = triggerSpellCfg != null && BattleSpellSvc.IsNormalSpell(triggerSpellCfg);
                    break;

                default:
                    ret = param1 == trigger.triggerSpellId;
                    break;
            }

            return ret;
        }

        static bool CheckKillEnemyEvent(BattleObj battle, int killSpellId, EffectTrigger trigger)
        {
            if (trigger == null)
            {
                battle.Error("SpellBuffSvc.CheckKillEnemyEvent no trigger");
                return false;
            }

            return killSpellId == trigger.triggerSpellId;
        }

        /// <summary>
        /// 是否施法
        /// </summary>
        /// <param name="battle"></param>
        /// <param name="castSpellId">施法ID</param>
        /// <param name="trigger"></param>
        /// <returns></returns>
        static bool CheckCastSpellEvent(BattleObj battle, int castSpellId, EffectTrigger trigger)
        {
            if (trigger == null)
            {
                battle.Error("SpellBuffSvc.CheckCastSpellEvent no trigger");
                return false;
            }
            // Codes 1 to 5 apply only when the triggering spell's config exists. Otherwise, and
            // for any other positive value, castSpellId is compared as a spell id.
            if (castSpellId > 0)
            {
                var triggerSpellCfg = SpellDescMgr.Instance.GetConfig(trigger.triggerSpellId, trigger.triggerSpellLevel);
                if (triggerSpellCfg != null)
                {
                    switch (castSpellId)
                    {
                        // cast_fter_normal
                        case 1:
                            return !BattleSpellSvc.IsNormalSpell(triggerSpellCfg);
                        // cast_after_auto
                        case 2:
                            return BattleSpellSvc.IsAutoSpell(triggerSpellCfg);
                        // cast_after_manual
                        case 3:
                            return BattleSpellSvc.IsManualSpell(triggerSpellCfg);
                        //cast_after_damage
                        case 4:
                            return BattleSpellSvc.IsDamageSpell(triggerSpellCfg);
                        //cast_after_normalAndMelee
                        case 5:
                            return BattleSpellSvc.IsNormalSpell(triggerSpellCfg) ;
                    }
                }
            }

            return castSpellId == trigger.triggerSpellId;
        }

        /// <summary>
        /// 血量变化事件判断
        /// </summary>
        /// <param name="buff"></param>
        /// <param name="cmpType">比较类型</param>
        /// <param name="hpRate">判断阈值</param>
        static bool CheckHpChgEvent(BattleBuff buff, int cmpType, int hpRate)
        {
            int ownerHpRate =  buff.owner.GetHpRate();
            switch (cmpType)
            {
                case 0:
                    return true;
                case 1:
                    return ownerHpRate >= hpRate;
                case 2:
                    return ownerHpRate == hpRate;
                case 3:
                    return ownerHpRate <= hpRate;
                default:
                    return false;
            }
        }

        static bool CheckLostHpEvent(BattleBuff buff, int times, int rate)
        {
            // Per-mille of max HP lost since the buff was added. For example, max HP 20000 with
            // 3000 lost since then gives 150. GetHpMax must be non-zero.
            long lostHpRate = (buff.owner.lostHp - buff.ownerLostHpOnBuffAdd) * 1000 / buff.owner.GetHpMax();
            // With times of 1 or less this fires at most once, on the first time the threshold is
            // reached.
            if (times <= 1)
            {
                // 损失HP达到一定比例
                return buff.execCount == 0 && lostHpRate >= rate;
            }

            // With times > 1 the threshold climbs with each execution. For rate 100 it is 100
            // before any run, 200 after one, and so on, stopping after `times` runs.
            if (buff.execCount >= times)
            {
                return false;
            }

            // 损失达到n(n=1,2,..n)的整数倍
            // rate = 100，times = 3时，ownerLostHpRate大于100、200、300时生效
            return lostHpRate >= rate + rate * buff.execCount;
        }

        /// <summary>
        /// 判断是否获得能量时触发buff
        /// </summary>
        /// <param name="buff">检查的buff</param>
        /// <param name="times">重复次数，第几次获得怒气会触发，小于等于1次时，只要获得则触发buff</param>
        /// <param name="energy">要求的怒气</param>
        /// <returns></returns>
        static bool CheckGetEnergyEvent(BattleBuff buff, int times, int energy)
        {
            // Same scheme as CheckLostHpEvent, but on the owner's getEnergy as an absolute amount
            // rather than a per-mille rate.
            if (times <= 1)
            {
                // 获得怒气达到一定比例
                return buff.execCount == 0 && buff.owner.getEnergy >= energy;
            }

            if (buff.execCount >= times)
            {
                return false;
            }

            // 获得怒气达到n(n=1,2,..n)的整数倍
            // energy = 100，times = 3时，getEnergy大于100、200、300时生效
            return buff.owner.getEnergy >= energy + energy * buff.execCount;
        }

        // 受伤导致一定比例血量损失
        static bool CheckChangeHp(BattleHero hero, int needRate, long realLose)
        {
            long hpMax = hero.GetHpMax();
            // Cross-multiplied so the per-mille compare has no integer division. For example, with
            // hpMax 10000 and needRate 200, a single loss of 2000 or more passes.
            return realLose * 1000 >= hpMax * needRate;
        }
        // 角色准备施法触发判断
        static bool CheckPrepareCastSpell(BattleObj battle, int spellType, EffectTrigger trigger)
        {
            if (trigger == null)
            {
                battle.Error("SpellBuffSvc.CheckCastSpellEvent no trigger");
                return false;
            }

            var triggerSpellCfg = SpellDescMgr.Instance.GetConfig(trigger.triggerSpellId, trigger.triggerSpellLevel);
            if (triggerSpellCfg != null)
            {
                switch (spellType)
                {
                    // cast_fter_normal
                    case 1:
                        return !BattleSpellSvc.IsNormalSpell(triggerSpellCfg);
                    // cast_after_auto
                    case 2:
                        return BattleSpellSvc.IsAutoSpell(triggerSpellCfg);
                    // cast_after_manual
                    case 3:
                        return BattleSpellSvc.IsManualSpell(triggerSpellCfg);
                }
            }

            return spellType == trigger.triggerSpellId;
        }

        /// <summary>
        /// 死亡角色的信息匹配条件
        /// </summary>
        /// <param name="heroDescId"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <returns></returns>
        static bool CheckFriendDieEvent(int heroDescId, int param1, int param2)
        {
            var heroDesc = HeroDescMgr.Instance.GetConfig(heroDescId);
            if (heroDesc == null)
            {
                return false;
            }

            // param1 1 accepts dead heroes of heroType 0, and param1 2 accepts heroType 2. Any
            // other param1 never matches.
            if (param1 == 1)
            {
                return heroDesc.heroType == 0;
            }
            else if (param1 == 2)
            {
                return heroDesc.heroType == 2;
            }
            return false;
        }

        // 攻击时触发
        static bool CheckBeforeCastSpell(BattleObj battle, int cfgParam1, int cfgParam2, EffectTrigger trigger)
        {
            if (trigger == null)
            {
                battle.Error("SpellBuffSvc.CheckCastSpellEvent no trigger");
                return false;
            }
            var triggerSpellCfg = SpellDescMgr.Instance.GetConfig(trigger.triggerSpellId, trigger.triggerSpellLevel);
            if (triggerSpellCfg == null)
            {
                battle.Error("SpellBuffSvc.CheckCastSpellEvent no spellDesc");
                return false;
            }

            // With both parameters 0 this returns false. cfgParam1 picks a spell class, and
            // cfgParam2 additionally requires an exact spellType. Either may be used alone.
            bool ret = cfgParam1 > 0 || cfgParam2 > 0;
            if (cfgParam1 > 0 && triggerSpellCfg != null)
            {
                ret = false;
                switch (cfgParam1)
                {
                    // beforeCast_fter_normalAndMelee
                    case 1:
                        ret = !BattleSpellSvc.IsNormalSpell(triggerSpellCfg);
                        break;
                    // beforeCast_after_auto
                    case 2:
                        ret = BattleSpellSvc.IsAutoSpell(triggerSpellCfg);
                        break;
                    // beforeCast_after_manual
                    case 3:
                        ret = BattleSpellSvc.IsManualSpell(triggerSpellCfg);
                        break;
                    //beforeCast_after_damage
                    case 4:
                        ret = BattleSpellSvc.IsDamageSpell(triggerSpellCfg);
                        break;
                    //cast_after_normalAndMelee
                    case 5:
                        ret = BattleSpellSvc.IsNormalSpell(triggerSpellCfg);
                        break;
                }
            }

            if (cfgParam2 > 0)
            {
                ret = ret && triggerSpellCfg.spellType == cfgParam2;
            }

            return ret;
        }


        //是否增加了某类型的BUFF
        static bool CheckAddBuff(BattleObj battle, int param1, int param2, EffectTrigger trigger)
        {
            if (trigger == null)
            {
                return false;
            }
            // The trigger's extraParam1 and extraParam2 are used as the added buff's id and level.
            var addBuffCfg = SpellBuffDescMgr.Instance.GetConfig(trigger.extraParam1, trigger.extraParam2);
            if (addBuffCfg == null)
            {
                return false;
            }

            if (param1 == 1 && SpellBuffSvc.IsPositiveBuff((BuffType)addBuffCfg.buffType))
            {
                return true;
            }

            if (param1 == 2 && SpellBuffSvc.IsNegativeBuff((BuffType)addBuffCfg.buffType))
            {
                return true;
            }

            // The three tests are alternatives. Any positive or negative class match, or any
            // buffType2 entry equal to param2, is enough.
            if (param2 > 0)
            {
                foreach (var buffType in addBuffCfg.buffType2)
                {
                    if (buffType == param2)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        //判断伤害技能类型
        static bool CheckHurtManyTarget(int param1, int param2, EffectTrigger trigger)
        {
            // eventValue must equal param1 exactly. Then only param2 1 can match, and it requires
            // a manual spell read from the extra params.
            if (trigger == null || param1 != trigger.eventValue)
            {
                return false;
            }

            if (param2 == 1)
            {
                var triggerSpellCfg = SpellDescMgr.Instance.GetConfig(trigger.extraParam1, trigger.extraParam2);
                if (triggerSpellCfg != null)
                {
                    return BattleSpellSvc.IsManualSpell(triggerSpellCfg);
                }
            }

            return false;
        }

        //判断命中次数
        static bool CheckHurtSameTargetManyTimes(int param1, int param2, EffectTrigger trigger)
        {
            // param2 0 accepts any hit once the count matches. param2 1 requires a single-target
            // damage spell. Other values never match.
            if (trigger == null || param1 != trigger.eventValue)
            {
                return false;
            }

            //普攻
            if (param2 == 0)
            {
                return true;
            }
            else if (param2 == 1)//单体技能
            {
                var triggerSpellCfg = SpellDescMgr.Instance.GetConfig(trigger.triggerSpellId, trigger.triggerSpellLevel);
                if (triggerSpellCfg != null)
                {
                    return BattleSpellSvc.IsSingleDamageSpell(triggerSpellCfg);
                }
            }

            return false;
        }

        public static void RemoveBuffEffect(BattleObj battle, BattleBuff buff, int rmLayer, int rmSpellId, int rmStage, BuffRemoveEvent removeEvent)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "SpellBuffSvc.RemoveBuffEffect hero {0}-{1} buff {2} rm layer {3} rm spell {4} removeEvent {5}", 
                                        buff.owner.objId, buff.owner.DescId, buff.DescId, rmLayer, rmSpellId, removeEvent);
            }
            for (int i = 0; i < buff.EffectArgs.Count; i++)
            {
                var ea = buff.EffectArgs[i];
                // Entries with an out-of-range index or a mismatched effect type are logged and
                // skipped, and the remaining entries are still removed.
                if (ea.index < 0 || ea.index >= buff.spellEffectDesc.effectNum)
                {
                    battle.Error("SpellBuffSvc.RemoveBuffEffect buff {0} invalid EffectDesc index {1}", buff.DescId, ea.index);
                    continue;
                }

                var ed = buff.spellEffectDesc.effectDesc[ea.index];

                // None类型的Effect直接忽略下面的检查
                if (ed.effectType == (int)EffectType.None)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        BattleLogExtension.Trace(battle, "SpellBuffSvc.RemoveBuffEffect buff {0} Effect {1} is None", buff.DescId, ea.index);
                    }
                    continue;
                }

                if (ed.effectType != ea.effectType)
                {
                    battle.Error("SpellBuffSvc.RemoveBuffEffect battle {0} hero {1}-{2} buff {3} effectType not match, desc={4} arg={5}", 
                                    battle.BattleId, buff.owner.objId, buff.owner.DescId, buff.DescId, ed.effectType, (EffectType)ea.effectType);
                    continue;
                }

                var effect = GetBuffEffect(ea.effectType);
                if (effect != null)
                {
                    // Layer 0 means the buff is gone and the whole effect is undone. Otherwise
                    // only rmLayer layers' worth is taken off.
                    if (buff.Layer == 0)
                    {
                        effect.RemoveEffect(battle, buff, ea, ed);
                    }
                    else
                    {
                        effect.RemoveEffectByLayer(battle, buff, ea, ed, rmLayer);
                    }                    
                }
            }

            // This applies on every removal, including partial ones. It both roots the caster and
            // puts its spells on common cooldown for the same time.
            if (buff.removeTriggerSpellCd > 0)
            {
                 AIHeroMoveSvc.SetForceNoMoveTime(buff.caster, buff.removeTriggerSpellCd);
                 BattleSpellCDSvc.SetSpellCommonCD(buff.caster, buff.removeTriggerSpellCd);
            }

            // The link entry is dropped only when the last layer goes.
            if (buff.Layer == 0 && buff.isLinkBuff)
            {
                RemoveLinkBuff(battle, buff.owner, buff.DescId);
            }
            // The view message carries both the removed count and the layers left, so partial
            // removals are shown too.
            if (buff.needNotifyView == 1)
            {
                var msg = MakeRemoveBuffOutput(buff, rmLayer, rmSpellId, rmStage, removeEvent);
                BattleIOSvc.OnRemoveBuff(battle, msg);
            }
        }

        static RemoveBuffOutput MakeRemoveBuffOutput(BattleBuff buff, int rmLayer, int rmSpellId, int spellStage, BuffRemoveEvent removeEvent)
        {
            var msg = new RemoveBuffOutput
            {
                targetId = buff.owner.objId,
                buffId = buff.DescId,
                buffObjId = buff.objId,
                removeSpellId = rmSpellId,
                removeLayer = rmLayer,
                buffLayer = buff.Layer,
                spellStage = spellStage,
                removeEvent = (int)removeEvent,
                effectPosX = buff.owner.posX,
                effectPosZ = buff.owner.posZ,
                type = 1011,
                hitIdx = 1
            };
            return msg;
        }

        public static SpellBuffDesc GetBuffDescDynamicLevel(int buffId, int buffLevel)
        {
            SpellBuffDesc buffCfg = null;

            // Falls back level by level to the nearest configured level below. For example, level
            // 3 with only level 1 configured returns level 1. Returns null when buffLevel is 0 or
            // less, or when no level down to 1 exists.
            for (; buffLevel > 0; --buffLevel)
            {
                buffCfg = SpellBuffDescMgr.Instance.GetConfig(buffId, buffLevel);
                if (buffCfg != null || buffLevel <= 1)
                {
                    break;
                }
            }

            return buffCfg;
        }

        public static void RemoveAllNegativeBuff(BattleObj battle, BattleHero hero)
        {
            for (int i = hero.buffList.Count - 1; i >= 0; i--)
            {
                var buff = hero.buffList[i];
                // Only buffs with notDispelling exactly 0 are cleared here and in
                // RemoveAllControlBuff. The buffType2 variant below skips only the value 1.
                if (!buff.needRemove && IsNegativeBuff(buff.buffType) && buff.notDispelling==0)
                {
                    RemoveBuffObj(battle, hero, buff, 0, BuffRemoveEvent.SpellRemove, 0, 1);
                }
            }
        }

        public static void RemoveAllBuffByBuffType2(BattleObj battle, BattleHero hero, BuffType2 buffType)
        {
            for (int i = hero.buffList.Count - 1; i >= 0; i--)
            {
                var buff = hero.buffList[i];
                if (!buff.needRemove && buff.notDispelling != 1)
                {
                    foreach (var type2 in buff.buffType2)
                    {
                        if (type2 == buffType)
                        {
                            RemoveBuffObj(battle, hero, buff, 0, BuffRemoveEvent.SpellRemove, 0, 1);
                            break;
                        }
                    }
                }
                
            }
        }

        public static void RemoveAllControlBuff(BattleObj battle, BattleHero hero)
        {
            for (int i = hero.buffList.Count - 1; i >= 0; i--)
            {
                var buff = hero.buffList[i];
                if (!buff.needRemove && buff.buffType == BuffType.Control && buff.notDispelling == 0)
                {
                    RemoveBuffObj(battle, hero, buff, 0, BuffRemoveEvent.SpellRemove, 0, 1);
                }
            }
        }

        public static void RemoveAllBuff(BattleObj battle, BattleHero hero)
        {
            for (int i = hero.buffList.Count - 1; i >= 0; i--)
            {
                var buff = hero.buffList[i];
                // notDispelling is not consulted here, so every live buff is cleared.
                if (!buff.needRemove)
                {
                    RemoveBuffObj(battle, hero, buff, 0, BuffRemoveEvent.SpellRemove, 0, 1);
                }
            }
        }
        public static void AddLinkBuff(BattleObj battle, BattleBuff buff)
        {
            BattleHero attacker = buff.attacker;
            // No link is made to oneself or when either side is dead.
            if (attacker == buff.owner || attacker.isDead || buff.owner.isDead)
            {
                return;
            }
            // At most one live link per attacker, owner and buff id. Entries already flagged for
            // removal do not block a new one.
            for (int i = 0; i < battle.buffLinkDatas.Count; i++)
            {
                var buffLink = battle.buffLinkDatas[i];
                if (buffLink.attacker == attacker && buffLink.owner == buff.owner && buffLink.buffID == buff.DescId && buffLink.needRemove == false)
                {
                    return;
                }
            }
            BuffLinkData buffLinkData = new BuffLinkData();
            buffLinkData.attacker = attacker;
            buffLinkData.owner = buff.owner;
            buffLinkData.buffID = buff.DescId;
            buffLinkData.needRemove = false;
            battle.buffLinkDatas.Add(buffLinkData);
        }

        public static void RemoveLinkBuff(BattleObj battle, BattleHero hero, int buffId)
        {
            for (int i = battle.buffLinkDatas.Count - 1; i >= 0; i--)
            {
                var buffLinkData = battle.buffLinkDatas[i];
                // Matches by owner and buff id regardless of attacker, and flags only the newest
                // such entry. The list is compacted later in UpDateLinkData, so callers iterating
                // it are not disturbed.
                if (!buffLinkData.needRemove && buffLinkData.owner.objId == hero.objId && buffId == buffLinkData.buffID)
                {
                    buffLinkData.needRemove = true;
                    battle.needUpdateLinkData = true;
                    break;
                }
            }
        }

        public static void DealLinkHeroDead(BattleObj battle, BattleHero hero)
        {
            // The count is fixed up front, so any entries appended during the loop are not
            // visited. RemoveBuff only flags entries and never shrinks the list here.
            int buffLinkCnt = battle.buffLinkDatas.Count;
            for (int i = 0; i < buffLinkCnt; i++)
            {
                BuffLinkData linkData = battle.buffLinkDatas[i];
                // Every layer of the linked buff is removed from its owner. That removal flags
                // this link entry through RemoveLinkBuff.
                if (!linkData.needRemove && (linkData.owner.objId == hero.objId || linkData.attacker.objId == hero.objId))
                {
                    // 链接Buff的任意一方死亡，则引起Buff强制移除
                    SpellBuffSvc.RemoveBuff(battle, linkData.owner, linkData.buffID,0, BuffRemoveEvent.LinkHeroDead, 0, 0);
                }
            }
        }

        public static void UpDateLinkData(BattleObj battle)
        {
            if (!battle.needUpdateLinkData)
            {
                return;
            }
            // Cleared before the sweep. Iterating from the end keeps the RemoveAt indices valid.
            battle.needUpdateLinkData = false;
            for (int i = battle.buffLinkDatas.Count - 1; i >= 0; i--)
            {
                if (battle.buffLinkDatas[i].needRemove)
                {
                    battle.buffLinkDatas.RemoveAt(i);
                }
            }
        }

        public static void RemoveBuffDealSign(BattleBuff buff)
        {
            // The buff stays in buffList, flagged for a later sweep. Lookups in this class already
            // ignore it from now on, and the owner and caster are marked so their lists get swept.
            buff.needRemove = true;
            buff.owner.needRemoveBuff = true;
            buff.caster.needRemoveAddOtherBuff = true;
        }

        public static void AddBuffDoBuffEventMap(BattleHero hero,BattleBuff buff)
        {
            // Uses the same choice as CalcActiveFlagOnEvent: the total event when set, otherwise
            // each slot. RemoveBuffDoBuffEventMap must make the same choice to find the buff
            // again.
            var ev = buff.totalActiveEvent;
            if (ev == 0)
            {
                for (int j = 0; j < buff.active_event.Length; j++)
                {
                    ev = buff.active_event[j];
                    // Event ids 0 and 1, and ids beyond the table, are never indexed.
                    if (ev > 1 && ev < hero.buffEventMap.Length)
                    {
                        if (hero.buffEventMap[ev] == null)
                        {
                            hero.buffEventMap[ev] = new List<BattleBuff>();
                        }

                        // A buff whose slots repeat an event id is stored once per list.
                        if (!hero.buffEventMap[ev].Contains(buff))
                        {
                            hero.buffEventMap[ev].Add(buff);
                        }
                    }
                }
            }
            else
            {
                if (ev > 1 && ev < hero.buffEventMap.Length)
                {
                    if (hero.buffEventMap[ev] == null)
                    {
                        hero.buffEventMap[ev] = new List<BattleBuff>();
                    }

                    if (!hero.buffEventMap[ev].Contains(buff))
                    {
                        hero.buffEventMap[ev].Add(buff);
                    }
                }
            }
        }

        public static void RemoveBuffDoBuffEventMap(BattleHero hero, BattleBuff buff)
        {
            var ev = buff.totalActiveEvent;
            if (ev == 0)
            {
                for (int j = 0; j < buff.active_event.Length; j++)
                {
                    ev = buff.active_event[j];
                    if (ev > 1 && ev < hero.buffEventMap.Length)
                    {
                        var list = hero.buffEventMap[ev];
                        if (list != null && list.Count > 0)
                        {
                            list.Remove(buff);
                        }
                    }
                }
            }
            else
            {
                if (ev > 1 && ev < hero.buffEventMap.Length)
                {
                    var list = hero.buffEventMap[ev];
                    if (list != null && list.Count > 0)
                    {
                        list.Remove(buff);
                    }
                }
            }
        }

        public static void AddBuffDoRemoveBuffEventMap(BattleHero hero, BattleBuff buff)
        {
            for (int j = 0; j < buff.remove_event.Length; j++)
            {
                // Zero entries mean no remove event. Each other value gets its own list, created
                // on first use.
                if (buff.remove_event[j] != 0)
                {
                    BuffRemoveEvent ev = (BuffRemoveEvent)buff.remove_event[j];
                    // Keyed by the remove event, so one buff can be listed under several events
                    // but only once per event.
                    if (!hero.removeBuffEventMap.ContainsKey(ev))
                    {
                        hero.removeBuffEventMap.Add(ev, new List<BattleBuff>());
                    }
    
                    if (!hero.removeBuffEventMap[ev].Contains(buff))
                    {
                        hero.removeBuffEventMap[ev].Add(buff);
                    }
                }
            }
        }

        public static void RemoveBuffDoRemoveEventMap(BattleHero hero, BattleBuff buff)
        {
            for (int j = 0; j < buff.remove_event.Length; j++)
            {
                if (buff.remove_event[j] != 0)
                {
                    BuffRemoveEvent ev = (BuffRemoveEvent)buff.remove_event[j];
                    List<BattleBuff> buffs;
                    if (hero.removeBuffEventMap.TryGetValue(ev, out buffs))
                    {
                        buffs.Remove(buff);
                    }
                }
            }
        }
    }
}
