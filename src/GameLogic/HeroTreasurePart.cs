namespace GameLogic
{
    using System.Collections.Generic;
    using ProtoCSClass;

    public class HeroTreasurePart
    {
        /// <summary>
        /// Adds stats from equipped treasure parts. Only parts with Star and Level both above 0
        /// count, and only if the owning treasure's conditions match this hero.
        /// </summary>
        public static void CalcTreasurePartProp(ref HeroInfo heroInfo, HeroProp heroProp, TreasureInfo treasureInfo)
        {
            if (treasureInfo == null)
            {
                return;
            }

            DBTreasureSlotData slotData = treasureInfo.SlotData;
            Dictionary<int, bool> dictCheckTreasureEffect = new Dictionary<int, bool>();

            for (int i = 0; i < slotData.PartSlots.Count; i++)
            {
                if (slotData.PartSlots[i].Star > 0 && slotData.PartSlots[i].Level > 0)
                {
                    TreasurePartDesc desc = TreasurePartDescMgr.Instance.GetConfig(slotData.PartSlots[i].Id);
                    if (desc == null)
                    {
                        Sog.TraceLog.Error("HeroTreasurePart.CalcTreasurePartProp no this TreasurePartDesc {0}", slotData.PartSlots[i].Id);
                        continue;
                    }
                    // Several parts can share one treasure, so the condition result is cached per
                    // treasureId and checked once.
                    if (!dictCheckTreasureEffect.ContainsKey(desc.treasureId))
                    {
                        dictCheckTreasureEffect.Add(desc.treasureId, CheckTreasureEffect(ref heroInfo, desc.treasureId));
                    }

                    if (dictCheckTreasureEffect[desc.treasureId])
                    {
                        AddProp(heroProp, slotData.PartSlots[i], desc);
                    }
                    
                }
            }
        }

        /// <summary>
        /// One spell per treasure slot whose SkillLevel is above 0 and whose conditions match. The
        /// slot's SkillLevel becomes the spell level.
        /// </summary>
        public static List<IDValue32IL> GetTreasureSpell(ref HeroInfo heroInfo, TreasureInfo info)
        {
            List<IDValue32IL> spellGet = new List<IDValue32IL>();
            if (info == null)
                return spellGet;

            ref DBTreasureSlotData slotData = ref info.SlotData;
            for (int i = 0; i < slotData.TreasureSlots.Count; i++)
            {
                if (slotData.TreasureSlots[i].SkillLevel > 0 && CheckTreasureEffect(ref heroInfo, slotData.TreasureSlots[i].Id))
                {
                    TreasureDesc desc = TreasureDescMgr.Instance.GetConfig(slotData.TreasureSlots[i].Id);
                    if (desc == null)
                    {
                        Sog.TraceLog.Error("HeroTreasurePart.GetTreasureSpell no desc {0}", slotData.TreasureSlots[i].Id);
                        continue;
                    }
                    spellGet.Add(new IDValue32IL() { id = desc.skillId, value = slotData.TreasureSlots[i].SkillLevel });
                }
            }
            return spellGet;
        }

        /// <summary>
        /// Rates are per mille and use integer division. baseAtk 200 at rate 1500 gives 300;
        /// baseAtk 7 at rate 1100 gives 7, since the fraction is dropped. A rate of 0 from a
        /// missing config adds nothing.
        /// </summary>
        static private void AddProp(HeroProp heroProp, DBTreasurePartSlot slot, TreasurePartDesc desc)
        {
            int baseRate = GetBaseRate(desc.quality, slot.Star, slot.Level);
            heroProp.AddValue(CSPropIDType.BaseAtk, desc.baseAtk * baseRate / 1000, false);
            heroProp.AddValue(CSPropIDType.BaseDef, desc.basePhyDef * baseRate / 1000, false);
            heroProp.AddValue(CSPropIDType.BaseHpMax, desc.baseHP * baseRate / 1000, false);
            int exPropRate = GetExPropRate(desc.starCode, slot.Star);
            for (int i = 0; i < desc.exProp.Length; i++)
            {
            ExProp one = desc.exProp[i];
            if (one.id > 0 & one.value > 0)
            {
                heroProp.AddValue((CSPropIDType)one.id, one.value * exPropRate / 1000, false);
            }
            }
        }

        /// <summary>
        /// growth is indexed by star - 1, so star 1 reads growth[0]. A missing config or a star
        /// outside 1..growth.Length returns 0, which zeroes the base stats.
        /// </summary>
        static private int GetBaseRate(int quality, int star, int level)
        {
            TreasurePartStarLevelPropDesc desc = TreasurePartStarLevelPropDescMgr.Instance.GetConfig(quality, level);
            if (desc == null)
            {
                Sog.TraceLog.Error("HeroTreasurePart.GetBaseRate not desc quality {0} level {1}", quality, level);
                return 0;
            }

            if (desc.growth.Length < star || star <= 0)
            {
                Sog.TraceLog.Error("HeroTreasurePart.GetBaseRate star {0} over", star);
                return 0;
            }

            return desc.growth[star - 1];
        }

        /// <summary>
        /// A missing config returns 0, so every extra prop adds 0.
        /// </summary>
        static private int GetExPropRate(int starCode, int star)
        {
            TreasurePartStarProp desc = TreasurePartStarPropMgr.Instance.GetConfig(starCode, star);
            if(desc == null)
            {
                Sog.TraceLog.Error("HeroTreasurePart.GetExPropRate not desc starCode {0} star {1}", starCode, star);
                return 0;
            }

            return desc.exPropRate;
        }

        /// <summary>
        /// Conditions are ORed: the first one that matches is enough. A treasure with no conditions
        /// applies to every hero. Unknown condition types never match, and a missing TreasureDesc
        /// applies to no one.
        /// </summary>
        static private bool CheckTreasureEffect(ref HeroInfo heroInfo, int treasureId)
        {
            TreasureDesc desc = TreasureDescMgr.Instance.GetConfig(treasureId);
            if (desc == null)
                return false;

            if(desc.conditionCount == 0)
            {
                return true;
            }
            
            bool success = false;
            for (int i = 0; i < desc.conditionCount; ++i)
            {
                ref NeedCondition config = ref desc.needCondition[i];

                switch (config.type)
                {
                    case 1:
                        success = CheckTreasureEffectPos(ref heroInfo, config.param1);
                        break;
                    case 3:
                        success = CheckTreasureEffectProf(ref heroInfo, config.param1);
                        break;
                    case 4:
                        success = CheckTreasureEffectProgType(ref heroInfo, config.param1);
                        break;
                    case 2:
                        success = CheckTreasureEffectRace(ref heroInfo, config.param1);
                        break;
                    case 6: //  roleMacro.TreasureEffectRangeType
                        success = CheckTreasureRangeType(ref heroInfo, config.param1);
                        break;
                    case 5: // roleMacro.TreasureEffectHero
                        success = CheckTreasureEffectHero(ref heroInfo, config.param1);
                        break;
                    default:
                        break;
                }

                if(success)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// LineupPos 0 maps to None, 1-3 to Front, 4-6 to Middle and 7 or above to Back.
        /// </summary>
        static public HeroLineType GetHeroLineType(ref HeroInfo heroInfo)
        {
            if (heroInfo.LineupPos == 0)
                return HeroLineType.None;

            if (heroInfo.LineupPos <= 3)
                return HeroLineType.Front;

            if (heroInfo.LineupPos >= 7)
                return HeroLineType.Back;

            return HeroLineType.Middle;
        }

        static private bool CheckTreasureEffectPos(ref HeroInfo heroInfo, int posType)
        {
            // param1 must hold the numeric value of the HeroLineType member.
            return posType == (int)GetHeroLineType(ref heroInfo);
        }

        static private bool CheckTreasureEffectProf(ref HeroInfo heroInfo, int prof)
        {
            HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(heroInfo.Dbhero.DescId);
            return prof == heroDesc.prof;
        }

        static private bool CheckTreasureEffectProgType(ref HeroInfo heroInfo, int progType)
        {
            HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(heroInfo.Dbhero.DescId);
            return progType == heroDesc.profType;
        }

        static private bool CheckTreasureRangeType(ref HeroInfo heroInfo, int rangeType)
        {
            HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(heroInfo.Dbhero.DescId);
            return rangeType == heroDesc.rangeType;
        }

        static private bool CheckTreasureEffectRace(ref HeroInfo heroInfo, int race)
        {
            HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(heroInfo.Dbhero.DescId);
            return race == heroDesc.race;
        }

        static private bool CheckTreasureEffectHero(ref HeroInfo heroInfo, int heroId)
        {
            return heroId == heroInfo.Dbhero.DescId;
        }
    }
}
