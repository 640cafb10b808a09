using ProtoCSClass;
namespace GameLogic
{
    using System.Collections.Generic;
    using Math = System.Math;

    internal static class AIHeroBehavior
    {
        internal static void Update(BattleHero hero)
        {
            // Runs before timers and the state switch so handlers never act on a dead or
            // unselectable target. It is skipped during forced movement.
            CheckTargetInvalid(hero);

            // Every AI timer is updated once per tick, before any handler reads it. Handlers treat
            // zero as expired.
            BattleLogicUpdate.UpdateTimeLeft(ref hero.aiData._selectTargetTimeLeft);
            BattleLogicUpdate.UpdateTimeLeft(ref hero.aiData._forceNoMoveTimeLeft);
            BattleLogicUpdate.UpdateTimeLeft(ref hero.aiData._skillMoveTimeLeft);
            BattleLogicUpdate.UpdateTimeLeft(ref hero.aiData._moveTargetRecalcTimeLeft);
            BattleLogicUpdate.UpdateTimeLeft(ref hero.aiData._tryCalcSelectSpellTimeLeft);

            BattleLogicUpdate.UpdateTimeLeft(ref hero.survieTime);
            // The flag is required because heroes without a lifetime can also hold survieTime 0.
            if (hero.isHaveSurvieTime == true && hero.survieTime == 0)
            {
                BattleHeroSvc.RemoveHero(hero, HeroDieReson.SurvieTimeLimit);
                // The hero has been removed, so no further AI may run for it this tick.
                return;
            }

            // Only 1 enables this. A null creator means there is nothing to follow.
            if (hero.aiData._destoryOnOwnerDie == 1 && hero.creator != null)
            {
                if (hero.creator.isDead == true)
                {
                    BattleHeroSvc.RemoveHero(hero, HeroDieReson.CreatorDie);
                    return;
                }
            }

            switch (hero.aiData._action)
            {
                case HeroActionType.EnterMap: UpdateEnterMap(hero); break;
                case HeroActionType.Idle: UpdateIdle(hero); break;
                case HeroActionType.MoveToTargetPos: UpdateMove(hero); break;
                case HeroActionType.Attacking: UpdateAttacking(hero); break;
                case HeroActionType.Charge: UpdateCharge(hero); break;
                case HeroActionType.Jump: UpdateJump(hero); break;
                case HeroActionType.KnockBack: UpdateKnockBack(hero); break;
                case HeroActionType.Fly: UpdateFly(hero); break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only for DescId 20020. Turns facing toward 180 by at most 5 per call. 170 goes to 175
        /// then 180; 200 goes to 195; 183 goes straight to 180.
        /// </summary>
        private static void DealFacing(BattleHero hero)
        {
            int tagetFacing = 180;
            if (hero.DescId == 20020 && hero.facing != tagetFacing)
            {
                int delta = 5;
                int f1 = hero.facing;
                int f2 = f1;
                int target = tagetFacing;
                int tmpDelta = Math.Min(delta, target - f2);
                if (f1 > tagetFacing)
                {
                    f2 = tagetFacing;
                    target = f1;
                    tmpDelta = -1 * Math.Min(delta, target - f2);
                }

                int tf = f1 + tmpDelta;

                hero.MapActor.SetFacing((Sog.Fixed64)tf);
            }
        }

        private static void UpdateEnterMap(BattleHero hero)
        {
            BattleObj battle = hero.Battle;

            MainlandLinePosCfg linePosCfg = BattleLinePosSvc.GetMainlandLinePosCfg(battle);
            int stopDistance = 0;
            if (hero.initSide == 1)
            {
                stopDistance = linePosCfg.enterMapStopDistanceA;
            }
            else if (hero.initSide == 2)
            {
                stopDistance = linePosCfg.enterMapStopDistanceB;
            }

            // With no stop distance for the side, or skipEnter set, a hero already inside the map
            // goes Idle at once.
            if (stopDistance == 0 || hero.skipEnter == true)
            {
                if (hero.MapActor.IsInMap() == true)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("AIHeroBehavior.UpdateEnterMap hero {0}-{1} is in map, pos {2} {3}, change state idle", hero.objId, hero.DescId, hero.posX, hero.posZ);
                    }
                    // 进入已经在地图中
                    hero.SetAIAction(HeroActionType.Idle);
                    return;
                }
            }

            // in enter map
            Sog.Fixed64Vector3 enterVelocity = Sog.Fixed64Vector3.zero;
            if (HeroStateSvc.CanMove(hero) == true)
            {
                int dir = 1;
                // Facing strictly between 90 and 270 walks toward negative z; any other facing
                // walks toward positive z.
                if (hero.facing > 90 && hero.facing < 270)
                {
                    dir = -1;
                }

                // ai移动速度偏移
                Sog.Fixed64 moveSpeed = (Sog.Fixed64)(hero.GetMoveSpeed() + 50 - (battle.Random.Next(100))) / (Sog.Fixed64)1000;
                // A stop position with z 0 counts as unset, and the hero walks straight along z.
                // Otherwise it heads directly at the stop position.
                if (hero.enterMapStopPos.z == (Sog.Fixed64)0)
                {
                    enterVelocity = new Sog.Fixed64Vector3((Sog.Fixed64)0, (Sog.Fixed64)0, moveSpeed * (Sog.Fixed64)dir);
                }
                else
                {
                    Sog.Fixed64Vector3 dirToTarget = (hero.enterMapStopPos - hero.MapActor.WorldPos).Normalized;
                    enterVelocity = dirToTarget * moveSpeed;
                }

                hero.MapActor.ForceSetPosition(enterVelocity, Sog.GameTime.LogicTimeOneFrameFixed64);
                hero.SyncPosFacingFromAIMapActor();

                if (hero.aiData._moving == false)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("AIHeroBehavior.UpdateEnterMap hero {0}-{1} start move now pos {2} {3} action {4} change _moving true", hero.objId, hero.DescId, hero.posX, hero.posZ, hero.aiData._action);
                    }
                    hero.aiData._moving = true;
                }
            }

            // While entering, the hero may be outside the walkable polygon. Its map position is
            // committed only once the position is valid.
            if (Sog.AIMapSvc.IsValidPos(hero.Battle._game, hero.MapActor.WorldPos, hero.Battle.polygonVertex) == true)
            {
                Sog.AIMapSvc.ChangePosition(hero.MapActor, hero.MapActor.WorldPos);
            }

            bool reachStopPos = false;
            // posZ is in thousandths and enterMapStopPos in world units, hence the *1000. Side 1
            // arrives after passing it upward, side 2 after passing it downward.
            if (hero.initSide == 1 && hero.enterMapStopPos.z > (Sog.Fixed64)0)
            {
                if ((Sog.Fixed64)hero.posZ > hero.enterMapStopPos.z * (Sog.Fixed64)1000)
                {
                    reachStopPos = true;
                }
            }
            else if (hero.initSide == 2 && hero.enterMapStopPos.z > (Sog.Fixed64)0)
            {
                if ((Sog.Fixed64)hero.posZ < hero.enterMapStopPos.z * (Sog.Fixed64)1000)
                {
                    reachStopPos = true;
                }
            }
            else
            {
                // Without a usable stop position, or for any other side, arrival is immediate.
                reachStopPos = true;
            }

            // IsInMap is also required, so a hero still outside keeps walking even past its stop
            // position.
            if (reachStopPos == true && hero.MapActor.IsInMap() == true)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("AIHeroBehavior.UpdateEnterMap hero {0}-{1} arrive stopPos {2} {3}, change state idle", hero.objId, hero.DescId, hero.posX, hero.posZ);
                }
                // 进入到出生点
                hero.SetAIAction(HeroActionType.Idle);

                // If the spot overlaps another unit within 100, the hero picks a target and walks
                // on instead of idling there.
                bool canStand = AIHeroMoveSvc.PosValidCanStand(hero, hero.MapActor.WorldPos, 100);

                if (canStand == false)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("AIHeroBehavior.UpdateEnterMap hero {0}-{1} stopPos {2} {3} PosValidCanStand false, need move", hero.objId, hero.DescId, hero.posX, hero.posZ);
                        foreach (BattleHero h in battle.creatures)
                        {
                            battle.Trace("AIHeroBehavior.UpdateEnterMap hero {0}-{1} nowPos {2} {3}", h.objId, h.DescId, h.posX, h.posZ);
                        }
                    }

                    SelectAttackEnemy(hero);
                    // Randomized to 300..499 so heroes that stop together do not re-path on the
                    // same tick.
                    hero.aiData._moveTargetRecalcTimeLeft = 300 + battle.Random.Next(200);

                    if (hero.aiData._targetInView != null)
                    {
                        AIHeroMoveSvc.StartMoveToTarget(hero);
                        if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        {
                            battle.Trace("AIHeroBehavior.UpdateEnterMap hero {0}-{1} move targetPos {2}, _targetInView pos {3}",
                                hero.objId, hero.DescId, hero.aiData._targetMovePos, hero.aiData._targetInView.MapActor.WorldPos);
                        }
                    }
                    else
                    {
                        AIHeroMoveSvc.StartMoveToForword(hero);
                    }
                }
                else
                {
                    // Runs idle logic in the same tick. If that starts a move, the entry velocity
                    // is re-applied so the hero does not stall for a frame.
                    UpdateIdle(hero);
                    if (hero.aiData._action == HeroActionType.MoveToTargetPos)
                    {
                        hero.MapActor.ForceSetVelocity(enterVelocity);
                    }
                }
            }
        }

        private static void UpdateIdle(BattleHero hero)
        {
            // Nothing is decided while a spell is being cast. The cast owns the hero until it
            // ends.
            if (hero.spellCastingInst._castingSpell != null)
            {
                return;
            }

            if (hero.aiData._targetInView == null)
            {
                SelectAttackEnemy(hero);
            }

            if (hero.aiData._targetInView != null)
            {
                // 在攻击范围内
                if (TargetInAttackRange(hero) == true)
                {
                    hero.aiData._action = HeroActionType.Attacking;
                    return;
                }

                SpellSelectCastTarget castTarget;
                SpellCastParam castParam;
                bool spellInRange = TryCalcCanCastSpell(hero, out castTarget, out castParam);
                if (spellInRange == true)
                {
                    hero.aiData._action = HeroActionType.Attacking;

                    if (hero.aiData._moving == true)
                    {
                        AIHeroMoveSvc.StopMove(hero);
                    }

                    // turn-on-move-attack
                    if (hero.NeedTurnOnMoveAttack() == true)
                    {
                        hero.MapActor.SetAlignWithTarget(hero.aiData._targetInView.MapActor.WorldPos);
                    }

                    HeroAIStartCastSpell(hero, castTarget, castParam);
                    // A normal spell cast on a non-friend also makes its target the AI target.
                    if (BattleSpellSvc.IsNormalSpell(castParam.spellObj) == true)
                    {
                        if (castTarget.hero != null && BattleHeroSvc.CheckIsFriend(castTarget.hero, hero) == false)
                        {
                            SetAITarget(hero, castTarget.hero);
                        }
                    }
                }
                else
                {
                    AIHeroMoveSvc.StartMoveToTarget(hero);
                }
            }
            else
            {
                MainlandLinePosCfg linePosCfg = BattleLinePosSvc.GetMainlandLinePosCfg(hero.Battle);
                // With no target, the hero advances only if an enemy is known to exist somewhere.
                if (hero.aiData._nearestEnemyTarget != null)
                {
                    AIHeroMoveSvc.StartMoveToForword(hero);
                }
            }
        }

        public static bool CheckNeedSelectTarget(BattleHero hero)
        {
            // 强制受攻击目标
            BattleHero forceTarget = hero.GetCanSelectAiTarget();
            // Reselection is skipped only when an AI target can be selected, nothing forces a
            // target, and the current target is already in range.
            if (forceTarget != null && hero.GetForceAttackTarget() == null && TargetInAttackRange(hero) == true)
            {
                return false;
            }

            return true;
        }

        private static void UpdateMove(BattleHero hero)
        {
            if (hero.spellCastingInst._castingSpell != null)
            {
                return;
            }

            BattleHero heroTarget = hero.aiData._targetInView;
            if (heroTarget != null && heroTarget.isDead == true)
            {
                // Zeroing the recalc timer forces the move logic below to run this tick.
                hero.aiData._moveTargetRecalcTimeLeft = 0;
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("AIHeroBehavior.UpdateMove hero {0}-{1} pos {2} {3} target is dead",
                        hero.objId, hero.DescId, hero.posX, hero.posZ);
                }
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("AIHeroBehavior.UpdateMove hero {0}-{1} pos {2} {3} Velocity {4}",
                    hero.objId, hero.DescId, hero.posX, hero.posZ, hero.MapActor.Velocity.Magnitude);
            }

            if (CheckNeedSelectTarget(hero))
            {
                SelectAttackEnemy(hero);
            }

            // Everything below runs only when the recalc timer has expired. Until then the current
            // path is followed.
            if (hero.aiData._moveTargetRecalcTimeLeft != 0)
            {
                return;
            }

            if (hero.rangeType == ProtoCSClass.HeroRangeType.Melee)
            {
                int time = 0;
                int x = 0;
                int z = 0;
                if (hero.aiData._targetInView != null)
                {
                    x = hero.aiData._targetInView.posX;
                    z = hero.aiData._targetInView.posZ;
                    long dist = BattleMapSvc.GetDistanceSqr(hero, hero.aiData._targetInView);
                    // Distances are in thousandths, so this is 4 world units. Near targets re-path
                    // every 15..29, far ones every 60..119, and no target every 100..299.
                    if (dist < 4000 * 4000)
                    {
                        time = 15 + (hero.Battle.Random.Next(15));
                    }
                    else
                    {
                        time = 60 + (hero.Battle.Random.Next(60));
                    }
                }
                else
                {
                    time = 100 + (hero.Battle.Random.Next(200));
                }
                hero.aiData._moveTargetRecalcTimeLeft = time;
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("AIHeroBehavior.UpdateMove hero {0}-{1} pos {2} {3} targetPos {4} {5}, randomRecalcTimeLeft {6}",
                        hero.objId, hero.DescId, hero.posX, hero.posZ, x, z, time);
                }
            }
            else
            {
                // Ranged heroes re-path less often, every 100..499.
                hero.aiData._moveTargetRecalcTimeLeft = 100 + (hero.Battle.Random.Next(400));
            }

            if (TargetInAttackRange(hero) == true)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("AIHeroBehavior.UpdateMove hero {0}-{1} TargetInAttackRange target {2}, change to state Attacking",
                        hero.objId, hero.DescId, hero.aiData._targetInView.objId);
                }

                hero.aiData._action = HeroActionType.Attacking;
                if (hero.aiData._moving == true)
                {
                    AIHeroMoveSvc.StopMove(hero);
                }

                // 不需要寻路了
                if (hero.aiData._destination != null)
                {
                    hero.aiData._destination = null;
                    hero.aiData._targetInView = null;
                }
                else if (hero.NeedTurnOnMoveAttack() == true) // turn-on-move-attack
                {
                    hero.MapActor.SetAlignWithTarget(hero.aiData._targetInView.MapActor.WorldPos);
                }

                // stop on idle
                BattleIOSvc.OnHeroStopMove(hero.Battle, hero);
            }
            else if (hero.aiData._targetInView != null)
            {
                SpellSelectCastTarget castTarget;
                SpellCastParam castParam;
                bool spellInRange = TryCalcCanCastSpell(hero, out castTarget, out castParam);
                if (spellInRange == true)
                {
                    hero.aiData._action = HeroActionType.Attacking;

                    if (hero.aiData._moving == true)
                    {
                        AIHeroMoveSvc.StopMove(hero);
                    }

                    // turn-on-move-attack
                    if (hero.NeedTurnOnMoveAttack() == true)
                    {
                        hero.MapActor.SetAlignWithTarget(hero.aiData._targetInView.MapActor.WorldPos);
                    }

                    HeroAIStartCastSpell(hero, castTarget, castParam);
                    if (BattleSpellSvc.IsNormalSpell(castParam.spellObj))
                    {
                        if (castTarget.hero != null && BattleHeroSvc.CheckIsFriend(castTarget.hero, hero) == false)
                        {
                            SetAITarget(hero, castTarget.hero);
                        }
                    }
                }
                else
                {
                    bool moveTargetChanged = false;
                    // heroTarget was read before SelectAttackEnemy, so a difference means the
                    // target was just replaced.
                    if (heroTarget != hero.aiData._targetInView)
                    {
                        moveTargetChanged = true;
                    }

                    if (moveTargetChanged == false)
                    {
                        // 重算路线，只有player会动态选择目标，audience是动态释放技能调整位置
                        Sog.Fixed64Vector3 targetPos = hero.aiData._targetInView.MapActor.WorldPos;
                        // Re-path when the target has moved more than 0.8 world units since the
                        // path was set. Squares are compared to avoid a square root.
                        Sog.Fixed64 targetOffset = (hero.aiData._targetInViewOldPos - targetPos).SqrMagnitude;
                        Sog.Fixed64 recalcRange = (Sog.Fixed64)0.8;
                        if (targetOffset > recalcRange * recalcRange)
                        {
                            moveTargetChanged = true;
                        }
                    }

                    if (moveTargetChanged == false)
                    {
                        // More than 500 ms after starting a path with velocity near zero counts as
                        // stuck, and the path is restarted.
                        if (BattleObjExt.GetLogicTimeMs(hero.Battle) - hero.aiData._lastStartMoveTargetPosTime > 500
                            && hero.MapActor.Velocity.IsNearlyZero() == true)
                        {
                            moveTargetChanged = true;
                        }
                    }

                    // 要移到的目标发生变化时重新移动
                    if (moveTargetChanged == true)
                    {
                        AIHeroMoveSvc.StartMoveToTarget(hero);
                    }
                }
            }
            else
            {
                // No target at all: movement is held for 500 ms, both targets are cleared, and the
                // hero goes Idle.
                AIHeroMoveSvc.SetForceNoMoveTime(hero, 500);
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("AIHeroBehavior.UpdateMove hero {0}-{1}  no new move target, stop move",
                        hero.objId, hero.DescId);
                }

                hero.aiData._targetInView = null;
                hero.aiData._nearestEnemyTarget = null;

                if (hero.NeedTurnOnMoveAttack() == true) // turn-on-move-attack
                {
                    hero.MapActor.SetAlignWithTarget(Sog.Fixed64Vector3.InvalidValue);
                }
                if (hero.aiData._moving == true)
                {
                    AIHeroMoveSvc.StopMove(hero, false);
                }
                hero.SetAIAction(HeroActionType.Idle);
            }
        }

        private static void UpdateAttacking(BattleHero hero)
        {
            if (hero.spellCastingInst._castingSpell != null)
            {
                return;
            }

            bool attackOld = TargetInAttackRange(hero);
            BattleHero oldTarget = hero.aiData._targetInView;
            // Out of range forces an immediate target reselection. A forced attack target still
            // takes precedence inside SelectAttackEnemy.
            if (attackOld == false)
            {
                // 强制刷新下目标
                hero.aiData._selectTargetTimeLeft = 0;
            }

            SelectAttackEnemy(hero);

            // turn-on-move-attack
            if (hero.NeedTurnOnMoveAttack() == true)
            {
                if (oldTarget != hero.aiData._targetInView
                    && hero.aiData._targetInView != null)
                {
                    hero.MapActor.SetAlignWithTarget(hero.aiData._targetInView.MapActor.WorldPos);
                }
            }

            // Clears the spell-selection throttle so an attacking hero tries to cast every tick
            // instead of every 200.
            hero.aiData._tryCalcSelectSpellTimeLeft = 0;
            SpellSelectCastTarget castTarget;
            SpellCastParam castParam;
            bool spellInRange = TryCalcCanCastSpell(hero, out castTarget, out castParam);
            if (spellInRange == false)
            {
                if (hero.aiData._targetInView != null)
                {
                    if (TargetInAttackRange(hero) == false)
                    {
                        AIHeroMoveSvc.StartMoveToTarget(hero);
                    }
                }
                else
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        hero.Battle.Trace("AIHeroBehavior.UpdateAttacking hero {0} no target, change to state Idle",
                            hero.objId);
                    }
                    hero.aiData._action = HeroActionType.Idle;
                }

                return;
            }

            // 移动中不放技能
            if (hero.MapActor.Velocity.SqrMagnitude > (Sog.Fixed64)1)
            {
                return;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("AIHeroBehavior.UpdateAttacking hero {0}-{1} spell {2}",
                    hero.objId, hero.DescId, castParam.SpellId);
            }

            HeroAIStartCastSpell(hero, castTarget, castParam);
            if (BattleSpellSvc.IsNormalSpell(castParam.spellObj))
            {
                if (castTarget.hero != null && BattleHeroSvc.CheckIsFriend(castTarget.hero, hero) == false)
                {
                    SetAITarget(hero, castTarget.hero);
                }
            }
        }

        /// <summary>
        /// 尝试放技能
        /// </summary>
        private static bool TryCalcCanCastSpell(BattleHero hero, out SpellSelectCastTarget castTarget, out SpellCastParam castParam)
        {
            castTarget = null;
            castParam = null;

            // While heading to a fixed destination no spell is chosen.
            if (hero.aiData._destination != null)
            {
                return false;
            }

            if (hero.aiData._tryCalcSelectSpellTimeLeft != 0)
            {
                return false;
            }

            if (hero.spellCastingInst._castingSpell != null)
            {
                return false;
            }

            if (BattleSpellCDSvc.InSpellCommonCD(hero) == true)
            {
                return false;
            }

            if (HeroStateSvc.CanCastSpellAction(hero) == false)
            {
                return false;
            }

            // The throttle is set only after all cheap guards pass, so it limits real selection
            // attempts only.
            hero.aiData._tryCalcSelectSpellTimeLeft = 200;

            BattleObj battle = hero.Battle;

            BattleSpell selectSpell = AIHeroSpellSelect.SelectCastSpell(hero.Battle, hero, out castTarget);
            if (selectSpell == null)
            {
                return false;
            }

            int spellMaxDist = BattleSpellSvc.GetSpellMaxDist(hero, selectSpell);

            // calc cast input.
            ProtoCSClass.HeroCastSpellInput input = new ProtoCSClass.HeroCastSpellInput();
            input.casterId = hero.objId;
            input.spellId = selectSpell.DescId;
            input.spellLv = selectSpell.Level;
            // castTarget is always non-null here once a spell was selected. A hero target takes
            // precedence over a bare position.
            if (castTarget.hero != null)
            {
                input.target.heroId = castTarget.hero.objId;
                input.target.posX = castTarget.hero.posX;
                input.target.posZ = castTarget.hero.posZ;
            }
            else
            {
                input.target.posX = castTarget.posX;
                input.target.posZ = castTarget.posZ;
            }

            if (selectSpell.castPosType == SpellCastPosType.AnyPosition
                || selectSpell.castPosType == SpellCastPosType.AnyDirection)
            {
                // Position and direction spells are aimed at a point, so the hero id is cleared.
                input.target.heroId = 0;

                // 选中英雄的话
                if (castTarget.hero != null)
                {
                    // audience技能范围太大，需要拉近距离
                    if (selectSpell.castPosType == SpellCastPosType.AnyPosition
                        && spellMaxDist > 1000 && !BattleSpellSvc.TargetPosInSpellRange(hero, input.target.posX, input.target.posZ, selectSpell))
                    {
                        // 落点在目标飞向自己的路线上，和自己的距离更近
                        Sog.Fixed64Vector3 myPos = hero.MapActor.WorldPos;
                        Sog.Fixed64Vector3 dirToPos = (castTarget.hero.MapActor.WorldPos - myPos).Normalized;
                        // Pulls the point toward the caster to just inside max range. A max
                        // distance of 8000 places it 7.9 world units from the caster along the
                        // line to the target.
                        Sog.Fixed64 closeDist = (Sog.Fixed64)(spellMaxDist - 100) / (Sog.Fixed64)1000;
                        Sog.Vector3IntFloat intFloat = Sog.GameUtils.FixedToIntFloat(myPos + dirToPos * closeDist);

                        if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        {
                            battle.Trace("AIHeroBehavior.UpdateHeroSpellAttack hero {0} spell {1} targetPos {2} {3} too far, modify to {4} {5}",
                                hero.objId, selectSpell.DescId, input.target.posX, input.target.posZ, intFloat.x, intFloat.z);
                        }
                        input.target.posX = intFloat.x;
                        input.target.posZ = intFloat.z;
                    }
                }
            }

            // A sequence number is consumed even if the target check below fails.
            int seq = battle.GenCastSpellSeq();
            castParam = new SpellCastParam(seq);
            castParam.caster = hero;
            castParam.spellObj = selectSpell;

            if (BattleSpellSvc.CheckSpellCastTarget(battle, hero, selectSpell, input.target, castParam) != FormulaResult.Success)
            {
                battle.Error("AIHeroBehavior.UpdateHeroSpellAttack hero {0} make SpellCastParam null, spell {1}", hero.objId, selectSpell.DescId);
                return false;
            }

            return true;
        }

        private static void HeroAIStartCastSpell(BattleHero hero, SpellSelectCastTarget castTarget, SpellCastParam castParam)
        {
            BattleObj battle = hero.Battle;

            BattleSpell selectSpell = (BattleSpell)castParam.spellObj;

            // turn-on-move-attack
            if (hero.NeedTurnOnMoveAttack() == true)
            {
                if (castTarget.hero != null && BattleHeroSvc.CheckIsFriend(castTarget.hero, hero) == false)
                {
                    hero.MapActor.SetAlignWithTarget(castTarget.hero.MapActor.WorldPos);
                }
            }

            // Only a player-controlled manual spell pauses the battle and freezes the other units.
            if (BattleSpellSvc.IsManualSpell(selectSpell) && hero.heroType == ProtoCSClass.HeroType.Player)
            {
                if (AIScriptBattle.needJsonOutput)
                {
                    List<EffectTarget> effectTargets;
                    effectTargets = BattleSpellSvc.SelectEffectTargetForView(battle, hero, castParam);

                    ProtoCSClass.CastSpellSelectTestResultOutput output = new ProtoCSClass.CastSpellSelectTestResultOutput();
                    output.ret = 0;
                    output.caster = hero.objId;
                    output.spell = castParam.SpellId;
                    output.spellLv = castParam.SpellLevel;
                    output.selectTargetPosX = castTarget.posX;
                    output.selectTargetPosZ = castTarget.posZ;
                    foreach (EffectTarget t in effectTargets)
                    {
                        if (t.hero != null)
                        {
                            output.effectTargets.Add(t.hero.objId);
                        }
                    }
                    battle.NotifyOutput(ProtoCSClass.BattleIOType.CastSpellSelectTestResult, SerializeObj.Serialize(output));
                }

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("AIHeroBehavior.HeroStartCastSpell hero {0} cast spuer spell {1}, pause battle", hero.objId, selectSpell.DescId);
                }
                battle._scriptBattle._pauseBattle = true;

                // Max keeps overlapping super spells from shortening an earlier freeze. At now
                // 10000 with freezeOtherTime 3000, a stored 12000 becomes 13000, but a stored
                // 14000 stays.
                battle._playerHeroCastSuperSpellFreezeOtherResumeTime = Math.Max(battle._playerHeroCastSuperSpellFreezeOtherResumeTime,
                    BattleObjExt.GetLogicTimeMs(battle) + selectSpell.freezeOtherTime);

                hero.castSuperSpellFreezeOther = selectSpell.DescId;

                if (AIScriptBattle.needJsonOutput)
                {
                    ProtoCSClass.SuperSpellTimeFreezeOutput timeFreeze = new ProtoCSClass.SuperSpellTimeFreezeOutput();
                    timeFreeze.heroObjId = hero.objId;
                    timeFreeze.spellId = selectSpell.DescId;
                    battle.NotifyOutput(ProtoCSClass.BattleIOType.SuperSpellTimeFreeze, SerializeObj.Serialize(timeFreeze));
                }
            }

            // The spell is cast whether or not the freeze was applied.
            BattleHeroSvc.HeroCastActiveSpell(hero.Battle, castParam, selectSpell);
        }

        private static void CheckTargetInvalid(BattleHero hero)
        {
            if (hero.aiData._targetInView == null || CheckInMoveAction(hero) == true)
            {
                return;
            }

            BattleHero heroTarget = hero.aiData._targetInView;
            if (heroTarget.isDead == true || HeroStateSvc.CanSelected(heroTarget) == false)
            {
                // If the current cast aims at this target, the target is kept so the cast can
                // finish. Only movement is held for 500 ms.
                if (hero.spellCastingInst._castingSpell != null
                    && hero.spellCastingInst._castParam.selectTarget == heroTarget)
                {
                    AIHeroMoveSvc.SetForceNoMoveTime(hero, 500);
                    return;
                }

                // In MoveToTargetPos the invalid target is left to UpdateMove, which re-paths when
                // the target is dead.
                if (hero.aiData._action != HeroActionType.MoveToTargetPos)
                {
                    AIHeroMoveSvc.SetForceNoMoveTime(hero, 200);
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        hero.Battle.Trace("AIHeroBehavior.targetInvalid hero {0}-{1}  target {2} invalid",
                            hero.objId, hero.DescId, hero.aiData._targetInView.objId);
                    }

                    hero.aiData._targetInView = null;
                    hero.aiData._nearestEnemyTarget = null;

                    if (hero.NeedTurnOnMoveAttack() == true) // turn-on-move-attack
                    {
                        hero.MapActor.SetAlignWithTarget(Sog.Fixed64Vector3.InvalidValue);
                    }
                    // Only a moving hero is sent to Idle here. An attacking hero stays in
                    // Attacking with no target, and UpdateAttacking moves it to Idle.
                    if (hero.aiData._moving == true)
                    {
                        AIHeroMoveSvc.StopMove(hero, false);
                        hero.SetAIAction(HeroActionType.Idle);
                    }
                }
            }
        }

        /// <summary>
        /// 是否在攻击范围内
        /// </summary>
        private static bool TargetInAttackRange(BattleHero hero)
        {
            if (hero.aiData._targetInView == null)
            {
                return false;
            }

            BattleHero heroTarget = hero.aiData._targetInView;

            long distSqr = BattleMapSvc.GetDistanceSqr(hero, heroTarget);
            long attackDist = 0;

            if (hero.aiData._destination != null)
            {
                // With a destination, only its model radius counts, not the hero's attack
                // distance.
                attackDist = hero.aiData._destination.ModelRadius;
            }
            else
            {
                attackDist = BattleHeroSvc.GetHeroAttackDist(hero) + heroTarget.ModelRadius;
            }

            // Strict comparison in squared thousandths. Attack distance 1500 plus target radius
            // 500 is in range when distSqr is below 4000000.
            if (attackDist * attackDist > distSqr)
            {
                return true;
            }

            return false;
        }

        private static void SelectAttackEnemy(BattleHero hero)
        {
            // Heroes that cannot act keep their current target unchanged.
            if (!HeroStateSvc.CanCastSpellAction(hero))
            {
                return;
            }

            // 强制受攻击目标
            BattleHero canSelectTarget = hero.GetForceAttackTarget();
            if (canSelectTarget != null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("AIHeroBehavior.SelectAttackEnemy hero {0}-{1} force attack {2}-{3}", hero.objId, hero.DescId, canSelectTarget.objId, canSelectTarget.DescId);
                }
                SetAITarget(hero, canSelectTarget);
                return;
            }

            // The 300 throttle applies only to normal selection. Forced targets bypass it above.
            if (hero.aiData._selectTargetTimeLeft != 0)
            {
                return;
            }

            hero.aiData._selectTargetTimeLeft = 300;

            BattleHero heroTarget = AIHeroTargetSelect.HeroSelectAITargetNearEnemy(hero);
            if (heroTarget != null)
            {
                // Recorded even when the enemy is not in the map yet, so UpdateIdle can still
                // advance toward it while _targetInView stays empty.
                hero.aiData._nearestEnemyTarget = heroTarget;

                if (heroTarget != null && heroTarget.MapActor.IsInMap() == true)
                {
                    if (AIHeroTargetSelect.ChenkHurtTime(hero, heroTarget) == false)
                    {
                        if (hero.aiData._targetInView != null && heroTarget != hero.aiData._targetInView)
                        {
                            long newTargetDist = (long)BattleMapSvc.GetDistance(hero, heroTarget);
                            long oldTargetDist = (long)BattleMapSvc.GetDistance(hero, hero.aiData._targetInView);

                            // Hysteresis: when ChenkHurtTime is false the current target is kept
                            // unless the new one is at least 2000 closer. Old 5000 and new 3500
                            // keeps the old target; new 3000 switches.
                            if (oldTargetDist < newTargetDist + 2000)
                            {
                                return;
                            }
                        }
                    }

                    SetAITarget(hero, heroTarget);
                }
            }
            else
            {
                hero.aiData._nearestEnemyTarget = null;
            }
        }

        private static void UpdateEnterMap108Boss(BattleHero hero)
        {
            // Forces the configured position and selects at once, regardless of the throttle, then
            // runs idle logic in the same tick.
            MonsterBaseDesc monsterDesc = MonsterBaseDescMgr.Instance.GetConfig(hero.DescId);
            Sog.Fixed64Vector3 pos = Sog.GameUtils.IntFloatToFixedPos(monsterDesc.afterStopForcePosX, monsterDesc.afterStopForcePosZ);
            BattleMapSvc.ForceSetPosition(hero, pos);

            hero.aiData._selectTargetTimeLeft = 300;
            BattleHero heroTarget = AIHeroTargetSelect.HeroSelectAITargetNearEnemy(hero);
            if (heroTarget != null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("AIHeroBehavior.SelectAttackEnemy hero {0}-{1} select near enemy", hero.objId, hero.DescId);
                }
                SetAITarget(hero, heroTarget);

                UpdateIdle(hero);
            }
            else
            {
                hero.aiData._nearestEnemyTarget = null;
            }
        }

        public static void SetAITarget(BattleHero hero, BattleHero aiTarget)
        {
            // A set _destination overrides every requested target, including null, so the hero
            // keeps heading to it.
            if (hero.aiData._destination != null)
            {
                aiTarget = hero.aiData._destination;
            }

            // Partners are synced only when the target actually changes to a non-null hero.
            // Clearing the target leaves their cooperative fields as they were.
            if (hero.aiData._targetInView != aiTarget)
            {
                int oldTarget = 0;
                int oldTargetDescId = 0;
                if (hero.aiData._targetInView != null)
                {
                    oldTarget = (int)hero.aiData._targetInView.objId;
                    oldTargetDescId = hero.aiData._targetInView.DescId;
                }
                hero.aiData._targetInView = aiTarget;

                if (aiTarget != null)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        hero.Battle.Trace("AIHeroBehavior.SetAITarget hero {0}-{1} target old {2}-{3} new {4}-{5}",
                            hero.objId, hero.DescId, oldTarget, oldTargetDescId, aiTarget.objId, aiTarget.DescId);
                    }

                    if (hero.aiData._targetInView != null && hero.aiData._herosNeedSyncAttackTarget != null)
                    {
                        foreach (BattleHero h in hero.aiData._herosNeedSyncAttackTarget)
                        {
                            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                            {
                                hero.Battle.Trace("AIHeroBehavior.SetAITarget hero {0}-{1} ai target to {2}-{3}, sync cooperative to hero {4}-{5}",
                                    hero.objId, hero.DescId, aiTarget.objId, aiTarget.DescId, h.objId, h.DescId);
                            }

                            h.cooperativePartner = hero;
                            h.cooperativeAttackTarget = hero.aiData._targetInView;
                        }
                    }
                }
            }
        }

        private static void UpdateCharge(BattleHero hero)
        {
            int frame = 1;
            Sog.Fixed64 moveTime = Sog.GameTime.LogicTimeMoveFixed64;

            // One movement step per tick. The loop also stops as soon as the charge ended inside
            // the step.
            for (int i = 0; i < frame; ++i)
            {
                UpdateChargeMoveFrame(hero.Battle, hero);
                if (hero.aiData._action != HeroActionType.Charge)
                {
                    break;
                }
            }
        }

        private static void ChargeSelectAroundHero(BattleObj battle, BattleHero hero, List<BattleHero> heroes, int radius)
        {
            Sog.Vector3IntFloat pos = new Sog.Vector3IntFloat(hero.posX, 0, hero.posZ);
            // Candidates are those within the charger's model radius plus the effect radius.
            TargetSelectSvc.SelectCircle(battle, hero, null, pos, hero.ModelRadius + radius, heroes);


            Sog.Fixed64 radPerDeg = Sog.FixedMath.Deg2Rad;
            int cutAngle = 170;

            if (hero.Battle._game.GetLogicFrame() - hero.aiData._skillMoveStartFrame > 100)
            {
                cutAngle = 270;
            }

            Sog.Fixed64 cosCutAngle = Sog.FixedMath.Cos((Sog.Fixed64)((360f - cutAngle) / 2f) * radPerDeg);
            Sog.Fixed64Vector3 heroAimDir = hero.aiData._skillMoveVelocity.Normalized;

            // Iterates backwards so RemoveAt does not skip the element that slides into the
            // removed slot.
            for (int i = heroes.Count - 1; i >= 0; i--)
            {
                Sog.Fixed64Vector3 dirOther = heroes[i].MapActor.WorldPos.DirToXZ(hero.MapActor.WorldPos);
                Sog.Fixed64 distOther = dirOther.Magnitude;
                // Keeps only heroes whose DirToXZ direction is at least (360 - cutAngle) / 2
                // degrees away from the charge direction. With cutAngle 170 that is 95 degrees
                // (cos about -0.087), keeping a 170-degree sector. After 100 frames it is 45
                // degrees (cos about 0.707), keeping 270 degrees.
                if (Sog.Fixed64Vector3.Dot(heroAimDir, (dirOther / distOther)) > cosCutAngle)
                {
                    heroes.RemoveAt(i);
                    continue;
                }
            }
        }

        private static void UpdateChargeMoveFrame(BattleObj battle, BattleHero hero)
        {
            // The next position is computed first but applied only at the end. The blocking
            // returns below therefore leave the charger where it is for this tick.
            Sog.Fixed64Vector3 pos = hero.MapActor.WorldPos + hero.aiData._skillMoveVelocity * Sog.GameTime.LogicTimeMoveFixed64;
            SpellCastParam castParam = hero.spellCastingInst._castParam;
            // The charge ends when its timer runs out or the cast that started it is gone.
            if (hero.aiData._skillMoveTimeLeft == 0 || castParam == null)
            {
                AIHeroMoveSvc.ChargeEnd(hero);
                return;
            }

            ChargeInfo chargeInfo = hero.aiData._chargeInfo;

            List<BattleHero> enemyAroundSelf = BattleHeroSvc.GetAliveEnemy(hero.Battle, hero);
            ChargeSelectAroundHero(battle, hero, enemyAroundSelf, chargeInfo.effectRadius);

            int buffId = chargeInfo.buffId;
            // A buff level of zero or below is treated as level 1.
            int buffLv = chargeInfo.buffLevel > 0 ? chargeInfo.buffLevel : 1;

            if (buffId > 0)
            {
                foreach (BattleHero other in enemyAroundSelf)
                {
                    // _chargetEffectedTargets makes the buff land at most once per enemy during a
                    // charge, even though the enemy stays in range over many frames.
                    if (hero.aiData._chargetEffectedTargets.Contains(other) == false)
                    {
                        hero.aiData._chargetEffectedTargets.Add(other);
                        SpellEffectAddBuff.AddBuff(battle, hero, other, buffId, buffLv, 1, 0, castParam, 1);
                    }
                }
            }

            foreach (BattleHero other in enemyAroundSelf)
            {
                if (other.stopCharge)
                {
                    // Blocks when the bodies overlap by more than 100. Radii 500 and 600 give a
                    // stop distance of 1000, compared squared.
                    long stopDist = hero.ModelRadius + other.ModelRadius - 100;
                    if (BattleMapSvc.GetDistanceSqr(hero, other) < stopDist * stopDist)
                    {
                        hero.aiData._skillMoveTimeLeft = 0;
                        AIHeroMoveSvc.ChargeBeBlock(hero);
                        return;
                    }
                }
            }

            switch (chargeInfo.chargeType)
            {
                case ChargeType.PushBackEnemy:
                    // Pushed enemies move by the same step as the charger, so they are carried
                    // along in front of it.
                    Sog.Fixed64Vector3 toLocal = hero.aiData._skillMoveVelocity * Sog.GameTime.LogicTimeMoveFixed64;
                    foreach (BattleHero other in enemyAroundSelf)
                    {
                        if (HeroStateSvc.ImmuneBeForceMove(other) == true)
                        {
                            continue;
                        }
                        Sog.Fixed64Vector3 posTo = other.MapActor._steerUnit.UnitData.position + toLocal;

                        // A push that would leave the walkable polygon is skipped for that hero
                        // only. The charge continues.
                        if (Sog.AIMapSvc.IsValidPos(battle._game, posTo, battle.polygonVertex) == false)
                        {
                            continue;
                        }

                        BattleMapSvc.ForceSetPosition(other, posTo);
                    }
                    break;
                case ChargeType.PushAroundEnemy:
                    {
                        // Enemies are pushed radially away from the charger by a third of its step
                        // this frame.
                        Sog.Fixed64 moveDist = (hero.aiData._skillMoveVelocity * Sog.GameTime.LogicTimeMoveFixed64).Magnitude / (Sog.Fixed64)3;
                        foreach (BattleHero other in enemyAroundSelf)
                        {
                            if (HeroStateSvc.ImmuneBeForceMove(other) == true)
                            {
                                continue;
                            }
                            Sog.Fixed64Vector3 pos1 = other.MapActor._steerUnit.UnitData.position;
                            Sog.Fixed64Vector3 posTo = other.MapActor._steerUnit.UnitData.position + moveDist * (pos1 - hero.MapActor.WorldPos).Normalized;
                            if (Sog.AIMapSvc.IsValidPos(battle._game, posTo, battle.polygonVertex) == false)
                            {
                                continue;
                            }
                            BattleMapSvc.ForceSetPosition(other, posTo);
                        }
                    }
                    break;
                case ChargeType.PushFriendStopEnemy:
                    // For this type, any enemy inside the overlap distance stops the charge, not
                    // just those flagged stopCharge.
                    foreach (BattleHero other in enemyAroundSelf)
                    {
                        long stopDist = hero.ModelRadius + other.ModelRadius - 100;
                        if (BattleMapSvc.GetDistanceSqr(hero, other) < stopDist * stopDist)
                        {
                            hero.aiData._skillMoveTimeLeft = 0;
                            AIHeroMoveSvc.ChargeBeBlock(hero);
                            return;
                        }
                    }

                    List<BattleHero> friendsAroundSelf = BattleHeroSvc.GetAliveFriendNoSelf(hero.Battle, hero);
                    ChargeSelectAroundHero(battle, hero, friendsAroundSelf, chargeInfo.effectRadius);

                    Sog.Fixed64 moveDist1 = (hero.aiData._skillMoveVelocity * Sog.GameTime.LogicTimeMoveFixed64).Magnitude / (Sog.Fixed64)3;

                    foreach (BattleHero other in friendsAroundSelf)
                    {
                        if (HeroStateSvc.ImmuneBeForceMove(other) == true)
                        {
                            continue;
                        }
                        Sog.Fixed64Vector3 pos1 = other.MapActor._steerUnit.UnitData.position;
                        Sog.Fixed64Vector3 posTo = other.MapActor._steerUnit.UnitData.position + moveDist1 * (pos1 - hero.MapActor.WorldPos).Normalized;
                        if (Sog.AIMapSvc.IsValidPos(battle._game, posTo, battle.polygonVertex) == false)
                        {
                            continue;
                        }
                        BattleMapSvc.ForceSetPosition(other, posTo);
                    }

                    break;
            }

            BattleMapSvc.ForceSetPosition(hero, pos);
        }

        private static void UpdateJump(BattleHero hero)
        {
            Sog.Fixed64Vector3 pos = hero.MapActor.WorldPos + hero.aiData._skillMoveVelocity * Sog.GameTime.LogicTimeOneFrameFixed64;

            // The step is applied before the end check, so the last frame still moves. No walkable
            // check is made during a jump.
            BattleMapSvc.ForceSetPosition(hero, pos);

            if (hero.aiData._skillMoveTimeLeft == 0)
            {
                AIHeroMoveSvc.JumpEnd(hero);
                return;
            }
        }

        private static void UpdateKnockBack(BattleHero hero)
        {
            int frame = 1;
            Sog.Fixed64 moveTime = Sog.GameTime.LogicTimeMoveFixed64;

            for (int i = 0; i < frame; ++i)
            {
                UpdateKnockBackMoveFrame(hero.Battle, hero);
            }

            // When knockback ends, walking speed and an Idle state are restored before
            // skill-move-end events fire.
            if (hero.aiData._skillMoveTimeLeft == 0)
            {
                hero.aiData._action = HeroActionType.Idle;
                hero.MapActor.StopMove(true);
                hero.MapActor.SetToWalk(hero.GetMoveSpeedFixed());
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    hero.Battle.Trace("AIHeroBehavior.UpdateKnockBack hero {0} desc {1} jump end, set to pos {2}",
                            hero.objId, hero.DescId, hero.aiData._targetMovePos);
                }

                SpellBuffEvent.OnSkillMoveEnd(hero.Battle, hero);
                return;
            }
        }

        private static void UpdateKnockBackMoveFrame(BattleObj battle, BattleHero hero)
        {
            Sog.Fixed64Vector3 pos = hero.MapActor.WorldPos + hero.aiData._skillMoveVelocity * Sog.GameTime.LogicTimeMoveFixed64;

            // Leaving the walkable polygon ends the knockback at once. A blocked standing spot
            // only skips this frame's step, and the timer keeps running.
            if (Sog.AIMapSvc.IsValidPos(battle._game, pos, battle.polygonVertex) == true)
            {
                // Positions are converted to integer thousandths to match the posX/posZ units,
                // e.g. 1.25 becomes 1250.
                if (AIHeroMoveSvc.PosValidCanStandKnockBack(hero, (int)(long)(pos.x * (Sog.Fixed64)1000),
                    (int)(long)(pos.z * (Sog.Fixed64)1000), 200) == false)
                {
                    return;
                }

                BattleMapSvc.ForceSetPosition(hero, pos);
            }
            else
            {
                hero.aiData._skillMoveTimeLeft = 0;
            }
        }

        private static void UpdateFly(BattleHero hero)
        {
            int frame = 1;
            for (int i = 0; i < frame; ++i)
            {
                UpdateFlyFrame(hero.Battle, hero);
            }

            if (hero.aiData._skillMoveTimeLeft == 0)
            {
                hero.SetAIAction(HeroActionType.Idle);
            }
        }

        private static void UpdateFlyFrame(BattleObj battle, BattleHero hero)
        {
            // Without fly data the fly ends this tick.
            if (hero.aiData._flyActionInfo == null)
            {
                hero.aiData._skillMoveTimeLeft = 0;
                return;
            }

            hero.aiData._flyActionInfo.OnTick();
            Sog.Fixed64Vector3 pos = hero.aiData._flyActionInfo.GetNowPos();
            BattleMapSvc.ForceSetPosition(hero, pos);
        }

        /// <summary>
        /// True for the forced-movement actions, during which target checks are suspended.
        /// </summary>
        public static bool CheckInMoveAction(BattleHero hero)
        {
            if (hero.aiData._action == HeroActionType.Charge || hero.aiData._action == HeroActionType.KnockBack ||
                hero.aiData._action == HeroActionType.Jump || hero.aiData._action == HeroActionType.Fly)
            {
                return true;
            }
            return false;
        }
    }
}
