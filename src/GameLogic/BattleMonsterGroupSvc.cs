using System;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// Spawns a mainland's monster groups. Groups with no delay enter the map during init. Delayed
    /// groups wait in battle.monsterGroupInfos and enter once logic time reaches their enterTime.
    /// </summary>
    internal static class BattleMonsterGroupSvc
    {
        #region [private]
        /// <summary>
        /// Brings one delayed monster into the map. It was created at the stand-checked position,
        /// but heroInfo gets the configured posX/posZ. The view is told of the entry before passive
        /// spells are cast, and the AI starts idle.
        /// </summary>
        private static void InitMonster(BattleObj battle, BattleHero monster, int posX, int posZ)
        {
            monster.heroInfo.PosX = posX;
            monster.heroInfo.PosZ = posZ;
            monster.heroInfo.LineupPos = 0;
            monster.enterBattleType = ProtoCSClass.EnterBattleType.DelayEnter;
            
            BattleControl.HeroEnterMap(battle, monster);

            BattleIOSvc.OnHeroEnterOne(battle, monster);
            BattleHeroSvc.HeroCastPassiveSpell(battle, monster);
            
            monster.SetAIAction(HeroActionType.Idle);
        }

        /// <summary>
        /// Queues a delayed group. Slots with monsterId &lt;= 0 are skipped, and a group with no
        /// usable slot is never queued.
        /// </summary>
        private static void AddDelayEnterMonster(BattleObj battle, MainlandSpawnGroupDesc groupDesc)
        {
            MonsterGroupInfo monsterGroup = new MonsterGroupInfo();
            // Negative delays become 0.
            monsterGroup.enterTime = (groupDesc.delayTime > 0) ? groupDesc.delayTime : 0;
            for (int i = 0; i < groupDesc.num; i++)
            {
                int monsterId = groupDesc.monsterId[i];
                if (monsterId <= 0)
                {
                    continue;
                }

                int posX = groupDesc.posX[i];
                int posZ = groupDesc.posZ[i];
                // Facing defaults to 180 when the config value is 0 or negative. Positive values
                // wrap into 0..359, e.g. 450 gives 90 and 360 gives 0.
                int facing = 180;
                if (groupDesc.facing[i] > 0)
                {
                    facing = groupDesc.facing[i] % 360;
                }

                int propId = groupDesc.propId[i];
                int featureId = groupDesc.featureId[i];
                
                monsterGroup.monsterInfos.Add(new SingleMonsterInfo()
                {
                    monsterId = monsterId,
                    posX = posX,
                    posZ = posZ,
                    facing = facing,
                    propId = propId,
                    featureId = featureId,
                });
            }

            if (monsterGroup.monsterInfos.Count > 0)
            {
                battle.monsterGroupInfos.Add(monsterGroup);
            }
        }

        /// <summary>
        /// After the descending sort the last entry is the earliest pending group, so the check
        /// time is the next moment anything can enter. 0 means nothing is pending, which
        /// OnHaveBSideHeroDie relies on.
        /// </summary>
        private static void UpdateCheckTime(BattleObj battle)
        {
            int count = battle.monsterGroupInfos.Count;
            if (count > 0)
            {
                battle.monsterGroupCheckTime = battle.monsterGroupInfos[count - 1].enterTime;
            }
            else
            {
                battle.monsterGroupCheckTime = 0;
            }
        }
        #endregion

        #region [public]
        //group 怪物组ID
        //firstProp 返回第一个怪的属性，用于前端生成地图信息
        public static void InitMonsterGroups(BattleObj battle, int groupId, ref int firstProp)
        {
            // An empty or unknown group returns before the sort, leaving the check time unchanged.
            var dicGroup = MainlandSpawnGroupDescMgr.Instance.GetGroup(groupId);
            if (dicGroup == null || dicGroup.Count <= 0)
            {
                return;
            }

            foreach (MainlandSpawnGroupDesc groupDesc in dicGroup.Values)
            {
                if (groupDesc.delayTime > 0)
                {
                    AddDelayEnterMonster(battle, groupDesc);
                    continue;
                }
                
                for (int i = 0; i < groupDesc.num; i++)
                {
                    int monsterId = groupDesc.monsterId[i];
                    if (monsterId <= 0)
                    {
                        continue;
                    }

                    int posX = groupDesc.posX[i];
                    int posZ = groupDesc.posZ[i];
                    int facing = 180;
                    if (groupDesc.facing[i] > 0)
                    {
                        facing = groupDesc.facing[i] % 360;
                    }

                    int propId = groupDesc.propId[i];
                    int featureId = groupDesc.featureId[i];
                    // firstProp keeps the first non-zero propId among immediately spawned
                    // monsters, so callers pass 0 in. It is taken before the prop/feature check,
                    // and delayed groups never set it.
                    if (firstProp == 0)
                    {
                        firstProp = propId;
                    }

                    if (propId == 0 || featureId == 0)
                    {
                        battle.Error("BattleMonsterGroupSvc.InitMonsterGroups mainland {0} {1} create monster {2} prop {3} {4} fail index {5}",
                                       battle.MainlandId, i, monsterId, propId, featureId, groupDesc.index);
                        continue;
                    }

                    Vector3IntFloat pos = new Vector3IntFloat(posX, 0, posZ);
                    BattleHero hero = BattleInitSvc.CreateMonster(battle, monsterId, featureId, propId, 2, pos.x, pos.z, facing, null);
                    if (hero == null)
                    {
                        battle.Error("BattleMonsterGroupSvc.InitMonsterGroups battle {0} mainland {1} create monster {2} fail index {3}",
                                       battle.BattleId, battle.MainlandId, monsterId, groupDesc.index);
                        continue;
                    }
                    
                    hero.heroInfo.PosX = posX;
                    hero.heroInfo.PosZ = posZ;
                    hero.heroInfo.LineupPos = 0;
                    
                    BattleControl.HeroEnterMap(battle, hero);
                }
            }

            // Sorted from latest to earliest so UpdateMonsterGroup can walk from the tail and
            // RemoveAt there without shifting the rest. List.Sort is unstable, so groups with
            // equal enterTime may swap.
            if (battle.monsterGroupInfos.Count > 1)
            {
                // 时间从大到小排序
                battle.monsterGroupInfos.Sort((MonsterGroupInfo a, MonsterGroupInfo b) => b.enterTime.CompareTo(a.enterTime));
            }
            
            UpdateCheckTime(battle);
        }
        
        /// <summary>
        /// Returns at once while the earliest pending group is still in the future.
        /// </summary>
        public static void UpdateMonsterGroup(BattleObj battle)
        {
            int time = battle.GetLogicTimeMs();
            if (battle.monsterGroupCheckTime > time)
            {
                return;
            }
            
            // 时间从大到小排序
            for (int i = battle.monsterGroupInfos.Count - 1; i >= 0; i--)
            {
                MonsterGroupInfo monsterGroup = battle.monsterGroupInfos[i];
                // Every lower index enters no earlier than this one, so the first future group
                // ends the scan.
                if (monsterGroup.enterTime > time)
                {
                    break;
                }

                // The group is removed before its monsters are created, so a monster that fails to
                // create is not retried.
                battle.monsterGroupInfos.RemoveAt(i);
                for (int j = 0; j < monsterGroup.monsterInfos.Count; j++)
                {
                    SingleMonsterInfo singleMonster = monsterGroup.monsterInfos[j];
                    MonsterBaseDesc monsterDesc = MonsterBaseDescMgr.Instance.GetConfig(singleMonster.monsterId);
                    if (monsterDesc == null)
                    {
                        battle.Error("BattleMonsterGroupSvc.UpdateMonsterGroup battle {0} mainland {1} monsterId {2} error",
                            battle.BattleId, battle.MainlandId, singleMonster.monsterId);
                        continue;
                    }
                    
                    Fixed64Vector3 pos = GameUtils.IntFloatToFixedPos(singleMonster.posX, singleMonster.posZ);
                    if (!AIHeroMoveSvc.PosValidCanStand(battle, monsterDesc.modelRadius, pos))
                    {
                        AIHeroMoveSvc.TransToCanStandPos(
                            battle, monsterDesc.modelRadius, pos);
                    }

                    // The Fixed64 position is turned back into the integer config unit (x1000,
                    // truncated), e.g. 12.5 becomes 12500.
                    BattleHero hero = BattleInitSvc.CreateMonster(battle, singleMonster.monsterId, singleMonster.featureId,
                        singleMonster.propId, 2, (int)(long)(pos.x * (Fixed64)1000), (int)(long)(pos.z * (Fixed64)1000),
                        singleMonster.facing, null);
                    if (hero == null)
                    {
                        battle.Error("BattleMonsterGroupSvc.UpdateMonsterGroup battle {0} mainland {1} create monster {2} fail",
                                                 battle.BattleId, battle.MainlandId, singleMonster.monsterId);
                        continue;
                    }
                    
                    // heroInfo keeps the configured posX/posZ, not the converted position.
                    InitMonster(battle, hero, singleMonster.posX, singleMonster.posZ);
                }
            }

            UpdateCheckTime(battle);
        }
        
        /// <summary>
        /// When all side B heroes are dead, every pending group is pulled forward by the same
        /// amount. This makes the earliest enter now and keeps the gaps between groups. E.g. check
        /// 30000, now 12000: subtract 18000, so a group at 45000 moves to 27000.
        /// </summary>
        public static void OnHaveBSideHeroDie(BattleObj battle)
        {
            if (battle.monsterGroupCheckTime == 0 || battle.monsterGroupInfos.Count == 0)
            {
                return;
            }

            if (BattleHeroSvc.SideHeroAllDead(battle, BattleSide.SideB))
            {
                int nowTime = battle.GetLogicTimeMs();
                int subTime = battle.monsterGroupCheckTime - nowTime;
                // If subTime is 0 or less, the earliest group is already due and enters on the
                // next UpdateMonsterGroup.
                if (subTime > 0)
                {
                    foreach (MonsterGroupInfo monsterGroup in battle.monsterGroupInfos)
                    {
                        monsterGroup.enterTime -= subTime;
                    }
                    
                    // The client is told of the shift before the groups are spawned.
                    BattleIOSvc.OnSubDelayEnterTime(battle, subTime);
                    UpdateCheckTime(battle);
                    UpdateMonsterGroup(battle);
                }
            }
        }
        #endregion
        
        #region [测试]
        /// <summary>
        /// Places 16 monsters on a 4000-unit grid. x wraps to 0 once it passes 12000, giving 4 per
        /// row (0, 4000, 8000, 12000).
        /// </summary>
        private static void TestInitMonsterGroups(BattleObj battle)
        {
            int posX = 0;
            int posXMax = 12000;
            int posZ = 12000;
            int intervalPos = 4 * 1000;
            
            for (int i = 0; i < 16; i++)
            {
                int propId = 10773;
                int featureId = 323022;
                int monsterId = 123020;
                
                Vector3IntFloat pos = new Vector3IntFloat(posX, 0, posZ);
                BattleHero hero = BattleInitSvc.CreateMonster(battle, monsterId, featureId, propId, 2, pos.x, pos.z, 180, null);
            
                hero.heroInfo.PosX = posX;
                hero.heroInfo.PosZ = posZ;
                hero.heroInfo.LineupPos = 0;
                
                BattleControl.HeroEnterMap(battle, hero);
            
                posX += intervalPos;
                if (posX > posXMax)
                {
                    posX = 0;
                    posZ += intervalPos;
                }
            }
        }

        #endregion
    }
}
