using System;

namespace GameLogic
{
    /// <summary>
    /// Each node's cond picks a formula, and param1..param4 mean something different for each
    /// formula. Rates are per mille.
    /// </summary>
    internal static class SpellExtraEffectSvc
    {
        /// <summary>
        /// A node applies only when condParam1 equals value and the spell also matches.
        /// </summary>
        public static bool CheckParam(DamageInfluenceNode node, ISpellObj spellObj, int value)
        {
            if (node.condParam1 != value)
            {
                return false;
            }

            return CheckSpell(node.effectSpellType, spellObj);
        }

        /// <summary>
        /// param is either one spell's DescId or an EffectSpellType category. An exact DescId match
        /// is tried first.
        /// </summary>
        public static bool CheckSpell(int param, ISpellObj spellObj)
        {
            if (spellObj.DescId == param)
            {
                return true;
            }

            switch ((EffectSpellType)param)
            {
                case EffectSpellType.All:
                {
                    return true;
                }
                case EffectSpellType.OnlyNormalSpell:
                {
                    return BattleSpellSvc.IsNormalSpell(spellObj);
                }
                case EffectSpellType.OnlyManualSpell:
                {
                    return BattleSpellSvc.IsManualSpell(spellObj);
                }
                case EffectSpellType.OnlyAutoApell:
                {
                    return BattleSpellSvc.IsAutoSpell(spellObj);
                }
                case EffectSpellType.ManualOrAutoApell:
                {
                    return BattleSpellSvc.IsManualSpell(spellObj) || BattleSpellSvc.IsAutoSpell(spellObj);
                }
            }

            // An unknown category that does not match the DescId gives false.
            return false;
        }

        public static long GetExtraValue(BattleObj battle, BattleHero caster, BattleHero target, DamageInfluenceNode node)
        {
            switch (node.cond)
            {
                case (int)SpellExtraEffectType.TargetMaxHpRate:
                {
                    return GetValueByHeroMaxHpRate(target, node.param1, node.param2, node.param3);
                }
                case (int)SpellExtraEffectType.CasterPropAboveRate:
                {
                    return GetCasterPropAboveRate(caster, node.param1, node.param2, node.param3, node.param4);
                }
                case (int)SpellExtraEffectType.CasterTotalDamgRate:
                {
                    return GetValueByCasterTotalDamgRate(caster, node.param1, node.param2, node.param3);
                }
                case (int)SpellExtraEffectType.TargetLoseHpMaxRate:
                {
                    return GetValueByHeroLossHpMaxRate(target, node.param1);
                }
                case (int)SpellExtraEffectType.TargetLoseDefRate:
                {
                    return GetValueByHeroLoseDefRate(target, node.param1);
                }
                case (int)SpellExtraEffectType.TargetLoseHpRate:
                {
                    return GetValueByHeroLoseHpRate(target, node.param1);
                }
                case (int)SpellExtraEffectType.RecordValue:
                {
                    return node.param1;
                }
                case (int)SpellExtraEffectType.CasterTargetSignCount:
                {
                    return GetValueByCasterTargetSignCount(caster, target.objId, (int)node.param1, node.param2, node.param3);
                }
                case (int)SpellExtraEffectType.CasterBuffLayer:
                {
                    return GetValueByHeroBuffLayer(caster, (int)node.param1, node.param2, node.param3);
                }
                case (int)SpellExtraEffectType.TargetBuffLayer:
                {
                    return GetValueByHeroBuffLayer(target, (int)node.param1, node.param2, node.param3);
                }
            }

            // An unknown cond adds no extra value.
            return 0;
        }

        private static long GetValueByHeroMaxHpRate(BattleHero hero, long hpRate, long needLimit, long limitValue)
        {
            // For example, HpMax 10000 and hpRate 50 give 500. The cap applies only when needLimit
            // > 0.
            var extraValue = hero.GetPropNoCheck(ProtoCSClass.CSPropIDType.HpMax) * hpRate / 1000;
            if (needLimit > 0)
            {
                extraValue = Math.Min(extraValue, limitValue);
            }

            return extraValue;
        }

        private static long GetCasterPropAboveRate(BattleHero hero, long propType, long needAbove, long rate, long maxLimit)
        {
            var propValue = hero.GetProp((ProtoCSClass.CSPropIDType)propType);

            // For example, prop 1500, needAbove 1000 and rate 200 give 100. maxLimit caps the
            // result only when it is positive.
            if (needAbove < 0 || rate <= 0 || (propValue < needAbove))
            {
                return 0;
            }

            var extraValue = (propValue - needAbove) * rate / 1000;
            if (maxLimit > 0)
            {
                return Math.Min(extraValue, maxLimit);
            }

            return extraValue;
        }

        private static long GetValueByCasterTotalDamgRate(BattleHero hero, long rate, long limitproId, long limitRate)
        {
            long value = 0;
            // This is a per-mille share of the caster's totalHurt. It is capped by limitRate per
            // mille of another prop only when both limit params are positive, and it never goes
            // below 0.
            var proValue = hero.totalHurt * rate / 1000;
            if (limitproId > 0 && limitRate > 0)
            {
                var limit = hero.GetProp((ProtoCSClass.CSPropIDType)limitproId) * limitRate / 1000;
                value = Math.Min(proValue, limit);
            }
            else
            {
                value = proValue;
            }

            if (value <= 0)
            {
                return 0;
            }
            return value;
        }

        private static long GetValueByHeroLossHpMaxRate(BattleHero hero, long rate)
        {
            var lossHpMaxRate = hero.GetHpMaxLoseRate();
            return lossHpMaxRate * rate / 1000;
        }

        private static long GetValueByHeroLoseDefRate(BattleHero hero, long rate)
        {
            var def = hero.GetPropNoCheck(ProtoCSClass.CSPropIDType.Def);
            var defStart = hero.startPropDef;
            // A start value of zero or less is logged and gives 0, which keeps the division below
            // from dividing by zero.
            if (defStart <= 0)
            {
                Sog.TraceLog.Error("SpellExtraEffectSvc.GetValueByHeroLoseDefRate hero:{0} error startDef:{1}", hero.DescId, defStart);
                return 0;
            }
            if (def >= defStart)
            {
                return 0;
            }
            // Lost defense is taken as per mille of the start value, then scaled, and each
            // division truncates. For example, start 400 and current 300 give 250, and rate 400
            // then gives 100.
            return (defStart - def) * 1000 / defStart * rate / 1000;
        }

        private static long GetValueByHeroLoseHpRate(BattleHero hero, long rate)
        {
            // This is missing health in per mille. For example, a rate of 700 leaves 300, and rate
            // 500 gives 150.
            var lossHpRate = 1000 - hero.GetHpRate();
            return lossHpRate * rate / 1000;
        }

        private static long GetValueByCasterTargetSignCount(BattleHero hero, uint creatorId, int signId, long value, long maxCount)
        {
            var sign = BattleSignSvc.GetSign(hero, creatorId, signId);
            if (sign != null)
            {
                // The count is capped at maxCount. For example, value 20, count 5 and maxCount 3
                // give 60. With no sign the result is 0.
                if (sign.count > maxCount)
                {
                    return value * maxCount;
                }
                return value * sign.count;
            }
            return 0;
        }

        private static long GetValueByHeroBuffLayer(BattleHero hero, int buffId, long baseRate, long perLayerRate)
        {
            var layer = SpellBuffSvc.GetBuffLayer(hero, buffId);
            // For example, base 100 with 3 layers at 50 per layer gives 250.
            return baseRate + layer * perLayerRate;
        }
    }
}
