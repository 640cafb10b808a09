using SkillSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Relics are applied once at battle start. Those with ListenParam 1 to 3 are kept on the
    /// battle and fire later through OnBattleEnd and OnHeroDie, and then only for side A heroes.
    /// </summary>
    static class BattleRelic
    {
        public static void InitDungeonRelic(BattleObj battle)
        {
            // This early return also skips EnemyRelics, so enemy relics are applied only when side
            // A holds at least one relic.
            if (battle.initBattleData.DungeonInfo.Relics == null || battle.initBattleData.DungeonInfo.Relics.Count == 0)
            {
                return;
            }
            var relicList = new List<RelicObj>();
            var relics = battle.initBattleData.DungeonInfo.Relics;
            foreach (var relic in relics)
            {
                var relicObj = new RelicObj(relic.RelicId, relic.RelicLevel, relic.RelicWinNum, relic.OwnerHero);
                relicList.Add(relicObj);
            }
            OnInitRelics(battle, relicList, 1);

            relicList = new List<RelicObj>();
            relics = battle.initBattleData.DungeonInfo.EnemyRelics;
            foreach (var relic in relics)
            {
                var relicObj = new RelicObj(relic.RelicId, relic.RelicLevel, relic.RelicWinNum, relic.OwnerHero);
                relicList.Add(relicObj);
            }
            // Side 1 picks from herosA and side 2 from herosB. Any other value leaves no hero
            // chosen.
            OnInitRelics(battle, relicList, 2);
        }

        public static void OnInitRelics(BattleObj battle, List<RelicObj> relicObjs, int heroSide)
        {
            var matchRecliHeroes = new List<MatchRelicHero>();
            for (var i = 0; i < relicObjs.Count; i++)
            {
                var relic = relicObjs[i];
                // A relic is looked up by type and level. A missing config skips the whole relic,
                // including its spell and props.
                var relicDesc = DungeonRelicEffectDescMgr.Instance.GetConfig(relic.type, relic.level);
                if (relicDesc == null)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        BattleLogExtension.Trace(battle, "BattleRelic:AddHeroProByRelics no relic:type:{0},level:{1} not get", relic.type, relic.level);
                    }
                    continue;
                }
                var choosedHeroes = new List<BattleHero>();
                if (heroSide == 1)
                {
                    choosedHeroes = ChooseHero(battle, relic, battle.herosA, relicDesc);
                }
                else if (heroSide == 2)
                {
                    choosedHeroes = ChooseHero(battle, relic, battle.herosB, relicDesc);
                }

                // Relics with an upgradeBuffId are not buffed here. AddRelicBuff only queues them
                // into matchRecliHeroes, which is settled after the loop.
                if (relicDesc.buffID > 0 && choosedHeroes.Count > 0)
                {
                    AddRelicBuff(battle, relicDesc, choosedHeroes, matchRecliHeroes);
                }

                if (relicDesc.targetHero > 0)
                {
                    for (var j = 0; j < choosedHeroes.Count; j++)
                    {
                        if (relicDesc.targetHero == choosedHeroes[j].DescId)
                        {
                            int manualLevel = 0;
                            // Every manual spell is removed, walking backwards so RemoveAt does
                            // not skip entries. manualLevel ends as the level of the lowest-index
                            // one: manual spells at index 1 (level 3) and index 4 (level 5) give
                            // 3.
                            for (int k = choosedHeroes[j].spellList.Count - 1; k >= 0; k--)
                            {
                                if (BattleSpellSvc.IsManualSpell(choosedHeroes[j].spellList[k]))
                                {
                                    manualLevel = choosedHeroes[j].spellList[k].Level;
                                    choosedHeroes[j].allSpellMap.Remove(choosedHeroes[j].spellList[k].SpellId);
                                    choosedHeroes[j].spellList.RemoveAt(k);
                                }
                            }
                            if (manualLevel > 0)
                            {
                                var config = SpellDescMgr.Instance.GetConfig(relicDesc.newSpellId, manualLevel);
                                // On a missing config the old manual spells stay removed and the
                                // hero gets no replacement.
                                if (config == null)
                                {
                                    Sog.TraceLog.Error("BattleRelic.OnInitRelics error,no new spell {0} {1}", relicDesc.newSpellId, manualLevel);
                                    continue;
                                }
                                var spell = BattleSpellInitSvc.AddSpell(choosedHeroes[j], relicDesc.newSpellId, manualLevel);
                                // The hero's active manual spell and the client are only updated
                                // when the new spell is itself manual.
                                if (BattleSpellSvc.IsManualSpell(spell))
                                {
                                    choosedHeroes[j].manualActiveSpell = spell;
                                    BattleIOSvc.NotifyReplaceManualSpell(choosedHeroes[j], spell);
                                }
                            }
                        }
                    }
                }

                // Deferred relics skip AddRelicPro here. Their props are granted only when the
                // trigger fires, to heroes picked by ChooseRange rather than choosedHeroes.
                if (relicDesc.ListenParam > 0 && relicDesc.ListenParam < 4)  // 这三种情况需要在战斗过程结束触发
                {
                    AddRelicToBattle(battle, relicDesc);
                }
                else
                {
                    AddRelicPro(battle, relic, relicDesc, choosedHeroes);
                }
            }
            // This runs after all relics so that an upgrade partner appearing later in the list is
            // still found.
            DoMatchRelic(matchRecliHeroes);
        }

        // 遗物处理入口1
        public static int OnBattleEnd(BattleObj battle, BattleResultType resultType)
        {
            if (!NeedDealRelic(battle))
            {
                return 0;
            }

            // Only a win grants relic effects at battle end, and only to herosA. The return value
            // is always 0.
            if (resultType == BattleResultType.Success)
            {
                RelicOnBattleWin(battle, battle.herosA);
            }
            return 0;
        }

        // 遗物处理入口2
        public static int OnHeroDie(BattleObj battle, BattleHero hero, BattleHero caster)
        {
            if (!NeedDealRelic(battle))
            {
                return 0;
            }

            // Kill relics fire when the killer started on side A, and death relics when the dead
            // hero did. One death can fire both. caster must not be null.
            if ((int)BattleSide.SideA == caster.initSide)
            {
                RelicOnKillHero(battle, battle.herosA, caster, hero);
            }

            if ((int)BattleSide.SideA == hero.initSide)
            {
                RelicOnHeroDead(battle, battle.herosA, caster, hero);
            }
            return 0;
        }

        /// <summary>
        /// AddHpByRate is per thousand of current max HP and is not scaled by times: max HP 20000
        /// with rate 50 adds 1000 HP. It is reported as a hurt with the hero as both attacker and
        /// target so the client shows it.
        /// </summary>
        static void AddHeoProp(BattleObj battle, BattleHero hero, DungeonRelicEffectDesc relicDesc, int times = 1)
        {
            if (relicDesc.AddHpByRate != 0)
            {
                long addHp = hero.GetHpMax() * relicDesc.AddHpByRate / 1000;
                hero.AddProp(CSPropIDType.Hp, (int)addHp);

                var hurtOut = new HurtDataOne
                {
                    attackId = hero.objId,
                    targetId = hero.objId,
                    initMaxhp = hero.GetInitHpMax(),
                    maxHp = hero.GetHpMax(),
                    newHp = hero.GetHp(),
                    grepHp = hero.GetPropNoCheck(CSPropIDType.GrepHp),
                    damage = (int)addHp,
                    damageType = (int)CSSpellDamageType.DamageNone,
                    hurtType = (int)CSHurtType.HurtBomb,
                    type = (int)CSSpellTargetState.CSSTS_POINT,
                    hitIdx = 1
                };
                battle.NotifyHurtOutput(hurtOut);
            }

            // propType is read until its first entry that is zero or negative, and later slots are
            // ignored. Energy goes through ChangeEnergy and other props through AddProp, both
            // multiplied by times.
            for (var i = 0; i < relicDesc.propType.Count(); i++)
            {
                if (relicDesc.propType[i] <= 0)
                {
                    break;
                }
                if (relicDesc.propType[i] == (int)CSPropIDType.Energy)
                {
                    BattleEnergySvc.ChangeEnergy(hero, times * relicDesc.propValue[i], ChgEnergyReason.Unknow);
                }
                else
                {
                    hero.AddProp((CSPropIDType)relicDesc.propType[i], times * relicDesc.propValue[i]);
                }
            }

            // The trace reads slots 0 to 3, so propType and propValue need at least four entries
            // when tracing is on.
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleRelic:AddHeoProp hero_name:{0},hero_id:{1},prop1:{2}-{3},prop2:{4}-{5},prop3:{6}-{7},prop3:{8}-{9},hpRate:{10}",
                    hero.name, hero.objId, relicDesc.propType[0], relicDesc.propValue[0], relicDesc.propType[1], relicDesc.propValue[1]
                    , relicDesc.propType[2], relicDesc.propValue[2], relicDesc.propType[3], relicDesc.propValue[3], relicDesc.AddHpByRate);
            }
        }

        static void AddRelicBuff(BattleObj battle, DungeonRelicEffectDesc relicDesc, List<BattleHero> heroes, List<MatchRelicHero> matchRecliHeroes)
        {
            for (var i = 0; i < heroes.Count; i++)
            {
                var hero = heroes[i];
                // A hero holding an upgrade relic gets its buff later from DoMatchRelic, possibly
                // one level higher.
                if (relicDesc.upgradeBuffId > 0)
                {
                    AddMatchRelic(hero, matchRecliHeroes, relicDesc);
                    continue;
                }
                var castParam = new SpellCastParam(hero.Battle.GenCastSpellSeq())
                {
                    caster = hero,
                };
                SpellBuffCreator.CreateBuff(hero.Battle, hero, hero, relicDesc.buffID, relicDesc.buffLevel
                    , 1, relicDesc.buffTime, castParam);
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleRelic:AddRelicBuff buffId:{0} upgradeBuffId:{1} time:{2} level:{3}",
                    relicDesc.buffID, relicDesc.upgradeBuffId, relicDesc.buffTime, relicDesc.buffLevel);
            }
        }

        static void AddRelicPro(BattleObj battle, RelicObj relicObj, DungeonRelicEffectDesc relicDesc, List<BattleHero> heroes)
        {
            // times is counted over herosA, whichever side the relic belongs to.
            var allHeroes = battle.herosA;
            var times = GetRelicPropTimes(battle, allHeroes, relicObj, relicDesc);
            // A count of zero means no linked hero and no wins, and then nothing is granted.
            if (times <= 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(battle, "BattleRelic:AddHeroPro times:{0}", times);
                }
                return;
            }

            for (var i = 0; i < heroes.Count; i++)
            {
                var hero = heroes[i];
                AddHeoProp(battle, hero, relicDesc, times);
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleRelic:AddHeroPro times:{0} add pro1:{1}-{2} pro2:{3}-{4} pro3:{5}-{6} pro4:{7}-{8}", times,
                    relicDesc.propType[0], relicDesc.propValue[0], relicDesc.propType[1], relicDesc.propValue[1]
                    , relicDesc.propType[2], relicDesc.propValue[2], relicDesc.propType[3], relicDesc.propValue[3]);
            }
        }

        static MatchRelicHero GetMatchRelicHero(List<MatchRelicHero> matchRecliHeroes, BattleHero hero)
        {
            for (var i = 0; i < matchRecliHeroes.Count; i++)
            {
                var matchHero = matchRecliHeroes[i];
                if (matchHero.heroId == hero.objId)
                {
                    return matchHero;
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps one MatchRelicHero per hero objId and appends the relic desc to it.
        /// </summary>
        static void AddMatchRelic(BattleHero hero, List<MatchRelicHero> matchRecliHeroes, DungeonRelicEffectDesc relicDesc)
        {
            var matchHero = GetMatchRelicHero(matchRecliHeroes, hero);
            if (matchHero == null)
            {
                var relicList = new List<DungeonRelicEffectDesc>();
                matchHero = new MatchRelicHero(hero, relicList);
                matchRecliHeroes.Add(matchHero);
            }
            if (matchHero == null || matchHero.relicList == null)
            {
                hero.Battle.Error("MatchRelicHero.AddHeroRelic not relicList hero:{0}", hero.objId);
                return;
            }
            matchHero.relicList.Add(relicDesc);
        }

        /// <summary>
        /// Each queued relic's buff is raised one level when the same hero also holds a queued
        /// relic whose buffID equals its upgradeBuffId. Example: relic X with buffLevel 2 and
        /// upgradeBuffId 700, plus relic Y with buffID 700, gives X's buff at level 3. Only relics
        /// with an upgradeBuffId above zero are queued, so Y must have one too. The raise is at
        /// most one level.
        /// </summary>
        static void DoMatchRelic(List<MatchRelicHero> matchRecliHeroes)
        {
            for (var i = 0; i < matchRecliHeroes.Count; i++)
            {
                var match = matchRecliHeroes[i];
                var hero = match.heroObj;
                var relicList = match.relicList;
                for (var j = 0; j < relicList.Count; j++)
                {
                    var relicDesc = relicList[j];
                    var level = relicDesc.buffLevel;
                    for (var k = 0; k < relicList.Count; k++)
                    {
                        var upgradeRelic = relicList[k];
                        if (upgradeRelic.buffID > 0 && upgradeRelic.buffID == relicDesc.upgradeBuffId)
                        {
                            level = relicDesc.buffLevel + 1;
                            break;
                        }
                    }

                    var castParam = new SpellCastParam(hero.Battle.GenCastSpellSeq())
                    {
                        caster = hero,
                    };
                    SpellBuffCreator.CreateBuff(hero.Battle, hero, hero, relicDesc.buffID, level
                    , 1, relicDesc.buffTime, castParam);

                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        BattleLogExtension.Trace(hero.Battle, "BattleRelic:DoRelicBuff hero:{0} id:{1} buffId:{2} level:{3} time:{4}",
                        hero.name, hero.objId, relicDesc.buffID, level, relicDesc.buffTime);
                    }
                }
            }
        }


        /// <summary>
        /// Self range picks the hero whose SerialNum equals the relic owner. Otherwise a hero
        /// matching targetHero is always taken. The other heroes still pass through the race, row,
        /// profession and range filters, where 0 means any, so targetHero does not limit them. Each
        /// hero is added at most once.
        /// </summary>
        static List<BattleHero> ChooseHero(BattleObj battle, RelicObj relicObj, List<BattleHero> heroList, DungeonRelicEffectDesc relicDesc)
        {
            var choosedHeroList = new List<BattleHero>();

            var isHeroSelf = relicDesc.heroRange == (int)CSDReliceRangType.Self;
            for (var i = 0; i < heroList.Count; i++)
            {
                var hero = heroList[i];
                if (isHeroSelf)
                {
                    if (relicObj.ownerHero == hero.heroInfo.Dbhero.SerialNum)
                    {
                        choosedHeroList.Add(hero);
                    }
                }
                else
                {
                    if (relicDesc.targetHero > 0 && relicDesc.targetHero == hero.heroInfo.Dbhero.DescId)
                    {
                        choosedHeroList.Add(hero);
                    }
                    else if(relicDesc.raceType == 0 || relicDesc.raceType == (int)hero.race)
                    {
                        if (relicDesc.rowType == 0 || relicDesc.rowType == (int)BattleLinePosSvc.GetHeroLineType(hero))
                        {
                            if (relicDesc.profType == 0 || relicDesc.profType == (int)hero.profProp)
                            {
                                if (relicDesc.rangeType == 0 || relicDesc.rangeType == (int)hero.rangeType)
                                {
                                    choosedHeroList.Add(hero);
                                }
                            }
                        }
                    }
                }
            }
            return choosedHeroList;
        }

        /// <summary>
        /// With neither link set the count is 1. Otherwise it is the number of heroes of linkRace
        /// plus wins capped at linkWinMax: 3 heroes of that race, 7 wins and a cap of 5 give 8.
        /// </summary>
        static int GetRelicPropTimes(BattleObj battle, List<BattleHero> allHeroes, RelicObj relicObj, DungeonRelicEffectDesc relicDesc)
        {
            var times = 0;
            if (Math.Max(relicDesc.linkRace, relicDesc.linkWinMax) <= 0)
            {
                times = 1;
            }
            else
            {
                if (relicDesc.linkRace > 0)
                {
                    for (var i = 0; i < allHeroes.Count; i++)
                    {
                        var hero = allHeroes[i];
                        if (relicDesc.linkRace == (int)(hero.race))
                        {
                            times++;
                        }
                    }
                }
                if (relicDesc.linkWinMax > 0)
                {
                    int curTimes = relicObj.winNum;
                    times += Math.Min(curTimes, relicDesc.linkWinMax);
                }
            }
            return times;
        }

        static void AddRelicToBattle(BattleObj battle, DungeonRelicEffectDesc relicDesc)
        {
            // The list is only created when a relic is deferred, so null or empty means there is
            // nothing to handle later.
            if(battle.relicList == null)
            {
                battle.relicList = new List<DungeonRelicEffectDesc>();
            }
            battle.relicList.Add(relicDesc);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleRelic:AddListenEvent type:{0} level:{1} param:{2}", relicDesc.reclicType, relicDesc.level, relicDesc.ListenParam);
            }
        }

        /// <summary>
        /// 0 chooses all given heroes, and 1 only the trigger hero (none when trigger is null, as
        /// on a win). Any other value chooses none.
        /// </summary>
        static List<BattleHero> GetHeroListByChoose(List<BattleHero> allHeroes, int chooseType, BattleHero trigger)
        {
            if (chooseType == 0)
            {
                return allHeroes;
            }
            var heroes = new List<BattleHero>();
            if (chooseType == 1 && trigger != null)
            {
                heroes.Add(trigger);
            }
            return heroes;
        }

        static bool NeedDealRelic(BattleObj battle)
        {
            if (battle.relicList == null || battle.relicList.Count == 0)
            {
                return false;
            }
            return true;
        }

        static void RelicOnKillHero(BattleObj battle, List<BattleHero> heroes, BattleHero killer, BattleHero deader)
        {
            // Killing an ally never triggers kill relics.
            if (BattleHeroSvc.CheckIsFriend(killer, deader))
            {
                return;
            }
            for (var i = 0; i < battle.relicList.Count; i++)
            {
                var relicDesc = battle.relicList[i];
                if ((int)CSDReliceTriggerType.Tg_Dead == relicDesc.ListenParam)
                {
                    // Tg_Dead fires when a side A hero kills someone. With ChooseRange 1 the
                    // killer gets the props.
                    var chooseHeroes = GetHeroListByChoose(heroes, relicDesc.ChooseRange, killer);
                    for (var j = 0; j < chooseHeroes.Count; j++)
                    {
                        AddHeoProp(battle, chooseHeroes[j], relicDesc, 1);
                    }
                }
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleRelic:RelicOnKillHero killer:{0}, deader:{1}", killer.objId, deader.objId);
            }
        }

        static void RelicOnHeroDead(BattleObj battle, List<BattleHero> heroes, BattleHero killer, BattleHero deader)
        {
            for (var i = 0; i < battle.relicList.Count; i++)
            {
                var relicDesc = battle.relicList[i];
                if ((int)CSDReliceTriggerType.Dead == relicDesc.ListenParam)
                {
                    // With ChooseRange 1 the props go to the hero that died.
                    var chooseHeroes = GetHeroListByChoose(heroes, relicDesc.ChooseRange, deader);
                    for (var j = 0; j < chooseHeroes.Count; j++)
                    {
                        AddHeoProp(battle, chooseHeroes[j], relicDesc, 1);
                    }
                }
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleRelic:RelicOnHeroDead killer:{0}, deader:{1}", killer.objId, deader.objId);
            }
        }

        static void RelicOnBattleWin(BattleObj battle, List<BattleHero> heroes)
        {
            for (var i = 0; i < battle.relicList.Count; i++)
            {
                var relicDesc = battle.relicList[i];
                if ((int)CSDReliceTriggerType.Win == relicDesc.ListenParam)
                {
                    var chooseHeroes = GetHeroListByChoose(heroes, relicDesc.ChooseRange, null);
                    for (var j = 0; j < chooseHeroes.Count; j++)
                    {
                        AddHeoProp(battle, chooseHeroes[j], relicDesc, 1);
                    }
                }
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleRelic:RelicOnBattleWin");
            }
        }
    }

}
