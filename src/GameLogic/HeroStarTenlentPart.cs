namespace GameLogic
{
    using System.Collections.Generic;
    using ProtoCSClass;

    /// <summary>
    /// Reads star-talent effects by type. Type 1 replaces spell param1 with spell param2. Type 2
    /// adds param2 to stat param1. Type 5 is returned as spell id param1 with level param2. The
    /// Hero methods use learned talent levels; the Monstor methods derive talents from a star
    /// count.
    /// </summary>
    internal class HeroStarTenlentPart
    {
        static public void CalcStarTenlentProp(ref HeroInfo heroInfo, HeroProp heroProp)
        {
            List<IDValue32IL> addPropGet = GetHeroTanlentAddProp(ref heroInfo);
            foreach (var one in addPropGet)
            {
                heroProp.AddValue((CSPropIDType)one.id, one.value, false);
            }
        }

        /// <summary>
        /// Collects every type-2 effect of all learned talents. Duplicates are kept and later
        /// summed by AddValue in the caller.
        /// </summary>
        static public List<IDValue32IL> GetHeroTanlentAddProp(ref HeroInfo heroInfo)
        {
            List<IDValue32IL> ret = new List<IDValue32IL>();

            List<IDValue32>  heroStarTalentLv = EntityItemOperate.GetAllStarTalentLevel(ref heroInfo.Dbhero);
            for (int i = 0; i < heroStarTalentLv.Count; ++i)
            {
                // Level 0 means the talent is not learned, so it contributes nothing.
                if(heroStarTalentLv[i].Value > 0)
                {
                    // The config key is talentId * 100 + level, so talent 3 at level 7 reads 307.
                    // Levels must stay below 100 for keys of different talents to stay distinct.
                    HeroStarTalent desc = HeroStarTalentMgr.Instance.GetConfig(heroInfo.Dbhero.DescId, (int)(heroStarTalentLv[i].Id * 100 + heroStarTalentLv[i].Value));
                    if(desc != null)
                    {
                        foreach(var effedt in desc.talentEffect)
                        {
                            if(effedt.type == 2)
                            {
                                IDValue32IL addOne = new IDValue32IL() { id = effedt.param1, value = effedt.param2 };
                                ret.Add(addOne);
                            }
                        }
                    }
                }
            }

            return ret;
        }

        static public Dictionary<int, int> GetHeroTanlentRepaceSpellHero(ref DBHero hero)
        {
            Dictionary<int, int> ret = new Dictionary<int, int>();

            List<IDValue32>  heroStarTalentLv = EntityItemOperate.GetAllStarTalentLevel(ref hero);
            for (int i = 0; i < heroStarTalentLv.Count; ++i)
            {
                if (heroStarTalentLv[i].Value > 0)
                {
                    HeroStarTalent desc = HeroStarTalentMgr.Instance.GetConfig(hero.DescId, (int)(heroStarTalentLv[i].Id * 100 + heroStarTalentLv[i].Value));
                    if (desc != null)
                    {
                        foreach (var effedt in desc.talentEffect)
                        {
                            if (effedt.type == 1)
                            {
                                // When several talents replace the same spell, the last one read
                                // wins.
                                if (ret.ContainsKey(effedt.param1))
                                {
                                    ret[effedt.param1] = effedt.param2;
                                }
                                else
                                {
                                    ret.Add(effedt.param1, effedt.param2);
                                }
                                
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Monster version with no learned levels. The group is walked from the highest key down,
        /// and only the first entry seen per talentId with star at or below the given star is used.
        /// This gives each talent its highest-keyed unlocked entry.
        /// </summary>
        static public Dictionary<int, int> GetHeroTanlentRepaceSpellMonstor(int descId, int star)
        {
            Dictionary<int, int> ret = new Dictionary<int, int>();

            SortedList<int, HeroStarTalent> values = HeroStarTalentMgr.Instance.GetGroup(descId);
            if(values == null)
            {
                return ret;
            }

            HashSet<int> filter = new HashSet<int>();
            for (int i = values.Values.Count - 1; i >= 0; --i)
            {
                HeroStarTalent start = values.Values[i];
                if (start.star <= star && !filter.Contains(start.talentId))
                {
                    filter.Add(start.talentId);
                    foreach (var effedt in start.talentEffect)
                    {
                        if (effedt.type == 1)
                        {
                            if (ret.ContainsKey(effedt.param1))
                            {
                                ret[effedt.param1] = effedt.param2;
                            }
                            else
                            {
                                ret.Add(effedt.param1, effedt.param2);
                            }                          
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Same entry selection as GetHeroTanlentRepaceSpellMonstor, collecting type-2 stat
        /// effects; a missing group yields an empty list.
        /// </summary>
        static public List<IDValue32IL> GetHeroTanlentPropMonstor(int descId, int star)
        {
            List<IDValue32IL> ret = new List<IDValue32IL>();

            SortedList<int, HeroStarTalent> values = HeroStarTalentMgr.Instance.GetGroup(descId);
            if(values == null)
            {
                return ret;
            }

            HashSet<int> filter = new HashSet<int>();
            for (int i = values.Values.Count - 1; i >= 0; --i)
            {
                HeroStarTalent start = values.Values[i];
                if (start.star <= star && !filter.Contains(start.talentId))
                {
                    filter.Add(start.talentId);
                    foreach (var effedt in start.talentEffect)
                    {
                        if (effedt.type == 2)
                        {
                            IDValue32IL addOne = new IDValue32IL() { id = effedt.param1, value = effedt.param2 };
                            ret.Add(addOne);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// heroId is used as the hero desc id for the star-talent group lookup.
        /// </summary>
        static public void CalcStarTenlentPropMonstor(HeroProp heroProp, int heroId, int star)
        {
            List<IDValue32IL> addPropGet = GetHeroTanlentPropMonstor(heroId, star);
            foreach (var one in addPropGet)
            {
                heroProp.AddValue((CSPropIDType)one.id, one.value, false);
            }
        }

        //  天赋增加职业技能威力
        static public Dictionary<int, int> GetHeroTanlentAddProfSpellMonstor(int descId, int star)
        {
            HeroStarTalentMgr.Instance.GetCountKey1(descId);
            Dictionary<int, int> ret = new Dictionary<int, int>();

            SortedList<int, HeroStarTalent> values = HeroStarTalentMgr.Instance.GetGroup(descId);
            if (values == null)
            {
                return ret;
            }

            HashSet<int> filter = new HashSet<int>();

            for (int i = values.Values.Count - 1; i >= 0; --i)
            {
                HeroStarTalent start = values.Values[i];
                if (start.star <= star && !filter.Contains(start.talentId))
                {
                    filter.Add(start.talentId);
                    foreach (var effedt in start.talentEffect)
                    {
                        if (effedt.type == 5)
                        {
                            if (ret.ContainsKey(effedt.param1))
                            {
                                ret[effedt.param1] = effedt.param2;
                            }
                            else
                            {
                                ret.Add(effedt.param1, effedt.param2);
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Hero counterpart of GetHeroTanlentAddProfSpellMonstor; a repeated param1 keeps the last
        /// value read.
        /// </summary>
        static public Dictionary<int, int> GetHeroTanlentAddProfSpellHero(ref DBHero hero)
        {
            Dictionary<int, int> ret = new Dictionary<int, int>();

            List<IDValue32>  heroStarTalentLv = EntityItemOperate.GetAllStarTalentLevel(ref hero);
            for (int i = 0; i < heroStarTalentLv.Count; ++i)
            {
                if (heroStarTalentLv[i].Value > 0)
                {
                    HeroStarTalent desc = HeroStarTalentMgr.Instance.GetConfig(hero.DescId, (int)(heroStarTalentLv[i].Id * 100 + heroStarTalentLv[i].Value));
                    if (desc != null)
                    {
                        foreach (var effedt in desc.talentEffect)
                        {
                            if (effedt.type == 5)
                            {
                                if(ret.ContainsKey(effedt.param1))
                                {
                                    ret[effedt.param1] = effedt.param2;
                                }
                                else
                                {
                                    ret.Add(effedt.param1, effedt.param2);
                                }                               
                            }
                        }
                    }
                }
            }
            return ret;
        }
    }
}
