using ProtoCSClass;
using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// Tower-defence wave flow. A wave starts, spawns its monsters at set times, ends when all are
    /// spawned and SideB is dead, then waits waveEndWaitTimeCfg before the next one.
    /// </summary>
    static class BattleTDSvc
    {
        internal static void HeroEnterCardList(BattleObj battle, BattleHero hero)
        {
            // The hero joins the card list before the config lookup, so it stays listed even when
            // its HeroDesc is missing and its tdHero fields are left unset.
            battle.heroACardList.Add(hero);

            var heroDesc = HeroDescMgr.Instance.GetConfig(hero.DescId);
            if (heroDesc == null)
            {
                battle.Error("BattleTDSvc.HeroEnterCardList hero {0} no HeroDesc", hero.DescId);
                return;
            }

            hero.tdHero.outCost = heroDesc.tdOutFightCost;
            hero.tdHero.outFight = false;
        }

        internal static void InitTDHeros(BattleObj battle)
        {
            // Replaces any earlier TDData, so wave progress restarts from a fresh object.
            battle.tdData = new TDData();

            NotifyCardInfo(battle);
        }

        /// <summary>
        /// Sends the cards still held. Built and sent only when JSON output is on; it reads
        /// tdHero.outCost, so HeroEnterCardList must run first.
        /// </summary>
        static void NotifyCardInfo(BattleObj battle)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                TDHeroCardInfo tdHeroCardInfo = new TDHeroCardInfo();

                foreach (var hero in battle.heroACardList)
                {
                    TDHeroCardOne one = new TDHeroCardOne();
                    one.objId = hero.objId;
                    one.descId = hero.DescId;
                    one.cost = hero.tdHero.outCost;
                    one.hpMax = hero.GetHpMax();
                    one.hp = hero.GetHp();
                    tdHeroCardInfo.cardList.Add(one);
                }

                battle.NotifyOutput(BattleIOType.TDHeroCardInfo, SerializeObj.Serialize(tdHeroCardInfo));
            }
        }


        internal static void OnBattleTDWaveStart(BattleObj battle)
        {
            // Spawn times in each wave are measured from this timestamp.
            battle.tdData.waveStartTime = battle.GetLogicTimeMs();
            
            BattleIOSvc.OnBattleWaveStart(battle);
        }

        public static void CheckNewWaveNeedStart(BattleObj battle)
        {
            if (battle.combatType != MainlandCombatType.TowerDefense)
            {
                return;
            }

            TDData tdData = battle.tdData;

            // A new wave may start only once the current one has ended, which OnWaveEnd marks by
            // setting endedWaveIndex.
            if (tdData.endedWaveIndex != tdData.waveIndex)
            {
                return;
            }

            // For example, with waveEndStartTime 10000 and waveEndWaitTimeCfg 3000, the next wave
            // starts at logic time 13000 or later.
            if (tdData.waveEndStartTime + tdData.waveEndWaitTimeCfg > battle.GetLogicTimeMs())
            {
                return;
            }

            // waveIndex stops at the last wave, so the finish check still sees it.
            if (tdData.waveIndex + 1 >= tdData.waves.Length)
            {
                return;
            }
            tdData.waveIndex += 1;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleTDSvc.CheckNewWaveNeedStart battle {0} wave {1} wait reward select timeout, start new wave", battle.BattleId, tdData.waveIndex, tdData.waveIndex + 1);
            }

            OnBattleTDWaveStart(battle);
        }

        public static void UpdateTDMonsterSpawn(BattleObj battle)
        {
            if (battle.combatType != MainlandCombatType.TowerDefense)
            {
                return;
            }

            TDMonsterWave curWave = battle.tdData.waves[battle.tdData.waveIndex];
            // Spawns must be sorted by time. The loop stops at the first one not yet due, and it
            // can spawn several in one tick when more are due.
            while (curWave.spawnIndex < curWave.spawns.Length)
            {
                TDMonsterSpawn nextSpawn = curWave.spawns[curWave.spawnIndex];
                if (battle.GetLogicTimeMs() - battle.tdData.waveStartTime < nextSpawn.time)
                {
                    break;
                }

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BattleTDSvc.UpdateTDMonsterSpawn battle {0} wave {1} spawnIndex {2} time {3} monsterId {4} need spawn", battle.BattleId, battle.tdData.waveIndex, curWave.spawnIndex, nextSpawn.time, nextSpawn.monsterId);
                }

                // The index moves on before the monster is created, so a spawn is never processed
                // twice.
                curWave.spawnIndex += 1;
                BattleHero newMonster = BattleInitSvc.CreateMonster(battle, nextSpawn.monsterId, nextSpawn.featureId, nextSpawn.propId, (int)BattleSide.SideB, nextSpawn.posX, nextSpawn.posZ, 180, null);
                BattleControl.HeroEnterMap(battle, newMonster);
                BattleIOSvc.OnHeroEnterOne(battle, newMonster);
            }

        }

        public static void CheckOneWaveEnd(BattleObj battle)
        {
            if (battle.combatType != MainlandCombatType.TowerDefense)
            {
                return;
            }

            TDData tdData = battle.tdData;

            // An equal index means this wave has already ended and the battle is in the wait
            // before the next wave.
            if (tdData.endedWaveIndex == tdData.waveIndex)
            {
                return;
            }

            TDMonsterWave curWave = tdData.waves[battle.tdData.waveIndex];

            // A wave cannot end while spawns are still pending, even if every monster spawned so
            // far is dead.
            if (curWave.spawnIndex < curWave.spawns.Length)
            {
                return;
            }

            if (!BattleHeroSvc.SideHeroAllDead(battle, BattleSide.SideB))
            {
                return;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleTDSvc.CheckOneWaveEnd battle {0} wave {1} all monster die, wave end", battle.BattleId, tdData.waveIndex);
            }

            OnWaveEnd(battle);
        }

        static void OnWaveEnd(BattleObj battle)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleTDSvc.CalcReward battle {0} wave {1}", battle.BattleId, battle.tdData.waveIndex);
            }

            List<int> idList = CalcWaveReward(battle);

            BattleIOSvc.OnBattleTDWaveEnd(battle, idList);

            TDData tdData = battle.tdData;
            // Setting these two fields arms CheckNewWaveNeedStart and stops CheckOneWaveEnd from
            // ending the same wave again.
            tdData.endedWaveIndex = tdData.waveIndex;
            tdData.waveEndStartTime = battle.GetLogicTimeMs();
        }

        static List<int> CalcWaveReward(BattleObj battle)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleTDSvc.CalcReward battle {0} wave {1}", battle.BattleId, battle.tdData.waveIndex);
            }

            // Every wave currently reports an empty reward list.
            return new List<int>();
        }

        /// <summary>
        /// Puts a held card on the field when tdData.costValue pays its outCost: the card leaves
        /// heroACardList and the hero enters the map. Otherwise the request is refused (ret -1).
        /// </summary>
        public static void ProcessHeroOutReq(BattleObj battle, TDHeroOutInput heroOut)
        {
            if (battle.combatType != MainlandCombatType.TowerDefense)
            {
                return;
            }

            TDData tdData = battle.tdData;
            BattleHero hero = battle.heroACardList.Find(h => h.objId == heroOut.objId);
            if (hero == null)
            {
                battle.Debug("BattleTDSvc.ProcessHeroOutReq battle {0} hero {1} not in card list", battle.BattleId, heroOut.objId);
                BattleIOSvc.OnTDHeroOut(battle, heroOut.objId, -1);
                return;
            }

            if (tdData.costValue < hero.tdHero.outCost)
            {
                battle.Debug("BattleTDSvc.ProcessHeroOutReq battle {0} hero {1} cost {2} > costValue {3}", battle.BattleId, heroOut.objId, hero.tdHero.outCost, tdData.costValue);
                BattleIOSvc.OnTDHeroOut(battle, heroOut.objId, -1);
                return;
            }

            tdData.costValue -= hero.tdHero.outCost;
            hero.tdHero.outFight = true;
            battle.heroACardList.Remove(hero);

            BattleControl.HeroEnterMap(battle, hero);
            BattleSpecialStatisticsSvc.InitStatist(hero);
            BattleIOSvc.OnHeroEnterOne(battle, hero);
            BattleIOSvc.OnTDHeroOut(battle, heroOut.objId, 0);
            NotifyCardInfo(battle);
        }
    }
}
