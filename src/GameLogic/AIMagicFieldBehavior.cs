using Sog;

namespace GameLogic
{
    using ProtoCSClass;
    using Sog;
    using System;

    /// <summary>
    /// Per-update behavior of magic fields: timers, movement and self-destruction.
    /// </summary>
    internal static class AIMagicFieldBehavior
    {
        internal static void Update(BattleHero hero)
        {
            BattleLogicUpdate.UpdateTimeLeft(ref hero.aiData._selectTargetTimeLeft);
            BattleLogicUpdate.UpdateTimeLeft(ref hero.aiData._forceNoMoveTimeLeft);
            BattleLogicUpdate.UpdateTimeLeft(ref hero.aiData._skillMoveTimeLeft);
            BattleLogicUpdate.UpdateTimeLeft(ref hero.survieTime);
            // An expired field is destroyed without moving or running its destroy events in this
            // update.
            if (hero.survieTime == 0)
            {
                BattleMagicFieldSvc.DestroyMagicField(hero);
            }
            else
            {
                UpdateMove(hero);
                UpdateDestroyEvent(hero);
            }
        }

        /// <summary>
        /// An Invalid or any other move type leaves the field in place.
        /// </summary>
        private static void UpdateMove(BattleHero hero)
        {
            if (hero.aiData._magicFieldMoveType != MagicFieldMoveType.None)
            {
                if (hero.aiData._magicFieldMoveType == MagicFieldMoveType.MoveToTarget)
                {
                    UpdateMoveToTarget(hero);
                }
                else if (hero.aiData._magicFieldMoveType == MagicFieldMoveType.MoveBackAndForth)
                {
                    UpdateMoveBackAndForth(hero);
                }
                else if (hero.aiData._magicFieldMoveType == MagicFieldMoveType.MoveRoundOwner)
                {
                    UpdateMoveRoundOwner(hero);
                }
                else if (hero.aiData._magicFieldMoveType == MagicFieldMoveType.CommonMoveRoundOwner)
                {
                    UpdateCommonMoveRoundOwner(hero);
                }
                else if (hero.aiData._magicFieldMoveType == MagicFieldMoveType.MoveRoundPos)
                {
                    UpdateMoveRoundPos(hero);
                }
            }
        }

        /// <summary>
        /// A dead target is dropped, and the field keeps heading to the last position taken from
        /// it. Returns 1 on arrival or when blocked.
        /// </summary>
        private static int UpdateMoveToTarget(BattleHero hero)
        {
            if ((hero.aiData._targetInView != null) && hero.aiData._targetInView.isDead)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(hero.Battle, "AIMagicFieldBehavior.UpdateMoveToTarget magicfield {0} , move target {1} dead, clear", new object[] { hero.DescId, hero.aiData._targetInView.objId });
                }
                hero.aiData._targetInView = null;
            }
            if (hero.aiData._targetInView != null)
            {
                hero.aiData._targetMovePos = hero.aiData._targetInView.MapActor.WorldPos;
            }
            return UpdateMoveToTargetPos(hero, hero.aiData._targetMovePos);
        }

        /// <summary>
        /// _moveDirType is used as the phase here. Phase 1 heads for the target, and phase 2
        /// follows the creator's current position from then on. Being blocked also counts as
        /// arrival and switches to phase 2. With no creator, phase 2 stays still.
        /// </summary>
        private static void UpdateMoveBackAndForth(BattleHero hero)
        {
            if (hero.aiData._moveDirType == 1)
            {
                if (UpdateMoveToTarget(hero) == 1)
                {
                    hero.aiData._moveDirType = 2;
                }
            }
            else if ((hero.aiData._moveDirType == 2) && (hero.creator != null))
            {
                UpdateMoveToTargetPos(hero, hero.creator.MapActor.WorldPos);
            }
        }

        /// <summary>
        /// Takes one step per call, moving speed times GameTime.LogicTimeMoveFixed64 toward
        /// targetPos. Within a squared distance of 0.1, or when the next step is off the valid map
        /// area, it stops, goes Idle and returns 1.
        /// </summary>
        private static int UpdateMoveToTargetPos(BattleHero hero, Fixed64Vector3 targetPos)
        {
            int steps = 1;
            Fixed64 logicTimeMoveFixed = GameTime.LogicTimeMoveFixed64;
            for (int i = 0; i < steps; i++)
            {
                Fixed64Vector3 worldPos = hero.MapActor.WorldPos;
                if ((targetPos - worldPos).SqrMagnitude < (Fixed64) 0.1)
                {
                    hero.aiData._moving = false;
                    hero.aiData._action = HeroActionType.Idle;
                    return 1;
                }
                Fixed64Vector3 normalized = (targetPos - worldPos).Normalized;
                Fixed64 moveSpeedFixed = BattleHeroExt.GetMoveSpeedFixed(hero);
                Fixed64Vector3 v = worldPos + ((normalized * moveSpeedFixed) * logicTimeMoveFixed);
                if (hero.MapActor.IsInMap() && !AIMapSvc.IsValidPos(hero.Battle._game, v, hero.Battle.polygonVertex))
                {
                    hero.aiData._moving = false;
                    hero.aiData._action = HeroActionType.Idle;
                    return 1;
                }
                hero.aiData._moving = true;
                hero.aiData._action = HeroActionType.MoveToTargetPos;
                BattleMapSvc.ForceSetPosition(hero, v);
            }
            return 0;
        }

        /// <summary>
        /// Circles the creator, which must be set. _moveDirType is the angle in degrees, and 33 *
        /// 100 / 1000 gives 3 degrees per update in integer math.
        /// </summary>
        private static void UpdateMoveRoundOwner(BattleHero hero)
        {
            int rate = 100;
            int turn = (33 * rate) / 1000;
            hero.aiData._moveDirType += turn;
            if (hero.aiData._moveDirType >= 360)
            {
                hero.aiData._moveDirType -= 360;
            }
            Fixed64Vector3 v = GameUtils.FacingToVec3((Fixed64) hero.aiData._moveDirType);
            if (hero.aiData._newmoveRoundRadius == 0)
            {
                hero.aiData._newmoveRoundRadius = 2000;
            }
            // For creators of level 61 or above, the radius is re-checked every 300, which
            // is about 10 updates at 33 each. If the enemy from HeroSelectAITargetNearEnemy is
            // 3000 or more from the creator, the radius widens to 4000; otherwise it is 2000.
            hero.aiData._moveRoundRadiusCheckTimeLeft -= 33;
            if ((hero.creator.level >= 61) && (hero.aiData._moveRoundRadiusCheckTimeLeft <= 0))
            {
                hero.aiData._moveRoundRadiusCheckTimeLeft = 300;
                BattleHero enemy = AIHeroTargetSelect.HeroSelectAITargetNearEnemy(hero.creator);
                if ((enemy != null) && enemy.MapActor.IsInMap())
                {
                    if (BattleMapSvc.GetDistance(hero.creator, enemy) >= 3000L)
                    {
                        hero.aiData._newmoveRoundRadius = 4000;
                    }
                    else
                    {
                        hero.aiData._newmoveRoundRadius = 2000;
                    }
                }
            }
            // The radius moves toward its target by 100 per update, so going from 2000 to 4000
            // takes 20 updates. Radii are in thousandths: 2000 puts the field 2 world units from
            // the creator.
            int radius = hero.aiData._newmoveRoundRadius;
            int radiusStep = 100;
            int moveRoundRadius = hero.aiData._moveRoundRadius;
            if (hero.aiData._newmoveRoundRadius < moveRoundRadius)
            {
                radius = moveRoundRadius - radiusStep;
            }
            else if (hero.aiData._newmoveRoundRadius > moveRoundRadius)
            {
                radius = moveRoundRadius + radiusStep;
            }
            hero.aiData._moveRoundRadius = radius;
            Fixed64Vector3 pos = hero.creator.MapActor.WorldPos + ((v * ((Fixed64) radius)) / ((Fixed64) 1000));
            BattleMapSvc.ForceSetPosition(hero, pos);
        }

        /// <summary>
        /// Turns by the same 3 degrees per update, but at the fixed _moveRoundRadius with no
        /// level-based change.
        /// </summary>
        private static void UpdateCommonMoveRoundOwner(BattleHero hero)
        {
            int rate = 100;
            int turn = (33 * rate) / 1000;
            hero.aiData._moveDirType += turn;
            if (hero.aiData._moveDirType >= 360)
            {
                hero.aiData._moveDirType -= 360;
            }
            Fixed64Vector3 v = GameUtils.FacingToVec3((Fixed64) hero.aiData._moveDirType);
            Fixed64Vector3 pos = hero.creator.MapActor.WorldPos + ((v * ((Fixed64) hero.aiData._moveRoundRadius)) / ((Fixed64) 1000));
            BattleMapSvc.ForceSetPosition(hero, pos);
        }

        /// <summary>
        /// Circles _targetMovePos. Here _moveDirType accumulates thousandths of a degree, so a
        /// _moveRoundSpeed of 3000 turns 3 degrees per update. A negative speed turns the other
        /// way.
        /// </summary>
        private static void UpdateMoveRoundPos(BattleHero hero)
        {
            hero.aiData._moveDirType += hero.aiData._moveRoundSpeed;
            // Only the derived degree is wrapped, once by 360, while the accumulator itself keeps
            // growing. Integer division truncates toward zero, so -500 gives 0.
            int degree = hero.aiData._moveDirType / 1000;
            if (degree < 0)
            {
                degree += 360;
            }
            if (degree >= 360)
            {
                degree -= 360;
            }
            Fixed64Vector3 v = GameUtils.FacingToVec3((Fixed64) degree);
            Fixed64Vector3 pos = hero.aiData._targetMovePos + ((v * ((Fixed64) hero.aiData._moveRoundRadius)) / ((Fixed64) 1000));
            // Facing follows the tangent of the circle: the angle plus 90 (450 mod 360) for
            // positive speed, and minus 90 (270) otherwise.
            if (hero.aiData._moveRoundSpeed > 0)
            {
                hero.MapActor.SetFacing((Fixed64) ((450 + degree) % 360));
            }
            else
            {
                hero.MapActor.SetFacing((Fixed64) ((270 + degree) % 360));
            }
            BattleMapSvc.ForceSetPosition(hero, pos);
        }

        /// <summary>
        /// Owner death with _destoryOnOwnerDie set is checked first, whatever the destroy event is.
        /// </summary>
        private static void UpdateDestroyEvent(BattleHero hero)
        {
            if (((hero.aiData._destoryOnOwnerDie == 1) && (hero.creator != null)) && hero.creator.isDead)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(hero.Battle, "AIMagicFieldBehavior.UpdateDestroyEvent magicField {0}-{1}, creator dead, need destroy", new object[] { hero.objId, hero.DescId });
                }
                BattleMagicFieldSvc.DestroyMagicField(hero);
            }
            else
            {
                if (hero.aiData._magicFieldDestroyEvent != MagicFieldDestroyEvent.None)
                {
                    if (hero.aiData._magicFieldDestroyEvent == MagicFieldDestroyEvent.NoEnemyAround)
                    {
                        // Destroys the field once no enemy is found around it, with param1 passed
                        // as the search parameter.
                        if (BattleHeroSvc.GetEnemyAroundPos(hero.Battle, hero, hero.posX, hero.posZ, hero.aiData._magicFieldDestroyEventParam1) == 0)
                        {
                            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                            {
                                BattleLogExtension.Trace(hero.Battle, "AIMagicFieldBehavior.UpdateDestroyEvent magicField {0}-{1}, NoEnemyAround need destroy", new object[] { hero.objId, hero.DescId });
                            }
                            BattleMagicFieldSvc.DestroyMagicField(hero);
                        }
                    }
                    else if (hero.aiData._magicFieldDestroyEvent == MagicFieldDestroyEvent.OwnerBeControled)
                    {
                        // A missing or dead creator also destroys the field here, not only a
                        // controlled one.
                        if ((hero.creator == null) || hero.creator.isDead)
                        {
                            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                            {
                                BattleLogExtension.Trace(hero.Battle, "AIMagicFieldBehavior.UpdateDestroyEvent magicField {0}-{1}, creator dead, need destroy", new object[] { hero.objId, hero.DescId });
                            }
                            BattleMagicFieldSvc.DestroyMagicField(hero);
                        }
                        else if (HeroStateSvc.IsInControlState(hero.creator))
                        {
                            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                            {
                                BattleLogExtension.Trace(hero.Battle, "AIMagicFieldBehavior.UpdateDestroyEvent magicField {0}-{1}, creator be controled, need destroy", new object[] { hero.objId, hero.DescId });
                            }
                            BattleMagicFieldSvc.DestroyMagicField(hero);
                        }
                    }
                    else if ((hero.aiData._magicFieldDestroyEvent == MagicFieldDestroyEvent.ArriveTargetPos) && !object.Equals(hero.aiData._targetMovePos, null))
                    {
                        // _targetMovePos is in world units, and multiplying by 1000 matches
                        // posX/posZ, so an x of 2.5 becomes 2500. The field is destroyed once it
                        // is within param1 of that point.
                        int posX = (int) ((long) (hero.aiData._targetMovePos.x * (Fixed64) 1000));
                        int posZ = (int) ((long) (hero.aiData._targetMovePos.z * (Fixed64) 1000));
                        if (BattleMapSvc.GetDistanceSqr(posX, posZ, hero.posX, hero.posZ) <= ((hero.aiData._magicFieldDestroyEventParam1 * hero.aiData._magicFieldDestroyEventParam1)))
                        {
                            BattleMagicFieldSvc.DestroyMagicField(hero);
                        }
                    }
                }
            }
        }
    }
}
