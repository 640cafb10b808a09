namespace GameLogic
{
    using System.Collections.Generic;
    using ProtoCSClass;

    internal static class HeroSpellSvc
    {
        /// <summary>
        /// Builds the hero's spell list as id/level pairs. Order matters: base, artifact, weapon
        /// and talent-step spells are collected first, then commander levels are added, then
        /// star-talent and weapon replacements run. Star-talent and treasure spells are appended
        /// after that, so they are never replaced.
        /// </summary>
        public static List<IDValue32IL> GetHeroAllSpell(ref HeroInfo heroInfo, TreasureInfo treasureInfo = null, CommanderInfo commanderInfo = null)
        {
            List<IDValue32IL> spellGet = new List<IDValue32IL>();
            List<IDValue32IL> spellBeRepaced = new List<IDValue32IL>();

            int descId = heroInfo.Dbhero.DescId;
            HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(descId);
            if (heroDesc == null)
            {
                Sog.TraceLog.Error("HeroSpellSvc.GetHeroAllSpell {0} no HeroDesc", descId);
                // Nothing else can be resolved without a HeroDesc, so an empty list is returned.
                return spellGet;
            }

            //  英雄必有技能
            if (heroDesc.commSpellID > 0)
            {
                // The base spell always starts at level 1.
                spellGet.Add(new IDValue32IL() { id = heroDesc.commSpellID, value = 1 });
            }
            else
            {
                Sog.TraceLog.Error("HeroSpellSvc.GetHeroAllSpellTest hero desc {0} no normal spell", descId);
            }

            if (heroInfo.Artifact.ArtifactDescId > 0)
            {
                ArtifactPropDesc descArti = ArtifactPropDescMgr.Instance.GetConfig(heroInfo.Artifact.ArtifactDescId, heroInfo.Artifact.ArtifactLevel);
                if (descArti != null)
                {
                        if (descArti.activeSkillLevel > 0)
                        {
                            IDValue32IL spellOne = new IDValue32IL();
                            spellOne.id = descArti.activeSkill;
                            spellOne.value = descArti.activeSkillLevel;
                            spellGet.Add(spellOne);
                        }
                }
            }

            if (heroInfo.Dbhero.WeaponId > 0)
            {
                ArtifactPropDesc descWeapon = ArtifactPropDescMgr.Instance.GetConfig(heroInfo.Dbhero.WeaponId, heroInfo.Dbhero.WeaponLevel);
                if (descWeapon != null)
                {
                        //添加技能

                        if (descWeapon.activeSkillLevel > 0)
                        {
                            IDValue32IL spellOne = new IDValue32IL();
                            spellOne.id = descWeapon.activeSkill;
                            spellOne.value = descWeapon.activeSkillLevel;
                            spellGet.Add(spellOne);
                        }

                        //替换技能
                        if (descWeapon.beReplace > 0)
                        {
                            // Stored as id = spell to be replaced, value = replacement id. It is
                            // applied only at the end, so spells added later by talents or
                            // commander bonuses can be replaced too.
                            spellBeRepaced.Add(new IDValue32IL() { id = descWeapon.beReplace, value = descWeapon.replaceSkill });
                        }
                }
            }
            
            //  天赋
            int lv = heroInfo.Dbhero.TalentSteps;
            // The loop is inclusive: TalentSteps 2 applies steps 0, 1 and 2.
            for (int i = 0; i <= lv; ++i)
            {
                int intKey = HeroPropSteps.GetKey(heroDesc.talentCode, i);
                HeroTalentStepsProp desc = HeroTalentStepsPropMgr.Instance.GetConfig(intKey);
                if(desc != null)
                {
                    // Each step has three reward slots. An Id of 0 marks an empty slot.
                    for(int j = 0;j < 3; ++j)
                    {
                        if (desc.chooseTalentReward[j].Id == 0)
                            continue;

                        //  添加技能:0 
                        if (desc.chooseTalentReward[j].type == 0)
                        {
                            spellGet.Add(new IDValue32IL() { id = desc.chooseTalentReward[j].Id, value = desc.chooseTalentReward[j].value });
                        }
                        else if(desc.chooseTalentReward[j].type == 1)
                        {
                            //  提升技能:1
                            foreach (var iter in spellGet)
                            {
                                // Raises only the first entry with this id. Nothing happens if the
                                // spell is not in the list yet, so the spell must come from a
                                // source already added or an earlier step.
                                if (iter.id == desc.chooseTalentReward[j].Id)
                                {
                                    iter.value += desc.chooseTalentReward[j].value;
                                    break;
                                }   
                            }
                        }
                    }
                }
            }

            List<IDValue32IL> spellLv5 = CommanderPart.GetHeroAddLvSpell(ref heroInfo.Dbhero, commanderInfo);

            if (spellLv5 != null && spellLv5.Count > 0)
            {
                foreach (IDValue32IL one in spellLv5)
                {
                    bool find = false;
                    // Commander levels go onto every entry with this id. A spell the hero does not
                    // own yet is appended as a new entry.
                    for (int i = 0; i < spellGet.Count; ++i)
                    {
                        if (one.id == spellGet[i].id)
                        {
                            spellGet[i].value += one.value;
                            find = true;
                        }
                    }

                    if (!find)
                    {
                        spellGet.Add(one);
                    }
                }
            }

            // Star-talent replacement runs before the weapon's. If a star talent maps A to B and
            // the weapon maps B to C, the result is C. A weapon rule for A no longer matches once
            // A has been replaced.
            Dictionary<int, int> replaceSpell = HeroStarTenlentPart.GetHeroTanlentRepaceSpellHero(ref heroInfo.Dbhero);
            for (int j = 0; j < spellGet.Count; ++j)
            {
                if (replaceSpell.ContainsKey(spellGet[j].id))
                {
                    // Only the id changes; the level earned so far is kept.
                    spellGet[j].id = replaceSpell[spellGet[j].id];
                }
            }

            //  替换技能
            foreach (IDValue32IL replaceOne in spellBeRepaced)
            {
                for (int j = 0; j < spellGet.Count; ++j)
                {
                    if (spellGet[j].id == replaceOne.id)
                    {
                        spellGet[j].id = replaceOne.value;
                    }
                }
            }

            Dictionary<int, int> addProfitSpell = HeroStarTenlentPart.GetHeroTanlentAddProfSpellHero(ref heroInfo.Dbhero);
            foreach(var iter in addProfitSpell)
            {
                spellGet.Add(new IDValue32IL() { id = iter.Key, value = iter.Value });
            }

            List<IDValue32IL> treasureSpell = HeroTreasurePart.GetTreasureSpell(ref heroInfo, treasureInfo);
            spellGet.AddRange(treasureSpell);

            return spellGet;
        }
    }
}
