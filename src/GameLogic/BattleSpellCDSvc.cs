using System;
using System.Linq;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    static class BattleSpellCDSvc
    {
        /// <summary>
        /// Milliseconds, matching the 33 per update below. IsOnceSpell uses a strict comparison, so
        /// a cdConfig of exactly 120000 is not treated as once.
        /// </summary>
        public static readonly int OnceSpellCd = 120000; // >2分钟

        /// 每个技能update都要做
        public static void UpdateSpellCD(BattleHero hero)
        {
            // A fixed 33 is subtracted per call whatever the real frame time was. Cooldowns are
            // clamped at 0.
            const int DeltaTime = 33;
            // 公共CD
            if (hero.spellCastingInst._spellCommonCD > 0)
            {
                hero.spellCastingInst._spellCommonCD -= DeltaTime;
                if (hero.spellCastingInst._spellCommonCD < 0)
                    hero.spellCastingInst._spellCommonCD = 0;
            }
            // 所有技能
            for (int spellIndex = 0; spellIndex < hero.spellList.Count; ++spellIndex)
            {
                BattleSpell spell = hero.spellList[spellIndex];
                // 技能cd
                if (spell.cd > 0)
                {
                    spell.cd -= DeltaTime;
                    if (spell.cd < 0)
                        spell.cd = 0;
                }
            }
        }

        public static bool InSpellCommonCD(BattleHero hero)
        {
            return hero.spellCastingInst._spellCommonCD > 0;
        }

        public static bool IsOnceSpell(BattleSpell spell)
        {
            return spell.cdConfig > OnceSpellCd;
        }

        public static bool IsNeedDealCdSpell(BattleSpell spell)
        {
            // The comparison is strict, so a cdConfig of exactly OnceSpellCd is neither a once
            // spell nor handled here.
            if (spell.category == SpellCategory.Active && spell.categoryParam == 2 && spell.cdConfig < OnceSpellCd)
                return true;
            else
                return false;
        }

        public static void SetSpellCommonCD(BattleHero hero, int cd)
        {
            // Overwrites any remaining common cooldown with no clamping.
            hero.spellCastingInst._spellCommonCD = cd;
            NotifyCommonCDInfo(hero, hero.spellCastingInst._spellCommonCD);
        }

        public static void SetSpellCD(BattleHero hero, BattleSpell spell, int forceCD = 0)
        {
            // For sides with the no-cd GM switch, nothing is set or reported, and linked spells
            // are not set or reported either.
            if (ILGmCmdSvc.IsNoCd(hero.initSide))
                return;
            int setCd = GetSpellCd(hero, spell);
            // A positive forceCD bypasses every reduction, including the 200 floor.
            if (forceCD > 0)
                setCd = forceCD;
            spell.cd = setCd;
            NotifySpellCDInfo(hero, spell);
            // 相同cd的技能
            if (spell.sameCdSpellId > 0)
            {
                // The linked spell gets the same reduced value as this spell, not its own computed
                // cooldown.
                BattleSpell sameCdSpell = BattleSpellSvc.GetHeroSpell(hero, spell.sameCdSpellId);
                if (sameCdSpell != null)
                {
                    sameCdSpell.cd = setCd;
                    NotifySpellCDInfo(hero, sameCdSpell);
                }
            }
            // 依赖这个技能的替代技能
            if (spell.category == SpellCategory.Replace)
            {
                // Every spell that names this one as its replaceSpellId gets the same cooldown.
                for (int spellIndex = 0; spellIndex < hero.spellList.Count; ++spellIndex)
                {
                    BattleSpell replaceSpell = hero.spellList[spellIndex];
                    if (replaceSpell.replaceSpellId == spell.DescId)
                    {
                        replaceSpell.cd = setCd;
                        NotifySpellCDInfo(hero, replaceSpell);
                    }
                }
            }
        }

        public static void AddSpellCD(BattleHero hero, BattleSpell spell, int addcd)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                BattleLogExtension.Trace(hero.Battle, "BattleSpellCDSvc.AddSpellCD hero {0} spell {1} addcd {2}",
                    hero.objId, spell.DescId, addcd);
            // addcd may be negative to shorten the cooldown; the result is clamped at 0 but has no
            // upper bound.
            spell.cd += addcd;
            if (spell.cd < 0)
                spell.cd = 0;
            NotifySpellCDInfo(hero, spell);
        }

        public static bool SpellIsInCD(BattleHero hero, BattleSpell spell)
        {
            return (spell.cd > 0);
        }

        public static void NotifySpellCDInfo(BattleHero hero, BattleSpell spell)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                // Output is sent for Active spells, and for other spells only when categoryParam
                // is 1.
                if (spell.category != SpellCategory.Active && spell.categoryParam != 1)
                    return;
                SpellCDInfoOutput output = new SpellCDInfoOutput();
                output.heroObjId = hero.objId;
                output.spellId = spell.DescId;
                output.spellLv = spell.Level;
                output.cd = spell.cd;
                hero.Battle.NotifyOutput(BattleIOType.SpellCDInfo, SerializeObj.Serialize(output));
            }
        }

        public static void NotifyCommonCDInfo(BattleHero hero, int cd)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                SpellCommonCDInfoOutput output = new SpellCommonCDInfoOutput();
                output.heroObjId = hero.objId;
                output.cd = cd;
                hero.Battle.NotifyOutput(BattleIOType.SpellCommonCDInfo, SerializeObj.Serialize(output));
            }
        }

        /// 每次设置技能cd走这里
        /// 策划会配置需要修改cd的buff并通过技能主动和被动来源修改
        public static int GetSpellCd(BattleHero hero, BattleSpell spell)
        {
            // Once spells return their configured cooldown with no reduction.
            if (IsOnceSpell(spell))
                return spell.cdConfig;
            long setCd = spell.cdConfig;
            if (BattleSpellSvc.IsActiveSpell(spell) && spell.categoryParam == 2)
            {
                long skillCdCutRate = hero.prop.GetValueNoCheck(CSPropIDType.SkillCdCutRate);
                long cutByEnergyRate = hero.prop.GetValueNoCheck(CSPropIDType.SkillCutByEnergyRate);
                if (cutByEnergyRate > 0)
                {
                    // Rates are per mille. For example, a rate of 100 with an energy rate of 500
                    // adds 50.
                    long addSkillCdCutRate = cutByEnergyRate * BattleHeroExt.GetEergyRate(hero) / 1000;
                    skillCdCutRate += addSkillCdCutRate;
                }
                // For example, cdConfig 10000 with a cut rate of 200 gives 8000. The long
                // arithmetic keeps the product from overflowing.
                setCd = setCd * (1000 - skillCdCutRate) / 1000;

                // 技能缩短cd效果
                foreach (var cutParam in hero.cutSpellCdRateMap.Values)
                {
                    if (BuffEffectConditionCutSpellCd.CheckParam(hero, spell, cutParam))
                        setCd = setCd * (1000 - cutParam.cutValue) / 1000;
                }
                // Flat time cuts are subtracted after all rate cuts.
                foreach (var cutParam in hero.cutSpellCdTimeMap.Values)
                {
                    if (BuffEffectConditionCutSpellCd.CheckParam(hero, spell, cutParam))
                        setCd = setCd - cutParam.cutValue;
                }
                // The floor also catches combined rates above 1000 or large time cuts that drive
                // the value to zero or below.
                setCd = Math.Max(200, setCd);
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    BattleLogExtension.Trace(hero.Battle, "BattleSpellCDSvc.GetSpellCd oldTime:{0}, cutRate:{1} newTime:{2}",
                        spell.cdConfig, skillCdCutRate, setCd);
            }
            return (int)setCd;
        }
    } // end class BattleSpellCDSvc
}
