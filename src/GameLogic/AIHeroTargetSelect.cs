namespace GameLogic
{
    using ProtoCSClass;
    using Sog;
    using System;
    using System.Collections.Generic;

    internal static class AIHeroTargetSelect
    {
        /// <summary>
        /// Returns every other hero in the battle on the requested side, with no distance limit.
        /// The list is empty when the hero is not in the map. Magic fields, shadows and heroes that
        /// left are excluded, and dead heroes are included only when isAlive is false.
        /// </summary>
        internal static List<BattleHero> HeroSelectNearHero(BattleHero hero, bool isEnemy, bool isAlive, bool includeSelf = false)
        {
            List<BattleHero> list = new List<BattleHero>();
            if (hero.MapActor.IsInMap())
            {
                foreach (BattleHero hero2 in hero.Battle.creatures)
                {
                    if (!includeSelf)
                    {
                        if (hero.objId == hero2.objId)
                        {
                            continue;
                        }
                    }
                    if ((hero2.heroType != HeroType.MagicField) && (hero2.specialType != HeroSpecialType.Shadow))
                    {
                        if (!hero2.isLeave)
                        {
                            if (isAlive && hero2.isDead)
                            {
                                continue;
                            }
                            // While boss space is open, heroes on different sides of it are kept
                            // only if IsCanSelect allows it.
                            if (hero.Battle.booSpace.bOpen)
                            {
                                if ((BattleMapSvc.IsInBossSpace(hero2) != BattleMapSvc.IsInBossSpace(hero)) && !BuffEffectBossSpace.IsCanSelect(hero, hero2, hero.Battle.booSpace.limitLevel))
                                {
                                    continue;
                                }
                            }
                            if (isEnemy)
                            {
                                if (BattleHeroSvc.CheckIsFriend(hero2, hero))
                                {
                                    continue;
                                }
                            }
                            else if (!BattleHeroSvc.CheckIsFriend(hero2, hero))
                            {
                                continue;
                            }
                            list.Add(hero2);
                        }
                    }
                }
            }
            return list;
        }

        internal static bool CheckPropTypeIsGuardOrWarrior(ProfType profType)
        {
            return ((profType == ProfType.Guard) || (profType == ProfType.Warrior));
        }

        /// <summary>
        /// Each enemy is compared only with the current pick. Melee beats remote, Guard or Warrior
        /// beats other professions, the higher HpMax wins between two Guard or Warrior, and
        /// otherwise the nearer one wins. Because of this pairwise comparison, list order can
        /// change the result.
        /// </summary>
        internal static BattleHero HeroSelectNearEnemyByMeleePrior(BattleHero hero)
        {
            List<BattleHero> list = HeroSelectNearHero(hero, true, true, false);
            BattleHero hero2 = null;
            long num = 9223372036854775807L;
            foreach (BattleHero hero3 in list)
            {
                if (hero2 == null)
                {
                    hero2 = hero3;
                    num = BattleMapSvc.GetDistanceSqr(hero, hero3);
                }
                else if ((hero2.rangeType == HeroRangeType.Remote) && (hero3.rangeType == HeroRangeType.Melee))
                {
                    hero2 = hero3;
                    num = BattleMapSvc.GetDistanceSqr(hero, hero3);
                }
                else if (!CheckPropTypeIsGuardOrWarrior(hero2.profType) && CheckPropTypeIsGuardOrWarrior(hero3.profType))
                {
                    hero2 = hero3;
                    num = BattleMapSvc.GetDistanceSqr(hero, hero3);
                }
                else if (CheckPropTypeIsGuardOrWarrior(hero2.profType) && CheckPropTypeIsGuardOrWarrior(hero3.profType))
                {
                    long valueNoCheck = hero2.prop.GetValueNoCheck(CSPropIDType.HpMax);
                    if (hero3.prop.GetValueNoCheck(CSPropIDType.HpMax) > valueNoCheck)
                    {
                        hero2 = hero3;
                        num = BattleMapSvc.GetDistanceSqr(hero, hero3);
                    }
                }
                else if (BattleMapSvc.GetDistanceSqr(hero, hero3) < num)
                {
                    hero2 = hero3;
                    num = BattleMapSvc.GetDistanceSqr(hero, hero3);
                }
            }
            return hero2;
        }

        /// <summary>
        /// True when the caster has recorded a hurt time for the target that is no older than 5000
        /// ms (0x1388) of logic time.
        /// </summary>
        public static bool ChenkHurtTime(BattleHero caster, BattleHero target)
        {
            if (!caster.hurtTimeMap.ContainsKey(target.objId))
            {
                return false;
            }
            return (caster.hurtTimeMap[target.objId] + 0x1388) >= BattleObjExt.GetLogicTimeMs(caster.Battle);
        }

        /// <summary>
        /// Returns 0 when the target is out of attack range. Otherwise the weight is 1, plus 2 if
        /// the target is the current AI target, plus 4 if it was hurt within 5 s. For example, a
        /// target in range and recently hurt but not the current target gives 5.
        /// </summary>
        public static int GetAiSelectRight(BattleHero caster, BattleHero target)
        {
            if (!BattleHeroSvc.InAttackRange(caster, target))
            {
                return 0;
            }
            int num = ((object) caster.aiData._targetInView == (object) target) ? 1 : 0;
            int num2 = ChenkHurtTime(caster, target) ? 1 : 0;
            return (1 + (num << 1) + (num2 << 2));
        }

        /// <summary>
        /// The highest weight wins, and ties go to the nearer enemy. 0x7a120 = 500000 is the
        /// starting distance.
        /// </summary>
        internal static BattleHero HeroSelectAITargetNearEnemy(BattleHero hero)
        {
            List<BattleHero> enemy = BattleHeroSvc.GetEnemy(hero.Battle, hero);
            BattleHero hero2 = null;
            BattleHero hero3 = null;
            int num2 = 0;
            int num3 = 0x7a120;
            foreach (BattleHero hero4 in enemy)
            {
                if (HeroStateSvc.CanSelected(hero4))
                {
                    int aiSelectRight = GetAiSelectRight(hero, hero4);
                    int num8 = (int) BattleMapSvc.GetDistance(hero, hero4);
                    if ((hero2 == null) || (aiSelectRight > num2))
                    {
                        hero2 = hero4;
                        hero3 = hero4;
                        num3 = num8;
                        num2 = aiSelectRight;
                    }
                    else if (aiSelectRight == num2)
                    {
                        if (num8 < num3)
                        {
                            hero2 = hero4;
                            hero3 = hero4;
                            num3 = num8;
                        }
                        else if ((num8 < (num3 + 0x7d0)) && (hero3 != null))
                        {
                            // A tied enemy up to 2000 (0x7d0) farther than the nearest is
                            // preferred when its x offset is under 1000 and at least 1500 smaller
                            // than the pick's. Example: the pick is at 3000 with x offset 2000,
                            // and an enemy is at 4500 with x offset 300. Since 4500 < 5000 and 300
                            // < 500, the enemy is taken. num3 keeps the nearer distance.
                            int num9 = Math.Abs((int) (hero4.posX - hero.posX));
                            if ((num9 < 0x3e8) && (num9 < (Math.Abs((int) (hero2.posX - hero.posX)) - 0x5dc)))
                            {
                                hero2 = hero4;
                            }
                        }
                    }
                }
            }
            return hero2;
        }
    }
}
