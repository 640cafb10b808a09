using Sog;

namespace GameLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using ProtoCSClass;
    using Sog;

    /// <summary>
    /// Positions and radii are handled in two scales. Integer fields such as posX, ModelRadius and
    /// attack distance are in thousandths of a world unit, so they are divided by 1000 before being
    /// mixed with Fixed64 world positions.
    /// </summary>
    internal static class AIHeroMoveSvc
    {
        public static Fixed64Vector3 SelectMoveTargetPos(BattleHero hero, BattleHero target)
        {
            Fixed64 reachDist = (Fixed64)(BattleHeroSvc.GetHeroAttackDist(hero) + target.ModelRadius) / 1000;
            Fixed64 reachDistSqr = reachDist * reachDist;
            Fixed64Vector3 worldPos = target.MapActor.WorldPos;
            Fixed64Vector3 normalized = (worldPos - hero.MapActor.WorldPos).Normalized;
            // The first try aims 0.2 past the point where the two bodies would touch. For example,
            // at 5 units apart with radii 500 and 500: 5 - 1 + 0.2 = 4.2. With step 0.5 the tries
            // are 4.2, 3.7, 3.2, 2.7 and 2.2.
            Fixed64 moveDist = (worldPos - hero.MapActor.WorldPos).Magnitude - (Fixed64)(hero.ModelRadius + target.ModelRadius) / 1000 + (Fixed64)0.2;
            Fixed64 step = (Fixed64)0.5;
            if (moveDist <= (Fixed64)1)
            {
                step = (Fixed64)0.2;
            }
            for (int i = 0; i < 5; i++)
            {
                if (moveDist <= (Fixed64)0.1)
                {
                    break;
                }
                Fixed64Vector3 testPos = hero.MapActor.WorldPos + moveDist * normalized;
                testPos = AIMapSvc.AdjustiToValidPos(hero.Battle._game, testPos);
                // Each step backs away from the target, so once a try falls outside attack reach,
                // every later one would too.
                if ((worldPos - testPos).SqrMagnitude > reachDistSqr)
                {
                    break;
                }
                if (AIMapSvc.IsWalkalbePos(hero.Battle._game, hero.MapActor, testPos) && PosValidCanStand(hero, testPos, 100) && BattleMapSvc.CheckBossSpacePosVaild(hero, testPos))
                {
                    return testPos;
                }
                moveDist -= step;
            }
            // The ring offset is in thousandths, the same unit as posX and posZ, so no /1000 is
            // needed before IntFloatToFixedPos.
            int offset = hero.ModelRadius + target.ModelRadius;
            int posX = target.posX;
            int posZ = target.posZ;
            for (int i = -1; i <= 1; i++)
            {
                for (int j = -1; j <= 1; j++)
                {
                    if (i != 0 || j != 0)
                    {
                        int x = posX + i * offset;
                        int z = posZ + j * offset;
                        Fixed64Vector3 aroundPos = GameUtils.IntFloatToFixedPos(x, z);
                        aroundPos = AIMapSvc.AdjustiToValidPos(hero.Battle._game, aroundPos);
                        if (AIMapSvc.IsWalkalbePos(hero.Battle._game, hero.MapActor, aroundPos) && PosValidCanStand(hero, aroundPos, 100) && BattleMapSvc.CheckBossSpacePosVaild(hero, aroundPos))
                        {

                            return aroundPos;
                        }
                    }
                }
            }
            // Last resort: the target's own position adjusted to valid ground, even if occupied.
            return AIMapSvc.AdjustiToValidPos(hero.Battle._game, target.MapActor.WorldPos);
        }
        
        public static bool PosValidCanStand(BattleObj battle, int checkRadius, Fixed64Vector3 pos)
        {
            if (!AIMapSvc.IsValidPos(battle._game, pos, battle.polygonVertex))
            {
                return false;
            }
            int posX = (int)(pos.x * 1000);
            int posZ = (int)(pos.z * 1000);
            // Returns false as soon as any living, present creature other than a MagicField
            // overlaps. Squares are taken in long so large coordinates cannot overflow int.
            foreach (BattleHero battleHero in battle.creatures)
            {
                if (battleHero.heroType != HeroType.MagicField && !battleHero.isLeave)
                {
                    if (!battleHero.isDead)
                    {
                        long distSqr = BattleMapSvc.GetDistanceSqr(posX, posZ, battleHero.posX, battleHero.posZ);
                        long minDist = (long)checkRadius + (long)battleHero.ModelRadius;
                        if (distSqr <= minDist * minDist)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public static bool TransToCanStandPos(BattleObj battle, int checkRadius, Fixed64Vector3 pos)
        {
            int tryCount = 0;
            // Rings run from 0.5 to 5 units in 0.5 steps, with 8 directions 45 degrees apart, so
            // at most 80 spots are tried.
            for (int i = 500; i <= 5000; i += 500)
            {
                for (int j = 0; j < 360; j += 45)
                {
                    Fixed64Vector3 dir = GameUtils.FacingToVec3(j);
                    Fixed64Vector3 validTestPos = pos + dir * i / 1000;
                    tryCount++;
                    
                    if (PosValidCanStand(battle, checkRadius, validTestPos))
                    {
                        // Only x and z are written back. y keeps its original value.
                        pos.x = validTestPos.x;
                        pos.z = validTestPos.z;
                        return true;
                    }
                }
                if (tryCount > 100)
                {
                    return false;
                }
            }
            return false;
        }
        
        public static bool PosValidCanStand(BattleHero hero, Fixed64Vector3 pos, int permitOverDistance = 100)
        {
            if (!AIMapSvc.IsValidPos(hero.Battle._game, pos, hero.Battle.polygonVertex))
            {
                return false;
            }
            int posX = (int)(pos.x * 1000);
            int posZ = (int)(pos.z * 1000);
            foreach (BattleHero battleHero in hero.Battle.creatures)
            {
                if (battleHero.heroType != HeroType.MagicField && !battleHero.isLeave && !(battleHero == hero))
                {
                    if (!battleHero.isDead)
                    {
                        long distSqr = BattleMapSvc.GetDistanceSqr(posX, posZ, battleHero.posX, battleHero.posZ);
                        // permitOverDistance lets the two bodies overlap by that many thousandths.
                        // For example, radii 500 and 500 with permit 100 block only spots closer
                        // than 900, which is 0.9 world units. Touching at exactly that distance
                        // still counts as blocked.
                        long minDist = (long)hero.ModelRadius + (long)battleHero.ModelRadius - (long)permitOverDistance;
                        if (distSqr <= minDist * minDist)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Map validity is not checked here. A spot is refused only if it overlaps a living,
        /// present, non-MagicField creature and is also closer to that creature than the hero is
        /// now, so a hero that already overlaps someone can still be pushed further apart.
        /// </summary>
        public static bool PosValidCanStandKnockBack(BattleHero hero, int posX, int posZ, int permitOverDistance)
        {
            int heroPosX = hero.posX;
            int heroPosZ = hero.posZ;
            foreach (BattleHero battleHero in hero.Battle.creatures)
            {
                if (battleHero.heroType != ProtoCSClass.HeroType.MagicField && !battleHero.isLeave && !(battleHero == hero))
                {
                    if (!battleHero.isDead)
                    {
                        // This test depends only on hero, not on battleHero, so while the hero is
                        // in a move action every spot is accepted.
                        if (!AIHeroBehavior.CheckInMoveAction(hero))
                        {
                            long newDistSqr = BattleMapSvc.GetDistanceSqr(posX, posZ, battleHero.posX, battleHero.posZ);
                            long minDist = (long)hero.ModelRadius + (long)battleHero.ModelRadius - (long)permitOverDistance;
                            if (newDistSqr <= minDist * minDist)
                            {
                                long oldDistSqr = BattleMapSvc.GetDistanceSqr(heroPosX, heroPosZ, battleHero.posX, battleHero.posZ);
                                if (newDistSqr < oldDistSqr)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        public static void SetForceNoMoveTime(BattleHero hero, int time)
        {
            // Overwrites any time still pending rather than adding to it.
            hero.aiData._forceNoMoveTimeLeft = time;
        }
        
        public static Fixed64Vector3 SelectJumpValidPos(BattleHero hero, BattleHero target, Fixed64Vector3 destPos)
        {

            if (AIHeroMoveSvc.PosValidCanStand(hero, destPos, 100))
            {
                return destPos;
            }

            Fixed64Vector3 targetPosNoraml = (destPos - hero.MapActor.WorldPos).Normalized;
            Fixed64 totalDist = (destPos - hero.MapActor.WorldPos).Magnitude;
            Fixed64 jumpDist;
            if (target != null)
            {
                // With a target, the jump stops 0.1 inside touching distance. Without one, it
                // stops 0.1 short of destPos. Each retry then pulls back 0.5, for up to five
                // tries.
                jumpDist = totalDist - (Fixed64)(hero.ModelRadius + target.ModelRadius) / 1000 + (Fixed64)0.1;
            }
            else
            {
                jumpDist = totalDist - (Fixed64)0.1;
            }
            for (int i = 0; i < 5; i++)
            {
                if (jumpDist <= (Fixed64)0.1)
                {
                    break;
                }
                Fixed64Vector3 testPos = hero.MapActor.WorldPos + jumpDist * targetPosNoraml;
                if (AIHeroMoveSvc.PosValidCanStand(hero, testPos, 100))
                {
                    return testPos;
                }
                jumpDist -= (Fixed64)0.5;
            }
            if (target != null)
            {
                long heroAttackDist = BattleHeroSvc.GetHeroAttackDist(hero);
                // Distance to destPos, minus the target's radius, compared in thousandths against
                // attack range. A melee hero already within reach stays where it is instead of
                // jumping beside the target.
                if ((int)(totalDist * 1000) - target.ModelRadius < heroAttackDist && hero.rangeType == HeroRangeType.Melee)
                {
                    return hero.MapActor.WorldPos;
                }
            }
            Fixed64 mindist = hero.ModelRadius;
            if (target != null)
            {
                mindist += target.ModelRadius;
            }
            mindist /= 1000;
            for (int j = -1; j <= 1; j++)
            {
                for (int k = -1; k <= 1; k++)
                {
                    if (j != 0 || k != 0)
                    {
                        // Y is forced to 0 for the neighbour spots. mindist is the sum of the
                        // radii in world units.
                        Fixed64Vector3 aroundPos = new Fixed64Vector3(destPos.x + j * mindist, 0, destPos.z + k * mindist);
                        if (AIHeroMoveSvc.PosValidCanStand(hero, aroundPos, 100))
                        {
                            return aroundPos;
                        }
                    }
                }
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("AIHeroMoveSvc.SelectJumpValidPos hero {0}-{1} dest {2} no valid pos around", new object[]
                {
                    hero.objId,
                    hero.DescId,
                    destPos
                });
            }
            // No spot found: the hero jumps in place.
            return hero.MapActor.WorldPos;
        }
        
        public static Fixed64Vector3 CalcValidPosAroundTarget(BattleHero hero, BattleHero target, int startAngle)
        {
            if (hero == target)
            {
                return target.MapActor.WorldPos;
            }
            // Starts 200 thousandths (0.2 units) beyond touching distance and grows by 1 unit per
            // ring, for four rings.
            int radius = hero.ModelRadius + target.ModelRadius + 200;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    // Angles widen alternately on each side of startAngle: 0, 0, +45, -45, +90,
                    // -90, +135, -135. Adding 360 keeps the modulo non-negative for startAngle
                    // down to -225.
                    int sign = (j % 2 == 0) ? 1 : -1;
                    int angleOffset = 45 * (j / 2) * sign;
                    Fixed64Vector3 dir = GameUtils.FacingToVec3((Fixed64)((startAngle + angleOffset + 360) % 360));
                    Fixed64Vector3 testPos = target.MapActor.WorldPos + radius * dir / 1000;
                    if (AIHeroMoveSvc.PosValidCanStand(hero, testPos, 100))
                    {
                        return testPos;
                    }
                }
                radius += 1000;
            }
            // Falls back to the target's own position when all 32 spots are taken.
            return target.MapActor.WorldPos;
        }
        
        public static Fixed64Vector3 CalcValidFlyJumpTargetPos(BattleHero hero, Fixed64Vector3 dir, int distance)
        {
            if (distance == 0)
            {
                return hero.MapActor.WorldPos;
            }
            Fixed64 dist = (Fixed64)distance / 1000;
            Fixed64Vector3 worldPos = hero.MapActor.WorldPos;
            Fixed64Vector3 targetPos = worldPos + dir * dist;
            if (!AIMapSvc.IsValidPos(hero.Battle._game, targetPos, hero.Battle.polygonVertex))
            {
                // Shortens the flight by 0.2 at a time until the end point is a valid map
                // position. If none is found, the hero's own position is used.
                while (dist > 0)
                {
                    dist -= (Fixed64)0.2;
                    targetPos = worldPos + dir * dist;
                    if (AIMapSvc.IsValidPos(hero.Battle._game, targetPos, hero.Battle.polygonVertex))
                    {
                        break;
                    }
                }
            }
            if (!AIMapSvc.IsValidPos(hero.Battle._game, targetPos, hero.Battle.polygonVertex))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("AIHeroMoveSvc.CalcValidFlyJumpTargetPos hero {0}-{1} can not find valid fly targetPos, use hero pos {2} ", new object[]
                    {
                        hero.objId,
                        hero.DescId,
                        worldPos
                    });
                }
                targetPos = worldPos;
            }
            // Map validity is settled above. SelectJumpValidPos with no target then moves the spot
            // off other creatures.
            return AIHeroMoveSvc.SelectJumpValidPos(hero, null, targetPos);
        }
        
        public static Fixed64Vector3 CalcValidKnockBackTargetPos(BattleHero hero, Fixed64Vector3 dir, int distance)
        {
            if (distance == 0)
            {
                return hero.MapActor.WorldPos;
            }
            Fixed64 dist = (Fixed64)distance / 1000;
            Fixed64Vector3 worldPos = hero.MapActor.WorldPos;
            Fixed64Vector3 targetPos = worldPos + dir * dist;
            if (!AIMapSvc.IsValidPos(hero.Battle._game, targetPos, hero.Battle.polygonVertex))
            {
                while (dist > 0)
                {
                    dist -= (Fixed64)0.2;
                    targetPos = worldPos + dir * dist;
                    if (AIMapSvc.IsValidPos(hero.Battle._game, targetPos, hero.Battle.polygonVertex))
                    {
                        break;
                    }
                }
            }
            if (!AIMapSvc.IsValidPos(hero.Battle._game, targetPos, hero.Battle.polygonVertex))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("AIHeroMoveSvc.CalcValidFlyJumpTargetPos hero {0}-{1} can not find valid fly targetPos, use hero pos {2} ", new object[]
                    {
                        hero.objId,
                        hero.DescId,
                        worldPos
                    });
                }
                targetPos = worldPos;
            }
            // Unlike the fly version, no creature-overlap check is made, so a knocked-back hero
            // may land overlapping others.
            return targetPos;
        }

        public static List<Fixed64Vector3> CalDirListSortByCos(Fixed64Vector3 vectorSrc, bool priorityForword = true)
        {
            int dirCount = 8;
            int angleStep = 360 / dirCount;
            int facing = (int)GameUtils.Vec3ToFacing(vectorSrc);
            Fixed64Vector3 normalized = vectorSrc.Normalized;
            List<Vector3Value> list = new List<Vector3Value>();
            for (int i = 0; i < dirCount; i++)
            {
                Fixed64Vector3 facingDir = GameUtils.FacingToVec3(facing);
                Fixed64 cos = facingDir.x * normalized.x + facingDir.z * normalized.z;
                Vector3Value item = new Vector3Value
                {
                    Vector3 = facingDir,
                    Value = (int)(cos * 1000)
                };
                list.Add(item);
                facing += angleStep;
            }
            List<Fixed64Vector3> result;
            if (priorityForword)
            {
                // Ascending cosine puts the direction opposite vectorSrc first (cos -1000) and
                // vectorSrc itself last. In CalcValidTargetPos this means the first candidate lies
                // on the srcPos side of pos. OrderBy is stable, so the ±45, ±90 and ±135 pairs
                // keep their generation order.
                result = (from o in list.OrderBy((Vector3Value o) => o.Value)
                         select o.Vector3).ToList<Fixed64Vector3>();
            }
            else
            {
                result = (from o in list.OrderByDescending((Vector3Value o) => o.Value)
                         select o.Vector3).ToList<Fixed64Vector3>();
            }
            return result;
        }


        public static Fixed64Vector3 CalcValidTargetPos(BattleObj battle, Fixed64Vector3 srcPos, Fixed64Vector3 pos, int modelRadius, bool priorityForword = true, int startRadius = 0)
        {
            // The first ring uses the starting radius as is. With startRadius 0 all eight
            // directions test pos itself, then rings grow by 0.5, ten rings in all.
            Fixed64 radius = (Fixed64)startRadius / 1000;
            Fixed64 dist = Fixed64Vector3.Distance(srcPos, pos);
            if (dist < radius)
            {
                radius = dist;
            }
            Fixed64Vector3 direction = pos - srcPos;
            Fixed64Vector3 result = srcPos;
            List<Fixed64Vector3> list1 = AIHeroMoveSvc.CalDirListSortByCos(direction, priorityForword);
            bool validPosFlag = false;
            int tryCount = 10;
            while (tryCount > 0 && !validPosFlag)
            {
                using (List<Fixed64Vector3>.Enumerator enumerator = list1.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        Fixed64Vector3 dir = enumerator.Current;
                        result = pos + dir * radius;
                        // This overload counts every living creature with no overlap allowance and
                        // no self exclusion, so modelRadius is the full clearance required around
                        // the spot.
                        if (AIHeroMoveSvc.PosValidCanStand(battle, modelRadius, result))
                        {
                            validPosFlag = true;
                            break;
                        }
                    }
                }
                tryCount--;
                radius += (Fixed64)0.5;
            }
            if (!AIHeroMoveSvc.PosValidCanStand(battle, modelRadius, result))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("AIHeroMoveSvc.CalcValidFlyJumpTargetPos can not find valid fly targetPos srcPos:{0} pos:{1} ", new object[]
                    {
                        srcPos,
                        pos
                    });
                }
                // Falls back to srcPos when no ring yields a free spot.
                result = srcPos;
            }
            return result;
        }

        public static Fixed64Vector3 CalcValidTargetPos(BattleHero hero, Fixed64Vector3 pos, bool priorityForword = true, int startRadius = 0)
        {
            // startRadius is in thousandths and is capped at the hero-to-pos distance. For
            // example, startRadius 1000 with pos 0.6 away starts at 0.6.
            Fixed64 radius = (Fixed64)startRadius / 1000;
            Fixed64 dist = Fixed64Vector3.Distance(hero.MapActor.WorldPos, pos);
            if (dist < radius)
            {
                radius = dist;
            }
            Fixed64Vector3 worldPos = hero.MapActor.WorldPos;
            Fixed64Vector3 direction = pos - hero.MapActor.WorldPos;
            Fixed64Vector3 result = worldPos;
            List<Fixed64Vector3> list = AIHeroMoveSvc.CalDirListSortByCos(direction, priorityForword);
            bool found = false;
            int tryCount = 10;
            while (tryCount > 0 && !found)
            {
                // The radius grows before the first ring, so pos itself is never tried. With
                // startRadius 0 the rings run at 0.2, 0.4 ... 2.0 around pos.
                tryCount--;
                radius += (Fixed64)0.2;
                using (List<Fixed64Vector3>.Enumerator enumerator = list.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        Fixed64Vector3 dir = enumerator.Current;
                        result = pos + dir * radius;
                        if (AIHeroMoveSvc.PosValidCanStand(hero, result, 100))
                        {
                            found = true;
                            break;
                        }
                    }
                }
            }
            if (!AIHeroMoveSvc.PosValidCanStand(hero, result, 100))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("AIHeroMoveSvc.CalcValidFlyJumpTargetPos hero {0}-{1} can not find valid fly targetPos, use hero srcPos {2} pos {3} ", new object[]
                    {
                        hero.objId,
                        hero.DescId,
                        worldPos, pos
                    });
                }
                result = worldPos;
            }
            return result;
        }
        
        public static void StartMoveToTarget(BattleHero hero)
        {
            // Base heroes, heroes with zero speed or barred from moving, and heroes casting a
            // spell never start a move here.
            if (hero.heroType == ProtoCSClass.HeroType.Base)
            {
                return;
            }
            if (hero.GetMoveSpeed() == 0)
            {
                return;
            }
            if (!HeroStateSvc.CanMove(hero))
            {
                return;
            }
            if (hero.spellCastingInst._castingSpell != null)
            {
                return;
            }
            if (hero.aiData._targetInView == null)
            {
                hero.Battle.Error("AIHeroMoveSvc.StartMoveToTarget hero {0}-{1} no target", new object[]
                {
                    hero.objId,
                    hero.DescId
                });
                return;
            }
            hero.aiData._action = HeroActionType.MoveToTargetPos;
            if (hero.NeedTurnOnMoveAttack())
            {
                hero.MapActor.SetAlignWithTarget(Fixed64Vector3.InvalidValue);
            }
            Fixed64Vector3 targetPos = AIHeroMoveSvc.SelectMoveTargetPos(hero, hero.aiData._targetInView);
            hero.aiData._targetMovePos = targetPos;
            // Snapshot of where the target stood when this move began, recorded together with the
            // start time.
            hero.aiData._targetInViewOldPos = hero.aiData._targetInView.MapActor.WorldPos;
            hero.aiData._lastStartMoveTargetPosTime = hero.Battle.GetLogicTimeMs();
            hero.MapActor.MoveTo(targetPos);
            hero.aiData._moving = true;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("AIHeroMoveSvc.StartMoveToTarget hero {0}-{1} from pos {2} {3} to pos {4} target hero {5}-{6} target hero pos {7} {8}", new object[]
                {
                    hero.objId,
                    hero.DescId,
                    hero.posX,
                    hero.posZ,
                    targetPos,
                    hero.aiData._targetInView.objId,
                    hero.aiData._targetInView.DescId,
                    hero.aiData._targetInView.posX,
                    hero.aiData._targetInView.posZ
                });
            }
            BattleIOSvc.OnHeroStartMove(hero.Battle, hero, targetPos);
        }

        
        public static void StartMoveToForword(BattleHero hero)
        {
            if (hero.heroType == ProtoCSClass.HeroType.Base)
            {
                return;
            }
            if (hero.GetMoveSpeed() == 0)
            {
                return;
            }
            if (!HeroStateSvc.CanMove(hero))
            {
                return;
            }
            if (hero.spellCastingInst._castingSpell != null)
            {
                return;
            }
            BattleHero nearEnemy = AIHeroTargetSelect.HeroSelectAITargetNearEnemy(hero);
            if (nearEnemy == null)
            {
                return;
            }
            int dirSign = 1;
            // An enemy at equal Z counts as ahead, so the hero moves toward +Z.
            if (nearEnemy.posZ < hero.posZ)
            {
                dirSign = -1;
            }
            global::MainlandLineposDesc config = global::MainlandLineposDescMgr.Instance.GetConfig(hero.Battle.mainlandLineposDescId);
            int heroAttackDist = BattleHeroSvc.GetHeroAttackDist(hero);
            if (dirSign == 1)
            {
                // No forward move once the hero is within attack range of the battle area's far Z
                // edge, or of Z 0 going back.
                if (hero.posZ > config.battleAreaZ - heroAttackDist)
                {
                    return;
                }
            }
            else if (hero.posZ < heroAttackDist)
            {
                return;
            }
            hero.aiData._action = HeroActionType.MoveToTargetPos;
            if (hero.NeedTurnOnMoveAttack())
            {
                hero.MapActor.SetAlignWithTarget(Fixed64Vector3.InvalidValue);
            }
            int step = 3;
            // Tries 3 units along Z toward the nearest enemy, shortening one unit at a time. At
            // step 0 the target is the current position, and if even that is invalid the move is
            // dropped.
            Fixed64Vector3 targetPos = hero.MapActor.WorldPos + dirSign * step * Fixed64Vector3.forward;
            if (!AIMapSvc.IsValidPos(hero.Battle._game, targetPos, hero.Battle.polygonVertex))
            {
                do
                {
                    step--;
                    targetPos = hero.MapActor.WorldPos + dirSign * step * Fixed64Vector3.forward;
                }
                while (!AIMapSvc.IsValidPos(hero.Battle._game, targetPos, hero.Battle.polygonVertex) && step > 0);
            }
            if (!AIMapSvc.IsValidPos(hero.Battle._game, targetPos, hero.Battle.polygonVertex))
            {
                return;
            }
            hero.aiData._targetMovePos = targetPos;
            hero.MapActor.MoveTo(targetPos);
            hero.aiData._moving = true;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("AIHeroMoveSvc.StartMoveToForword hero {0}-{1} pos {2}", new object[]
                {
                    hero.objId,
                    hero.DescId,
                    targetPos
                });
            }
            BattleIOSvc.OnHeroStartMove(hero.Battle, hero, targetPos);
        }
        
        public static void StopMove(BattleHero hero, bool setSpeedToZero = true)
        {
            hero.MapActor.StopMove(setSpeedToZero);
            // Keeps the AI moving flag in step with the actor.
            hero.aiData._moving = false;
        }
        
        public static void StartCharge(BattleHero caster, BattleHero hero, Fixed64Vector3 pos, int spellId, int spellLv, ChargeInfo chargeInfo)
        {
            hero.SetAIAction(HeroActionType.Charge);
            BattleHeroAIData aiData = hero.aiData;
            SteerableUnit steerableUnit = hero.MapActor._steerUnit;
            aiData._targetMovePos = pos;
            // This calls the actor directly rather than AIHeroMoveSvc.StopMove, so aiData._moving
            // is left as it was.
            hero.MapActor.StopMove(true);
            steerableUnit.AlignWithTarget.ClearTargetFacing();
            // A charge speed of zero or below falls back to 15 world units per second.
            Fixed64 speed = (Fixed64)(chargeInfo.speed > 0 ? chargeInfo.speed : 15);
            Fixed64 dist = (pos - hero.MapActor.WorldPos).Magnitude;
            Fixed64Vector3 dir = (pos - hero.MapActor.WorldPos).Normalized;
            aiData._skillMoveVelocity = dir*speed;
            // Duration in ms equals distance over speed. For example, 6 units at the default 15
            // units/s gives 400 ms.
            aiData._skillMoveTimeLeft = (int)(dist / speed*1000);
            aiData._skillMoveStartFrame = hero.Battle._game.GetLogicFrame();
            aiData._skillMoveSpellId = spellId;
            aiData._skillMoveSpellLv = spellLv;
            aiData._skillMoveCasterObjid = caster.objId;
            aiData._chargeInfo = chargeInfo;
            // A fresh list for each charge. ChargeEnd and ChargeBeBlock set it back to null.
            aiData._chargetEffectedTargets = new List<BattleHero>();
            Fixed64 facing = GameUtils.Vec3ToFacing(dir);
            hero.MapActor.SetFacing(facing);
            SpellBuffEvent.OnSkillMoveBegin(hero.Battle, hero);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("AIHeroMoveSvc.StartCharge hero {0}-{1} pos {2} charge pos {3}", new object[]
                {
                    hero.objId,
                    hero.DescId,
                    hero.MapActor.WorldPos,
                    pos
                });
            }
        }

        public static void StartJumpTo(BattleHero caster, ISpellObj spell, BattleHero hero, Fixed64Vector3 pos, int jumpTimeLeft, bool notifyClient, int spellId, int spellLv, int showSpell = 0, bool endChangeFacing = false)
        {
            hero.SetAIAction(HeroActionType.Jump);

            // A hero inside boss space whose jump would leave it is pulled back to a spot inside
            // the boss space.
            if (BattleMapSvc.IsInBossSpace(hero) && !BattleMapSvc.IsInBossSpace(hero.Battle, hero.ModelRadius, pos))
            {
                pos = BuffEffectBossSpace.ToBossSpacePos(hero, pos);
            }

            BattleHeroAIData aiData = hero.aiData;
            SteerableUnit steerableUnit = hero.MapActor._steerUnit;
            aiData._targetMovePos = pos;
            AIHeroMoveSvc.StopMove(hero, true);
            steerableUnit.AlignWithTarget.ClearTargetFacing();
            // A non-positive jump time becomes 100 ms, which also keeps the speed division below
            // away from zero.
            if (jumpTimeLeft <= 0)
            {
                jumpTimeLeft = 100;
            }
            aiData._skillMoveTimeLeft = jumpTimeLeft;
            // Speed is distance over seconds. For example, 3 units in 300 ms gives 10 units/s.
            Fixed64 fix = (pos - hero.MapActor.WorldPos).Magnitude / ((Fixed64)jumpTimeLeft / 1000);
            Fixed64Vector3 fit = (pos - hero.MapActor.WorldPos).Normalized;
            aiData._skillMoveVelocity = fit * fix;
            aiData._skillMoveStartFrame = hero.Battle._game.GetLogicFrame();
            aiData._skillMoveSpellId = spellId;
            aiData._skillMoveSpellLv = spellLv;
            aiData._skillMoveCasterObjid = caster.objId;
            aiData._skillMoveEndChangeFacing = endChangeFacing;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("AIHeroMoveSvc.StartJumpTo hero {0} desc {1} from {2} to pos {3} time {4} speed {5}", new object[]
                {
                    hero.objId,
                    hero.DescId,
                    hero.MapActor.WorldPos,
                    pos,
                    jumpTimeLeft,
                    fix
                });
            }
            // spell is dereferenced only here, so it must be non-null when notifyClient is set and
            // JSON output is on.
            if (notifyClient && AIScriptBattle.needJsonOutput)
            {
                SpellJumpOutput spellJumpOutput = new SpellJumpOutput();
                spellJumpOutput.heroObjId = hero.objId;
                spellJumpOutput.spellId = spell.DescId;
                spellJumpOutput.spellLv = spell.Level;
                // Client positions are sent in thousandths of a world unit.
                spellJumpOutput.jumpPosX = (int)(pos.x * 1000);
                spellJumpOutput.jumpPosZ = (int)(pos.z * 1000);
                spellJumpOutput.jumpTime = jumpTimeLeft;
                if (showSpell > 0)
                {
                    // A positive showSpell replaces the spell id the client is told about. The
                    // level stays the real one.
                    spellJumpOutput.spellId = showSpell;
                }
                hero.Battle.NotifyOutput(ProtoCSClass.BattleIOType.SpellJump, SerializeObj.Serialize(spellJumpOutput));
            }
            SpellBuffEvent.OnSkillMoveBegin(hero.Battle, hero);
        }

        public static void StartKnockBack(BattleHero caster, ISpellObj spell, BattleHero hero, Fixed64Vector3 pos, int timeLeft, int spellId, int spellLv)
        {
            hero.SetAIAction(HeroActionType.KnockBack);
            BattleHeroAIData aiData = hero.aiData;
            SteerableUnit steerableUnit = hero.MapActor._steerUnit;
            aiData._targetMovePos = pos;
            AIHeroMoveSvc.StopMove(hero, true);
            steerableUnit.AlignWithTarget.ClearTargetFacing();
            // A minimum of 33 ms bounds the speed computed from distance over time.
            if (timeLeft < 33)
            {
                timeLeft = 33;
            }
            aiData._skillMoveTimeLeft = timeLeft;
            Fixed64 speed = (pos - hero.MapActor.WorldPos).Magnitude / ((Fixed64)timeLeft / 1000);
            Fixed64Vector3 fit = (pos - hero.MapActor.WorldPos).Normalized;
            aiData._skillMoveVelocity = fit * speed;
            aiData._skillMoveStartFrame = hero.Battle._game.GetLogicFrame();
            aiData._skillMoveSpellId = spellId;
            aiData._skillMoveSpellLv = spellLv;
            aiData._skillMoveCasterObjid = caster.objId;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("AIHeroMoveSvc.StartKnockBack hero {0} desc {1} from {2} to pos {3} time {4} speed {5}", new object[]
                {
                    hero.objId,
                    hero.DescId,
                    hero.MapActor.WorldPos,
                    pos,
                    timeLeft,
                    speed
                });
            }
            SpellBuffEvent.OnSkillMoveBegin(hero.Battle, hero);
        }

        public static void StartFly(BattleHero caster, BattleHero target, ISpellObj spell, FlyAction flyAction, int timeLeft)
        {
            target.SetAIAction(HeroActionType.Fly);
            StopMove(target, true);
            BattleHeroAIData aiData = target.aiData;
            SteerableUnit steerableUnit = target.MapActor._steerUnit;
            steerableUnit.AlignWithTarget.ClearTargetFacing();
            // Same 33 ms minimum as knock-back.
            if (timeLeft < 33)
            {
                timeLeft = 33;
            }
            aiData._skillMoveTimeLeft = timeLeft;
            aiData._flyActionInfo = flyAction;
            aiData._skillMoveSpellId = spell.DescId;
            aiData._skillMoveSpellLv = spell.Level;
            aiData._skillMoveCasterObjid = caster.objId;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                target.Battle.Trace("AIHeroMoveSvc.StartFly hero {0}_{1} fly begin", new object[]
                {
                    target.objId,
                    target.DescId
                });
            }
            SpellBuffEvent.OnSkillMoveBegin(target.Battle, target);
        }

        public static void ChargeEnd(BattleHero hero)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("AIHeroMoveSvc.ChargeEnd hero {0} desc {1} jump end, set to pos {2}", new object[]
                {
                    hero.objId,
                    hero.DescId,
                    hero.aiData._targetMovePos
                });
            }
            hero.aiData._chargeInfo = null;
            hero.aiData._chargetEffectedTargets = null;
            hero.aiData._action = HeroActionType.Attacking;
            hero.MapActor.StopMove(true);
            hero.MapActor.SetToWalk(hero.GetMoveSpeedFixed());
            SpellBuffEvent.OnSkillMoveEnd(hero.Battle, hero);
            // Unlike JumpEnd, no position is forced, so the hero stays wherever the charge
            // stopped.
            AIHeroMoveSvc.NotifyChargeEnd(hero, 0);
        }

        public static void ChargeBeBlock(BattleHero hero)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("AIHeroMoveSvc.ChargeBeBlock hero {0} desc {1} jump end, set to pos {2}", new object[]
                {
                    hero.objId,
                    hero.DescId,
                    hero.aiData._targetMovePos
                });
            }
            hero.aiData._chargeInfo = null;
            hero.aiData._chargetEffectedTargets = null;
            hero.aiData._action = HeroActionType.Attacking;
            hero.MapActor.StopMove(true);
            hero.MapActor.SetToWalk(hero.GetMoveSpeedFixed());
            // The block event fires before the move-end event. endType 1 tells the client the
            // charge was blocked, and 0 means it ended normally.
            SpellBuffEvent.OnChargeBeBlock(hero.Battle, hero);
            SpellBuffEvent.OnSkillMoveEnd(hero.Battle, hero);
            AIHeroMoveSvc.NotifyChargeEnd(hero, 1);
        }

        private static void NotifyChargeEnd(BattleHero hero, int endType)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                SpellChargeEndOutput spellChargeEndOutput = new SpellChargeEndOutput();
                spellChargeEndOutput.heroObjId = hero.objId;
                // Reads the skill-move spell fields, so these must still hold the charge's values
                // when either end method runs.
                spellChargeEndOutput.spellId = hero.aiData._skillMoveSpellId;
                spellChargeEndOutput.spellLv = hero.aiData._skillMoveSpellLv;
                spellChargeEndOutput.endType = endType;
                hero.Battle.NotifyOutput(BattleIOType.SpellChargeEnd, SerializeObj.Serialize(spellChargeEndOutput));
            }
        }

        public static void JumpEnd(BattleHero hero)
        {
            hero.aiData._action = HeroActionType.Attacking;
            hero.MapActor.StopMove(true);
            hero.MapActor.SetToWalk(hero.GetMoveSpeedFixed());
            // The hero is snapped exactly onto the stored destination, so it lands there whatever
            // the per-frame velocity steps covered.
            BattleMapSvc.ForceSetPosition(hero, hero.aiData._targetMovePos);
            // Facing is turned toward the live target only when the jump asked for it and that
            // target is still alive.
            if (hero.aiData._skillMoveEndChangeFacing && hero.NeedTurnOnMoveAttack())
            {
                BattleHero targetInView = hero.aiData._targetInView;
                if (targetInView != null && !targetInView.IsDead())
                {
                    hero.MapActor.SetAlignWithTarget(targetInView.MapActor.WorldPos);
                }
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("AIHeroMoveSvc.JumpEnd hero {0} desc {1} jump end, set to pos {2}", new object[]
                {
                    hero.objId,
                    hero.DescId,
                    hero.aiData._targetMovePos
                });
            }
            SpellBuffEvent.OnSkillMoveEnd(hero.Battle, hero);
        }

        public static void FlyEnd(BattleHero hero)
        {
            hero.aiData._flyActionInfo = null;
            hero.aiData._action = HeroActionType.Attacking;
            hero.MapActor.StopMove(true);
            hero.MapActor.SetToWalk(hero.GetMoveSpeedFixed());
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("AIHeroMoveSvc.FlyEnd hero {0}_{1} fly end", new object[]
                {
                    hero.objId,
                    hero.DescId
                });
            }
            SpellBuffEvent.OnSkillMoveEnd(hero.Battle, hero);
        }
    }
}
