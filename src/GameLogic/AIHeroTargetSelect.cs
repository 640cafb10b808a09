/*
 * Picks battle targets for AI heroes. HeroSelectNearHero filters the battle's creatures into
 * allies or enemies of a hero, and HeroSelectNearEnemyByMeleePrior ranks that enemy list by range
 * type, profession, max HP and distance. HeroSelectAITargetNearEnemy instead scores each
 * selectable enemy with GetAiSelectRight, which combines attack range, the current view target and
 * a recent hurt record from ChenkHurtTime. It then breaks ties by distance and horizontal offset.
 * The class keeps no state; every method reads the battle, hero positions and each hero's AI data.
 */
namespace GameLogic
{
    using ProtoCSClass;
    using Sog;
    using System;
    using System.Collections.Generic;

    internal static class AIHeroTargetSelect
    {
        /// <summary>
        /// Returns an empty list when the hero is not in the map. Otherwise a creature is kept only
        /// if it passes every check in turn: it is not the hero itself (unless includeSelf), not a
        /// MagicField, not a Shadow, not leaving, not dead when isAlive is set, allowed by the boss
        /// space, and on the requested side.
        /// </summary>
        internal static List<BattleHero> HeroSelectNearHero(BattleHero hero, bool isEnemy, bool isAlive, bool includeSelf = false)
        {
            List<BattleHero> list = new List<BattleHero>();
            if (hero.MapActor.IsInMap())
            {
                foreach (BattleHero other in hero.Battle.creatures)
                {
                    if (!includeSelf)
                    {
                        if (hero.objId == other.objId)
                        {
                            continue;
                        }
                    }
                    if ((other.heroType != HeroType.MagicField) && (other.specialType != HeroSpecialType.Shadow))
                    {
                        if (!other.isLeave)
                        {
                            if (isAlive && other.isDead)
                            {
                                continue;
                            }
                            if (hero.Battle.booSpace.bOpen)
                            {
                                // While boss space is open, a creature on the other side of the
                                // boss space from the hero is skipped unless IsCanSelect allows it
                                // at the space's limit level.
                                if ((BattleMapSvc.IsInBossSpace(other) != BattleMapSvc.IsInBossSpace(hero)) && !BuffEffectBossSpace.IsCanSelect(hero, other, hero.Battle.booSpace.limitLevel))
                                {
                                    continue;
                                }
                            }
                            // With isEnemy set, friends are dropped. Otherwise only friends are
                            // kept.
                            if (isEnemy)
                            {
                                if (BattleHeroSvc.CheckIsFriend(other, hero))
                                {
                                    continue;
                                }
                            }
                            else if (!BattleHeroSvc.CheckIsFriend(other, hero))
                            {
                                continue;
                            }
                            list.Add(other);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Used by the melee-priority ranking to treat Guard and Warrior as a preferred class of
        /// target.
        /// </summary>
        internal static bool CheckPropTypeIsGuardOrWarrior(ProfType profType)
        {
            return ((profType == ProfType.Guard) || (profType == ProfType.Warrior));
        }

        /// <summary>
        /// Returns null when there are no living enemies. The first enemy starts as the pick, and
        /// the branches are tried in order. Because a later enemy only replaces the current pick,
        /// the result can depend on list order.
        /// </summary>
        internal static BattleHero HeroSelectNearEnemyByMeleePrior(BattleHero hero)
        {
            List<BattleHero> list = HeroSelectNearHero(hero, true, true, false);
            BattleHero pick = null;
            long pickDistSqr = long.MaxValue;
            foreach (BattleHero enemy in list)
            {
                if (pick == null)
                {
                    pick = enemy;
                    pickDistSqr = BattleMapSvc.GetDistanceSqr(hero, enemy);
                }
                else if ((pick.rangeType == HeroRangeType.Remote) && (enemy.rangeType == HeroRangeType.Melee))
                {
                    pick = enemy;
                    pickDistSqr = BattleMapSvc.GetDistanceSqr(hero, enemy);
                }
                else if (!CheckPropTypeIsGuardOrWarrior(pick.profType) && CheckPropTypeIsGuardOrWarrior(enemy.profType))
                {
                    pick = enemy;
                    pickDistSqr = BattleMapSvc.GetDistanceSqr(hero, enemy);
                }
                else if (CheckPropTypeIsGuardOrWarrior(pick.profType) && CheckPropTypeIsGuardOrWarrior(enemy.profType))
                {
                    // When both are guard or warrior, strictly larger max HP wins. On equal HP the
                    // earlier pick stays, and distance is ignored.
                    long pickHpMax = pick.prop.GetValueNoCheck(CSPropIDType.HpMax);
                    if (enemy.prop.GetValueNoCheck(CSPropIDType.HpMax) > pickHpMax)
                    {
                        pick = enemy;
                        pickDistSqr = BattleMapSvc.GetDistanceSqr(hero, enemy);
                    }
                }
                else if (!((pick.rangeType == HeroRangeType.Melee) && (enemy.rangeType == HeroRangeType.Remote))
                    && !CheckPropTypeIsGuardOrWarrior(pick.profType) && (BattleMapSvc.GetDistanceSqr(hero, enemy) < pickDistSqr))
                {
                    // Distance decides only when the pick is not guard or warrior and the case is
                    // not a melee pick against a remote enemy. For example, a remote pick at
                    // squared distance 400 loses to a remote enemy at 100.
                    pick = enemy;
                    pickDistSqr = BattleMapSvc.GetDistanceSqr(hero, enemy);
                }
            }
            return pick;
        }

        /// <summary>
        /// True when the caster has recorded a hurt time for the target that is no older than 5000
        /// ms of logic time.
        /// </summary>
        public static bool ChenkHurtTime(BattleHero caster, BattleHero target)
        {
            if (!caster.hurtTimeMap.ContainsKey(target.objId))
            {
                return false;
            }
            // For example, a hurt time of 10000 stays recent up to a logic time of 15000 and
            // lapses at 15001.
            return (caster.hurtTimeMap[target.objId] + 5000) >= BattleObjExt.GetLogicTimeMs(caster.Battle);
        }

        /// <summary>
        /// An enemy out of attack range scores 0. Otherwise the score starts at 1, adds 2 for the
        /// current view target and adds 4 for a recent hurt, giving 1 to 7. For example, an
        /// in-range view target that has not been hurt scores 3.
        /// </summary>
        public static int GetAiSelectRight(BattleHero caster, BattleHero target)
        {
            if (!BattleHeroSvc.InAttackRange(caster, target))
            {
                return 0;
            }
            int isViewTarget = (caster.aiData._targetInView == target) ? 1 : 0;
            int wasHurt = ChenkHurtTime(caster, target) ? 1 : 0;
            return (1 + (isViewTarget << 1) + (wasHurt << 2));
        }

        /// <summary>
        /// The highest weight wins, and ties go to the nearer enemy. 500000 is the starting
        /// distance.
        /// </summary>
        internal static BattleHero HeroSelectAITargetNearEnemy(BattleHero hero)
        {
            List<BattleHero> enemies = BattleHeroSvc.GetEnemy(hero.Battle, hero);
            BattleHero pick = null;
            BattleHero nearest = null;
            int pickRight = 0;
            int nearestDist = 500000;
            foreach (BattleHero enemy in enemies)
            {
                if (HeroStateSvc.CanSelected(enemy))
                {
                    int aiSelectRight = GetAiSelectRight(hero, enemy);
                    // The distance is truncated to an int for the comparisons below.
                    int dist = (int) BattleMapSvc.GetDistance(hero, enemy);
                    // The first selectable enemy is always taken through pick == null. A higher
                    // weight replaces the pick and resets the nearest distance, even when the new
                    // enemy is farther away.
                    if ((pick == null) || (aiSelectRight > pickRight))
                    {
                        pick = enemy;
                        nearest = enemy;
                        nearestDist = dist;
                        pickRight = aiSelectRight;
                    }
                    else if (aiSelectRight == pickRight)
                    {
                        // A strictly nearer tied enemy becomes both the pick and the nearest.
                        if (dist < nearestDist)
                        {
                            pick = enemy;
                            nearest = enemy;
                            nearestDist = dist;
                        }
                        else if ((dist < (nearestDist + 2000)) && (nearest != null))
                        {
                            // A tied enemy up to 2000 farther than the nearest is preferred when
                            // its x offset is under 1000 and at least 1500 smaller than the pick's.
                            // Example: the pick is at 3000 with x offset 2000, and an enemy is at
                            // 4500 with x offset 300. Since 4500 < 5000 and 300 < 500, the enemy
                            // is taken. nearestDist keeps the nearer distance.
                            int offsetX = Math.Abs(enemy.posX - hero.posX);
                            if ((offsetX < 1000) && (offsetX < (Math.Abs(pick.posX - hero.posX) - 1500)))
                            {
                                // Only the pick moves here. Later x-offset checks therefore
                                // measure against this enemy, while distance checks still use the
                                // nearest one.
                                pick = enemy;
                            }
                        }
                    }
                }
            }
            // Null when no enemy is selectable.
            return pick;
        }
    }
}
