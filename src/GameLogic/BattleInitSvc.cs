using Sog;
using System;
using System.Collections.Generic;
using ProtoCSClass;
using GameLogic;

namespace GameLogic
{
    /// <summary>
    /// Builds every combatant for a battle and places it before the fight starts.
    /// </summary>
    static class BattleInitSvc
    {
        public static void InitBattle(BattleObj battle)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleInitSvc.InitBattle battle {0} mainland {1}", battle.BattleId, battle.MainlandId);
            }

            MainlandDesc mainlandDesc = battle.mainlandDesc;
            if( mainlandDesc == null)
            {
                battle.Error("BattleInitSvc.InitBattle mainland {0} no MainlandDesc", battle.MainlandId);
                return;
            }
            // Order matters. Script data must exist before monster spawning calls the script hook.
            // Dungeon carry-over needs every creature already created. InitCheckHP runs after the
            // script's battle-init hook so it also covers HP changed there.
            InitMainlandScript(battle);
            InitCommander(battle);
            InitHero(battle);
            InitMonster( battle);
            InitDungeonInfo(battle);
            InitRandomNoMoveTime(battle);
            InitMainlandExt(battle);

            // A script init that returns -1 refuses the battle: InitFetal marks initError, and the
            // init-fail check below reports it.
            if (battle.mainlandScript != null && battle.mainlandScript._OnBattleInit != null
                && battle.mainlandScript._OnBattleInit(battle) == -1)
            {
                battle.InitFetal("BattleInitSvc.InitBattle battle {0} mainland {1} script {2} init fail",
                    battle.BattleId, battle.MainlandId, battle.mainlandScriptId);
            }
            
          

            InitCheckHP(battle);

            BattleIOSvc.OnBattleInit(battle);

            BattleRelic.InitDungeonRelic(battle);

            BattleSpecialStatisticsSvc.OnBattleInit(battle);

            BattleIOSvc.OnHeroEnter(battle, battle.herosA);
            BattleIOSvc.OnHeroEnter(battle, battle.herosB);

            // Hangup mainlands go on and complete even when an init error was raised. Every other
            // mainland type stops here and reports failure.
            if (battle.initError && mainlandDesc.mainlandType!=(byte)MainlandType.Mainland_hangup)
            {
                battle.Error( "BattleInitSvc.InitBattle battle {0} init Fail", battle.BattleId);
                BattleControl.OnBattleInitFail( battle);
                return;
            }

            battle.initCompleted = true;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleInitSvc.InitBattle battle {0} init succ", battle.BattleId);
            }
            
        }
       private static void InitMainlandExt(BattleObj battle)
        {
            if(battle.mainlandDesc ==null)
            {
                return;
            }
            MainlandDesc _desc = battle.mainlandDesc;
            // Every creature with the protected desc id gets the minimum HP rate needed to win.
            // Duplicates are all set.
            if(_desc.passConditionType ==(int)MainlandFinishCondition.DescIdHpLess)
            {
                foreach(BattleHero _hero in battle.creatures)
                {
                    if(_hero.DescId == _desc.passConditionParam)
                    {
                        _hero.minHpRateWin = _desc.passConditionParam2;
                        if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        {
                            battle.Trace("BattleInitSvc.InitMainlandExt desc {0} minHpRateWin {1}", _hero.DescId, _hero.minHpRateWin);
                        }
                    }
                }
            }
        }

        private static void InitMainlandScript(BattleObj battle)
        {
            ScriptMainlandBase script = battle.mainlandScript;
            if (script != null && script._CreateScriptData != null)
            {
                // The script data is created before any step that may run script hooks.
                battle.mainlandScriptData = script._CreateScriptData();
            }
        }
        private static void InitCommander(BattleObj battle)
        {
            BattleInfoAll info = battle.initBattleData;
            // A DescId of 0 or less means that side has no commander.
            if (info.CommanderInfoA.Commander.DescId > 0)
            {
                InitCommanderSide( battle, info.CommanderInfoA.Commander.DescId, info.CommanderInfoA.Commander.Level, BattleSide.SideA);
            }
            if (info.CommanderInfoB.Commander.DescId > 0)
            {
                InitCommanderSide( battle, info.CommanderInfoB.Commander.DescId, info.CommanderInfoB.Commander.Level, BattleSide.SideB);
            }
        }
        private static void InitHero(BattleObj battle )
        {
            // Tower defense builds the tower and card-list heroes and then returns, so no
            // employees or side B heroes are created.
            if (battle.combatType == MainlandCombatType.TowerDefense)
            {
                InitTowerBase(battle);
                InitTDHero( battle);
                return;
            }

            InitEmployeeHero(battle);
            InitHeroSide(battle, battle.initBattleData.HerosA, BattleSide.SideA);
            BattleHeroSvc.HerosProfAddprop(battle.herosA);
            // Side B heroes come from player data only in Arena and Simulator. Otherwise side B is
            // filled by monsters.
            if (battle.initBattleData.Type == CSBattleType.Arena || battle.initBattleData.Type == CSBattleType.Simulator)
            {
                InitHeroSide(battle, battle.initBattleData.HerosB, BattleSide.SideB);
                BattleHeroSvc.HerosProfAddprop(battle.herosB);
            }
           
        }
        public static void InitEmployeeHero(BattleObj battle)
        {
            battle.battleStats.DungeonEventId = battle.initBattleData.DungeonInfo.DungeonEventId;
            battle.battleStats.ChessEventId   = battle.initBattleData.DungeonInfo.ChessEventId;
            battle.battleStats.CampaignMapId  = battle.initBattleData.DungeonInfo.CampaignMapId;

            for (int i = 0; i < battle.initBattleData.DungeonInfo.Employees.Count; i++)
            {
                // Every employee uses the first PropId entry, whatever the difficulty. PropId must
                // be non-empty whenever there are employees.
                int propId = battle.initBattleData.DungeonInfo.PropId[0];
                BattleEmployee employee = battle.initBattleData.DungeonInfo.Employees[i];
                LinePos linePos = new LinePos();
                // If no dungeon hero shares the employee's serial number, the default LinePos is
                // used for placement.
                for (int k = 0; k < battle.initBattleData.DungeonInfo.DungeonHeroInfo.Count; k++)
                {
                    if (employee.SerialNum == battle.initBattleData.DungeonInfo.DungeonHeroInfo[k].SerialNum)
                    {
                        linePos = BattleLinePosSvc.GetCreateLinePos(battle, (int)BattleSide.SideA, employee.LineupPos);
                    }
                }
                // A non-null hero below means CreateMonster found this same config, so npcDesc is
                // set where it is read.
                MonsterBaseDesc npcDesc = MonsterBaseDescMgr.Instance.GetConfig(employee.DescId);

                var hero = CreateMonster(battle, employee.DescId, employee.FeatureId, propId, (int)BattleSide.SideA, linePos.PosX, linePos.PosZ);
                if (hero == null)
                {
                    battle.Error("BattleInitSvc.InitNormalMonster battle {0} mainland {1} create monster {2} fail", battle.BattleId, battle.MainlandId, employee.DescId);
                    continue;
                }
                hero.heroType = HeroType.Hero;
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    Sog.TraceLog.Trace("BattleInitSvc.InitEmployeeHero  TransDescID {0} to {1}", hero.DescId, npcDesc.heroId);
                }
                // The monster config drove creation. From here on the hero is identified by the
                // linked hero id, and the log above shows both ids.
                hero.DescId = npcDesc.heroId;
                hero.heroInfo.Dbhero.SerialNum = employee.SerialNum;
                hero.heroInfo.LineupPos = employee.LineupPos;
                BattleControl.HeroEnterMap(battle, hero);
            }
        }
        public static int InitHero(BattleObj battle, HeroInfo heroInfo, BattleSide side)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleInitSvc.InitHero hero {0}", heroInfo.Dbhero.DescId);
            }

            int desc_id = heroInfo.Dbhero.DescId;
            HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(desc_id);
            if (heroDesc == null)
            {
                battle.InitFetal("BattleInitSvc.InitHero hero {0} no HeroDesc", desc_id);
                return -1;
            }

            if (!BattleHeroSvc.IsVaildProfType((int)heroDesc.prof))
            {
                battle.InitFetal("BattleInitSvc.InitHero hero {0} invalid prof {1}", desc_id, heroDesc.prof);
                return -1;
            }
            
            BattleHero hero = new BattleHero((BattleObj)battle);
            hero.DescId = heroInfo.Dbhero.DescId;
            hero.RelatedHeroDescId = hero.DescId;
            hero.name = heroDesc.name;
            hero.heroInfo = heroInfo;
            hero.initSide = (int)side;
            hero.fightSide = (int)side;
            hero.ModelRadius = heroDesc.modelRadius;
            hero.race = (RaceType)heroDesc.race;
            hero.profProp = (ProfProp)heroDesc.prof;
            hero.profType = (ProfType)heroDesc.profType;
            hero.level = (int)EntityItemOperate.GetDBHeroValue(ref heroInfo.Dbhero, DBHeroItem.Level);
            hero.star = (int)EntityItemOperate.GetDBHeroValue(ref heroInfo.Dbhero, DBHeroItem.Star);
            hero.heroType = HeroType.Hero;
            hero.rangeType = (HeroRangeType)heroDesc.rangeType;

            // Side A faces 0 degrees and side B faces 180, toward each other.
            int facingAngle = side == BattleSide.SideA ? 0 : 180;
            InitHeroMapActor(hero, Sog.GameUtils.IntFloatToFixedPos(heroInfo.PosX, heroInfo.PosZ), (Fixed64)facingAngle);
            hero.objId = hero.MapActor.ObjId;
            // In tower defense the hero goes into the card list instead of onto the map, and no
            // statistics are started for it.
            if (battle.combatType == MainlandCombatType.TowerDefense)
            {
                BattleTDSvc.HeroEnterCardList(battle, hero);
            } else
            {
                BattleControl.HeroEnterMap(battle, hero);
                BattleSpecialStatisticsSvc.InitStatist(hero);
            }
            // Returns -1 on any failure and 0 on success. A hero that fails here has already been
            // placed on the map or card list.
            if (0 != BattleHeroSvc.InitHeroProp(battle, hero))
            {
                return -1;
            }
            if (0 != BattleSpellInitSvc.InitHeroSpell(battle, hero, heroDesc))
            {
                return -1;
            }
            BattleLogicUpdate.UpdateAtkSpeedInfo(hero);
            hero.MapActor.SetToWalk(hero.GetMoveSpeedFixed());
            hero.normalAttackCd = heroDesc.normalAttackCd;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleInitSvc.InitHero hero {0} succ", hero.DescId);
            }
            return 0;
        }
        public static void InitHeroSide(BattleObj battle, BattleSideInfo sideInfo, BattleSide side)
        {
            for (int i = 0; i < sideInfo.List.Count; ++i)
            {
                InitHero( battle, sideInfo.List[i], side);
            }
        }
        private static void InitTowerBase(BattleObj battle)
        {
            ulong battleId = battle.BattleId;
            MainlandTDDesc tdDesc = MainlandTDDescMgr.Instance.GetConfig(battle.MainlandId); 
            if (tdDesc == null)
            {
                battle.Error("BattleInitSvc.InitTower battle {0} mainlandId {1} no MainlandTDDesc", battleId, battle.MainlandId);
                return;
            }
            int towerId = tdDesc.towerId;
            BattleHero tower = CreateMonster( battle, towerId, tdDesc.towerFeatureId, tdDesc.towerPropId, (int)BattleSide.SideA, tdDesc.posX, tdDesc.posZ);
            // The tower always stands on side A at the position set in the tower defense config.
            BattleControl.HeroEnterMap(battle, tower);
        }

        private static void InitMonster(BattleObj battle)
        {
            // Combat types other than Normal and TowerDefense spawn no monsters here.
            switch (battle.combatType)
            {
                case MainlandCombatType.Normal:
                    InitNormalMonster(battle);
                    break;
                case MainlandCombatType.TowerDefense:
                    InitTDWaveMonster(battle);
                    break;
            }
        }

        private static MainlandSpawnDesc GetMainlandSpawnWithNewbieReplaceRule(BattleObj battle, MainlandDesc mainlandDesc)
        {
            int mainlandId = mainlandDesc.id;
            int spawnMainlandId = mainlandDesc.id;
            if (mainlandDesc.sceneNum > 1)
            {
                // A multi-scene mainland reads its spawn table from a derived id and skips the
                // newbie race rule. For example, mainland 10201 in scene 2 becomes 10201 * 1000 +
                // 2 = 10201002.
                spawnMainlandId = mainlandId * 1000 + battle.initBattleData.MainlandScene;
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BattleInitSvc.GetMainlandReplaceRuleNewbieSpawn replace mainland {0} to new mainland {1}, curr scene {2}", mainlandId, spawnMainlandId, battle.initBattleData.MainlandScene);
                }
                return MainlandSpawnDescMgr.Instance.GetConfig(spawnMainlandId);
            }

            int[] newbieMainlands = new int[] { 10201, 10202, 10203, 10204, 10209, 10210, 10211, 10212 };
            if (Array.IndexOf(newbieMainlands, mainlandId) < 0)
            {
                return MainlandSpawnDescMgr.Instance.GetConfig(mainlandId);
            }

            RaceType firstRace = RaceType.None;
            HeroDesc firstHeroDesc = HeroDescMgr.Instance.GetConfig(battle.initBattleData.FirstDescID);
            if (firstHeroDesc != null)
            {
                firstRace = (RaceType)firstHeroDesc.race;
            }
            // On the listed newbie mainlands, the race of the first hero picks the spawn table.
            // For 10201, Shen gives 102011, Yao gives 102012, and any other race, or a missing
            // HeroDesc, keeps 10201.
            if (firstRace == RaceType.Shen)
            {
                spawnMainlandId = mainlandId * 10 + 1;
            }
            else if (firstRace == RaceType.Yao)
            {
                spawnMainlandId = mainlandId * 10 + 2;
            }
            if (spawnMainlandId != mainlandId && AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleInitSvc.GetMainlandReplaceRuleNewbieSpawn replace mainland {0} to new mainland {1}", mainlandId, spawnMainlandId);
            }
            return MainlandSpawnDescMgr.Instance.GetConfig(spawnMainlandId);
        }
        private static void InitNormalMonster(BattleObj battle)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleInitSvc.InitNormalMonster mainland {0}", battle.MainlandId);
            }
            // Mainland id 0 spawns no monsters.
            if (battle.MainlandId == 0)
            {
                return;
            }
            ulong battleId = battle.BattleId;
            int mainlandId = battle.MainlandId;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleInitSvc.InitNormalMonster battle {0} mainlandId {1}", battleId, mainlandId);
            }
            MainlandDesc mainlandDesc = battle.mainlandDesc;
            if (mainlandDesc == null)
            {
                battle.InitFetal("BattleInitSvc.InitNormalMonster battle {0} mainlandId {1} no MainlandDesc", battleId, mainlandId);
                return;
            }
            MainlandSpawnDesc spawnDesc = GetMainlandSpawnWithNewbieReplaceRule(battle, mainlandDesc);
            if (spawnDesc == null)
            {
                battle.InitFetal("BattleInitSvc.InitNormalMonster battle {0} mainlandId {1} no MainlandSpawnDesc", battleId, mainlandId);
                return;
            }
            
            int[] lines = BattleLinePosSvc.ConvertSpawnMonsterLinePosIndex(spawnDesc);
            int monsterIndex = 0;
            int firstProp = 0;
            int dungeonFeatureId = 0;
            for (int i = 0; i < spawnDesc.monster_id.Length; ++i)
            {
                int monsterId = spawnDesc.monster_id[i];
                if (monsterId <= 0)
                    continue;
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BattleInitSvc.InitNormalMonster monster {0} index {1}", monsterId, i);
                }
                // Line slots are indexed by monsterIndex, not i. Zero ids and monsters taken by
                // the mainland script do not use up a slot. Dungeon monsters skipped below still
                // do, so the slots keep matching the saved enemy lineup positions.
                int linePos = lines[monsterIndex];
                LinePos pos = BattleLinePosSvc.GetCreateLinePos(battle, (int)BattleSide.SideB, linePos);
                int posX = pos.PosX;
                int posZ = pos.PosZ;

                int facing = 180;
                if (spawnDesc.posId[i] > 0)
                {
                    MainlandSpawnPosDesc stageJumpDesc = MainlandSpawnPosDescMgr.Instance.GetConfig(spawnDesc.posId[i]);
                    if (stageJumpDesc != null)
                    {
                        posX = stageJumpDesc.posX;
                        posZ = stageJumpDesc.posZ;
                        // A spawn position with facing 0 keeps the default 180.
                        if (stageJumpDesc.facing != 0)
                        {
                            facing = stageJumpDesc.facing;
                        }
                    }
                }
                Vector3IntFloat popPos = new Vector3IntFloat(posX, 0, posZ);
                ScriptMainlandBase script = battle.mainlandScript;
                // A nonzero result from the script's monster hook means the script handles this
                // monster itself. It is not created here and does not use a line slot.
                if (script != null && script._OnMonsterInit != null && script._OnMonsterInit(battle, monsterId, popPos) != 0)
                {
                    continue;
                }
                ++monsterIndex;

                int propId = spawnDesc.monsterPropId[i];

                //屈旗地图是1个线路能创建 多个npc  所以在这+判断
                if (mainlandDesc.mainlandType == (byte)MainlandType.Mainland_Dungeon)
                {
                    int diffculty = battle.initBattleData.DungeonInfo.Diffculty;
                    // A difficulty outside PropId returns from the whole method. Monsters not yet
                    // created, monster groups, the abyss boss and the side B team bonus are all
                    // skipped.
                    if (diffculty >= battle.initBattleData.DungeonInfo.PropId.Count)
                    {
                        Sog.TraceLog.Error("battleInitSvc dungeon error, diffcult {0} count {1}", diffculty, battle.initBattleData.DungeonInfo.PropId.Count);
                        return;
                    }
                    propId = battle.initBattleData.DungeonInfo.PropId[diffculty];
                    // Only when the saved enemy record belongs to this dungeon event: a saved
                    // enemy at this lineup position with zero HP means the monster is not spawned
                    // again.
                    if (battle.initBattleData.DungeonInfo.DungeonEventId == battle.initBattleData.DungeonInfo.EnemyInfo.EventId)
                    {
                        bool canCreate = false;
                        for (int k = 0; k < battle.initBattleData.DungeonInfo.EnemyInfo.Enemys.Count; k++)
                        {
                            if (battle.initBattleData.DungeonInfo.EnemyInfo.Enemys[k].LineupPos == linePos &&
                                battle.initBattleData.DungeonInfo.EnemyInfo.Enemys[k].Hp == 0)
                            {
                                canCreate = true;
                                break;
                            }
                        }
                        if (canCreate)
                        {
                            continue;
                        }
                    }
                }

                // Endless mainlands skip dead saved enemies the same way, without the difficulty
                // prop override.
                if (mainlandDesc.mainlandType == (byte)MainlandType.Mainland_Endless &&
          battle.initBattleData.DungeonInfo.DungeonEventId == battle.initBattleData.DungeonInfo.EnemyInfo.EventId)
                {
                    bool canCreate = false;
                    for (int k = 0; k < battle.initBattleData.DungeonInfo.EnemyInfo.Enemys.Count; k++)
                    {
                        if (battle.initBattleData.DungeonInfo.EnemyInfo.Enemys[k].LineupPos == linePos &&
                            battle.initBattleData.DungeonInfo.EnemyInfo.Enemys[k].Hp == 0)
                        {
                            canCreate = true;
                            break;
                        }
                    }
                    if (canCreate)
                    {
                        continue;
                    }
                }

                // In the wilderness, difficulty picks the prop id. An out-of-range difficulty
                // returns as in the dungeon case.
                if (mainlandDesc.mainlandType == (byte)MainlandType.Mainland_Wilderness)
                {
                    int diffculty = battle.initBattleData.DungeonInfo.Diffculty;
                    if (diffculty >= battle.initBattleData.DungeonInfo.PropId.Count)
                    {
                        Sog.TraceLog.Error("battleInitSvc Wilderness error, diffcult {0} count {1}", diffculty, battle.initBattleData.DungeonInfo.PropId.Count);
                        return;
                    }
                    propId = battle.initBattleData.DungeonInfo.PropId[diffculty];
                }

                if (dungeonFeatureId == 0)
                {
                    dungeonFeatureId = spawnDesc.monsterFeatureId[i]; // 记录当前地城类型的 feature
                }

                // firstProp is the prop id of the first monster actually created. Groups may
                // change it through ref, and the abyss boss uses the final value.
                if (firstProp == 0)
                {
                    firstProp = propId;
                }
                BattleHero hero = CreateMonster(battle, monsterId, spawnDesc.monsterFeatureId[i], propId, (int)BattleSide.SideB, popPos.x, popPos.z, facing);
                if (hero == null)
                {
                    battle.InitFetal("BattleInitSvc.InitNormalMonster battle {0} mainland {1} create monster {2} fail", battle.BattleId, battle.MainlandId, monsterId);
                    continue;
                }
                hero.heroInfo.LineupPos = (int)linePos;
                BattleControl.HeroEnterMap(battle, hero);
            }

            if (spawnDesc.groupId > 0)
            {
                BattleMonsterGroupSvc.InitMonsterGroups(battle, spawnDesc.groupId, ref firstProp);
            }

            // 异种事件, 每层一个boss，1个
            InitAbyssEventMonster(battle, mainlandDesc, firstProp);

            // The team profession bonus for monsters applies to side B only, after all monsters
            // and groups exist.
            if (battle.enableTeamAddProp)
            {
                BattleHeroSvc.HerosProfAddprop(battle.herosB);
            }
        }


        private static void InitAbyssEventMonster(BattleObj battle, MainlandDesc mainlandDesc, int firstProp)
        {
            // The abyss boss is created only when a dungeon event is set. It stands on the boss
            // line position and uses the same id for monster and feature.
            if (mainlandDesc.mainlandType == (byte)MainlandType.Mainland_Abyss &&
                battle.initBattleData.DungeonInfo.DungeonEventId > 0)
            {
                LinePos linePos = BattleLinePosSvc.GetCreateLinePos(battle, (int)BattleSide.SideB, (int)BossLinePosIndex.BossLinePos);
                int posX = linePos.PosX;
                int posZ = linePos.PosZ;
                int facing = 180;
                Sog.Vector3IntFloat popPos = new Sog.Vector3IntFloat(posX, 0, posZ);
                int bossId = (int)MonsterDescID.Abyss;
                BattleHero hero = CreateMonster(battle, bossId, bossId, firstProp, (int)BattleSide.SideB, popPos.x, popPos.z, facing);
                if (hero == null)
                {
                    battle.Error("BattleInitSvc.InitAbyssEventMonster battle {0} mainland {1} create monster {2} fail", battle.BattleId, battle.MainlandId, bossId);
                    return;
                }
                hero.heroInfo.LineupPos = (int)BossLinePosIndex.BossLinePos;
                BattleControl.HeroEnterMap(battle, hero);
            }
        }

        #region 第八关塔防
        private static void InitTDHero(BattleObj battle)
        {
            battle.Debug( "BattleInitSvc.InitTDHero mainland {0}", battle.MainlandId);

            InitHeroSide(battle, battle.initBattleData.HerosA, BattleSide.SideA);
            BattleTDSvc.InitTDHeros(battle);
        }
        private static void InitTDWaveMonster(BattleObj battle)
        {
            battle.Debug( "BattleInitSvc.InitTDWaveMonster mainland {0}", battle.MainlandId);

            ulong battleId = battle.BattleId;
            int mainlandId = battle.MainlandId;
            battle.Debug( "BattleInitSvc.InitTDWaveMonster battle {0} mainlandId {1}", battleId, mainlandId);

            if (battle.mainlandDesc == null)
            {
                battle.Error( "BattleInitSvc.InitTDWaveMonster battle {0} mainlandId {1} no MainlandDesc", battleId, mainlandId);
                return;
            }
            MainlandTDDesc tdDesc = MainlandTDDescMgr.Instance.GetConfig(battle.MainlandId);
            if (tdDesc == null)
            {
                battle.Error( "BattleInitSvc.InitTDWaveMonster battle {0} mainlandId {1} no MainlandTDDesc", battleId, battle.MainlandId);
                return;
            }

            int waveNum = tdDesc.waveCount;
            TDData tdData = battle.tdData;
            tdData.costValue = tdDesc.initCost;
            // -1 means no wave has ended yet.
            tdData.endedWaveIndex = -1;
            tdData.waveEndWaitTimeCfg = tdDesc.waveEndWaitTime;
            tdData.waves = new TDMonsterWave[waveNum];
            for (int i = 0; i < waveNum; ++i)
            {
                TDMonsterWave wave = new TDMonsterWave();
                tdData.waves[i] = wave;

                var spawnList = new List<TDMonsterSpawn>();
                for (int j = 0; j < tdDesc.spawnId.Length; ++j)
                {
                    int spawnId = tdDesc.spawnId[j];
                    if (spawnId != 0)
                    {
                        int posX = tdDesc.spawnPosX[j];
                        int posZ = tdDesc.spawnPosZ[j];

                        // Spawn rows are looked up by wave number starting at 1. A spawn point
                        // with no row for a wave adds nothing to it.
                        MainlandTDSpawnDesc tdSpawnDesc = MainlandTDSpawnDescMgr.Instance.GetConfig(spawnId, i + 1);
                        if (tdSpawnDesc == null)
                        {
                            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                            {
                                battle.Trace("BattleInitSvc.InitTDWaveMonster battle {0} mainlandId {1} spawnId {2} wave {3} no spawnDesc", battleId, mainlandId, spawnId, i + 1);
                            }
                            continue;
                        }
                        for (int k= 0; k < tdSpawnDesc.time.Length; ++k)
                        {
                            if (tdSpawnDesc.monsterid[k] == 0)
                            {
                                continue;
                            }
                            TDMonsterSpawn monster = new TDMonsterSpawn();
                            monster.time = tdSpawnDesc.time[k];
                            monster.monsterId = tdSpawnDesc.monsterid[k];
                            monster.featureId = tdSpawnDesc.monsterFeatureId[k];
                            monster.propId = tdSpawnDesc.monsterPropId[k];
                            monster.posX = posX;
                            monster.posZ = posZ;

                            //按怪物的出生时间排序
                            int idx = 0;
                            for (; idx < spawnList.Count; ++idx)
                            {
                                if (monster.time < spawnList[idx].time)
                                {
                                    break;
                                }
                            }
                            spawnList.Insert(idx, monster);
                        }
                    }
                }
                wave.spawns = spawnList.ToArray();
            }
        }
        #endregion


        public static BattleHero CreateMonster(BattleObj battle, int monsterId, int featureId, int propId, int side,
            int posX, int posZ, int rotation = 0, BattleHero caster = null)
        {
            MonsterBaseDesc monsterDesc = MonsterBaseDescMgr.Instance.GetConfig(monsterId);
            if (monsterDesc == null)
            {
                battle.InitFetal("BattleInitSvc.CreateMonster invalid monster {0}", monsterId);
                return null;
            }

            // 种族，职业 属性愿性定义的，我们就按公司编写的代码规范来严格把控。
            // 策划随意修改原表数值导致的问题，就不应该去做代码兼容处理。
            if (!BattleHeroSvc.IsVaildProfType((int)monsterDesc.profType))
            {
                battle.InitFetal("BattleInitSvc.CreateMonster hero {0} prof {1} IsVaildProf == false", monsterId, monsterDesc.prof);
                return null;
            }


            
            int level = 1;
            int star = 1;
            if (propId > 0)
            {
                MonsterPropDesc monsterPropDesc = MonsterPropDescMgr.Instance.GetConfig(propId);
                if (monsterPropDesc == null)
                {
                    battle.InitFetal("BattleInitSvc.CreateMonster invalid propId {0}", propId);
                    return null;
                }
                // Level and star default to 1 when propId is not positive or the config value is
                // not positive. The star is then raised to the linked hero's default star:
                // monsterStar 2 with defaultStar 3 gives 3.
                level = monsterPropDesc.monsterLv > 0 ? monsterPropDesc.monsterLv : 1;
                star = monsterPropDesc.monsterStar > 0 ? monsterPropDesc.monsterStar : 1;
                if (monsterDesc.heroId != 0)
                {
                    HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig((monsterDesc.heroId));
                    if (heroDesc == null)
                    {
                        battle.InitFetal("BattleInitSvc.CreateMonster {0} no HeroDesc", monsterDesc.heroId);
                        return null;
                    }
                    if (star < heroDesc.defaultStar)
                    {
                        star = heroDesc.defaultStar;
                    }
                }
            }
            BattleHero hero = new BattleHero((BattleObj)battle);
            hero.heroInfo = new HeroInfo();
            hero.heroInfo.Dbhero.DescId = monsterId;
            hero.DescId = monsterId;
            hero.RelatedHeroDescId = monsterDesc.heroId;
            hero.name = monsterDesc.name;
            hero.ModelRadius = monsterDesc.modelRadius;
            hero.noBlock = monsterDesc.noBlock == (int)CSBoolean.true_ ? true : false;
            hero.race = (RaceType)monsterDesc.race;
            hero.profProp = (ProfProp)monsterDesc.prof;
            hero.profType = (ProfType)monsterDesc.profType;
            hero.level = level;
            hero.star = star;
            hero.heroType = (HeroType)monsterDesc.heroType;
            hero.rangeType = (HeroRangeType)monsterDesc.rangeType;
            hero.specialType = (HeroSpecialType)monsterDesc.specialType;
            hero.propConfigId = propId;
            hero.featureConfigId = featureId;
            hero.samePriorityRandSpell = monsterDesc.samePriorityRand == 1;
            hero.stopCharge = monsterDesc.stopCharge == 1;
            hero.skipEnter = monsterDesc.skipEnter == 1;
            hero.initSide = side;
            hero.fightSide = side;
            InitHeroMapActor(hero, Sog.GameUtils.IntFloatToFixedPos(posX, posZ), (Fixed64)rotation);
            hero.objId = hero.MapActor.ObjId;

            // Stats are calculated only when both feature and prop ids are positive. Otherwise the
            // hero keeps whatever BattleHero starts with.
            if (featureId > 0 && propId > 0)
            {
                BattlePropCalcSvc.InitMonsterProp(hero, monsterDesc, featureId, propId);
            }

            //如果是防守方怪物   在这里直接给2个属性衰减
            if (hero.heroType == HeroType.Monster && hero.initSide == 2 && battle.initBattleData.DampingInfo.Count > 0)
            {
                hero.prop.DampingProp(battle.initBattleData.DampingInfo);
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BattleInitSvc.InitNormalMonster monster:{0}-{1} ", hero.objId, hero.DescId);
                }
            }


            BattleSpellInitSvc.InitMonsterSpell(hero, monsterDesc, propId, caster);
            // Walking speed is set after props and spells so the move speed reflects them.
            hero.MapActor.SetToWalk(hero.GetMoveSpeedFixed());
            hero.normalAttackCd = monsterDesc.normalAttackCd;
            hero.enterRandomNormalCd = monsterDesc.enterRadomCd;
            if (monsterDesc.surviveTime > 0)
            {
                hero.isHaveSurvieTime = true;
                hero.survieTime = monsterDesc.surviveTime;
            }
            if (monsterDesc.enterStopTime > 0)
            {
                hero.enterStopTime = monsterDesc.enterStopTime;
            }

            hero.aiData._destoryOnOwnerDie = (monsterDesc.destroyOnOwnerDie);
            BattleLogicUpdate.UpdateAtkSpeedInfo(hero);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleInitSvc.CreateMonster hero {0} succ", hero.DescId);
            }
            return hero;
        }
        public static BattleHero CreateCommander(BattleObj battle, int commanderId, int level, int side)
        {
            CommanderDesc commandeDesc = CommanderDescMgr.Instance.GetConfig(commanderId);
            if (commandeDesc == null)
            {
                battle.InitFetal("BattleInitSvc.CreateCommander invalid commander {0}", commanderId);
                return null;
            }

            int descId = commanderId;
            int propId = CommDefine.CommanderPropId;
            int featureId = CommDefine.CommanderFeatureId; 
            int linePos = CommDefine.CommanderLineUpPos;

            // Commanders stand on a fixed lineup position and use fixed prop and feature ids.
            LinePos pos = BattleLinePosSvc.GetLinePos(battle, side, linePos);
            if (pos == null)
            {
                battle.Error("BattleInitSvc.CreateCommander error pos {0} {1}", side, linePos);
                return null;
            }

            BattleHero commander = new BattleHero((BattleObj)battle);
            commander.heroInfo = new HeroInfo();
            commander.heroInfo.Dbhero.DescId = descId;
            commander.heroInfo.Dbhero.Level = level;
            commander.heroInfo.Dbhero.Star = commandeDesc.quality;
            commander.DescId = descId;
            // Commanders never block movement and never use physics.
            commander.noBlock = true;
            commander.heroType = HeroType.Commander;
            commander.star = commandeDesc.quality;
            commander.level = level;
            commander.propConfigId = propId;
            commander.featureConfigId = featureId;
            commander.initSide = side;
            commander.fightSide = side;
            commander.heroInfo.LineupPos = (int)linePos;
            int facingAngle = side == (int)BattleSide.SideA ? 0 : 180;
            InitHeroMapActor(commander, Sog.GameUtils.IntFloatToFixedPos(pos.PosX, pos.PosZ), (Fixed64)facingAngle);
            commander.objId = commander.MapActor.ObjId;
            if (featureId > 0 && propId > 0)
            {
                BattlePropCalcSvc.InitCommanderProp(commander, commandeDesc, featureId, propId);
            }
            BattleSpellInitSvc.InitCommanderSpell(commander, commandeDesc);
            BattleLogicUpdate.UpdateAtkSpeedInfo(commander);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleInitSvc.CreateCommander hero {0} succ", commander.DescId);
            }
            return commander;
        }
        private static void InitHeroMapActor(BattleHero hero, Fixed64Vector3 pos, Fixed64 facing)
        {
            hero.MapActor = new Sog.AIMapActor(hero.Battle._game, (int)hero.heroType);
            hero.MapActor._descId = hero.DescId;
            hero.MapActor._name = hero.name;
            hero.MapActor._side = hero.initSide;
            // ModelRadius is in thousandths. 500 gives a radius of 0.5.
            hero.MapActor._radius = (Fixed64)hero.ModelRadius / (Fixed64)1000;
            hero.MapActor._noBlock = hero.noBlock;
            bool usePhysics = hero.Battle._game.UsePhysicsAndPathFinding;
            // Commanders and magic fields never get physics, even when the game uses physics and
            // path finding.
            if (hero.heroType == HeroType.Commander
                || hero.heroType == HeroType.MagicField)
            {
                usePhysics = false;
            }
            hero.MapActor.CreateSteerableUnit(usePhysics, pos, facing);
            hero.SyncPosFacingFromAIMapActor();
            // Registers the actor at its starting position in the map.
            Sog.AIMapSvc.ChangePosition(hero.MapActor, hero.MapActor.WorldPos);
        }
        public static void OnHeroLeaveBattle(BattleHero hero)
        {
            hero.MapActor.RemoveAndDestroy();
        }
        public static void OnHeroReturnBattle(BattleHero hero)
        {
            bool usePhysics = hero.Battle._game.UsePhysicsAndPathFinding;
            if (hero.heroType == HeroType.MagicField)
            {
                usePhysics = false;
            }
            // Rebuilds the unit at the last world position and facing it had when it left.
            hero.MapActor.CreateSteerableUnit(usePhysics, hero.MapActor.WorldPos, (Fixed64)hero.facing);
            hero.SyncPosFacingFromAIMapActor();
        }
        private static void InitRandomNoMoveTime(BattleObj battle)
        {
            // Only Normal combat gets entry delays and stop points, and the arena integral script
            // is excluded.
            if (battle.combatType != MainlandCombatType.Normal)
            {
                return;
            }
            if (battle.mainlandScriptId == (int)MainlandTypeScriptId.ArenaIntegralScript)
            {
                return;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleInitSvc.InitRandomNoMoveTime mainland {0}", battle.MainlandId);
            }
            MainlandLinePosCfg lineCfg = BattleLinePosSvc.GetMainlandLinePosCfg(battle);
            int xOffset = 0;
            int randOffsetX = lineCfg.randOffsetX;
            int randOffsetZ = lineCfg.randOffsetZ;
            foreach (var hero in battle.herosA)
            {
                int msec = GetRandTimeNoMoveTimeByLinePos(battle, (int)(BattleSide.SideA), hero.GetLinepos());
                AIHeroMoveSvc.SetForceNoMoveTime(hero, msec);
                xOffset = lineCfg.enterMapStopDistanceA;
                int posX = hero.heroInfo.PosX;
                // Side A stop points are pushed forward by adding to Z, side B by subtracting.
                // Side A gets the random spread even without a configured line position. Side B
                // gets it only when one is found.
                int posZ = hero.heroInfo.PosZ + xOffset;
                LinePos linepos = BattleLinePosSvc.GetLinePos(battle, hero.initSide, hero.heroInfo.LineupPos);
                if (linepos != null)
                {
                    posX = linepos.PosX;
                    posZ = linepos.PosZ + xOffset;
                }
           
                if (!BattleLinePosSvc.IsMidLine(hero))
                {
                    if (randOffsetX > 0)
                    {
                        // The offset is r - Next(2r), which spans -r+1 to r. For r = 50, Next(100)
                        // gives 0..99, so the offset runs from 50 down to -49. Each draw advances
                        // the shared battle generator, so the order of heroes and of X before Z
                        // affects every later random result.
                        posX += randOffsetX - battle.Random.Next(randOffsetX * 2);
                    }
                    if (randOffsetZ > 0)
                    {
                        posZ += randOffsetZ - battle.Random.Next(randOffsetZ * 2);
                    }
                }
                hero.enterMapStopPos = Sog.GameUtils.IntFloatToFixedPos(posX, posZ);
            }

            foreach (var hero in battle.herosB)
            {
                int msec = GetRandTimeNoMoveTimeByLinePos(battle, (int)(BattleSide.SideB), hero.GetLinepos());
                
                // Side B monsters stay still for the base time plus their own enterStopTime from
                // the monster config.
                AIHeroMoveSvc.SetForceNoMoveTime(hero,(msec + hero.enterStopTime));

                xOffset = lineCfg.enterMapStopDistanceB;
                int posX = hero.heroInfo.PosX;
                int posZ = hero.heroInfo.PosZ - xOffset;
                LinePos linepos = BattleLinePosSvc.GetLinePos(battle, hero.initSide, hero.heroInfo.LineupPos);
                if (linepos != null)
                {
                    posX = linepos.PosX;
                    posZ = linepos.PosZ - xOffset;

                    if (!BattleLinePosSvc.IsMidLine(hero))
                    {
                        if (randOffsetX > 0)
                        {
                            posX += randOffsetX - battle.Random.Next(randOffsetX * 2);
                        }
                        if (randOffsetZ > 0)
                        {
                            posZ += randOffsetZ - battle.Random.Next(randOffsetZ * 2);
                        }
                    }
                }
                hero.enterMapStopPos = Sog.GameUtils.IntFloatToFixedPos(posX, posZ);
            }
        }
        private static int GetRandTimeNoMoveTimeByLinePos(BattleObj battle, int side, int linePos)
        {

            // The delay is 200 ms for every side and line position.
            return 200;
        }
        private static void InitDungeonInfo(BattleObj battle)
        {
            MainlandDesc _desc = MainlandDescMgr.Instance.GetConfig(battle.MainlandId);
            // Carry-over applies only to Dungeon and Endless mainlands. The desc is looked up by
            // id here instead of being taken from the battle.
            if(_desc == null || (_desc.mainlandType!=(int)MainlandType.Mainland_Dungeon && _desc.mainlandType!=(int)MainlandType.Mainland_Endless))
            {
                return;
            }
            for (int j = 0; j < battle.creatures.Count; j++)
            {
                BattleHero _hero = battle.creatures[j];
                
                for (int i = 0; i < battle.initBattleData.DungeonInfo.DungeonHeroInfo.Count; i++)
                {
                    // The break only filters by side. Carried-over hero stats apply to side A,
                    // matched by serial number. Enemy stats apply to side B, matched by lineup
                    // position.
                    if (_hero.initSide != (int)BattleSide.SideA) break;
                    if (_hero.heroInfo.Dbhero != null && _hero.heroInfo.Dbhero.SerialNum == battle.initBattleData.DungeonInfo.DungeonHeroInfo[i].SerialNum)
                    {
                        // Saved HP and energy are in thousandths of the maximum. With InitHpMax
                        // 8000 and saved Hp 250, HP becomes 8000 * 250 / 1000 = 2000. HP is
                        // clamped to at least 1, energy is not.
                        long initHpmax = _hero.GetPropNoCheck(CSPropIDType.InitHpMax) * battle.initBattleData.DungeonInfo.DungeonHeroInfo[i].Hp / 1000;
                        _hero.SetProp(CSPropIDType.Hp, Math.Max(1, initHpmax));
                        _hero.SetProp(CSPropIDType.Energy, _hero.GetPropNoCheck(CSPropIDType.EnergyMax) * battle.initBattleData.DungeonInfo.DungeonHeroInfo[i].Energy / 1000);
                    }
                }
                if (battle.initBattleData.DungeonInfo.EnemyInfo != null)
                {
                    // Enemy HP is restored only when the saved enemy record belongs to the current
                    // dungeon event.
                    if (battle.initBattleData.DungeonInfo.EnemyInfo.EventId == battle.initBattleData.DungeonInfo.DungeonEventId)
                    {
                        for (int i = 0; i < battle.initBattleData.DungeonInfo.EnemyInfo.Enemys.Count; i++)
                        {
                            if (_hero.initSide != (int)BattleSide.SideB) break;
                            if (_hero.heroInfo.LineupPos == battle.initBattleData.DungeonInfo.EnemyInfo.Enemys[i].LineupPos)
                            {
                                long initHpmax = _hero.GetPropNoCheck(CSPropIDType.InitHpMax) * battle.initBattleData.DungeonInfo.EnemyInfo.Enemys[i].Hp / 1000;
                                _hero.SetProp(CSPropIDType.Hp, Math.Max(1, initHpmax));
                                _hero.SetProp(CSPropIDType.Energy, _hero.GetPropNoCheck(CSPropIDType.EnergyMax) * battle.initBattleData.DungeonInfo.EnemyInfo.Enemys[i].Energy / 1000);
                            }
                        }
                    }
                }
            }
        }

        private static void InitCommanderSide(BattleObj battle, int commanderId, int level, BattleSide side)
        {
            if( CommanderDescMgr.Instance.GetConfig(commanderId) == null)
            {
                battle.Error( "BattleInisSvc.InitCommanderSide error commanderId {0}", commanderId);
                return;
            }

            BattleHero commander = CreateCommander(battle, commanderId, level, (int)side);
            if (commander == null)
            {
                battle.Error("BattleInisSvc.InitCommanderSide battle {0} mainland {1} create ommander {2} fail", battle.BattleId, battle.MainlandId, commanderId);
                return;
            }
            BattleControl.HeroEnterMap(battle, commander);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                Sog.TraceLog.Trace("BattleInisSvc.InitCommanderSide  Create Commander success {0} {1}", commander.DescId, commander.objId);
            }
        }
        public static void BattleStageInitMonster(BattleObj battle)
        {
            // Spawns the monsters configured for the current stage during the battle. A missing
            // stage config spawns nothing.
            MainlandStageDesc stageInit = MainlandStageDescMgr.Instance.GetConfig(battle.MainlandId, battle.nowStage);
            if (stageInit == null)
            {
                return;
            }
            for (int i = 0; i < stageInit.num; i++)
            {
                int monsterId = stageInit.monsterId[i];
                if (monsterId <= 0)
                    continue;
                int facing = 180;
                int posX = stageInit.posX[i];
                int posZ = stageInit.posZ[i];
                int propId = stageInit.propId[i];
                int featureId = stageInit.featureId[i];
                // Facing defaults to 180 unless the stage gives a positive value.
                if (stageInit.facing[i] > 0)
                {
                    facing = stageInit.facing[i];
                }
                BattleHero hero = CreateMonster(battle, monsterId, featureId, propId, (int)BattleSide.SideB, posX, posZ, facing);
                if (hero == null)
                {
                    battle.Error("BattleInitSvc.BattleStageInitMonster battle {0} mainland {1} create monster {2} fail", battle.BattleId, battle.MainlandId, monsterId);
                    continue;
                }
                hero.heroInfo.PosX = posX;
                hero.heroInfo.PosZ = posZ;
                // Stage monsters sit at configured coordinates, so their lineup position is 0
                // rather than a line slot.
                hero.heroInfo.LineupPos = 0;
                BattleControl.HeroEnterMap(battle, hero);
                // Stage spawns arrive after InitBattle has already run its batch enter steps, so
                // the enter event and passive spells are triggered here one by one.
                BattleIOSvc.OnHeroEnterOne(battle,hero);
                BattleHeroSvc.HeroCastPassiveSpell(battle, hero);
                hero.SetAIAction(HeroActionType.Idle);
            }
        }
        private static void InitCheckHP(BattleObj battle)
        {
            for (int i = 0; i < battle.creatures.Count; i++)
            {
                BattleHero _hero = battle.creatures[i];
                // A creature left at zero HP gets InitHpMax, HpMax and Hp all set to 1 so it does
                // not start the battle dead.
                if(_hero.GetHp() == 0)
                {
                    battle.Error("BattleInitSvc.InitCheckHP hp is zero hero:{0} desc:{1}",_hero.objId,_hero.DescId);
                    _hero.prop.SetValueNoCheck(CSPropIDType.InitHpMax, 1);
                    _hero.prop.SetValueNoCheck(CSPropIDType.HpMax, 1);
                    _hero.prop.SetValueNoCheck(CSPropIDType.Hp, 1);
                }
            }
        }
        //获取战斗中人物数据
        public static BattleInfoAll GetHangupBattleInfoAll(HangupBattleInfo hangupBattle)
        {
            MainlandDesc _desc = MainlandDescMgr.Instance.GetConfig(hangupBattle.mainlandId);
            // Only hangup mainlands are accepted. Anything else logs and returns null.
            if(_desc == null || _desc.mainlandType!=(int)MainlandType.Mainland_hangup)
            {
                TraceLog.Error("BattleInitSvc.GetHangupBattleInfoAll error {0}",hangupBattle.mainlandId);
                return null;
            }
            BattleInfoAll _all = new BattleInfoAll();
            _all.MainlandId = hangupBattle.mainlandId;
            _all.Type = CSBattleType.Mainland;
            // A fixed seed makes the same hangup lineup replay with the same random results.
            _all.RandomSeed = 123456;
            for (int i = 0; i < hangupBattle.lineHeroList.Count; i++)
            {
                HangupBattleHeroOne _info = hangupBattle.lineHeroList[i];
                HeroInfo _hero = new HeroInfo();
                _hero.Dbhero.DescId = _info.DescId;
                _hero.Dbhero.SerialNum = _info.SerialNum;
                _hero.Dbhero.Level = _info.Level;
                _hero.Dbhero.Star = _info.Star;
                _hero.LineupPos = _info.LinePos;

                _all.HerosA.List.Add(_hero);
            }

            return _all;
        }
    }
}
