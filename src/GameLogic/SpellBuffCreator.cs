using System;
using ProtoCSClass;

namespace GameLogic
{
    static class SpellBuffCreator
    {
        /// <summary>
        /// Returns null when either config is missing, when the target is immune, or when a Unique
        /// buff is already present.
        /// </summary>
        public static BattleBuff CreateBuff(BattleObj battle, BattleHero caster, BattleHero target, int buffId, int buffLevel, int addLayer, int duration, SpellCastParam castParam, int hitIdx = 1)
        {
            return CreateBuffInner(battle, caster, target, buffId, buffLevel, addLayer, duration, castParam, hitIdx);
        }

        /// <summary>
        /// For callers that name an update mode instead of a level: the buff is created at level 1
        /// (or the nearest configured level), and a copy already on the target is updated as its
        /// desc's relation says.
        /// </summary>
        public static BattleBuff CreateBuff(BattleObj battle, BattleHero caster, BattleHero target, int buffId, int addLayer, E_BuffUpdateMode updateMode, int duration, SpellCastParam castParam, int hitIdx)
        {
            return CreateBuffInner(battle, caster, target, buffId, 1, addLayer, duration, castParam, hitIdx);
        }

        private static BattleBuff CreateBuffInner(BattleObj battle, BattleHero caster, BattleHero target, int buffId, int buffLevel, int addLayer, int duration, SpellCastParam castParam, int hitIdx)
        {
            SpellBuffDesc buffDesc = SpellBuffSvc.GetBuffDescDynamicLevel(buffId, buffLevel);
            if (buffDesc == null)
            {
                BattleLogExtension.Error(battle, "SpellBuffCreator.CreateBuff buff {0} level {1} no SpellBuffDesc", buffId, buffLevel);
                return null;
            }
            // A layerMax of zero or less means the buff cannot stack past one layer.
            int maxLayer = 1;
            if (buffDesc.layerMax > 0)
            {
                maxLayer = buffDesc.layerMax;
            }

            //兼容动态等级
            buffLevel = buffDesc.level;

            // Looked up with the level resolved from the buff desc, so both configs refer to the
            // same level.
            SpellEffectDesc effectDesc = SpellEffectDescMgr.Instance.GetConfig(buffId, buffLevel);
            if (effectDesc == null)
            {
                BattleLogExtension.Error(battle, "SpellBuffCreator.CreateBuff buff {0} level {1} no SpellEffectDesc", buffId, buffLevel);
                return null;
            }

            if (!CheckBuffCreate(battle, caster, target, buffDesc, buffId))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(battle, "SpellBuffCreator.CreateBuff target {0}-{1} buff {2} , target is Immune", target.objId, target.DescId, buffId);
                }
                return null;
            }

            // Zero means one layer. Other values, including negative ones, pass through unchanged.
            if (addLayer == 0)
                addLayer = 1;

            duration = GetBuffDuration(caster, target, duration, buffDesc);

            var buff = SpellBuffSvc.GetBuff(target, buffId);
            if (buff != null)
            {
                BuffRelationType relationType = (BuffRelationType)buffDesc.relation;
                switch (relationType)
                {
                    case BuffRelationType.Refresh:
                        // Resets the lost-HP and immune-damage baselines to the owner's current
                        // values, as if the buff had just been added.
                        buff.ownerLostHpOnBuffAdd = target.lostHp;
                        buff.ownerImmuneDamageOnBuffAdd = target.totalImmuneDamage;
                        buff.TransParam = castParam.transParam;
                        break;
                    case BuffRelationType.AddLayer:
                        buff.Layer += addLayer;
                        if (buff.Layer > maxLayer)
                        {
                            buff.Layer = maxLayer;
                        }
                        buff.TransParam = castParam.transParam;
                        if (buffDesc.layerMaxBuff > 0 && buff.Layer == maxLayer)
                        {
                            // Reaching the layer cap with a follow-up buff configured removes this
                            // buff and creates the follow-up at the old buff's level, with one
                            // layer and its configured duration. The caster and remaining-time
                            // updates below are skipped for it.
                            return ReplaceBuffOnLayerMax(battle, caster, target, buff, buffDesc.layerMaxBuff, castParam, hitIdx);
                        }
                        break;
                    case BuffRelationType.Unique:
                        if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        {
                            BattleLogExtension.Trace(battle, "SpellBuffCreator.CreateBuff caster {0} target {1} unique buff {2} already exist", caster.objId, target.objId, buff.DescId);
                        }
                        return null;
                    case BuffRelationType.Replace:
                        // The returned buff comes from the nested create, which does the view
                        // notification and events itself. The duration passed on has already been
                        // through GetBuffDuration once here.
                        return ReplaceBuffByRelation(battle, caster, target, buff, buffId, duration, castParam, buffLevel, hitIdx);
                    case BuffRelationType.AddTime:
                        // Only stacks when both the new and the remaining time are positive. For
                        // example, 300 remaining plus 500 new gives 800, which the check below
                        // then keeps.
                        if (duration > 0 && buff.remainTime > 0)
                        {
                            duration += buff.remainTime;
                        }
                        break;
                }

                if (buffDesc.buffType == (int)BuffType.Negative)
                {
                    // For negative buffs, the stored caster and its damage snapshot are only
                    // replaced by a caster whose current Atk beats the snapshot. A weaker recast
                    // keeps the stronger one.
                    if (buff.casterPropCache == null || caster.prop.GetValueNoCheck(CSPropIDType.Atk) > buff.casterPropCache.atk) {
                        buff.caster = caster;
                        buff.casterPropCache = BattleDamageCalc.CreateDamageCalcParam(battle, caster);
                    }
                }
                else
                {
                    buff.caster = caster;
                }

                // A negative duration always overwrites the remaining time. A positive one only
                // lengthens a non-negative remaining time and never shortens it. For example,
                // remaining 300 and new 500 gives 500, while remaining 800 and new 500 keeps 800.
                // A negative remaining time is left as it is unless the new duration is also
                // negative.
                if (duration < 0 || (buff.remainTime >= 0 && buff.remainTime < duration))
                {
                    buff.remainTime = duration;
                }

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(battle, "SpellBuffCreator.CreateBuff has old buff , caster {0} owner {1} buff {2} relation {3} layer {4} remain {5} ", 
                        caster.objId, target.objId, buff.DescId, relationType, buff.Layer, buff.remainTime);
                }
            }
            else
            {
                buff = new BattleBuff();
                // Each new buff gets a fresh object id, which the view output uses as buffObjId.
                buff.objId = battle._game._aiOjbectMgr.GenNextObjId();
                buff.DescId = buffId;
                buff.buffType = (BuffType)buffDesc.buffType;
                // The loop runs over the buff's own array length, so the desc's buffType2 must be
                // at least that long.
                for (int i = 0; i < buff.buffType2.Length; i++)
                {
                    buff.buffType2[i] = (BuffType2)buffDesc.buffType2[i];
                }
                buff.notDispelling = buffDesc.notDispelling;
                buff.needNotifyView = buffDesc.needNotifyView;
                buff.isLinkBuff = buffDesc.isLinkBuff > 0;
                buff.attackIdType = (BuffAttackIdType)buffDesc.attackIdType;
                buff.owner = target;
                buff.ownerLostHpOnBuffAdd = target.lostHp;
                buff.ownerImmuneDamageOnBuffAdd = target.totalImmuneDamage;
                buff.durationCfg = buffDesc.duration;
                buff.remainTime = duration;
                // The first stack is capped at maxLayer, so adding 3 layers with a cap of 2 gives
                // 2.
                buff.Layer = System.Math.Min(maxLayer, addLayer);
                buff.Level = buffLevel;
                buff.caster = caster;
                buff.attacker = caster;
                buff.intervalConfig = buffDesc.interval;
                // With no first-activation delay the interval starts at 0.
                buff.intervalLeftTime = (buffDesc.firstActiveDelayTime > 0) ? buffDesc.firstActiveDelayTime : 0;
                buff.doneCreateInterval = false;
                buff.execLimit = buffDesc.execLimitNum;
                buff.sceneItemNotActive = buffDesc.sceneItemNotActive;
                buff.CanLifeSteal = buffDesc.canLifeSteal;
                buff.LifeStealRate = buffDesc.lifeStealRate;
                buff.IgnoreDefRate = buffDesc.ignoreDefRate;
                buff.CriRateAdd = buffDesc.criRateAdd;
                buff.CostEnergy = buffDesc.costEnergy;
                buff.Cost1Type = buffDesc.cost1Type;
                buff.Cost1Param1 = buffDesc.cost1Param1;
                buff.Cost1Param2 = buffDesc.cost1Param2;
                buff.Cost2Type = buffDesc.cost2Type;
                buff.Cost2Param1 = buffDesc.cost2Param1;
                buff.Cost2Param2 = buffDesc.cost2Param2;
                buff.targetType = (BuffCastTargetType)buffDesc.targetType;
                buff.activeCond = buffDesc.activeCond;
                buff.activeCondParam1 = buffDesc.activeCondParam1;
                buff.activeCondParam2 = buffDesc.activeCondParam2;
                buff.activeEventCdConfig = buffDesc.activeEventCd;
                buff.activeEventCd = 0;
                buff.removeTriggerSpellCd = buffDesc.removeTriggerSpellCd;
                // The loop runs over the desc's length, so the buff's remove arrays must be at
                // least that long.
                for (int i = 0; i < buffDesc.remove_event.Length; i++)
                {
                    buff.remove_event[i] = buffDesc.remove_event[i];
                    buff.remove_param1[i] = buffDesc.remove_param1[i];
                    buff.remove_layer[i] = buffDesc.remove_layer[i];
                }
                buff.notActive = buffDesc.notActive;
                buff.totalActiveEvent = buffDesc.totalActiveEvent;
                buff.totalActiveParam1 = buffDesc.totalActiveParam1;
                buff.totalActiveParam2 = buffDesc.totalActiveParam2;
                if (buffDesc.totalActiveEvent == (int)BuffEffectEvent.BuffRemove)
                {
                    buff.activeOnBuffRemove = true;
                }
                // activeOnBuffRemove becomes true if the total event or any single active event is
                // BuffRemove.
                for (int i = 0; i < buffDesc.active_event.Length; i++)
                {
                    buff.active_event[i] = buffDesc.active_event[i];
                    buff.active_param1[i] = buffDesc.active_param1[i];
                    buff.active_param2[i] = buffDesc.active_param2[i];
                    if (buffDesc.active_event[i] == (int)BuffEffectEvent.BuffRemove)
                    {
                        buff.activeOnBuffRemove = true;
                    }
                }
                buff.TransParam = castParam.transParam;
                buff.DmgHealReviseRate = castParam.newBuffReviseRate;
                if (buffDesc.buffType == (int)BuffType.Negative)
                {
                    buff.casterPropCache = BattleDamageCalc.CreateDamageCalcParam(battle, caster);
                }
                // A new buff is registered in the owner's buff list, in the high-frequency list if
                // it ticks often, and in both event maps before any events fire.
                target.buffList.Add(buff);
                if (buff.IsHighFreqTickBuff())
                {
                    target.highFreqBuffList.Add(buff);
                }
                SpellBuffSvc.AddBuffDoBuffEventMap(target, buff);
                SpellBuffSvc.AddBuffDoRemoveBuffEventMap(target, buff);
                if (buffDesc.buffType == (int)BuffType.Shield)
                {
                    target.shieldBuff.Add(buff);
                }
                else if (buffDesc.buffType == (int)BuffType.DissolveHeal)
                {
                    target.dissolveHealBuff.Add(buff);
                }

                // Self-buffs are not added to the caster's list of buffs placed on others.
                if (buff.caster.objId != buff.owner.objId)
                {
                    buff.caster.addOthersBuff.Add(buff);
                }

                // Buffs whose effect can be modified get their own copy of the desc. Otherwise the
                // config instance is shared by every buff using it.
                if (BattleSpellModify.SpellEffectHasModifyEffect(effectDesc))
                {
                    buff.spellEffectDesc = effectDesc.CloneDesc();
                }
                else
                {
                    buff.spellEffectDesc = effectDesc;
                }

                // The attacker defaults to the caster. ParamAttack falls back to the caster when
                // the cast gives no attacker.
                if (buff.attackIdType == BuffAttackIdType.Owner)
                {
                    buff.attacker = buff.owner;
                }
                else if (buff.attackIdType == BuffAttackIdType.ParamAttack && castParam.newBuffAttacker != null)
                {
                    buff.attacker = castParam.newBuffAttacker;
                }

                if (buff.buffType == BuffType.ShowCd)
                {
                    BattleObjExt.NotifyBuffCd(battle, buff);
                }

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(battle, "SpellBuffCreator.CreateBuff caster {0} owner {1} buff {2} layer {3} remain {4}", caster.objId, target.objId, buff.DescId, buff.Layer, buff.remainTime);
                }
            }

            // Runs for both new and existing buffs, so an existing link buff is registered again
            // on every application.
            if (buff.isLinkBuff)
            {
                SpellBuffSvc.AddLinkBuff(battle, buff);
            }

            // The view receives the requested addLayer, not the layers actually gained after the
            // cap. For example, at layer 4 of 5, adding 3 reports addLayer 3 with buffLayer 5.
            if (buffDesc.needNotifyView == 1)
            {
                // 广播协议
                AddBuffOutput output = MakeAddBuffOutput(buff, addLayer, hitIdx);
                BattleIOSvc.OnAddBuff(battle, output);
            }

            SpellBuffEvent.OnBuffCreate(battle, buff, castParam, hitIdx);
            // Fires with 1 on every successful call, including when an existing buff was only
            // refreshed or stacked.
            SpellBuffEvent.OnBuffNumChg(battle, buff.owner, 1);

            ScriptMainlandBase script = battle.mainlandScript;
            if (script != null && script._CreateBuff != null)	//系统脚本
                script._CreateBuff(battle, buff);

            BattleSpecialStatisticsSvc.StatistMaxBuffLayer(buff);

            return buff;
        }

        public static int GetBuffDuration(BattleHero caster, BattleHero target, int duration, SpellBuffDesc buffDesc)
        {
            // Zero means use the configured duration. A negative value skips every bonus and the
            // 100 floor and is returned unchanged.
            duration = duration == 0 ? buffDesc.duration : duration;
            if (duration > 0)
            {
                int positiveAdd = 0;
                int controlAdd = 0;
                switch ((BuffType)buffDesc.buffType)
                {
                    case ProtoCSClass.BuffType.Positive:
                        duration += caster.spellExt.addPositiveBuffTime + target.spellExt.beAddPositiveBuffTime;
                        positiveAdd = (int)caster.prop.GetValueNoCheck(CSPropIDType.DoPositiveAddTime);
                        duration += positiveAdd;
                        break;
                    case ProtoCSClass.BuffType.Negative:
                        duration += caster.spellExt.addNegativeBuffTime + target.spellExt.beAddNegativeBuffTime;
                        break;
                    case ProtoCSClass.BuffType.Control:
                        controlAdd = (int)caster.prop.GetValueNoCheck(CSPropIDType.DoControlTime);
                        duration += controlAdd;
                        break;
                    default:
                        break;
                }
                // Any positive duration ends up at least 100, even if the bonuses are negative.
                // For example, 50 with a -30 bonus gives 20, which is raised to 100.
                duration = System.Math.Max(100, duration);

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(target.Battle, "SpellBuffCreator.GetBuffDuration buff:{0} duration:{1} buffType:{2} positiveAdd:{3} controlAdd:{4}", buffDesc.id, duration, buffDesc.buffType, positiveAdd, controlAdd);
                }
            }

            // Reached only when both the passed and the configured duration are zero.
            if (duration == 0)		//虽然是允许的，但还是报个错，一般不存在使用空间，除非技术制作流程没有严格区分和控制
            {
                BattleLogExtension.Error(caster.Battle, "SpellBuffCreator.GetBuffDuration buff:{0} duration zero caster:{1}-{2}", buffDesc.id, caster.objId, caster.DescId);
            }
            return duration;
        }

        private static bool CheckBuffCreate(BattleObj battle, BattleHero caster, BattleHero target, SpellBuffDesc buffDesc, int buffId)
        {
            if (buffDesc.forceCasting == 1)
            { //特殊buff强制施放，例如投降的状态
                return true;
            }
            // Friendly casts skip both the control check and the buffType2 immunity check. Only
            // forceCasting is checked before this.
            if (BattleHeroSvc.CheckIsFriend(caster, target))
            {
                return true;
            }
            // Immunity to control fires the ImmueControlSpell event as a side effect before the
            // buff is rejected.
            if (buffDesc.buffType == (int)BuffType.Control)
            {
                if (HeroStateSvc.ImmuneBeControlled(target, true))
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        BattleLogExtension.Trace(battle, "SpellBuffCreator.CreateBuff target {0}-{1} buff {2} , target is NoControled, give up add Control buff", target.objId, target.DescId, buffId);
                    }
                    SpellBuffEvent.ActiveBuffOnEvent(battle, target, BuffEffectEvent.ImmueControlSpell, 0, null);
                    return false;
                }
            }

            int[] buffType2 = buffDesc.buffType2;
            for (int i = 0; i < buffType2.Length; i++)
            {
                // A single immune buffType2 entry is enough to reject the whole buff.
                if (HeroImmuneStateSvc.IsInState(target, (BuffType2)buffType2[i]))
                {
                    return false;
                }
            }

            return true;
        }

        private static BattleBuff ReplaceBuffOnLayerMax(BattleObj battle, BattleHero caster, BattleHero target, BattleBuff oldBuff, int newBuffId, SpellCastParam castParam, int hitIdx)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "SpellBuffCreator.ReplaceBuffOnLayerMax old buff {0} new buff {1}", oldBuff.DescId, newBuffId);
            }
            SpellBuffSvc.RemoveBuffObj(battle, target, oldBuff, 0, BuffRemoveEvent.SpellRemove, castParam.SpellId);
            //原有限制，新buff带走了
            return CreateBuff(battle, caster, target, newBuffId, oldBuff.Level, 1, 0, castParam, hitIdx);
        }

        private static BattleBuff ReplaceBuffByRelation(BattleObj battle, BattleHero caster, BattleHero target, BattleBuff oldBuff, int newBuffId, int duration, SpellCastParam castParam, int buffLevel, int hitIdx)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "SpellBuffCreator.ReplaceBuffByRelation old buff {0} new buff {1}", oldBuff.DescId, newBuffId);
            }
            // The old buff must be removed before the nested create. Otherwise the nested call
            // would find it again by the same buff id, take the Replace branch once more, and
            // never create the new buff.
            SpellBuffSvc.RemoveBuffObj(battle, target, oldBuff, 0, BuffRemoveEvent.SpellRemove, castParam.SpellId);
            return CreateBuff(battle, caster, target, newBuffId, buffLevel, 1, duration, castParam, hitIdx);
        }

        public static AddBuffOutput MakeAddBuffOutput(BattleBuff buff, int addLayer, int hitIdx)
        {
            var output = new AddBuffOutput();
            output.attackId = buff.attacker.objId;
            output.targetId = buff.owner.objId;
            output.buffId = buff.DescId;
            output.buffLevel = buff.Level;
            output.buffObjId = buff.objId;
            output.addLayer = addLayer;
            output.buffLayer = buff.Layer;
            output.remainTime = buff.remainTime;
            output.effectPosX = buff.owner.posX;
            output.effectPosZ = buff.owner.posZ;
            output.type = (int)BattleIOType.AddBuff;
            output.hitIdx = hitIdx;
            return output;
        }
    }
}
