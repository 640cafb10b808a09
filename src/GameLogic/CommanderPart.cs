using System.Collections.Generic;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    public class CommanderPart
    {
        /// <summary>
        /// Adds the commander's level props, then its hero-card slot props. Nothing is added for a
        /// null commander or for one whose DescId is not positive.
        /// </summary>
        public static void CalcCommanderPartProp(ref HeroInfo heroInfo, HeroProp heroProp,ref DBCommander commander)
        {
            if (commander == null)
            {
                return;
            }

            if (commander.DescId <= 0)
            {
                return;
            }

            CalcCommanderProp(heroProp, ref commander);
            CalcCommanderSlotProp(ref heroInfo, heroProp, ref commander);
        }

        static void CalcCommanderProp(HeroProp heroProp,ref DBCommander commander)
        {
            // The config is keyed by commander DescId and Level. A missing row is logged and adds
            // nothing.
            var desc = CommanderPropDescMgr.Instance.GetConfig(commander.DescId, commander.Level);
            if (desc == null)
            {
                TraceLog.Error("CommanderPartPart.CalcCommanderPartProp no desc {0}-{1}",commander.DescId,commander.Level);
                return;
            }
            for (int i= 0;i< desc.addProps.Length; i++)
            {
                // Only entries with a positive id and a positive value are added. Zero or negative
                // values in the table are ignored.
                if (desc.addProps[i].id > 0 && desc.addProps[i].value > 0)
                {
                    heroProp.AddValue((CSPropIDType)desc.addProps[i].id, desc.addProps[i].value);
                }
            }
        }  

        static void CalcCommanderSlotProp(ref HeroInfo heroInfo, HeroProp heroProp, ref DBCommander commander)
        {
            // Slots are scanned in order, and the first non-positive slot ends the scan. Cards
            // placed after an empty slot are never counted.
            for (int i = 0; i < commander.Slots.Count; i++)
            {
                if (commander.Slots[i] <= 0)
                {
                    break;
                }

                var desc = CommanderHeroCardDescMgr.Instance.GetConfig(commander.Slots[i]);
                if (desc == null)
                {
                    TraceLog.Error("CommanderPart.CalcCommanderSlotProp no carddesc {0}",commander.Slots[i]);
                    continue;
                }

                // A card applies only when it targets this hero's DescId and has the CommanderAdd
                // type. CommanderAddLvSkill cards are read by GetHeroAddLvSpell instead.
                if (desc.heroId == heroInfo.Dbhero.DescId && desc.type == (int)CSPropModifyType.CommanderAdd)
                {
                    for (int j = 0; j < desc.effect.Length; j++)
                    {
                        // An effect with a non-positive type marks the end of the card's effect
                        // list.
                        if (desc.effect[j].type <= 0)
                        {
                            break;
                        }

                        if (desc.effect[j].param1 > 0 && desc.effect[j].param2 > 0)
                        {
                             heroProp.AddValue((CSPropIDType)desc.effect[j].param1, desc.effect[j].param2);
                        }
                    }
                }
            }
        }  

        /// <summary>
        /// Returns (param1, param2) pairs from CommanderAddLvSkill cards that target this hero. The
        /// list is empty when commanderInfo is null or the commander's DescId is not positive.
        /// Unlike the prop path, the params are not filtered for positive values.
        /// </summary>
        public static List<IDValue32IL> GetHeroAddLvSpell(ref DBHero hero, CommanderInfo commanderInfo)
        {
            List<IDValue32IL> ret = new List<IDValue32IL>();
            if (commanderInfo == null)
            {
                return ret;
            }

            ref DBCommander commander = ref commanderInfo.Commander;
            if (commander.DescId <= 0)
            {
                return ret;
            }

            for (int i = 0; i < commander.Slots.Count; i++)
            {
                if (commander.Slots[i] <= 0)
                {
                    break;
                }

                var desc = CommanderHeroCardDescMgr.Instance.GetConfig(commander.Slots[i]);
                if (desc == null)
                {
                    TraceLog.Error("CommanderPart.GetHeroAddLvSpell no carddesc {0}", commander.Slots[i]);
                    continue;
                }

                if (desc.heroId == hero.DescId && desc.type == (int)CSPropModifyType.CommanderAddLvSkill)
                {
                    for (int j = 0; j < desc.effect.Length; j++)
                    {
                        if (desc.effect[j].type <= 0)
                        {
                            break;
                        }

                        IDValue32IL value = new IDValue32IL()
                        {
                            id = desc.effect[j].param1,
                            value = desc.effect[j].param2
                        };

                        ret.Add(value);
                    }
                }
            }

            return ret;
        }  
    }
}
