/*
 * Sums into a HeroProp the panel props a hero gets from its own progression: talent steps,
 * resonance, fetter groups and renown positions. GetHeroSelfAddProp is the entry point. For each
 * source, a value is read from DBHero, a config key is built from the hero's HeroDesc codes, and
 * each addPropType/addPropNum pair in the found row is added, scaled by symbol. A missing config
 * row or a zero level adds nothing. Every call here passes symbol 1, so a symbol of -1 would
 * remove the same amounts.
 */
using ProtoCSClass;

namespace GameLogic
{
    static class HeroSelfPartPropUtils
    {
        // 英雄自身时的计算面板属性，用于DB计算
        public static void GetHeroSelfAddProp(HeroDesc desc, ref DBHero hero, HeroProp heroProp)
        {
            GetSkillAddProp(desc, ref hero, heroProp);
            GetResonanceAddProp(desc, ref hero, heroProp);
            // Each fetter group reached adds the award of its condition slot.
            for (int i = 0; i < hero.Fetter.Count; ++i)
            {
                // A fetter entry's Id is the group and its Value is the index of the reached
                // condition.
                GetOneFetterAddProp(desc, hero.Fetter[i].Id, hero.Fetter[i].Value, heroProp, 1);
            }
            // Each renown position adds the row of its level.
            for (int i = 0; i < hero.Renown.Count; ++i)
            {
                // The entry's Value (the level) is passed before its Id (the position), matching
                // the parameter order of GetOneRenownAddProp.
                GetOneRenownAddProp(desc, hero.Renown[i].Value, hero.Renown[i].Id, heroProp, 1);
            }
        }

        /// <summary>
        /// The talent steps (the hero's skill tree): the current step's props and the rewards of
        /// every step up to it.
        /// </summary>
        static void GetSkillAddProp(HeroDesc desc, ref DBHero hero, HeroProp itemProp)
        {
            GetAllTalentAddProp(desc, ref hero, itemProp);
        }

        static void GetOneResonanceAddProp(HeroDesc desc, int newResonance, HeroProp heroProp, int symbol)
        {
            // The key combines the hero's resonanceCode with the resonance level; an unknown key
            // gives a null row and no props.
            int key = HeroPropSteps.GetResonanceKey(desc.resonanceCode, newResonance);
            HeroTalentResonance res = HeroTalentResonanceMgr.Instance.GetConfig(key);
            if (res == null)
            {
                return;
            }
            for (int i = 0; i < res.addPropType.Length; ++i)
            {
                // addPropType and addPropNum are parallel arrays read at the same index i.
                heroProp.AddValue((CSPropIDType)res.addPropType[i], symbol * res.addPropNum[i]);
            }
        }

        //检测星级变化对象属性
        static void GetResonanceAddProp(HeroDesc desc, ref DBHero hero, HeroProp heroProp)
        {
            // A default of 0 means no resonance has been reached, and the check skips negative
            // values as well.
            int newResonance = EntityItemOperate.GetDBHeroValue(ref hero, DBHeroItem.ResonanceIndex, 0);
            if (newResonance > 0)
            {
                GetOneResonanceAddProp(desc, newResonance, heroProp, 1);
            }
        }

        static void GetOneTalentRewardProp(HeroDesc desc, ref DBHero hero, int stepsLv, HeroProp heroProp, int symbol)
        {
            // This builds the same key as GetOneTalentAddProp, so one step row supplies both the
            // step's props and its reward.
            int key = HeroPropSteps.GetKey(desc.talentCode, stepsLv);
            HeroTalentStepsProp prop = HeroTalentStepsPropMgr.Instance.GetConfig(key);
            if (prop == null)
            {
                return;
            }
            // Types 0 and 1 add and raise spells (HeroSpellSvc), so only a higher type is a prop
            // reward.
            for (int i = 0; i < prop.chooseTalentReward.Length; ++i)
            {
                if (prop.chooseTalentReward[i].type > 1)
                {
                    heroProp.AddValue((CSPropIDType)prop.chooseTalentReward[i].Id, symbol * prop.chooseTalentReward[i].value);
                }
            }
        }

        static void GetOneTalentAddProp(HeroDesc desc, int stepsLv, HeroProp heroProp, int symbol)
        {
            int key = HeroPropSteps.GetKey(desc.talentCode, stepsLv);
            HeroTalentStepsProp prop = HeroTalentStepsPropMgr.Instance.GetConfig(key);
            if (prop == null)
            {
                return;
            }
            for (int i = 0; i < prop.addPropType.Length; ++i)
            {
                heroProp.AddValue((CSPropIDType)prop.addPropType[i], symbol * prop.addPropNum[i]);
            }
        }

        //检测天赋变化对象属性
        static void GetAllTalentAddProp(HeroDesc desc, ref DBHero hero, HeroProp heroProp)
        {
            int stepsLv = EntityItemOperate.GetDBHeroValue(ref hero, DBHeroItem.TalentSteps, 0);
            // A nonzero GM value overrides the stored step before any lookup is made.
            int testTalent = EntityItemOperate.GetDBHeroValue(ref hero, DBHeroItem.GmTalentSteps, 0);
            //未解锁
            if (testTalent > 0 && testTalent < 11)
            {
                stepsLv = testTalent;
            }
            //额外解锁
            if (testTalent == 11)
            {
                stepsLv = 0;
            }
            // A step of 0 skips both the current props and all rewards.
            if (stepsLv > 0)
            {
                GetOneTalentAddProp(desc, stepsLv, heroProp, 1);
                // The bounds are inclusive, so rewards accumulate. For stepsLv 3, rewards of steps
                // 0, 1, 2 and 3 are added, while addPropType props come only from step 3.
                for (int i = 0; i <= stepsLv; ++i)
                {
                    GetOneTalentRewardProp(desc, ref hero, i, heroProp, 1);
                }
            }
        }

        //检测羁绊变化对象属性
        static void GetOneFetterAddProp(HeroDesc desc, int fetterGroup, int conditionIndex, HeroProp heroProp, int symbol)
        {
            // The fetter row is looked up by hero id and group.
            HeroFetterDesc fetterDesc = HeroFetterDescMgr.Instance.GetConfig(desc.id, fetterGroup);
            if (fetterDesc == null || conditionIndex < 0 || conditionIndex >= fetterDesc.conditionType.Length)
            {
                return;
            }
            // propAwardID is read at the index checked against conditionType, so each condition
            // slot has its own award.
            HeroFetterPropAward propAward = HeroFetterPropAwardMgr.Instance.GetConfig(fetterDesc.propAwardID[conditionIndex]);
            if (propAward == null)
            {
                return;
            }
            for (int i = 0; i < propAward.addPropType.Length; ++i)
            {
                heroProp.AddValue((CSPropIDType)propAward.addPropType[i], symbol * propAward.addPropNum[i]);
            }
        }

        static void GetOneRenownAddProp(HeroDesc desc, int renownPosLv, int renownPos, HeroProp heroProp, int symbol)
        {
            // Level 0 means the position is not raised, so no lookup is made.
            if (renownPosLv == 0)
            {
                return;
            }
            // The key combines renownCode, the position and its level, so each position has its
            // own row per level.
            int key = HeroPropSteps.GetRenownKey(desc.renownCode, renownPos, renownPosLv);
            HeroRenownPropDesc prop = HeroRenownPropDescMgr.Instance.GetConfig(key);
            if (prop == null)
            {
                return;
            }
            for (int i = 0; i < prop.addPropType.Length; ++i)
            {
                heroProp.AddValue((CSPropIDType)prop.addPropType[i], symbol * prop.addPropNum[i]);
            }
        }
    }
}
