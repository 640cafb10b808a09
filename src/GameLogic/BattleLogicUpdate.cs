using System.Collections.Generic;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    static class BattleLogicUpdate
    {
        /// <summary>
        /// Heroes are updated, and this frame's dead removed, before the finish check, so the check
        /// sees this frame's deaths.
        /// </summary>
        public static void Update(BattleObj battle)
        {
            if (battle.IsBattleFinished())
            {
                return;
            }
            UpdateAllHero(battle);
            if (battle.monsterGroupCheckTime > 0)
            {
                BattleMonsterGroupSvc.UpdateMonsterGroup(battle);
            }
            if (battle.combatType == MainlandCombatType.TowerDefense)
            {
                BattleTDSvc.CheckNewWaveNeedStart(battle);
                BattleTDSvc.UpdateTDMonsterSpawn(battle);
            }
            UpdateBattleFinish(battle);
        }

        /// <summary>
        /// Once finishType is nonzero it is never recomputed here. No finish is checked during the
        /// first 1000 ms of logic time.
        /// </summary>
        public static void UpdateBattleFinish(BattleObj battle)
        {
            if (battle.finishType != 0)
            {
                return;
            }

            if (battle.GetLogicTimeMs() < 1000)
            {
                return;
            }

            battle.finishType = (int) BattleControl.GetBattleFinishedType(battle);
            if (battle.finishType == 0)
            {
                return;
            }
            battle.battleStats.Result = battle.finishType;
            BattleRelic.OnBattleEnd(battle, (BattleResultType)battle.finishType);
            BattleLogExtension.Debug(battle, "BattleLogicUpdate.UpdateBattleFinish battle {0} finish {1}",
                battle.BattleId, (BattleResultType)battle.finishType);
            BattleControl.OnBattleFinished(battle);
        }

        /// <summary>
        /// True while the hero is jumping or knocked back by a skill cast by another object.
        /// </summary>
        static bool CheckHeroAction(BattleHero hero)
        {
            //是否停止移动
            if ((hero.aiData._action == HeroActionType.Jump || hero.aiData._action == HeroActionType.KnockBack) && hero.aiData._skillMoveCasterObjid != hero.objId)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Iterating from the end means creatures appended during the loop are not updated until
        /// the next frame.
        /// </summary>
        static void UpdateAllHero(BattleObj battle)
        {
            var logicTime = battle.GetLogicTimeMs();
            //hero逐个在地图移动，并确认新的安全点
            if (logicTime >= battle._playerHeroCastSuperSpellFreezeOtherResumeTime)
            {
                for (int i = battle.commanderList.Count - 1; i >= 0; --i)
                {
                    var hero = battle.commanderList[i];
                    UpdateHero(battle, hero);
                }
            }
            for (int i = battle.creatures.Count - 1; i >= 0; --i)
            {
                var hero = battle.creatures[i];
                if (hero.isDead)
                {
                    continue;
                }
                // While a super-spell freeze is active, only heroes with castSuperSpellFreezeOther
                // set keep updating.
                if (logicTime >= battle._playerHeroCastSuperSpellFreezeOtherResumeTime || hero.castSuperSpellFreezeOther != 0)
                {
                    UpdateHero(battle, hero);
                }

                // Pausing ends the whole frame here, which also skips dead-hero cleanup and the
                // freeze reset.
                if (battle._scriptBattle._pauseBattle)
                {
                    return;
                }
            }

            // The freeze end time goes back to 0 once reached, so the resume output is sent only
            // once.
            if (battle._playerHeroCastSuperSpellFreezeOtherResumeTime > 0 &&
                logicTime >= battle._playerHeroCastSuperSpellFreezeOtherResumeTime)
            {
                battle._playerHeroCastSuperSpellFreezeOtherResumeTime = 0;
                if (AIScriptBattle.needJsonOutput)
                {
                    SuperSpellFreezeOtherResumeOutput output = new SuperSpellFreezeOtherResumeOutput();
                    battle.NotifyOutput(BattleIOType.SuperSpellFreezeOtherResume, SerializeObj.Serialize(output));
                }
            }
            UpdateDeadHero(battle);
            SpellBuffSvc.UpDateLinkData(battle);
        }

        static void UpdateHero(BattleObj battle, BattleHero hero)
        {
            //丢失视野的英雄只update bullet ,离开逻辑处，已经停止updateBuff，不在战场，等待下一次进入战场
            if (hero.isLeave && hero.leaveBattleData != null)
            {
                // 33 ms is one frame, as in UpdateTimeLeft. The value is clamped at 0.
                hero.leaveBattleData.leaveTimeMs -= 33;
                if (hero.leaveBattleData.leaveTimeMs < 0)
                {
                    hero.leaveBattleData.leaveTimeMs = 0;
                }
                BattleSpellBulletControl.UpdateBullet(battle, hero);
                ReturnCondType returnType;
                if (SpellEffectLeaveBattle.CheckCanReturn(battle, hero, hero.leaveBattleData, out returnType))
                {
                    SpellEffectLeaveBattle.OnHeroReturnBattle(battle, hero, (int)returnType);
                }
                return;
            }

            // The number of logic ticks scales with attack speed and can be 0 or more than 1 in a
            // single frame.
            int logicCount = CalcHeroLogicUpdateFrameAfterModify(hero);
            for (int c = 0; c < logicCount; c++)
            {
                //CD
                BattleSpellCDSvc.UpdateSpellCD(hero);

                // A freezing caster still advances CD and spells but skips AI and map-actor
                // movement.
                if (hero.castSuperSpellFreezeOther == 0)
                {
                    UpdateHeroAI(hero);
                }

                if (battle._scriptBattle._pauseBattle)
                {
                    return;
                }

                if (hero.castSuperSpellFreezeOther == 0)
                {
                    //NxCore这个冻结不能会复原的，不然AI消息就没法停止了
                    hero.MapActor.UpdateOneFrame();
                }
                //bullet
                BattleSpellControl.UpdateHeroSpell(battle, hero);
            }
            
            // Buffs, signs and position sync run once per frame, not once per logic tick. The
            // global sign update runs once for each hero updated.
            if (hero.castSuperSpellFreezeOther == 0)
            {
                BattleSpellBuffUpdate.UpdateBuff(battle, hero);

                BattleSignSvc.UpdateSign(hero);
                
                BattleGlobalSignSvc.UpdateSign(battle);

                hero.SyncPosFacingFromAIMapActor();
            }
        }

        static void UpdateHeroAI(BattleHero hero)
        {
            if (hero.heroType == HeroType.MagicField)
            {
                AIMagicFieldBehavior.Update(hero);
            }
            else
            {
                AIHeroBehavior.Update(hero);
            }
        }

        /// <summary>
        /// The die handling runs only once per dead hero. The hero then stays in deadHeros while it
        /// still has bullets, so they keep updating. If passConditionType is 5 and
        /// passConditionParam equals its DescId, it is never taken out of deadHeros.
        /// </summary>
        static void UpdateDeadHero(BattleObj battle)
        {
            if (battle.deadHeros.Count == 0)
            {
                return;
            }

            bool haveDeadEnemyHero = false;
            for (int i = battle.deadHeros.Count - 1; i >= 0; i--)
            {
                var deadHero = battle.deadHeros[i];
                if (deadHero.alreadyTriggerDieEvent == false)
                {
                    deadHero.alreadyTriggerDieEvent = true;
                    SpellBuffEvent.RemoveBuffOnEvent(battle, deadHero, BuffRemoveEvent.OwnerDead, 0, 0);
                    BattleGlobalSignSvc.OnHeroDie(battle, deadHero);
                    battle.creatures.Remove(deadHero);
                    battle.creaturesMap.Remove(deadHero.objId);

                    if (deadHero.heroType == HeroType.MagicField)
                    { 
                        battle.magicFields.Remove(deadHero);
                    }
                    else
                    {
                        switch ((BattleSide) deadHero.initSide)
                        {
                            case BattleSide.SideA:
                            {
                                battle.herosA.Remove(deadHero);
                                break;
                            }
                            case BattleSide.SideB:
                            {
                                battle.herosB.Remove(deadHero);
                                // Only side B deaths trigger the monster-group and tower-defense
                                // wave checks.
                                haveDeadEnemyHero = true;
                                break;
                            }
                            case BattleSide.AllEnemy:
                            {
                                battle.pubEnemy.Remove(deadHero);
                                break;
                            }
                        }
                    }
                    if (deadHero.creator != null)
                    {
                        deadHero.creator.summons.Remove(deadHero);
                    }
                    deadHero.MapActor.RemoveAndDestroy();
                    BattleIOSvc.OnHeroDie(battle, deadHero);
                }

                if (deadHero.spellCastingInst._bulletList.Count > 0)
                {
                    BattleSpellBulletControl.UpdateBullet(battle, deadHero);
                }
                else
                {
                    if (battle.mainlandDesc.passConditionType == 5 &&
                        battle.mainlandDesc.passConditionParam == deadHero.DescId)
                    {
                        continue;
                    }
                    battle.deadHeros.RemoveAt(i);
                }
            }
            if (haveDeadEnemyHero)
            {
                BattleMonsterGroupSvc.OnHaveBSideHeroDie(battle);
                if (battle.combatType == MainlandCombatType.TowerDefense)
                {
                    BattleTDSvc.CheckOneWaveEnd(battle);
                }
            }
        }

        /// <summary>
        /// Subtracts one 33 ms frame and clamps at 0. Values of 0 or below are left unchanged.
        /// </summary>
        public static void UpdateTimeLeft(ref int timeLeft)
        {
            if (timeLeft > 0)
            {
                timeLeft -= 33;
                //表现帧时间，可能有缺失。
                if (timeLeft < 0)
                {
                    timeLeft = 0;
                }
            }
        }

        /// <summary>
        /// Accumulates OneFrameAddTime and spends it in whole logicTimeOneFrame1000 steps, keeping
        /// the remainder. Because the test is strict, at rate 0 the first frame gives 0 ticks and
        /// each later frame gives 1, with one full frame's time left over.
        /// </summary>
        static int CalcHeroLogicUpdateFrameAfterModify(BattleHero hero)
        {
            var battle = hero.Battle;
            hero.updateLogicTime += hero.OneFrameAddTime;
            int ret = 0;
            while (hero.updateLogicTime > battle.logicTimeOneFrame1000)
            {
                ret++;
                hero.updateLogicTime -= battle.logicTimeOneFrame1000;
            }
            return ret;
        }

        public static void UpdateAtkSpeedInfo(BattleHero hero)
        {
            var modifyRate = CalValidAtkSpeedModifyRate(hero);
            hero.AtkSpeedModifyRate = modifyRate;
            // modifyRate is per mille, so +500 adds 1.5 frames of time per frame. A rate of -1000
            // or below makes this 0 or negative, and the hero then gets no logic ticks.
            hero.OneFrameAddTime = hero.Battle.logicTimeOneFrame1000 * (1000 + modifyRate) / 1000L;
        }

        /// <summary>
        /// Magic fields, commanders, dead heroes and heroes in StaticAtkSpeed always get 0.
        /// </summary>
        static int CalValidAtkSpeedModifyRate(BattleHero hero)
        {
            if (hero.heroType == HeroType.MagicField || hero.heroType == HeroType.Commander || hero.isDead)
            {
                return 0;
            }

            if (hero.IsInState(HeroStateID.StaticAtkSpeed))
            {
                return 0;
            }
            
            var rateMul = hero.prop.GetValueNoCheck(CSPropIDType.AtkSpeedRate);
            var flatMul = hero.prop.GetValueNoCheck(CSPropIDType.AtkSpeedValue);
            if (rateMul == 0 && flatMul == 0)
            {
                return 0;
            }

            var battle = hero.Battle;

            var levelMul = battle.battleParam.atkSpeedLevelMul;
            var flatAdd = battle.battleParam.atkSpeedAdd;
            var modify = flatMul/(hero.level*levelMul + flatAdd + flatMul) + rateMul;
            if (modify == 0)
            {
                return 0;
            }
            // The result is clamped to [atkSpeedModifyMin, atkSpeedModifyMax].
            if (modify > battle.battleParam.atkSpeedModifyMax)
            {
                return battle.battleParam.atkSpeedModifyMax;
            }
            if (modify < battle.battleParam.atkSpeedModifyMin)
            {
                return battle.battleParam.atkSpeedModifyMin;
            }
            return (int)modify;
        }
    }
}
