using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// 多阶段战斗脚本
    /// </summary>
    class ScriptManyStageRaid : ScriptMainlandBase
    {
        public ScriptManyStageRaid()
        {
            _OnBattleInit = OnBattleInit;
            _GetBattleFinishType = GetBattleFinishType;
            _OnBattleStageFinish = OnBattleStageFinish;
        }

        public int OnBattleInit(BattleObj battle)
        {
            // Stages count from 1. OnEnterNewStage advances nowStage and refuses to go past
            // maxStage.
            battle.nowStage = 1;
            battle.maxStage = battle.mainlandDesc.maxStage;
            return 0;
        }

        public BattleResultType GetBattleFinishType(BattleObj battle)
        {
            MainlandDesc descMainland = battle.mainlandDesc;
            if (descMainland.timeLimit > 0 && battle.GetLogicTimeMs() > descMainland.timeLimit * 1000)
            {
                return BattleResultType.FailedTimeout;
            }
            if (BattleHeroSvc.SideHeroAllDead(battle, BattleSide.SideA))
            {
                return BattleResultType.Failed;
            }
            // A stage counts as cleared on effectWin, or when no monster groups remain and side B
            // is all dead.
            if (battle.effectWin ||
                (battle.monsterGroupInfos.Count == 0 && BattleHeroSvc.SideHeroAllDead(battle, BattleSide.SideB)))
            {
                // This check is polled repeatedly, so the finishStage guard makes the stage-end
                // notice and pause happen once per stage.
                if (battle.finishStage < battle.nowStage)
                {
                    battle.finishStage = battle.nowStage;
                    // The last stage is not paused. Success is returned instead.
                    if (battle.finishStage != battle.maxStage)
                    {
                        battle.NotifyBattleStageEnd();
                        battle._scriptBattle._pauseBattle = true;
                    }
                }
                if (battle.finishStage >= battle.maxStage)
                {
                    return BattleResultType.Success;
                }
            }
            return BattleResultType.None;
        }

        /// <summary>
        /// The pause is cleared first, then BattleStageEndDealHero steps the battle 330 times.
        /// After that, everything not on side 1 and every side-1 creature with LineupPos 0 or less
        /// is removed.
        /// </summary>
        public void OnBattleStageFinish(BattleObj battle)
        {
            battle._scriptBattle._pauseBattle = false;
            BattleStageEndDealHero(battle);
            for (int i = 0; i < battle.creatures.Count; i++)
            {
                BattleHero creature = battle.creatures[i];
                if (creature.initSide != 1 || creature.heroInfo.LineupPos <= 0)
                {
                    BattleHeroSvc.RemoveHero(creature, HeroDieReson.SKillRemove);
                }
            }
            OnEnterNewStage(battle, battle.nowStage + 1);
        }

        private void OnEnterNewStage(BattleObj battle, int newStage)
        {
            battle.effectWin = false;
            battle._scriptBattle._pauseBattle = false;
            // A stage past maxStage, or equal to the current one, logs an error and leaves
            // nowStage and the monsters unchanged.
            if (newStage <= battle.maxStage && newStage != battle.nowStage)
            {
                battle.nowStage = newStage;
                InitBattleStage(battle);
                battle.NotifyBattleStageInitFinish();
                return;
            }
            battle.Error("OnBattleEnterNextStage error stage {0} {1}", newStage, battle.maxStage);
        }

        private static void InitBattleStage(BattleObj battle)
        {
            foreach (var hero in battle.creatures)
            {
                // Living creatures return to the position of their own lineup slot. Those with no
                // linepos stay where they are.
                if (!hero.IsDead())
                {
                    LinePos linePos = BattleLinePosSvc.GetCreateLinePos(battle, hero.initSide, hero.heroInfo.LineupPos);
                    if (linePos != null)
                    {
                        Fixed64Vector3 pos = GameUtils.IntFloatToFixedPos(linePos.PosX, linePos.PosZ);
                        BattleMapSvc.ForceSetPosition(hero, pos);
                    }
                }
            }
            BattleInitSvc.BattleStageInitMonster(battle);
            battle.Debug("InitBattleStage battle {0} {1} stage {2}", battle.BattleId, battle.MainlandId, battle.nowStage);
        }

        private static void BattleStageEndDealHero(BattleObj battle)
        {
            //不能在这里处理特殊禁止行为，中间有循环处理，会导致长时逻辑卡顿，应该在放技能之前处理
            foreach (var hero in battle.creatures)
            {
                if (!hero.isDead)
                {
                    HeroStateSvc.AddState(hero, HeroStateID.SystemNoAction);
                }
            }
            // All 330 updates run inside this call with every living creature held by
            // SystemNoAction. The freeze resume time is zeroed before each step.
            for (int i = 0; i < 330; i++)
            {
                battle._playerHeroCastSuperSpellFreezeOtherResumeTime = 0;
                BattleLogicUpdate.Update(battle);
            }

            // Only creatures still alive after the updates get SystemNoAction removed.
            foreach (var hero in battle.creatures)
            {
                if (!hero.isDead)
                {
                    HeroStateSvc.SubState(hero, HeroStateID.SystemNoAction);
                }
            }
        }
    }
}
