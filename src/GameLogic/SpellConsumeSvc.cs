namespace GameLogic
{
    /// <summary>
    /// Checks and deducts what casting a spell costs: an energy cost plus two cost slots, each a
    /// type with two parameters.
    /// </summary>
    internal static class SpellConsumeSvc
    {
        /// <summary>
        /// Deducts nothing and stops at the first cost the caster cannot pay, so call it before
        /// DoConsume.
        /// </summary>
        public static bool CheckConsume(BattleObj battle, BattleHero caster, IConsumeDesc desc)
        {
            if (desc.CostEnergy > 0 && BattleEnergySvc.GetEnergy(caster) < desc.CostEnergy)
            {
                return false;
            }

            if (!CheckOneConsume(caster, desc.Cost1Type, desc.Cost1Param1, desc.Cost1Param2))
            {
                return false;
            }

            if (!CheckOneConsume(caster, desc.Cost2Type, desc.Cost2Param1, desc.Cost2Param2))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cost types not listed here always pass the check.
        /// </summary>
        private static bool CheckOneConsume(BattleHero caster, int costType, int costParam1, int costParam2)
        {
            switch (costType)
            {
                case (int)ConsumeType.None:
                {
                    return true;
                }
                case (int)ConsumeType.Hp:
                {
                    return caster.prop.GetValueNoCheck(ProtoCSClass.CSPropIDType.Hp) > 0;
                }
                case (int)ConsumeType.HpRate:
                {
                    var hpRate = caster.GetHpRate();
                    // costParam1 is compared directly with GetHpRate, so it must be on the same
                    // per-mille scale.
                    return hpRate > costParam1;
                }
                case (int)ConsumeType.HpRateRand:
                {
                    var hpRate = caster.GetHpRate();
                    // Health must be above both bounds, that is above the larger one, because the
                    // amount taken is drawn between them.
                    return hpRate > costParam1 && hpRate > costParam2;
                }
                case (int)ConsumeType.Rune:
                {
                    return BattleSpellRuneSvc.GetRuneValue(caster, costParam1) >= costParam2;
                }
                case (int)ConsumeType.CurrentHpRate:
                {
                    // Always passes, because the amount is a share of current health.
                    return true;
                }
                case (int)ConsumeType.CommanderEnergy:
                {
                    return CheckCommanderEnergy(caster, costParam1);
                }
            }

            return true;
        }

        /// <summary>
        /// Does not recheck anything. Order is energy first, then slot 1, then slot 2.
        /// </summary>
        public static void DoConsume(BattleObj battle, BattleHero caster, ISpellObj spellObj, IConsumeDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellConsumeSvc.DoConsume spell {0} cost energy {1} costType {2} p1 {3} p2 {4} costType {5} p1 {6} p2 {7}",
                    spellObj.DescId, desc.CostEnergy, desc.Cost1Type, desc.Cost1Param1, desc.Cost1Param2, desc.Cost2Type, desc.Cost2Param1, desc.Cost2Param2);
            }

            if (desc.CostEnergy > 0)
            {
                BattleEnergySvc.ChangeEnergy(caster, -desc.CostEnergy, ChgEnergyReason.CastSpell);
            }

            DoConsumeOne(battle, caster, spellObj, desc.Cost1Type, desc.Cost1Param1, desc.Cost1Param2);
            DoConsumeOne(battle, caster, spellObj, desc.Cost2Type, desc.Cost2Param1, desc.Cost2Param2);
        }

        private static void DoConsumeOne(BattleObj battle, BattleHero caster, ISpellObj spellObj, int costType, int costParam1, int costParam2)
        {
            switch (costType)
            {
                case (int)ConsumeType.None:
                {
                    break;
                }
                case (int)ConsumeType.Hp:
                {
                    // Deducts the same way as HpRate, a per-mille share of max health, even though
                    // its check only requires the caster to be alive.
                    ConsumeHpRate(battle, caster, spellObj.DescId, costParam1);
                    break;
                }
                case (int)ConsumeType.HpRate:
                {
                    ConsumeHpRate(battle, caster, spellObj.DescId, costParam1);
                    break;
                }
                case (int)ConsumeType.HpRateRand:
                {
                    ConsumeHpRateRand(battle, caster, spellObj.DescId, costParam1, costParam2);
                    break;
                }
                case (int)ConsumeType.Rune:
                {
                    ConsumeRune(battle, caster, spellObj.DescId, costParam1, costParam2);
                    break;
                }
                case (int)ConsumeType.CurrentHpRate:
                {
                    ConsumeCurrentHpRate(battle, caster, spellObj.DescId, costParam1);
                    break;
                }
                case (int)ConsumeType.CommanderEnergy:
                {
                    // param1 is negated so that the commander energy is removed.
                    BattleEnergySvc.AddCommanderEnergy(battle, spellObj.DescId, caster, -1 * costParam1, ProtoCSClass.CommanderEnergyChangeReason.SpellConsume);
                    break;
                }
                default:
                {
                    break;
                }
            }
        }

        private static void ConsumeHpRate(BattleObj battle, BattleHero caster, int spellObjId, int rate)
        {
            var oldValue = caster.GetPropNoCheck(ProtoCSClass.CSPropIDType.Hp);
            // The cost is per mille of max health. For example, HpMax 5000 and rate 200 take 1000.
            var hurt = caster.GetPropNoCheck(ProtoCSClass.CSPropIDType.HpMax) * rate / 1000;
            var newValue = oldValue - hurt;
            // A cost at or above current health leaves the caster at 1 hp instead of zero or below.
            if (newValue <= 0)
            {
                newValue = 1;
                hurt = oldValue - 1;
            }
            caster.SetHp((int)newValue);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellConsumeSvc.ConsumeHpRate caster {0} spell {1} old {2} new {3} rate {4}",
                    caster.objId, spellObjId, oldValue, newValue, rate);
            }
        }

        private static void ConsumeHpRateRand(BattleObj battle, BattleHero caster, int spellObjId, int min, int max)
        {
            // Swapped so that min <= max. The +1 lets max itself be drawn when Next excludes its
            // upper bound.
            if (min > max)
            {
                var temp = min;
                min = max;
                max = temp;
            }

            var value = battle.Random.Next(min, max + 1);
            ConsumeHpRate(battle, caster, spellObjId, value);
        }

        private static void ConsumeRune(BattleObj battle, BattleHero caster, int spellObjId, int runeId, int value)
        {
            // The negative delta removes runes. CheckOneConsume has already required at least this
            // many.
            BattleSpellRuneSvc.AddRune(caster, runeId, -value);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellConsumeSvc.ConsumeRune caster {0} spell {1} cost  rune {2} value {3}",
                    caster.objId, spellObjId, runeId, value);
            }
        }

        private static void ConsumeCurrentHpRate(BattleObj battle, BattleHero caster, int spellObjId, int rate)
        {
            var oldValue = caster.GetPropNoCheck(ProtoCSClass.CSPropIDType.Hp);
            // The share is of current health, not max. For example, Hp 800 and rate 250 take 200
            // and leave 600.
            var hurt = oldValue * rate / 1000;
            var newValue = oldValue - hurt;
            if (newValue <= 0)
            {
                newValue = 1;
                hurt = oldValue - 1;
            }
            caster.SetHp(newValue);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellConsumeSvc.ConsumeCurrentHpRate caster {0} spell {1} old {2} new {3} rate {4}",
                    caster.objId, spellObjId, oldValue, newValue, rate);
            }
        }

        private static bool CheckCommanderEnergy(BattleHero caster, int value)
        {
            // initSide is 1-based, so side 1 reads CommanderEnergy[0]. A side outside the array
            // fails the check instead of throwing.
            var index = caster.initSide - 1;
            if (index >= caster.Battle.CommanderEnergy.Length || index < 0)
            {
                return false;
            }

            return caster.Battle.CommanderEnergy[index] >= value;
        }
    }
}
