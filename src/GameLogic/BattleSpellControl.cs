using System.Collections.Generic;
using Sog;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Drives a hero's cast through Prepare, Attack and Hit, and ends it on completion,
    /// interruption or death.
    /// </summary>
    static class BattleSpellControl
    {
        public static void UpdateHeroSpell(BattleObj battle, BattleHero hero)
        {
            //处理被释放者的技能免控
            if(hero._castSpellfreezeOtherTimeResumeTime != 0)
            {
                // 0 means no resume time is pending; once logic time reaches it, both freeze
                // fields reset together.
                if(battle.GetLogicTimeMs() >= hero._castSpellfreezeOtherTimeResumeTime)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        BattleLogExtension.Trace(battle, "BattleSpellControl.UpdateCastingSpellControl hero {0} at castSpellfreezeOtherTimeResumeTime {1}", hero.objId, hero._castSpellfreezeOtherTimeResumeTime);
                    hero._castSpellfreezeOtherTimeResumeTime = 0;
                    hero.castSuperSpellFreezeOther = 0;
                }
            }
            // The counter starts from zero for each hero's spell update.
            battle._scriptBattle._stackOverFlowCallCounter = 0;
            UpdateCastingSpellControl(battle, hero);
            BattleSpellBulletControl.UpdateBullet(battle, hero);
        }

        /// <summary>
        /// Stages fall through in one call: Prepare can hand over to Attack, and Attack to Hit, in
        /// the same tick when their times are zero. A stage time of -1 means the stage was just
        /// entered and its timer is not loaded yet, so loading it does not also count it down that
        /// tick.
        /// </summary>
        static void UpdateCastingSpellControl(BattleObj battle, BattleHero hero)
        {
            BattleSpellCastingInst spellInst = hero.spellCastingInst;
            if(spellInst._castingSpell == null)
            {
                return;
            }
            BattleSpell t_spell = spellInst._castingSpell;

            if (spellInst._castStage == SpellCastStage.Prepare)
            {
                if (spellInst._nextStageLeftTime == -1)
                {
                    int tm = t_spell.prepareTime;
                    //如果英雄释放成功则无修摇时间
                    if (spellInst._castParam.isHeroCastManualSpell == true)
                    {
                        tm = 0;
                    }
                    SpellBeginPrepare(battle, hero, tm);
                    // SpellBeginPrepare fires the PrepareCastSpell buff event; if the cast was
                    // cleared during it, there is nothing left to advance.
                    if(spellInst._castingSpell == null)
                    {
                        return;
                    }
                }
                else
                {
                    BattleLogicUpdate.UpdateTimeLeft(ref spellInst._nextStageLeftTime);
                }
                // A stage changes only on an exact 0, so the time-left value must land on 0 rather
                // than pass it.
                if (spellInst._nextStageLeftTime == 0)
                {
                    SpellBeginAttack(battle, hero);
                }
            }
            if (spellInst._castStage == SpellCastStage.Attack)
            {
                if (spellInst._nextStageLeftTime == -1)
                {
                    spellInst._nextStageLeftTime = t_spell.attackTime;
                }
                else
                {
                    BattleLogicUpdate.UpdateTimeLeft(ref spellInst._nextStageLeftTime);
                }
                if (spellInst._nextStageLeftTime == 0)
                {
                    SpellBeginHit(battle, hero);
                }
            }
            if (spellInst._castStage == SpellCastStage.Hit)
            {
                if (spellInst._nextStageLeftTime == -1)
                {
                    spellInst._nextStageLeftTime = t_spell.hitTime;
                }
                else
                {
                    BattleLogicUpdate.UpdateTimeLeft(ref spellInst._nextStageLeftTime);
                    BattleLogicUpdate.UpdateTimeLeft(ref spellInst._nextHitLeftTime);
                }
                if (spellInst._hittedCount < spellInst._needHitCount && spellInst._nextHitLeftTime == 0)
                {
                    SpellHit(battle, hero);
                }
                // The spell ends only once every needed hit has landed and the hit stage time has
                // run out. With hitTime 0 and one needed hit, it ends in the same tick as
                // SpellBeginHit.
                if (spellInst._hittedCount >= spellInst._needHitCount && spellInst._nextStageLeftTime == 0)
                {
                    EndSpell(battle, hero, false);
                }
            }
        }

        /// <summary>
        /// Runs prepare output, target selection, attack output and the attack buff event back to
        /// back, then one effect or bullet with hit index 1. spellCastingInst is never touched, and
        /// the PrepareCastSpell event, the AI target change and SpellHit output are not produced.
        /// </summary>
        public static void CastInstantSpell(BattleHero hero, BattleSpell spell, SpellCastParam castParam)
        {
            BattleObj battle = hero.Battle;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                BattleLogExtension.Trace(battle, "BattleSpellControl.CastInstantSpell hero {0} spell {1}", hero.objId, spell.DescId);
            NotifySpellPrepareOutput(hero, spell, castParam);
            CalcSpellAttackTarget(hero, spell, castParam);
            NotifySpellAttackOutput(hero, spell, castParam);
            OnSpellAttack(hero, spell, castParam);
            if (BattleSpellSvc.NeedCreateBulletOnHit(spell))
            {
                BattleSpellBulletControl.CreateBullet(hero, spell, castParam, 1);
            }
            else
            {
                BattleSpellSvc.DoSpellEffect(battle, spell, castParam, 1, 0u);
            }
        }

        static void OnSpellAttack(BattleHero hero, BattleSpell spell, SpellCastParam castParam)
        {
            // Only active spells with a selected target raise the attack buff event.
            if (BattleSpellSvc.IsActiveSpell(spell) == false)
            {
                return;
            }
            if (castParam.selectTarget == null)
            {
                return;
            }
            SpellBuffEvent.OnSpellAttack(hero.Battle, hero, castParam.selectTarget, castParam);
        }

        public static void CalcSpellAttackTarget(BattleHero hero, BattleSpell spell, SpellCastParam castParam)
        {
            global::EffectDesc attackTargetDesc = spell.attackTargetDesc;
            if (attackTargetDesc.targetType == 0)
            {
                castParam.attackTargetList = new List<EffectTarget>();
                castParam.attackTargetList.Add(new EffectTarget()
                {
                    targetType = ProtoCSClass.EffectTargetType.None,
                    hero = castParam.selectTarget,
                    posX = castParam.selectPosition.x,
                    posZ = castParam.selectPosition.z,
                });
                if (BattleSpellSvc.IsNormalSpell(spell) == true)
                {
                    // Split targets are added only for normal spells, and only when the hero's
                    // SplitAtcExtraNum is positive.
                    long sptArkAddNum = hero.GetPropNoCheck(ProtoCSClass.CSPropIDType.SplitAtcExtraNum);
                    //兼容策划挂一级属性做多目标伤害
                    if (sptArkAddNum > 0)
                    {
                        AddNormalAtkTarget(hero, spell, castParam, sptArkAddNum);
                    }
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        BattleLogExtension.Trace(hero.Battle, "BattleSpellControl.CalcSpellAttackTarget hero {0} selectTarget {1}", hero.DescId, castParam.selectTarget.DescId);
                }
            }
            else
            {
                castParam.attackTargetList = TargetSelectSvc.SelectEffectTarget(hero.Battle, castParam, attackTargetDesc);
            }
        }

        static void NotifySpellPrepareOutput(BattleHero hero, BattleSpell spell, SpellCastParam castParam)
        {
            if (AIScriptBattle.needJsonOutput == false)
            {
                return;
            }
            ProtoCSClass.SpellPrepareOutput rpt = new ProtoCSClass.SpellPrepareOutput();
            rpt.heroObjId = hero.objId;
            rpt.spellId = spell.DescId;
            rpt.spellLv = spell.Level;
            rpt.spellCastSeq = castParam.CastSeq;
            rpt.maxDist = BattleSpellSvc.GetSpellMaxDist(hero, spell);
            // With no selected target the id keeps its default, while the selected position is
            // always written.
            if (castParam.selectTarget != null)
            {
                rpt.target.selectTargetId = castParam.selectTarget.objId;
            }
            rpt.target.selectPosX = castParam.selectPosition.x;
            rpt.target.selectPosZ = castParam.selectPosition.z;
            hero.Battle.NotifyOutput(ProtoCSClass.BattleIOType.SpellPrepare, SerializeObj.Serialize(rpt));
        }

        static void NotifySpellAttackOutput(BattleHero hero, BattleSpell spell, SpellCastParam castParam)
        {
            if (AIScriptBattle.needJsonOutput == false)
            {
                return;
            }
            ProtoCSClass.SpellAttackOutput rpt = new ProtoCSClass.SpellAttackOutput();
            rpt.heroObjId = hero.objId;
            rpt.spellId = spell.DescId;
            rpt.spellLv = spell.Level;
            rpt.spellCastSeq = castParam.CastSeq;
            foreach (EffectTarget target in castParam.attackTargetList)
            {
                ProtoCSClass.SelectSpellTarget oneTarget = new ProtoCSClass.SelectSpellTarget();
                oneTarget.selectPosX = target.posX;
                oneTarget.selectPosZ = target.posZ;
                if (target.hero != null)
                {
                    oneTarget.selectTargetId = target.hero.objId;
                }
                rpt.targetList.Add(oneTarget);
            }
            hero.Battle.NotifyOutput(ProtoCSClass.BattleIOType.SpellAttack, SerializeObj.Serialize(rpt));
        }

        static void CheckChangeAITarget(BattleObj battle, BattleHero hero, BattleSpell spell, SpellCastParam castParam)
        {
            // The AI target switches only for a living, non-friendly selected target that is not
            // already the target in view.
            if (spell.changeAITarget == 1)
            {
                if (castParam.selectTarget != null)
                {
                    if (castParam.selectTarget.isDead == false)
                    {
                        if (castParam.selectTarget != hero.aiData._targetInView)
                        {
                            if (BattleHeroSvc.CheckIsFriend(castParam.selectTarget, hero) == false)
                            {
                                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                                    BattleLogExtension.Trace(battle, "BattleSpellControl.CheckChangeAITarget hero {0} spell {1} change ai target to {2}",
                                    hero.objId, spell.DescId, castParam.selectTarget.objId);
                                AIHeroBehavior.SetAITarget(hero, castParam.selectTarget);
                            }
                        }
                    }
                }
            }
        }

        static void SpellBeginPrepare(BattleObj battle, BattleHero hero, int prepareTime)
        {
            BattleSpellCastingInst spellInst = hero.spellCastingInst;
            BattleSpell spell = spellInst._castingSpell;
            SpellCastParam castParam = spellInst._castParam;
            spellInst._castStage = SpellCastStage.Prepare;
            spellInst._nextStageLeftTime = prepareTime;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                BattleLogExtension.Trace(battle, "BattleSpellControl.SpellBeginPrepare hero {0} spell {1}", hero.objId, spell.DescId);
            // The prepare report goes out before the AI target change and the buff event, so
            // output order follows the cast order.
            NotifySpellPrepareOutput(hero, spell, castParam);
            CheckChangeAITarget(battle, hero, spell, castParam);
            EffectTrigger et = new EffectTrigger()
            {
                triggerCaster = hero,
                triggerTarget = castParam.selectTarget,
                triggerHitIdx = 0,
                triggerSpellCastParam = castParam,
                triggerSpellCastSeq = castParam.CastSeq,
            };
            et.SetTriggerSpellObj(castParam.spellObj);
            SpellBuffEvent.ActiveBuffOnEvent(battle, hero, ProtoCSClass.BuffEffectEvent.PrepareCastSpell, 0, et);
        }
        static void SpellBeginAttack(BattleObj battle, BattleHero hero)
        {
            BattleSpellCastingInst spellInst = hero.spellCastingInst;
            BattleSpell spell = spellInst._castingSpell;
            SpellCastParam castParam = spellInst._castParam;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                BattleLogExtension.Trace(battle, "BattleSpellControl.SpellBeginAttack hero {0} spell {1}", hero.objId, spell.DescId);
            spellInst._castStage = SpellCastStage.Attack;
            // -1 lets the Attack block in this same tick load attackTime.
            spellInst._nextStageLeftTime = -1;
            CalcSpellAttackTarget(hero, spell, castParam);
            NotifySpellAttackOutput(hero, spell, castParam);
            OnSpellAttack(hero, spell, castParam);
        }
        static void SpellBeginHit(BattleObj battle, BattleHero hero)
        {
            BattleSpellCastingInst spellInst = hero.spellCastingInst;
            BattleSpell spell = spellInst._castingSpell;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                BattleLogExtension.Trace(battle, "BattleSpellControl.SpellBeginHit hero {0} spell {1}", hero.objId, spell.DescId);
            spellInst._castStage = SpellCastStage.Hit;
            // -1 lets the Hit block in this same tick load hitTime after the first hit below.
            spellInst._nextStageLeftTime = -1;
            // The first hit lands on entering the stage, whatever _needHitCount is; later hits
            // wait for _nextHitLeftTime.
            SpellHit(battle, hero);
        }
        /// <summary>
        /// Past the end of the array the last entry repeats. For example, {100, 200} gives a wait
        /// of 100 after hit 1, and 200 after hit 2 and every later hit. The array needs at least
        /// one entry.
        /// </summary>
        static int GetNextHitInterval(BattleSpellCastingInst spellInst)
        {
            BattleSpell spell = spellInst._castingSpell;
            int index = spellInst._hittedCount;
            if (index < spell.everyHitInterval.Length)
            {
                return spell.everyHitInterval[index];
            }
            return spell.everyHitInterval[spell.everyHitInterval.Length - 1];
        }
        static void SpellHit(BattleObj battle, BattleHero hero)
        {
            BattleSpellCastingInst spellInst = hero.spellCastingInst;
            BattleSpell spell = spellInst._castingSpell;
            SpellCastParam castParam = spellInst._castParam;
            // The interval is read before the count is incremented, so hit k (counting from 1)
            // sets the wait to everyHitInterval[k-1].
            spellInst._nextHitLeftTime = GetNextHitInterval(spellInst);
            int hitIndex = ++spellInst._hittedCount;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                BattleLogExtension.Trace(battle, "BattleSpellControl.SpellHit hero {0} spell {1} hitindex {2}", hero.objId, spell.DescId, hitIndex);
            // Bullet spells emit no SpellHit output here; the bullet receives the hit index
            // instead.
            if (BattleSpellSvc.NeedCreateBulletOnHit(spell))
            {
                BattleSpellBulletControl.CreateBullet(hero, spell, castParam, hitIndex);
            }
            else
            {
                if (AIScriptBattle.needJsonOutput)
                {
                    ProtoCSClass.SpellHitOutput rpt = new ProtoCSClass.SpellHitOutput();
                    rpt.heroObjId = hero.objId;
                    rpt.spellId = spell.DescId;
                    rpt.spellLv = spell.Level;
                    rpt.spellCastSeq = castParam.CastSeq;
                    rpt.hitIndex = hitIndex;
                    foreach (EffectTarget target in castParam.attackTargetList)
                    {
                        ProtoCSClass.SelectSpellTarget oneTarget = new ProtoCSClass.SelectSpellTarget();
                        oneTarget.selectPosX = target.posX;
                        oneTarget.selectPosZ = target.posZ;
                        if (target.hero != null)
                        {
                            oneTarget.selectTargetId = target.hero.objId;
                        }
                        rpt.targetList.Add(oneTarget);
                    }
                    battle.NotifyOutput(ProtoCSClass.BattleIOType.SpellHit, SerializeObj.Serialize(rpt));
                }
                BattleSpellSvc.DoSpellEffect(battle, spell, castParam, hitIndex, 0u);

            }
        }
        /// <summary>
        /// The order of checks sets precedence. A super spell cast or a system interrupt ends any
        /// spell, even a noInterrupt one. Stun ends anything not noInterrupt. Silence ends only
        /// non-normal spells. Any other event must be listed in the spell's interruptEvent. The
        /// caller guarantees a casting spell.
        /// </summary>
        static bool NeedInterrupt(BattleObj battle, BattleHero hero, SpellInterruptEvent interruptEvent)
        {
            BattleSpell battleSpell = hero.spellCastingInst._castingSpell;
            if(interruptEvent == SpellInterruptEvent.CastSuperSpell || interruptEvent == SpellInterruptEvent.SystemInterrup)
            {
                return true;
            }
            if(battleSpell.noInterrupt)
            {
                return false;
            }
            if(interruptEvent == SpellInterruptEvent.BeStunState)
            {
                return true;
            }
            if(interruptEvent == SpellInterruptEvent.BeSilenceState && BattleSpellSvc.IsNormalSpell(battleSpell) == false)
            {
                return true;
            }
            bool result = false;
            for (int i = 0; i < battleSpell.interruptEvent.Length; ++i)
            {
                if (battleSpell.interruptEvent[i] == (int)interruptEvent)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
        public static void InterruptSpell(BattleObj battle, BattleHero hero, SpellInterruptEvent interruptEvent, BattleHero attacker)
        {
            BattleSpell battleSpell = hero.spellCastingInst._castingSpell;
            if (battleSpell == null)
            {
                return;
            }
            if (NeedInterrupt(battle, hero, interruptEvent) == false)
            {
                return;
            }
            DoInterrupt(battle, hero, interruptEvent, attacker);
        }

        static void DoInterrupt(BattleObj battle, BattleHero hero, SpellInterruptEvent interruptEvent, BattleHero attacker)
        {
            BattleSpell spell = hero.spellCastingInst._castingSpell;
            SpellCastParam castParam = hero.spellCastingInst._castParam;
            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
                BattleLogExtension.Trace(battle, "BattleSpellControl.InterruptSpell hero {0} spell {1} be interrupt event {2}", hero.objId, spell.DescId, interruptEvent);
            if(AIScriptBattle.needJsonOutput == true)
            {
                ProtoCSClass.SpellInterruptOutput rpt = new ProtoCSClass.SpellInterruptOutput();
                rpt.heroObjId = hero.objId;
                rpt.spellId = spell.DescId;
                rpt.spellLv = spell.Level;
                rpt.spellCastSeq = castParam.CastSeq;
                rpt.reason = (int)interruptEvent;
                if (attacker != null)
                {
                    rpt.attackerId = attacker.objId;
                }
                battle.NotifyOutput(ProtoCSClass.BattleIOType.SpellInterrupt, SerializeObj.Serialize(rpt));
            }
            // EndSpell clears the casting state, so the report above reads spell and castParam
            // before it.
            EndSpell(battle, hero, true);
        }

        /// <summary>
        /// The null check makes a second call for the same cast do nothing. A normal finish fires
        /// OnCastSpell; an interrupt fires SkillBeInterrupt with the spell id instead.
        /// </summary>
        public static void EndSpell(BattleObj battle, BattleHero hero, bool isInterrupt)
        {
            if (hero.spellCastingInst._castingSpell == null)
            {
                return;
            }
            BattleSpell spell = hero.spellCastingInst._castingSpell;
            SpellCastParam castParam = hero.spellCastingInst._castParam;
            if (!isInterrupt)
            {
                SpellBuffEvent.OnCastSpell(battle, hero, castParam);
            }
            else
            {
                SpellBuffEvent.ActiveBuffOnEvent(battle, hero, ProtoCSClass.BuffEffectEvent.SkillBeInterrupt, spell.DescId, null);
            }
            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
                BattleLogExtension.Trace(battle, "BattleSpellControl.EndSpell hero {0} spell {1}", hero.objId, spell.DescId);

            if(spell != null)
            {
                spell.Clear();
            }
            hero.spellCastingInst.Clear();
        }
        public static void OnHeroDie(BattleObj battle, BattleHero hero)
        {
            if (hero.spellCastingInst._castingSpell == null)
            {
                return;
            }
            // Death skips NeedInterrupt, so even a noInterrupt spell ends here. It takes the
            // interrupt path and fires SkillBeInterrupt, not OnCastSpell.
            EndSpell(battle, hero, true);
        }

        public static void OnHurt(BattleObj battle, BattleHero hero, SpellCastParam castParam, ProtoCSClass.HurtDataOne hurt)
        {
            if (hero.spellCastingInst._castingSpell == null)
            {
                return;
            }
            if (hero.spellCastingInst._castingSpell.interruptBeDamage == false)
            {
                return;
            }
            if(HeroStateSvc.ImmuneBeControlled(hero, true) == true)
            {
                return;
            }
            // The time is recorded before InterruptSpell decides, so it is set even when
            // NeedInterrupt declines, for example when BeDamage is not listed for the spell.
            hero.spellCastingInst._lastLostHpInterruptTime = battle.GetLogicTimeMs();
            // castParam belongs to the damaging cast, so its caster is reported as the attacker.
            InterruptSpell(battle, hero, SpellInterruptEvent.BeDamage, castParam.caster);
        }

        /// <summary>
        /// 主动技攻击目标中加入普通时目标.默认一个
        /// </summary>
        /// <param name="hero"></param>
        /// <param name="spell"></param>
        /// <param name="castParam"></param>
        /// <param name="extraNum">额外几个普通</param>
        public static void AddNormalAtkTarget(BattleHero hero, BattleSpell spell, SpellCastParam castParam, long extraNum)
        {
            // Extra targets need both a selected target, to aim the sector, and transParam, to
            // carry the damage reduction.
            if (castParam.transParam == null || castParam.selectTarget == null)
            {
                return;
            }
            int selfPositionX, selfPositionZ;
            // The sector has angle 120, is centred on the line from the hero to the selected
            // target, and reaches out to the spell's max distance.
            int angle = 120;
            selfPositionX = hero.posX;
            selfPositionZ = hero.posZ;
            int rightRangle = ILMath.GetAngle(hero.posX, hero.posZ, castParam.selectTarget.posX, castParam.selectTarget.posZ);
            int maxDist = BattleSpellSvc.GetSpellMaxDist(hero, spell);
            uint selTargetID = castParam.selectTarget.objId;
            int hitNum = 0;
            // Candidates are taken in creatures order until extraNum are found, so that order
            // decides which enemies are picked when more are in range.
            foreach (BattleHero tempTarget in hero.Battle.creatures)
            {
                //自己队友、原选定目标、死亡目标排除在外
                if (BattleHeroSvc.CheckIsFriend(tempTarget, hero) || tempTarget.objId == selTargetID||tempTarget.isDead)
                {
                    continue;
                }
                // The test uses the enemy's ModelRadius, so an enemy only partly inside the sector
                // still counts.
                if (ILMath.IsCollisionCircleSector(tempTarget.posX, tempTarget.posZ, tempTarget.ModelRadius, selfPositionX, selfPositionZ, maxDist, rightRangle, angle) == true)
                {
                    castParam.attackTargetList.Add(new EffectTarget()
                    {
                        targetType = ProtoCSClass.EffectTargetType.None,
                        hero = tempTarget,
                        posX = tempTarget.posX,
                        posZ = tempTarget.posZ
                    });
                    hitNum++;
                    if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        TraceLog.Trace("BattleSpellControl.AddNormalAtcTarget AddTarget {0} Target {1} spell {2}", hero.objId, tempTarget.objId, spell.DescId);
                    if (hitNum >= extraNum)
                    {
                        break;
                    }
                }
            }
            // The reduction is applied once per cast, however many extra targets were added. For
            // example, extraNum 3 with two enemies in range adds two targets and subtracts
            // SplitAtcSubRate once.
            if (hitNum > 0)
            {
                castParam.transParam.extraDamageAddRate -= hero.GetPropNoCheck(ProtoCSClass.CSPropIDType.SplitAtcSubRate);
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                TraceLog.Trace("BattleSpellControl.AddNormalAtcTarget hero {0} SelectTarget {1} spell {2}", hero.objId, selTargetID, spell.DescId);
        }
    }
}
