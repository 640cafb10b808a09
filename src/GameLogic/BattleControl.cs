using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Battle flow: start, per-tick finish checks, and the end, skip and init-failure paths.
    /// </summary>
    static internal class BattleControl
    {
        // 开始战斗
        public static void StartBattle(BattleObj battle)
        {
            battle.Debug("BattleControl.StartBattle battle {0}", battle.BattleId);

            // On a hangup mainland no commander passives, unit passives or stage buffs are
            // applied. Only the tower-defence wave start and energy start still run.
            if (!battle.IsHangupMainland())
            {
                //计算主动天赋
                CommanderCastPassiveSpell(battle);
                // Commanders cast before units, and stage buffs come after both.
                CastAllInitHeroPassiveSpell(battle);
                InitMainlandAddBuff(battle);
            }

            if (battle.combatType == MainlandCombatType.TowerDefense)
            {
                BattleTDSvc.OnBattleTDWaveStart(battle);
            }
            BattleEnergySvc.StartBattle(battle);
        }

        // 所有单位被动技能施法
        public static void CastAllInitHeroPassiveSpell(BattleObj battle)
        {
            // Count is read on every pass, so units added to creatures while casting are also
            // visited.
            for (int i = 0; i < battle.creatures.Count; i++)
            {
                BattleHero hero = battle.creatures[i];
                if (!hero.IsDead() && !hero.IsSystemNpc())
                {
                    // The counter is reset before each hero so that one hero's count does not
                    // carry into the next cast.
                    battle._scriptBattle._stackOverFlowCallCounter = 0;
                    BattleHeroSvc.HeroCastPassiveSpell(battle, hero);
                }
            }
            //角色buff生成，因为天赋有可能buff生命上限，所以需要再搞一次，而且放在后面
            for (int i = 0; i < battle.creatures.Count; i++)
            {
                BattleHero hero = battle.creatures[i];
                // Unlike the first loop, system NPCs are included here.
                if (!hero.IsDead())
                {
                    battle._scriptBattle._stackOverFlowCallCounter = 0;
                    SpellBuffEvent.ActiveBuffOnEvent(battle, hero, BuffEffectEvent.HpChg);
                }
            }
        }

        // 统领被动技能施法
        public static void CommanderCastPassiveSpell(BattleObj battle)
        {
            // Commanders are never added to creatures, so they need their own loop. No dead or NPC
            // filter applies here.
            for (int i = 0; i < battle.commanderList.Count; i++)
            {
                BattleHero hero = battle.commanderList[i];
                battle._scriptBattle._stackOverFlowCallCounter = 0;
                BattleHeroSvc.HeroCastPassiveSpell(battle, hero);
                SpellBuffEvent.ActiveBuffOnEvent(battle, hero, BuffEffectEvent.HpChg);
            }
        }

        // 关卡buff
        public static void InitMainlandAddBuff(BattleObj battle)
        {
            MainlandDesc mainlandDesc = battle.mainlandDesc;
            if (mainlandDesc == null)
            {
                battle.Error("BattleControl.InitMainlandAddBuff mainland {0} no MainlandDesc", battle.MainlandId);
                return;
            }
            // Side A stage buffs go only to herosA. Magic fields and pubEnemy units get none.
            for (int i = 0; i < mainlandDesc.addBuffIdA.Length; i++)
            {
                int buffId = mainlandDesc.addBuffIdA[i];
                // A zero id marks an empty slot.
                if(buffId == 0)
                {
                    continue;
                }
                for (int j = 0; j < battle.herosA.Count; j++)
                {
                    BattleHero hero = battle.herosA[j];
                    if(hero.IsDead() || hero.IsSystemNpc())
                    {
                        continue;
                    }
                    // Each hero gets its own cast sequence, and it is both caster and target of
                    // the buff.
                    SpellCastParam spellCastParam = new SpellCastParam(battle.GenCastSpellSeq());
                    spellCastParam.caster = hero;
                    SpellBuffCreator.CreateBuff(battle, hero, hero, buffId, 1, 1, 0, spellCastParam);
                }
            }
            for (int i = 0; i < mainlandDesc.addBuffIdB.Length; i++)
            {
                int buffId = mainlandDesc.addBuffIdB[i];
                if (buffId == 0)
                {
                    continue;
                }
                for (int j = 0; j < battle.herosB.Count; j++)
                {
                    BattleHero hero = battle.herosB[j];
                    if (hero.IsDead() || hero.IsSystemNpc())
                    {
                        continue;
                    }
                    SpellCastParam spellCastParam = new SpellCastParam(battle.GenCastSpellSeq());
                    spellCastParam.caster = hero;
                    SpellBuffCreator.CreateBuff(battle, hero, hero, buffId, 1, 1, 0, spellCastParam);
                }
            }
        }
        // 战斗结束判断
        public static BattleResultType GetBattleFinishedType(BattleObj battle)
        {
            BattleResultType result = BattleResultType.None;
            // Combat types other than Normal and TowerDefense always return None, so such a battle
            // never finishes here.
            switch (battle.combatType)
            {
                case MainlandCombatType.Normal:
                    result = GetBattleFinishedTypeNormal(battle);
                    break;
                case MainlandCombatType.TowerDefense:
                    result = GetBattleFinishedTypeTD(battle);
                    break;
            }
           
            // AlwaysWin turns any finished result, including Failed and FailedTimeout, into
            // Success. None stays None, so the battle still runs until it actually ends.
            if(result != BattleResultType.None && battle.mainlandDesc.AlwaysWin == 1)
            {
                result = BattleResultType.Success;
            }
            return result;
        }

        /// <summary>
        /// 普通战斗结束检验
        /// </summary>
        static BattleResultType GetBattleFinishedTypeNormal(BattleObj battle)
        {
            MainlandDesc mainlandDesc = battle.mainlandDesc;
            ScriptMainlandBase mainlandScript = battle.mainlandScript;

            // A mainland script's finish check replaces every rule below, including the time
            // limit.
            if (mainlandScript != null
                && mainlandScript._GetBattleFinishType != null)
            {
                return mainlandScript._GetBattleFinishType(battle);
            }
            // timeLimit is in seconds. With 90, the battle times out once logic time exceeds 90000
            // ms, and exactly 90000 does not yet count.
            if (mainlandDesc.timeLimit > 0
                && battle.GetLogicTimeMs() > 1000 * mainlandDesc.timeLimit)
            {
                return BattleResultType.FailedTimeout;
            }
            // Stage pass and fail conditions are checked before the all-dead checks.
            BattleResultType result = GetBattleFinishType(battle, mainlandDesc);
            if (result != BattleResultType.None)
            {
                battle.Debug("BattleControl.GetBattleFinishedTypeNormal battle {0} {1}", battle.BattleId, result);
                return result;
            }
            // Side A is checked first, so if both sides are wiped out the result is Failed.
            if (BattleHeroSvc.SideHeroAllDead(battle, BattleSide.SideA))
            {
                battle.Debug("BattleControl.GetBattleFinishedTypeNormal battle {0} fail", battle.BattleId);
                return BattleResultType.Failed;
            }
            else if (mainlandDesc.passConditionType != 5 
                && (battle.monsterGroupInfos.Count == 0 && BattleHeroSvc.SideHeroAllDead(battle, BattleSide.SideB))
                )
            {
                battle.Debug("BattleControl.GetBattleFinishedTypeNormal battle {0} succ", battle.BattleId);
                return BattleResultType.Success;
            }
            else
            {
                return BattleResultType.None;
            }
        }

        /// <summary>
        /// 塔防战斗结束检验
        /// </summary>
        static BattleResultType GetBattleFinishedTypeTD(BattleObj battle)
        {
            // This assumes waveIndex is within waves.
            TDMonsterWave tDMonsterWave = battle.tdData.waves[battle.tdData.waveIndex];
            //生成完所有怪物，最后一波, 所有怪物死亡
            if(tDMonsterWave.spawnIndex >= tDMonsterWave.spawns.Length 
                && battle.tdData.waveIndex == battle.tdData.waves.Length - 1 
                && BattleHeroSvc.SideHeroAllDead(battle, BattleSide.SideB))
            {
                battle.Debug("BattleControl.GetBattleFinishedTypeNormal battle {0} succ", battle.BattleId);
                return BattleResultType.Success;
            }
            else if(BattleHeroSvc.SideHeroAllDead(battle, BattleSide.SideA))
            { 
                battle.Debug("BattleControl.GetBattleFinishedTypeTD battle {0} fail", battle.BattleId);
                return BattleResultType.Failed;
            }
            else
            {
                return BattleResultType.None;
            }
        }
        /// <summary>
        /// This returns true when no creature has this descId, as well as when every matching
        /// creature is dead.
        /// </summary>
        public static bool isHeroDie(BattleObj battle,int descId)
        {
            foreach (BattleHero hero in battle.creatures)
            {
                if (hero.DescId == descId)
                {
                    if (!hero.IsDead())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// On a match, this clears the whole deadHeros list, so a later call finds nothing until
        /// more deaths are added.
        /// </summary>
        public static bool isHeroDieFromDeadHeros(BattleObj battle, int descId)
        {
            foreach (BattleHero hero in battle.deadHeros)
            {
                if (hero.DescId == descId)
                {
                    battle.deadHeros.Clear();
                    return true;
                }
                    
            }
            return false;
        }

        //有条件过关,失败
        public static BattleResultType GetBattleFinishType(BattleObj battle, MainlandDesc mainlandDesc)
        {
            // Pass conditions are tested before fail conditions. If both hold in the same check,
            // the pass wins.
            if(mainlandDesc.passConditionType > 0)
            {
                switch((MainlandFinishCondition)mainlandDesc.passConditionType)
                {
                    case MainlandFinishCondition.SpecialHero:
                    {
                        if (isHeroDie(battle, mainlandDesc.passConditionParam))
                        {
                            // FinishCondition 1 records that a pass condition ended the battle,
                            // and 2 that a fail condition did.
                            battle.battleStats.FinishCondition = (int)01;
                            return BattleResultType.Success;
                        }
                        break;
                    }
                    case MainlandFinishCondition.DescIdHpLess:
                        {
                            if (battle.effectWin == true)
                            {
                                battle.battleStats.FinishCondition = (int)01;
                                return BattleResultType.Success;
                            }

                            break;
                        }
                    case MainlandFinishCondition.SpecialMonsterEx:
                        {
                            if (isHeroDieFromDeadHeros(battle, mainlandDesc.passConditionParam))
                            {
                                battle.battleStats.FinishCondition = (int)01;
                                return BattleResultType.Success;
                            }
                            break;
                        }
                }
            }
            if (mainlandDesc.failConditionType > 0)
            {
                switch ((MainlandFinishCondition)mainlandDesc.failConditionType)
                {
                    case MainlandFinishCondition.SpecialHero:
                        {
                            if (isHeroDie(battle, mainlandDesc.failConditionParam))
                            {
                                battle.battleStats.FinishCondition = (int)02;
                                return BattleResultType.Failed;
                            }
                            break;
                        }
                    case MainlandFinishCondition.NpcHero:
                        {
                            if (isHeroDie(battle, mainlandDesc.failConditionParam))
                            {
                                battle.battleStats.FinishCondition = (int)02;
                                return BattleResultType.Failed;
                            }
                            break;
                        }
                }
            }

            return BattleResultType.None;
        }

        // 战斗最终结束
        public static void OnBattleFinished(BattleObj battle)
        {
            battle.Debug("BattleControl.OnBattleFinished battle {0} {1}", battle.BattleId, (BattleResultType)battle.finishType);

            // needDestroy is set before the end handlers run.
            battle.needDestroy = true;
            BattleStatisticSvr.OnBattleEndWirteSpellStat(battle);
            BattleSpecialStatisticsSvc.OnBattleEnd(battle);
            BattleIOSvc.OnBattleEnd(battle);
        }

        // 战斗被跳过
        public static void OnBattleSkip(BattleObj battle)
        {
            battle.Debug("BattleControl.OnBattleSkip battle {0}", battle.BattleId);

            battle.needDestroy = true;
            BattleIOSvc.OnBattleSkip(battle);
        }

        // 战斗初始化失败
        public static void OnBattleInitFail(BattleObj battle)
        {
            battle.needDestroy = true;
            // Unlike OnBattleFinished, this writes no spell or special statistics.
            battle.battleStats.Result = 2;
            BattleIOSvc.OnBattleEnd(battle);
        }

        // 是否需要战斗统计
        public static bool CheckHeroNeddStats(BattleHero hero)
        {
            if (hero.heroType == HeroType.Hero || hero.heroType == HeroType.Commander)
            {
                return true;
            }
            // Monsters with a creator, meaning units spawned by another unit, are left out.
            // Summons and magic fields are always left out.
            if (hero.heroType == HeroType.Monster && hero.creator == null)
            {
                return true;
            }
            return false;
        }

        // 单位进地图
        public static void HeroEnterMap(this BattleObj battle, BattleHero hero)
        {
            switch (hero.heroType)
            {
                case HeroType.MagicField:
                    battle.magicFields.Add(hero);
                    break;
                case HeroType.Commander:
                    battle.commanderList.Add(hero);
                    break;
                default:
                    {
                        // An initSide other than these three leaves the unit in no side list. Such
                        // a unit still reaches creatures.
                        switch ((BattleSide)hero.initSide)
                        {
                            case BattleSide.SideA:
                                battle.herosA.Add(hero);
                                break;

                            case BattleSide.SideB:
                                battle.herosB.Add(hero);
                                if (hero.heroType == HeroType.Monster || hero.heroType == HeroType.Summon)
                                {
                                    // HpMax is taken once at entry, so later changes to max HP are
                                    // not counted in TotalMonsterHp.
                                    battle.battleStats.TotalMonsterHp += hero.prop.GetValueNoCheck(CSPropIDType.HpMax);
                                }
                                break;

                            case BattleSide.AllEnemy:
                                battle.pubEnemy.Add(hero);
                                break;
                        }
                        break;
                    }
            }

            //统计hero属性
            if (CheckHeroNeddStats(hero))
            {
                OneFightInfo info = new OneFightInfo();
                info.Hero = new FightHero();
                info.Hero.SerialNum = hero.heroInfo.Dbhero.SerialNum;
                info.Hero.ObjId = hero.objId;
                info.Hero.DescID = hero.DescId;
                info.Hero.Level = hero.level;
                info.Hero.Star = hero.star;
                info.Hero.Side = hero.initSide;
                info.Hero.LineupPos = hero.heroInfo.LineupPos;
                info.Hero.HeroType = (int)hero.heroType;
                info.Hero.RaceIconLevel = hero.heroInfo.Dbhero.RaceIconLevel;
                info.Power = hero.prop.GetValue(CSPropIDType.Power);

                hero.fightInfo = info;
                // The maps are keyed by objId, so each unit must enter the map only once.
                battle.heroStatsMap.Add(hero.objId, info);
            }
            // 统领不加到战场上，也不参与战斗逻辑
            if (hero.heroType != HeroType.Commander)
            {
                battle.creatures.Add(hero);
                battle.creaturesMap.Add(hero.objId, hero);
            }
        }
    }
}
