using ProtoCSClass;
using Sog;
using System.Collections.Generic;

namespace GameLogic
{
    static class HeroAtlasPart
    {
        //获取图鉴属性
        /// <summary>
        /// Every entry of an atlas group the owner has raised to its unlcokLV or above adds its
        /// props whose addPropTarget is the hero's race; then the main-city institute props.
        /// </summary>
        public static void GetHeroAtlasProp(HeroDesc desc, ref HeroInfo heroInfo, HeroProp itemProp)
        {
            for (int i = 0; i < heroInfo.Atlas.Count; i++)
            {
                var group = HeroAtlasGroupDescMgr.Instance.GetGroup(heroInfo.Atlas[i].Id);
                if (group == null)
                {
                    TraceLog.Error("GetHeroAtlasProp error,no HeroAtlasGroupDesc group {0} heroId {1}", heroInfo.Atlas[i].Id, desc.id);
                    continue;
                }
                foreach (var v in group.Values)
                {
                    if (v.unlcokLV > heroInfo.Atlas[i].Value)
                    {
                        continue;
                    }
                    for (int j = 0; j < v.addPropType.Length; j++)
                    {
                        if (v.addPropTarget[j] == desc.race && v.addPropType[j] > 0)
                        {
                            itemProp.AddValue((CSPropIDType)v.addPropType[j], v.addPropNum[j]);
                        }
                    }
                }
            }

            AddHeroInstituteProp(desc, ref heroInfo, itemProp, heroInfo.Institute);
        }

        public static List<int> GetHeroInstituteSkillIds(HeroDesc desc)
        {
            // Skill ids come from the institute group for the hero's race. A missing group is
            // logged and returns an empty list, so callers match no institute entries.
            var group = MainCityInstituteDescMgr.Instance.GetGroup(desc.race);
            List<int> skillIds = new List<int>();
            if (group == null)
            {
                TraceLog.Error("GetHeroInstituteSkillIds error,no MainCityInstituteDesc heroId {0} Race {1}", desc.id, desc.race);
                return skillIds;
            }

            foreach (var v in group.Values)
            {
                skillIds.Add(v.skillID);
            }

            return skillIds;
        }

        /// <summary>
        /// Each institute entry is (skill id, level). Only skills in the hero's race group count,
        /// and a config whose addSpellId is 0 adds no spell. institute must be non-null.
        /// </summary>
        public static List<IDValue32IL> GetHeroInstituteAddSpell(HeroDesc desc, List<IDValue32> institute)
        {
            List<IDValue32IL> spellInfos = new List<IDValue32IL>();
            List<int> skillIds = GetHeroInstituteSkillIds(desc);
            for (int i = 0; i < institute.Count; i++)
            {
                if (skillIds.Contains(institute[i].Id))
                {
                    var conf = MainCityInstituteSkillDescMgr.Instance.GetConfig(institute[i].Id, institute[i].Value);
                    if (conf == null)
                    {
                        TraceLog.Error("GetHeroInstituteAddSpell error,institute[i].Id{0},institute[i].val {1}", institute[i].Id, institute[i].Value);
                        continue;
                    }

                    if (conf.addSpellId != 0)
                    {
                        spellInfos.Add(new IDValue32IL()
                        {
                            id = conf.addSpellId,
                            value = conf.addSpellVal
                        });
                    }
                }
            }

            return spellInfos;
        }

        public static List<IDValue32IL> GetHeroInstituteAddProp(HeroDesc desc, List<IDValue32> institute)
        {
            List<IDValue32IL> outList = new List<IDValue32IL>();
            // A null or empty institute returns an empty list without adding any level props.
            if (institute == null || institute.Count == 0)
            {
                return outList;
            }

            List<int> skillIds = GetHeroInstituteSkillIds(desc);
            int exp = 0;
            for (int i = 0; i < institute.Count; i++)
            {
                if (skillIds.Contains(institute[i].Id))
                {
                    var conf = MainCityInstituteSkillDescMgr.Instance.GetConfig(institute[i].Id, institute[i].Value);
                    if (conf == null)
                    {
                        TraceLog.Error("GetHeroInstituteAddProp error,institute[i].Id, institute[i].Value,{0},{1}", institute[i].Id, institute[i].Value);
                        continue;
                    }
                    // The skill's exp counts toward the institute level even when it adds no prop.
                    exp += conf.addExp;
                    if (conf.addPropId != 0 && conf.addPropVal != 0)
                    {
                        outList.Add(new IDValue32IL()
                        {
                            id = conf.addPropId,
                            value = conf.addPropVal
                        });
                    }
                }
            }

            var group = MainCityInstituteLevelDescMgr.Instance.GetGroup(desc.race);
            if (group == null)
            {
                TraceLog.Error("GetHeroInstituteAddProp error,no MainCityInstituteLevelDesc {0} hero descId", desc.race,desc.id);
                return outList;
            }
            // Takes the first level, in group.Values order, whose next level is missing or needs
            // more exp than was summed, and adds that level's props. With ascending levels,
            // next-level thresholds of 200 and 300, and exp 250, level 2 is chosen.
            foreach (var v in group.Values)
            {
                var v2 = MainCityInstituteLevelDescMgr.Instance.GetConfig(v.groupId, v.level + 1);
                if (v2 == null || v2.exp > exp)
                {
                    for (int i = 0; i < v.addInstituteProp.Length; i++)
                    {
                        if (v.addInstituteProp[i].Id != 0 && v.addInstituteProp[i].val != 0)
                        {
                            outList.Add(new IDValue32IL()
                            {
                                id = v.addInstituteProp[i].Id,
                                value = v.addInstituteProp[i].val
                            });
                        }
                    }

                    break;
                }
            }

            return outList;
        }

        public static void AddHeroInstituteProp(HeroDesc desc,ref HeroInfo heroInfo, HeroProp heroProp, List<IDValue32> institute)
        {
            List<IDValue32IL> outList = GetHeroInstituteAddProp(desc, institute);
            // Ids are cast straight to CSPropIDType and added with their values.
            for (int i = 0; i < outList.Count; i++)
            {
                heroProp.AddValue((CSPropIDType)outList[i].id, outList[i].value);
            }
        }
    }
}
