using Sog;
using SkillSystem;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 战斗伤害计算类
    /// </summary>
    static class BattleDamageCalc
    {
        /// <summary>
        /// Each call advances the battle's cast sequence, so building a parameter set has that side
        /// effect.
        /// </summary>
        static public DamageCalcParam CreateDamageCalcParam(BattleObj battle, BattleHero hero)
        {
            DamageCalcParam param = new DamageCalcParam();
            param.seq = battle.GenCastSpellSeq();
            param.heroObjId = hero.objId;
            param.profProp = (int)hero.profProp;
            param.profType = (int)hero.profType;
            param.level = hero.level;
            param.atk = hero.GetPropNoCheck(CSPropIDType.Atk);
            param.dmgRate = hero.GetPropNoCheck(CSPropIDType.DmgRate);
            param.criPower = hero.GetPropNoCheck(CSPropIDType.CriPower);
            param.criRate = hero.GetPropNoCheck(CSPropIDType.CriRate);
            param.dmgConvRate = hero.GetPropNoCheck(CSPropIDType.DmgConvRate);
            param.phyRateAdd = hero.GetPropNoCheck(CSPropIDType.PhysicalRateAdd);
            param.magicRateAdd = hero.GetPropNoCheck(CSPropIDType.MagicDmgAddRate);
            return param;
        }

        /// <summary>
        /// Mirrors CreateDamageCalcParam field for field, and the two must change together. seq and
        /// heroObjId are not written back.
        /// </summary>
        static public void SetHeroPropByDmgParam(BattleHero npcHero, DamageCalcParam dmgParam)
        {
            npcHero.profProp = (ProfProp)dmgParam.profProp;
            npcHero.profType = (ProfType)dmgParam.profType;
            npcHero.level = dmgParam.level;
            npcHero.SetProp(CSPropIDType.Atk, dmgParam.atk);
            npcHero.SetProp(CSPropIDType.DmgRate, dmgParam.dmgRate);
            npcHero.SetProp(CSPropIDType.CriPower, dmgParam.criPower);
            npcHero.SetProp(CSPropIDType.CriRate, dmgParam.criRate);
            npcHero.SetProp(CSPropIDType.DmgConvRate, dmgParam.dmgConvRate);
            npcHero.SetProp(CSPropIDType.PhysicalRateAdd, dmgParam.phyRateAdd);
            npcHero.SetProp(CSPropIDType.MagicDmgAddRate, dmgParam.magicRateAdd);
        }

        static public long GetRelativeProp(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int side, CSPropIDType propId)
        {
            // side 0 reads the caster. Any other value reads the target.
            BattleHero hero = side == 0 ? caster : target;
            long val = hero.prop.GetValue(propId);
            DamageInfluenceFactor factor = hero.GetDmgInfluenceFactor(DamageInfluenceType.relativeProp);
            if (factor == null)
            {
                return val;
            }
            long newVal = val;
            foreach (DamageInfluenceNode node in factor.infList)
            {
                // Only nodes for this property that carry a condition count here. Nodes with cond
                // 0 are skipped.
                if (node.param1 != (int)propId || node.cond == 0)
                {
                    continue;
                }
                // cdMs of 0 or less means no cooldown. Otherwise the node fires once lastTime +
                // cdMs has been reached, and lastTime moves only when the condition passes.
                // Calling this method therefore changes node state, so adding or removing calls
                // changes later results.
                if (node.cdMs <= 0 || node.lastTime + node.cdMs <= battle._game.GetLogicTimeMs())
                {
                    if (SpellConditionSvc.CheckCasterTargetCondition(battle, caster, target, node.cond, node.condParam1, node.condParam2, castParam))
                    {
                        newVal += node.param2;
                        if (node.cdMs > 0)
                        {
                            node.lastTime = battle._game.GetLogicTimeMs();
                        }
                        if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        {
                            battle.Trace("BattleDamageCalc.GetRelativeProp hero {0}-{1} propId {2} oldVal {3} newVal {4}", hero.DescId, hero.objId, propId, val, newVal);
                        }
                    }
                }
            }
            return newVal;
        }

        /// <summary>
        /// Returns only the summed extras, never the base property, and 0 when there is no factor.
        /// </summary>
        static private long GetNorSpellExtraProp(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int side, CSPropIDType propId)
        {
            BattleHero hero = side == 0 ? caster : target;
            DamageInfluenceFactor factor = hero.GetDmgInfluenceFactor(DamageInfluenceType.norSpellProp);
            if (factor == null)
            {
                return 0;
            }
            long value = 0;
            foreach (DamageInfluenceNode node in factor.infList)
            {
                if (node.param1 != (int)propId || node.cond == 0)
                {
                    continue;
                }
                if (node.cdMs <= 0 || node.lastTime + node.cdMs <= battle._game.GetLogicTimeMs())
                {
                    if (SpellConditionSvc.CheckCasterTargetCondition(battle, caster, target, node.cond, node.condParam1, node.condParam2, castParam))
                    {
                        if (node.cdMs > 0)
                        {
                            node.lastTime = battle._game.GetLogicTimeMs();
                        }
                        value += node.param2;
                    }
                }
            }
            return value;
        }

        static public long GetExtraProp(BattleObj battle, BattleHero caster, BattleHero target, int isTarget, CSPropIDType propId, ISpellObj spellObj)
        {
            // 1 reads the target. Any other value reads the caster, which is the opposite default
            // from GetRelativeProp.
            BattleHero hero = isTarget == 1 ? target : caster;
            DamageInfluenceFactor factor = hero.GetDmgInfluenceFactor(DamageInfluenceType.spellExtraProp);
            if (factor == null)
            {
                return 0;
            }
            if (factor.infList.Count == 0)
            {
                return 0;
            }
            long value = 0;
            foreach (DamageInfluenceNode node in factor.infList)
            {
                if (!SpellExtraEffectSvc.CheckParam(node, spellObj, (int)propId))
                {
                    continue;
                }
                // The cooldown is stamped before the value is computed, so the node goes on
                // cooldown even if GetExtraValue returns 0.
                if (node.cdMs > 0)
                {
                    if (node.lastTime + node.cdMs > battle.GetLogicTimeMs())
                    {
                        continue;
                    }
                    node.lastTime = battle.GetLogicTimeMs();
                }
                value += SpellExtraEffectSvc.GetExtraValue(battle, caster, target, node);
            }
            return value;
        }

        /// <summary>
        /// Per-debuff rate times the target's debuff count, capped. 50 per debuff with 4 debuffs is
        /// 200, and a max of 150 cuts it to 150. Values of 0 or less are returned uncapped.
        /// </summary>
        static private long GetExtraDmgRate(BattleHero caster, BattleHero target)
        {
            long addDmgRate = caster.prop.GetValueNoCheck(CSPropIDType.AddDmgRateByTargetDebuffNum);
            if (addDmgRate > 0)
            {
                addDmgRate = addDmgRate * SpellBuffSvc.GetDeBuffNum(target);
                long maxValue = caster.prop.GetValueNoCheck(CSPropIDType.AddDmgRateByTargetDebuffNumMax);
                if (addDmgRate > maxValue)
                {
                    addDmgRate = maxValue;
                }
            }
            return addDmgRate;
        }

        /// <summary>
        /// 计算伤害
        /// </summary>
        static public HurtDataOne CalcDamage(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, EffectDesc desc, BaseDamageCalParam calParam = null)
        {
            ISpellObj spellObj = castParam.spellObj;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleDamageCalc.CalcDamage caster {0} spell {1} effect {2} target {3}", caster.objId, spellObj.SpellId, desc.effectType, target.objId);
            }
            // The floor of 1 inside CalcSpellDamage comes before these revisions, so the rate
            // revise can still bring damage to 0.
            HurtDataOne hurt = CalcSpellDamage(battle, caster, target, castParam, desc, calParam);
            hurt.damage = ReviseByRate(battle, hurt.damage, spellObj.DmgHealReviseRate);
            ReviseSpellDamageByRule(battle, caster, target, castParam, hurt);
            return hurt;
        }

        /// <summary>
        /// rate is an offset from 1000. 200 scales by 1.2, and -1000 or lower yields 0.
        /// </summary>
        static private long ReviseByRate(BattleObj battle, long value, int rate)
        {
            rate = 1000 + rate;
            rate = rate >= 0 ? rate : 0;
            long newValue = value;
            newValue = newValue * rate / 1000;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleDamageCalc.ReviseByRate old value {0} rate {1} new value {2}", value, rate, newValue);
            }
            return newValue;
        }

        static private HurtDataOne CalcSpellDamage(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, EffectDesc desc, BaseDamageCalParam calParam)
        {
            ISpellObj spellObj = castParam.spellObj;
            var param = battle.battleParam;
            long critRate2SpellNew = desc.effectType == (int)EffectType.EFFECT_LOST_HP ? 1 : 0;
            long casterAtk = caster.prop.GetValueNoCheck(CSPropIDType.Atk);
            casterAtk += GetExtraProp(battle, caster, target, 0, CSPropIDType.Atk, spellObj);
            long dmgRate = GetRelativeProp(battle, caster, target, castParam, 0, CSPropIDType.DmgRate);
            dmgRate += GetExtraProp(battle, caster, target, 0, CSPropIDType.DmgRate, spellObj);
            dmgRate += GetExtraDmgRate(caster, target);
            dmgRate += GetRelativeProp(battle, caster, target, castParam, 1, CSPropIDType.EasyHurtRate);
            long casterCriPower = GetRelativeProp(battle, caster, target, castParam, 0, CSPropIDType.CriPower);
            casterCriPower += GetExtraProp(battle, caster, target, 0, CSPropIDType.CriPower, spellObj);
            casterCriPower += castParam.ExtraCriPower;

            // This call can start the cooldown of conditional nodes even when the result is
            // unused, so it must keep running on every hit.
            critRate2SpellNew += GetRelativeProp(battle, caster, target, castParam, 0, CSPropIDType.AllDmgIsReal);

            long targetDef = target.prop.GetValueNoCheck(CSPropIDType.Def);
            //技能无视防御总和(技能和角色属性)
            long fullIgrDefRate = spellObj.IgnoreDefRate + caster.GetPropNoCheck(CSPropIDType.IgnoreDefRate);
            //额外技能无视防御
            fullIgrDefRate += castParam.ExtraIgnoreDefRate;
            // Ignore rate is per-mille of defence. 300 keeps 70% of 500, giving 350, and 1000 or
            // more leaves 0. Negative defence is left as is.
            if (fullIgrDefRate > 0 && targetDef > 0)
            {
                targetDef = targetDef * (1000 - fullIgrDefRate) / 1000;
                targetDef = targetDef < 0 ? 0 : targetDef;
            }
            //伤免
            long undmgRate = GetRelativeProp(battle, caster, target, castParam, 1, CSPropIDType.UndmgRate);
            undmgRate += GetExtraProp(battle, caster, target, 1, CSPropIDType.UndmgRate, spellObj);
            //前端编辑器，普通攻击额外修正数值和
            if (BattleSpellSvc.IsNormalSpell(spellObj))
            {
                dmgRate += GetNorSpellExtraProp(battle, caster, target, castParam, 0, CSPropIDType.DmgRate);
                casterCriPower += caster.GetPropNoCheck(CSPropIDType.NorAtkExtraCriPower);
                undmgRate += target.GetPropNoCheck(CSPropIDType.NorAtkExtraUndmg);
            }
            else if (BattleSpellSvc.IsManualSpell(spellObj))
            {
                dmgRate += caster.GetPropNoCheck(CSPropIDType.ManualSpellDmgRate);
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleDamageCalc.CalcSpellDamage caster {0} level {1} atk {2} dmgRate {3} criPower {4} spellLv {5}", caster.objId, caster.level, casterAtk, dmgRate, casterCriPower, spellObj.Level);
                battle.Trace("BattleDamageCalc.CalcSpellDamage target {0} level {1} def {2} undmgRate {3} damageType {4}", target.objId, target.level, targetDef, undmgRate, desc.effectType);
            }
            // The coefficient comes from the effect's param3 unless calParam is given, in which
            // case GetBaseRate decides.
            long a = desc.param3; // 伤害系数
            if (calParam != null)
            {
                a = GetBaseRate(caster, target, spellObj, calParam, castParam);
            }
            long b = dmgRate + BattlePropCalcSvc.GetHeroPropByDmgType(caster, desc.param2, 0); // 伤害增加率
            if (target.profType == ProfType.Guard)
            {
                b = b + caster.prop.GetValue(CSPropIDType.CounterTankRate);
            }
            long c = undmgRate + BattlePropCalcSvc.GetHeroPropByDmgType(target, desc.param2, 1);
            //3016增加破军飞行器受到X步内敌人的远程技能伤害减少X%
            long rangedreducerate = target.prop.GetValueNoCheck(CSPropIDType.RemoteMagicDmgReduceRateByDist);
            if (castParam.spellObj.RangeType == SpellRangeType.Remote && rangedreducerate > 0)
            {
                // Steps are GetDistance / 1000 + 1, truncated. A distance of 2500 gives 3 steps,
                // so 3 × the rate is added to c.
                rangedreducerate = (BattleMapSvc.GetDistance(caster, target) / 1000 + 1) * rangedreducerate;
                c += rangedreducerate;
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BattleDamageCalc.CalcSpellDamage RemoteMagicDmgReduceRateByDist {0}", rangedreducerate);
                }
            }
            // Keeps 1000 + c at 200 or more, so the divisor above stays positive and a negative
            // reduction can multiply damage by at most five.
            if (c < -800)
            {
                battle.Error("BattleDamageCalc.CalcSpellDamage spell {0} invalid e {1}", spellObj.SpellId, c);
                c = -800;
            }

            //d:克制系数
            long d = BattlePropCalcSvc.GetRaceCounterDamage(caster, target);

            //检查阵营荣耀值是否有动态调整
            if (battle.battleStats != null && battle.battleStats.CampaignMapId > 0)
            {
                var campaignConfig = CampaignMapDescMgr.Instance.GetConfig(battle.battleStats.CampaignMapId);

                if (campaignConfig != null)
                {
                    // The campaign advantage pushes d further from 1000 in the direction it
                    // already leans. d 1200 with advantage 100 becomes 1300, and d 800 becomes
                    // 700. Exactly 1000 is untouched, and the floor of 1 keeps d positive.
                    if (d > 1000)
                    {
                        d = d + campaignConfig.factionalAdv;
                    }
                    else if (d < 1000)
                    {
                        d = d - campaignConfig.factionalAdv;
                    }
                    if (d <= 0)
                    {
                        d = 1;
                    }
                }
            }

            long g = 0;
            long h = 0;
            long x = 0;
            long z = 0;
            long i = 0;
            long j = 0;
            long k = 0;
            // Caster-side counters depend on the target's range, and target-side reductions depend
            // on the caster's range. Other range types add nothing.
            switch (target.rangeType)
            {
                case HeroRangeType.Melee:
                    g += caster.prop.GetValueNoCheck(CSPropIDType.CounterMeleeRate);
                    x += caster.prop.GetValueNoCheck(CSPropIDType.CounterMeleeCriRate);
                    z += caster.prop.GetValueNoCheck(CSPropIDType.CounterMeleeCriPower);
                    i += caster.prop.GetValueNoCheck(CSPropIDType.CounterMeleeHit);
                    break;
                case HeroRangeType.Remote:
                    g += caster.prop.GetValueNoCheck(CSPropIDType.CounterRemoteRate);
                    x += caster.prop.GetValueNoCheck(CSPropIDType.CounterRemoteCriRate);
                    z += caster.prop.GetValueNoCheck(CSPropIDType.CounterRemoteCriPower);
                    i += caster.prop.GetValueNoCheck(CSPropIDType.CounterRemoteHit);
                    break;
                default:
                    break;
            }
            switch (caster.rangeType)
            {
                case HeroRangeType.Melee:
                    h += target.prop.GetValueNoCheck(CSPropIDType.ReductionMeleeDmgRate);
                    x -= target.prop.GetValueNoCheck(CSPropIDType.ReductionMeleeCriRate);
                    z -= target.prop.GetValueNoCheck(CSPropIDType.ReductionMeleeCriPower);
                    j += target.prop.GetValueNoCheck(CSPropIDType.CounterMeleeBlockRate);
                    k += target.prop.GetValueNoCheck(CSPropIDType.CounterMeleeBlockPower);
                    break;
                case HeroRangeType.Remote:
                    h += target.prop.GetValueNoCheck(CSPropIDType.ReductionRemoteDmgRate);
                    x -= target.prop.GetValueNoCheck(CSPropIDType.ReductionRemoteCriRate);
                    z -= target.prop.GetValueNoCheck(CSPropIDType.ReductionRemoteCriPower);
                    j += target.prop.GetValueNoCheck(CSPropIDType.CounterRemoteBlockRate);
                    k += target.prop.GetValueNoCheck(CSPropIDType.CounterRemoteBlockPower);
                    break;
                default:
                    break;
            }
            // Counter versus reduction by range, per-mille. g 200 and h 100 give 1000·1200/1100 =
            // 1090. 1000 + h must not be 0.
            long f = 1000 * (1000 + g) / (1000 + h);

            long prof_fix = (caster.prop.GetValueNoCheck(CSPropIDType.ProfAddDmgRate) + 1000) * 1000 / (target.prop.GetValueNoCheck(CSPropIDType.ProfRduDmgRate) + 1000);
            long DmgConvRate = caster.prop.GetValueNoCheck(CSPropIDType.DmgConvRate);
            int reviseRate = param.dmgReviseRate;
            // Lost-HP effects and casters with AllDmgIsReal above 0 ignore positive defence and
            // positive reduction, and f and prof_fix cannot drop below 1000. Only factors that
            // raise damage still apply.
            if (critRate2SpellNew > 0)
            {
                targetDef = targetDef < 0 ? targetDef : 0;
                c = c < 0 ? c : 0;
                f = f > 1000 ? f : 1000;
                prof_fix = prof_fix > 1000 ? prof_fix : 1000;
            }
            // Base hit before any rate: atk² / (atk + defDamageMul·def/1000 + defDamageAdd). With
            // atk 1000, def 500, defDamageMul 1000 and defDamageAdd 0 this is 1000000 / 1500 =
            // 666. The denominator must stay positive, or the division throws or flips the sign.
            long dmg = casterAtk * casterAtk / (casterAtk + param.defDamageMul * targetDef / 1000 + param.defDamageAdd);
            // a is the per-mille skill coefficient, and b and c are per-mille increase and
            // reduction. 666 with a 1500, b 200 and c 100 gives 666·1500/1000 = 999, then
            // 999·1200/1100 = 1089.
            dmg = dmg * a / 1000 * (1000 + b) / (1000 + c);
            // Each step is integer math, evaluated left to right, so the order of multiplies and
            // divides decides where truncation happens. d and DmgConvRate are divided out together
            // by 1000000, reviseRate alone by 1000000, and f and prof_fix by 1000 each. With d
            // 1000, DmgConvRate 1000, reviseRate 1000000, f 1000 and prof_fix 1000, the 666 stays
            // 666.
            dmg = dmg * d * DmgConvRate / 1000000 * reviseRate / 1000000 * f / 1000 * prof_fix / 1000;
            dmg = System.Math.Max(dmg, 1);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleDamageCalc.CalcSpellDamage dmg{0} atk{1} tdef {2} b {3} d {4} e {5} f {6} g {7} cdmgConvRate {8} dmgReviseRate {9} h {10}", dmg, casterAtk, targetDef, a, b, c, d, f, DmgConvRate, reviseRate, prof_fix);
            }
            long randomCritRate = 0;
            if (CanCritHit(desc))
            {
                randomCritRate = GetRelativeProp(battle, caster, target, castParam, 0, CSPropIDType.CriRate);
                randomCritRate += GetExtraProp(battle, caster, target, 0, CSPropIDType.CriRate, spellObj);
                // The race factor scales only the hero's own crit rate. Flat additions from the
                // spell, the cast and the counters come after it and are not scaled.
                randomCritRate = randomCritRate * BattlePropCalcSvc.GetRaceCounterCri(caster.race, target.race) / 1000;
                randomCritRate += spellObj.CriRateAdd;
                randomCritRate += castParam.ExtraCriRate;
                randomCritRate += BattleSpellModify.GetSpellCriModifyRate(battle, caster, castParam, target);
                randomCritRate += x;
                if (BattleSpellSvc.IsNormalSpell(spellObj))
                {
                    randomCritRate += caster.GetPropNoCheck(CSPropIDType.NorAtkExtraCriRate);
                }

                randomCritRate -= target.prop.GetValueNoCheck(CSPropIDType.Uncri);
            }

            int isCrit = 0;
            int maxCrit = param.maxCriRate;
            // Rolls only when the rate is above 0. Skipping the draw, or adding one, changes the
            // numbers every later roll in the battle receives. Next(1000) yields 0–999, so a
            // capped rate of 1000 or more always crits.
            if (randomCritRate > 0)
            {
                randomCritRate = randomCritRate > maxCrit ? maxCrit : randomCritRate;

                isCrit = battle.Random.Next(1000) < randomCritRate ? 1 : 0;
                if (isCrit == 1)
                {
                    casterCriPower += z;
                    // Crit power is floored at 100, so a crit adds at least 10%.
                    casterCriPower = System.Math.Max(100, casterCriPower);
                    dmg = dmg * (1000 + casterCriPower) / 1000;
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("BattleDamageCalc.CalcSpellDamage cri rate {0} dmg={1}", randomCritRate, dmg);
                    }
                }
            }
            // Derates are applied after the crit decision. A derate of 1000 zeroes damage until
            // the floor of 1 below.
            if (isCrit == 0)
            {
                long normalDmgDerateRate = target.prop.GetValueNoCheck(CSPropIDType.NoCriDmgDerateRate);
                if (normalDmgDerateRate != 0)
                {
                    dmg = dmg * (1000 - normalDmgDerateRate) / 1000;
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("BattleDamageCalc.CalcSpellDamage noCriDmgDerateRate:{0} dmg:{1}", normalDmgDerateRate, dmg);
                    }
                }
            }
            else
            {
                long criDmgDerateRate = target.prop.GetValueNoCheck(CSPropIDType.CriDmgDerateRate);
                if (criDmgDerateRate != 0)
                {
                    dmg = dmg * (1000 - criDmgDerateRate) / 1000;
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("BattleDamageCalc.CalcSpellDamage CriDmgDerateRate:{0} dmg:{1}", criDmgDerateRate, dmg);
                    }
                }
            }
            //c:格挡率 = max(被格挡率 - 命中 + 反击格挡率 - 反击命中, 0)
            long blockRate = 0;
            // Block-spell effects are never blocked, never crit (see CanCritHit) and get no random
            // spread.
            if (desc.effectType != (int)EffectType.EFFECT_BLOCK_SPELL)
            {
                // 反弹伤害和和吸收血量，不能格挡
                blockRate = target.prop.GetValueNoCheck(CSPropIDType.BlockRate) - caster.prop.GetValueNoCheck(CSPropIDType.Hit);
                blockRate += j - i;
            }
            int isBlock = 0;
            long blockSubRate = 0;
            if (blockRate > 0)
            {
                isBlock = battle.Random.Next(1000) < blockRate ? 1 : 0;
                if (isBlock == 1)
                {
                    //格挡效果降低
                    blockSubRate = target.prop.GetValueNoCheck(CSPropIDType.BlockPower) + k;
                    // Block power is per-mille in the divisor. Power 500 leaves 1000/1500, so 1000
                    // damage becomes 666.
                    dmg = dmg * 1000 / (1000 + blockSubRate);
                }
            }

            // The long is narrowed to int here. Values outside int range do not survive the cast
            // intact.
            int damage = (int)dmg;
            if (desc.effectType != (int)EffectType.EFFECT_BLOCK_SPELL)
            {
                damage = RandomDmgHealNumber(battle, damage);
            }
            // Every damage hit deals at least 1 after spread.
            damage = System.Math.Max(damage, 1);

            HurtDataOne hurtData = new HurtDataOne()
            {
                attackId = caster.objId,
                targetId = target.objId,
                damage = damage,
                damageType = desc.param2,
                lostHpType = desc.param1,
                spellId = spellObj.SpellId,
                spellLv = spellObj.Level,
                hurtType = 0,
                isCrit = isCrit,
                isBlock = isBlock,
                blockSubRate = (int)blockSubRate,
                type = (int)CSOpType.Hurt,
                hitIdx = 1
            };

            return hurtData;
        }

        /// <summary>
        /// Block-spell effects never crit. Lost-HP effects crit only when param4 is 1.
        /// </summary>
        private static bool CanCritHit(EffectDesc desc)
        {
            if (desc.effectType == (int)EffectType.EFFECT_BLOCK_SPELL)
            {
                return false;
            }
            if (desc.effectType == (int)EffectType.EFFECT_LOST_HP && desc.param4 != 1)
            {
                return false;
            }
            return true;
        }

        static private int RandomDmgHealNumber(BattleObj battle, long value)
        {
            // Next(-200, 201) gives -200..200, a spread of ±2%. 1000 becomes 980..1020.
            long rate = 10000 + battle.Random.Next(-200, 201);
            value = value * rate / 10000;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleDamageCalc.RandomDmgHealNumber new dmg {0}", value);
            }
            return (int)value;
        }

        static private void ReviseSpellDamageByRule(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, HurtDataOne hurt)
        {
            long rateEx = 0;
            long dmgEx = 0;
            BattleSpell spell = castParam.spellObj as BattleSpell;
            if (spell != null)
            {
                ReviseBattleSpellDamage(battle, caster, target, spell, castParam, hurt, ref rateEx, ref dmgEx);
            }
            if (caster.absorbDmgInfo != null && AbsorbDmgInfo.CheckCanAddDmg(battle, caster, target, castParam, caster.absorbDmgInfo))
            {
                dmgEx += caster.absorbDmgInfo.absorbDmgValue;
            }
            var scriptMainland = (ScriptMainlandBase)battle.mainlandScript;
            if (scriptMainland != null && scriptMainland._ReviseSpellDamage != null)
            {
                rateEx += scriptMainland._ReviseSpellDamage(battle, caster, target, castParam);
            }
            rateEx += castParam.ExtraDamageAddRate;
            // With neither a rate nor a flat extra, damage is left untouched and nothing is
            // logged.
            if (rateEx == 0 && dmgEx == 0)
            {
                return;
            }
            // The rate is applied first, then floored at 1, then the flat extra is added. 1000
            // with rateEx 200 and dmgEx 50 gives 1250.
            hurt.damage = hurt.damage * (1000 + rateEx) / 1000;
            hurt.damage = System.Math.Max(1, hurt.damage);
            hurt.damage += dmgEx;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleDamageCalc.ReviseSpellDamageByRule rateEx {0} dmgEx {1} newDmg {2}", rateEx, dmgEx, hurt.damage);
            }
        }

        private static void ReviseBattleSpellDamage(BattleObj battle, BattleHero caster, BattleHero target, BattleSpell spell, SpellCastParam castParam, HurtDataOne hurt, ref long rateEx, ref long dmgEx)
        {
            if (spell.targetLossHpIncDmgRate != 0)
            {
                rateEx += IncDamageByTargetLossHp(battle, target, spell);
            }
            foreach (DmgRevise revise in spell.dmgRevises)
            {
                if (revise.condType <= 0)
                {
                    continue;
                }
                if (SpellConditionSvc.CheckCasterTargetCondition(battle, caster, target, revise.condType, revise.param1, revise.param2, castParam))
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("BattleDamageCalc.ReviseBattleSpellDamage cond {0} incRate {1}", (SpellConditionType)revise.condType, revise.dmgRate);
                    }
                    rateEx += revise.dmgRate;
                }
            }
            if (caster.spellExt.isBuffIncSpellDmg && BattleSpellSvc.IsActiveSpell(spell)) // 只对主动技能作处理，被动技能是动态加的, 可能出现时序问题
            {
                // The first active spell checked while the buff is on claims the bonus. Only that
                // spell gets it while buffIncDmgSpellId stays non-zero.
                if (caster.spellExt.buffIncDmgSpellId == 0)
                {
                    caster.spellExt.buffIncDmgSpellId = spell.DescId;
                }
                if (caster.spellExt.buffIncDmgSpellId == spell.DescId)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("BattleDamageCalc.ReviseBattleSpellDamage buffIncDmgSpellId {0} incRate {1}", spell.DescId, caster.spellExt.buffIncSpellDmgRate);
                    }
                    rateEx += caster.spellExt.buffIncSpellDmgRate;
                }
            }
            if (spell.defConvDmgRate > 0)
            {
                dmgEx += AddExDamageByHeroProp(battle, caster, CSPropIDType.Def, spell.defConvDmgRate);
            }
            if (spell.magicDefConvDmgRate > 0)
            {
                dmgEx += AddExDamageByHeroProp(battle, caster, CSPropIDType.MagicDef, spell.magicDefConvDmgRate);
            }
        }

        private static int IncDamageByTargetLossHp(BattleObj battle, BattleHero target, BattleSpell spell)
        {
            // 千分比速比，配置500时，增加伤害率50%
            int rate = (1000 - target.GetHpRate()) * spell.targetLossHpIncDmgRate / 10;
            if (rate > 6000)
            {
                rate = 6000;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleDamageCalc.IncDamageByTargetLossHp incRate {0}", rate);
            }
            return rate;
        }

        // 额外增加伤害 = 自己的某个属性 * addRate / 1000
        static long AddExDamageByHeroProp(BattleObj battle, BattleHero hero, CSPropIDType propId, int addRate)
        {
            long val = hero.GetProp(propId);
            // Def 2000 with addRate 300 adds 600 flat damage.
            long addDmg = val * addRate / 1000;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleDamageCalc.AddExDamageByHeroProp propId {0} addDmg {1}", propId, addDmg);
            }
            return addDmg;
        }


        /// <summary>
        /// 计算治疗量
        /// </summary>
        static public HurtDataOne CalcHeal(BattleObj battle, BattleHero caster, BattleHero target, ISpellObj spellObj, int healType, BaseDamageCalParam calParam, SpellCastParam castParam)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleDamageCalc.CalcHeal battle {0} caster {1} spell {2} target {3}",
                    battle.BattleId, caster.objId, spellObj.SpellId, target.objId);
            }
            HurtDataOne hurt = CalcSpellHeal(battle, caster, target, spellObj, healType, calParam, castParam);
            hurt.damage = ReviseByRate(battle, hurt.damage, spellObj.DmgHealReviseRate);
            return hurt;
        }

        /// <summary>
        /// 计算治疗量
        /// </summary>
        static private HurtDataOne CalcSpellHeal(BattleObj battle, BattleHero caster, BattleHero target, ISpellObj spellObj, int healType, BaseDamageCalParam calParam, SpellCastParam castParam)
        {
            var param = battle.battleParam;
            long casterCriPower = caster.prop.GetValueNoCheck(CSPropIDType.CriPower);
            long heal = 0L, beHeal = 0L;
            // Any healType other than 0 skips the caster's heal bonus and the target's
            // heal-received bonus.
            if (healType == 0)
            {
                heal = caster.prop.GetValueNoCheck(CSPropIDType.Heal);
                beHeal = target.prop.GetValueNoCheck(CSPropIDType.BeHeal);
            }
            // 治疗公式：自己攻击*技能治疗系数 * (1+自己治疗加成) * (1+目标被治疗提升) * (1+暴击)
            long atk = caster.GetPropNoCheck(CSPropIDType.Atk);
            long a = GetBaseRate(caster, target, spellObj, calParam, castParam);
            long baseDmg = atk * a / 1000L;
            long b = 1000 + heal;//治疗加成
            long c = 1000 + beHeal;//被治疗加成
            long DmgConvRate = caster.prop.GetValueNoCheck(CSPropIDType.DmgConvRate);
            int reviseRate = param.dmgReviseRate;
            // baseDmg 1000 with heal 200 and beHeal 100 gives 1000·1200·1100/1000000 = 1320.
            // Conversion factors whose product is 1000000 keep it at 1320.
            long dmg = baseDmg * b * c / 1000000 * DmgConvRate * reviseRate / 1000000;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleDamageCalc.CalcSpellHeal caster {0} target {1} spell {2} heal {3} b {4} d {5} e {6} cdmgConvRate {7} dmgReviseRate {8}", caster.objId, target.objId, spellObj.DescId, dmg, baseDmg, b, c, DmgConvRate, reviseRate);
            }
            long randomCritRate = caster.prop.GetValueNoCheck(CSPropIDType.CriRate);
            int maxCrit = param.maxCriRate;
            if (randomCritRate > maxCrit)
            {
                randomCritRate = maxCrit;
            }
            // Unlike damage, a heal always draws from Random, even when the rate is 0 or below.
            int isCrit = battle.Random.Next(1000) < randomCritRate ? 1 : 0;
            if (isCrit == 1)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BattleDamageCalc.CalcSpellHeal cri rate {0} heal={1}", randomCritRate, dmg);
                }
                // Heal crit power has no floor of 100.
                dmg = dmg * (1000 + casterCriPower) / 1000;
            }
            // There is no floor of 1 here, so a heal can come out as 0.
            int heal2 = (int)dmg;
            heal2 = RandomDmgHealNumber(battle, heal2);
            HurtDataOne hurtData = new HurtDataOne()
            {
                attackId = caster.objId,
                targetId = target.objId,
                damage = heal2,
                damageType = healType,
                hurtType = 1,
                spellId = spellObj.SpellId,
                spellLv = spellObj.Level,
                type = (int)CSOpType.Hurt,
                hitIdx = 1
            };
            // A non-crit leaves isCrit at the HurtDataOne default.
            if (isCrit == 1)
            {
                hurtData.isCrit = isCrit;
            }
            return hurtData;
        }

        /// <summary>
        /// Returns a per-mille coefficient, falling back to 1000 (100%) with an error log when
        /// calParam is null, the type is unknown, or TransParamRecordRate has no transParam.
        /// </summary>
        static public long GetBaseRate(BattleHero caster, BattleHero target,
            ISpellObj spellObj, BaseDamageCalParam calParam, SpellCastParam castParam)
        {
            if (calParam == null)
            {
                TraceLog.Error("BattleDamageCalc.GetBaseValue spell:{0} calParam is null", spellObj.DescId);
                return 1000;
            }
            switch (calParam.calType)
            {
                case BaseDamgeCalType.Common:
                    return calParam.atkRate;
                case BaseDamgeCalType.AddCasterZhenQiRate:
                    long zhenQi = BattleRageSvc.GetRageRate(caster, RageType.ZhenQi);
                    // Rage rate 500 with param1 400 adds 200 to atkRate.
                    return calParam.atkRate + zhenQi * calParam.param1 / 1000;
                case BaseDamgeCalType.TransParamRecordRate:
                    if (castParam != null && castParam.transParam != null)
                    {
                        return castParam.transParam.recordRate;
                    }
                    break;
                case BaseDamgeCalType.PointBuffLayer:
                    int layer = 0;
                    BattleBuff buff = SpellBuffSvc.GetBuff(caster, calParam.param2);
                    if (buff != null)
                    {
                        layer = buff.Layer;
                    }
                    // atkRate 1000, param1 100 and 3 layers give 1300. Without the buff, layer
                    // stays 0 and only atkRate is returned.
                    return calParam.atkRate + calParam.param1 * layer;
            }
            TraceLog.Error("BattleDamageCalc.GetBaseValue spell:{0} calParamType:{1} is error", spellObj.DescId, calParam.calType);
            return 1000;
        }
    }
}
