using ProtoCSClass;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameLogic
{
    public static class BattleSimulatorSvc
    {
        /// <summary>
        /// One shared Random drives both the seed and the commander slot picks, so two builds from
        /// the same request can differ.
        /// </summary>
        public static System.Random Rand = new System.Random();

        public static BattleInfoAll GetBattleInfoBySimulatorReq(CsBattleSimulatorReq req)
        {
            BattleInfoAll battleInfo = new BattleInfoAll();
            FillBattleInfoAll(req, battleInfo);
            // The seed lies in 0 to 999999.
            battleInfo.RandomSeed = Rand.Next(1000000);
            return battleInfo;
        }

        static void FillBattleInfoAll(CsBattleSimulatorReq req, BattleInfoAll battleInfo)
        {
            FillBaseInfo(req, battleInfo);
            FillHeroBattleInfo(req, battleInfo);
            // This must follow FillHeroBattleInfo, since commander slots are picked from the side
            // A heroes.
            if (req.CommmanderId > 0)
            {
                FillCommanderInfo(battleInfo, req.CommmanderId, req.CommmanderLevel);
            }
        }

        static void FillBaseInfo(CsBattleSimulatorReq req, BattleInfoAll battleInfo)
        {
            if (req.IsPVE == (int)CSBoolean.true_)
            {
                // PVE给mainlandId是为了可以获取副本里NPC带的技能效果
                battleInfo.MainlandId = req.MainlandId;
                battleInfo.Type = CSBattleType.Mainland;
            }
            else
            {
                battleInfo.MainlandId = 500;
                battleInfo.Type = CSBattleType.Simulator;
            }
        }

        static void FillHeroBattleInfo(CsBattleSimulatorReq req, BattleInfoAll battleInfo)
        {
            ref var heros = ref req.Heros;
            ref var simulatorInfo = ref req.SimulatorInfo;

            // Lineup entries name heroes by SerialNum in Value and put the lineup position in Id.
            // Entries with an unknown SerialNum are skipped.
            for (int i = 0; i < simulatorInfo.HeroLineupA.Count; i++)
            {
                var heroIdx = GetSimulatorHeroIdx(req, simulatorInfo.HeroLineupA[i].Value);
                if (heroIdx < 0)
                {
                    continue;
                }

                var hero = NewHeroInfo(heros[heroIdx]);
                hero.LineupPos = simulatorInfo.HeroLineupA[i].Id;
                battleInfo.HerosA.List.Add(hero);
            }

            // In PVE, side B is not taken from the request.
            if (req.IsPVE != (int)CSBoolean.true_)
            {
                for (int i = 0; i < simulatorInfo.HeroLineupB.Count; i++)
                {
                    var heroIdx = GetSimulatorHeroIdx(req, simulatorInfo.HeroLineupB[i].Value);
                    if (heroIdx < 0)
                    {
                        continue;
                    }

                    var hero = NewHeroInfo(heros[heroIdx]);
                    hero.LineupPos = simulatorInfo.HeroLineupB[i].Id;
                    battleInfo.HerosB.List.Add(hero);
                }
            }

            // Treasures are only given to side A.
            FilleTreasure(ref battleInfo.TreasureInfoA, req.TreasureLevel, req.TreasurePartStar, req.TreasurePartLevel);
        }

        static void FillCommanderInfo(BattleInfoAll battleInfo, int commanderId, int commanderLevel)
        {
            battleInfo.CommanderInfoA.Commander.DescId = (int)commanderId;
            battleInfo.CommanderInfoA.Commander.Level = (int)commanderLevel;

            var items = CommanderHeroCardDescMgr.Instance.ItemTable;
            for (int i = 0; i < battleInfo.HerosA.List.Count; i++)
            {
                int heroCfgId = (int)battleInfo.HerosA.List[i].Dbhero.DescId;
                if (heroCfgId > 0)
                {
                    // Each side A hero adds one randomly picked card among those for its hero
                    // config. Heroes with no card add none, so slots never exceed heroes.
                    var cardIds = items.Where(o => o.Value.heroId == heroCfgId).Select(a => a.Value.cardId).ToList();
                    if (cardIds.Count > 0)
                    {
                        var idx = Rand.Next(cardIds.Count);
                        battleInfo.CommanderInfoA.Commander.Slots.Add((int)cardIds[idx]);
                    }
                }
            }
        }

        static HeroInfo NewHeroInfo(BattleSimulatorHero simulatorHero)
        {
            var heroInfo = new HeroInfo();

            var dbhero = heroInfo.Dbhero;
            dbhero.DescId = simulatorHero.DescID;
            dbhero.SerialNum = simulatorHero.SerialNum;
            dbhero.Level = simulatorHero.Level;
            dbhero.Star = simulatorHero.Star;
            dbhero.DescId = simulatorHero.DescID;
            int talentSteps = 0;
            // Step configs are keyed DescID * 100 + step, for steps 0 to 12, and steps count while
            // the level is above each step's lvLimit. Limits 20, 40, 60 and level 45 give 2 steps.
            // A missing step ends the count, and the most is 13.
            for (int i = 0; i <= 12; i++)
            {
                var talentStepMaxLv = HeroTalentStepsPropMgr.Instance.GetConfig(simulatorHero.DescID * 100 + i);
                if (talentStepMaxLv == null || simulatorHero.Level <= talentStepMaxLv.lvLimit)
                {
                    break;
                }
                talentSteps = i + 1;
            }
            dbhero.TalentSteps = talentSteps;

            // Reads DescId and Star, so it must run after they are set.
            FillStarTalentInfo(heroInfo, simulatorHero.StarTalentStage);

            var heroCfg = HeroDescMgr.Instance.GetConfig(simulatorHero.DescID);
            FillEquipment(heroInfo, simulatorHero.EquipmentQuality, simulatorHero.EquipmentLevel);

            if (simulatorHero.ArtifactId > 0)
            {
                heroInfo.Artifact.ArtifactDescId = simulatorHero.ArtifactId;
                heroInfo.Artifact.ArtifactLevel = simulatorHero.ArtifactLevel;
            }
            // The exclusive weapon is only set for heroes whose config has an exclusive artifact.
            if (simulatorHero.ExclusiveLevel > 0 && heroCfg.exclusiveArtifact > 0)
            {
                dbhero.WeaponId = heroCfg.exclusiveArtifact;
                dbhero.WeaponLevel = simulatorHero.ExclusiveLevel;
            }
            return heroInfo;
        }

        /// <summary>
        /// Talents are grouped by star, walking configs from last to first, and only stars up to
        /// the hero's star count. A talent seen at several stars joins the group where it is first
        /// met and takes its highest level. After Reverse, groups run from the lowest star, and
        /// phase is how many of them apply: groups for stars 1, 2, 3 with phase 2 set the talents
        /// of the first two groups. Phase 0 sets none.
        /// </summary>
        static void FillStarTalentInfo(HeroInfo heroInfo, int phase)
        {
            var dbhero = heroInfo.Dbhero;
            var cfgs = HeroStarTalentMgr.Instance.GetGroup(dbhero.DescId);
            if (cfgs != null)
            {
                var hs = new Dictionary<int, int>();
                var groups = new List<List<int>>();
                int curStar = 0;
                for (int i = cfgs.Values.Count - 1; i >= 0; i--)
                {
                    var cfg = cfgs.Values[i];
                    if (cfg.star <= dbhero.Star)
                    {
                        // Configs of one star must be adjacent, since a star seen again after a
                        // different one starts a new group.
                        if (cfg.star != curStar)
                        {
                            groups.Add(new List<int>());
                            curStar = cfg.star;
                        }
                        if (!hs.ContainsKey(cfg.talentId))
                        {
                            groups.Last().Add(cfg.talentId);
                            hs.Add(cfg.talentId, cfg.talentLevel);
                        }
                        else if (hs[cfg.talentId] < cfg.talentLevel)
                        {
                            hs[cfg.talentId] = cfg.talentLevel;
                        }
                    }
                }
                groups.Reverse();

                for (int i = 0; i < groups.Count; i++)
                {
                    if (i + 1 <= phase)
                    {
                        var ids = groups[i];
                        for (int j = 0; j < ids.Count; j++)
                        {
                            EntityItemOperate.SetStarTalentLevel(ref dbhero, ids[j], hs[ids[j]]);
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Returns the first hero with that SerialNum, or -1.
        /// </summary>
        static int GetSimulatorHeroIdx(CsBattleSimulatorReq req, int serialNum)
        {
            for (int i = 0; i < req.Heros.Count; i++)
            {
                if (serialNum == req.Heros[i].SerialNum)
                {
                    return i;
                }
            }
            return -1;
        }

        static void FillEquipment(HeroInfo heroInfo, int quality, int level)
        {
            // Each slot from Armor to Helmet takes the first config of that position and quality
            // in table key order, with level clamped to defaultLvMax. A slot with no such config
            // stays empty.
            for (int positionType = (int)CSEquipmentPositionType.Armor; positionType <= (int)CSEquipmentPositionType.Helmet; positionType++)
            {
                var keys = EquipmentDescMgr.Instance.ItemTable.Keys;
                foreach (var key in keys)
                {
                    var cfg = EquipmentDescMgr.Instance.GetConfig(key);
                    if (cfg == null)
                    {
                        continue;
                    }
                    if (cfg.position == positionType && cfg.quality == quality)
                    {
                        var dbEquipment = new DBEquipment();
                        dbEquipment.DescId = cfg.equipmentId;
                        dbEquipment.Level = level > cfg.defaultLvMax ? cfg.defaultLvMax : level;
                        heroInfo.Equipment.Add(dbEquipment);
                        break;
                    }
                }
            }
        }

        static void FilleTreasure(ref TreasureInfo treasureInfo, List<int> treasureLevels, List<int> treasurePartStars, List<int> treasurePartLevels)
        {
            var treasures = TreasureDescMgr.Instance.ItemTable.Values;

            // 宝物品级对应的所有宝物id
            var treasuresByQuarlity = new List<List<int>>();
            int curQuarlity = 0;
            // Groups are runs of equal quality in table order, and request index i maps to the
            // i-th run, not to quality value i. Qualities 1, 1, 2, 2, 2 give run 0 with two ids
            // and run 1 with three.
            for (int i = 0; i < treasures.Count; i++)
            {
                var cfg = treasures[i];
                if (cfg.quality != curQuarlity)
                {
                    curQuarlity = cfg.quality;
                    treasuresByQuarlity.Add(new List<int>());
                }
                treasuresByQuarlity.Last().Add(cfg.treasureId);
            }

            // A star of 0 or less leaves that run out. treasureLevels and treasurePartLevels are
            // read at the same index, so they must be long enough for every index used here.
            for (int i = 0; i < treasurePartStars.Count; i++)
            {
                if (treasurePartStars[i] > 0 && i < treasuresByQuarlity.Count)  // 有激活的部件，则激活这个品阶下的所有宝物
                {
                    var treasureIds = treasuresByQuarlity[i];
                    for (int j = 0; j < treasureIds.Count; j++)
                    {
                        var treasureId = treasureIds[j];
                        var treasureSlot = new DBTreasureSlot();
                        treasureSlot.Id = treasureId;
                        treasureSlot.SkillLevel = treasureLevels[i];
                        var cfg = TreasureDescMgr.Instance.GetConfig(treasureId);
                        treasureInfo.SlotData.TreasureSlots.Add(treasureSlot);
                        for (int k = 0; k < cfg.treasurePartCount; k++)
                        {
                            var partId = cfg.treasureParts[k];
                            var partSlot = new DBTreasurePartSlot();
                            partSlot.Id = partId;
                            partSlot.Star = treasurePartStars[i];
                            partSlot.Level = treasurePartLevels[i];

                            treasureInfo.SlotData.PartSlots.Add(partSlot);
                        }
                    }
                }
            }

        }

    }
}
