namespace GameLogic
{
    internal static class SpellShieldGainSvc
    {
        /// <summary>
        /// Every SubHpRate node computes its extra from preShield, so nodes add up instead of
        /// compounding. Other conditions are ignored.
        /// </summary>
        public static long CalcShieldGain(BattleHero hero, long preShield)
        {
            var factor = BattleHeroSvc.GetDmgInfluenceFactor(hero, DamageInfluenceType.shieldGain);
            var resultShield = preShield;
            if (factor == null)
            {
                return resultShield;
            }

            for (int i = 0; i < factor.infList.Count; i++)
            {
                var tempNode = factor.infList[i];
                switch (tempNode.cond)
                {
                    case (int)ShieldGainType.SubHpRate:
                    {
                        resultShield += CalcShieldSubHpRate(hero, preShield, tempNode);
                        break;
                    }
                }
            }

            return resultShield;
        }

        private static long CalcShieldSubHpRate(BattleHero hero, long shield, DamageInfluenceNode node)
        {
            if (node.param2 <= 0)
            {
                return 0;
            }

            var heroHP = hero.GetPropNoCheck(ProtoCSClass.CSPropIDType.Hp);
            var heroMaxHP = hero.GetPropNoCheck(ProtoCSClass.CSPropIDType.HpMax);
            // HpMax must be nonzero. For example, HpMax 1000 and Hp 400 give 600.
            var subHpRate = (heroMaxHP - heroHP) * 1000 / heroMaxHP;

            // For example, param1 50, param2 100 and param3 20 give 50 + 6*20 = 170, capped by
            // param4 when it is positive. A shield of 1000 then gains 170.
            var rateIncrease = node.param1 + ((subHpRate / node.param2) * node.param3);
            if (node.param4 > 0 && rateIncrease > node.param4)
            {
                rateIncrease = node.param4;
            }

            return shield * rateIncrease / 1000;
        }
    }
}
