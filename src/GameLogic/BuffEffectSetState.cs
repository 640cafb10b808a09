using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// Adds up to six HeroStateIDs from desc.param1..param6 and records the ones that took hold in
    /// args.arg1..arg6. Removal subtracts exactly those.
    /// </summary>
    class BuffEffectSetState : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Only the first execution adds states. Later ticks would add them again while removal
            // subtracts each only once.
            if (args.execCount != 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetState.DoEffectInner hero {0} buff {1} already exec", buff.owner.objId, buff.DescId);
                }
                return;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectSetState.DoEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }

            // The arg is set only on success. A control state refused because of immunity is
            // therefore never subtracted later.
            if (desc.param1 > 0 && InnerDoAddState(battle, buff.owner, castParam.caster, (HeroStateID)desc.param1))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetState.DoEffectInner add {0}", (HeroStateID)desc.param1);
                }
                args.arg1 = desc.param1;
            }
            if (desc.param2 > 0 && InnerDoAddState(battle, buff.owner, castParam.caster, (HeroStateID)desc.param2))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetState.DoEffectInner add {0}", (HeroStateID)desc.param2);
                }
                args.arg2 = desc.param2;
            }
            if (desc.param3 > 0 && InnerDoAddState(battle, buff.owner, castParam.caster, (HeroStateID)desc.param3))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetState.DoEffectInner add {0}", (HeroStateID)desc.param3);
                }
                args.arg3 = desc.param3;
            }
            if (desc.param4 > 0 && InnerDoAddState(battle, buff.owner, castParam.caster, (HeroStateID)desc.param4))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetState.DoEffectInner add {0}", (HeroStateID)desc.param4);
                }
                args.arg4 = desc.param4;
            }
            if (desc.param5 > 0 && InnerDoAddState(battle, buff.owner, castParam.caster, (HeroStateID)desc.param5))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetState.DoEffectInner add {0}", (HeroStateID)desc.param5);
                }
                args.arg5 = desc.param5;
            }
            if (desc.param6 > 0 && InnerDoAddState(battle, buff.owner, castParam.caster, (HeroStateID)desc.param6))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetState.DoEffectInner add {0}", (HeroStateID)desc.param6);
                }
                args.arg6 = desc.param6;
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectSetState.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
            // Zeroing each arg after SubState makes a repeated removal a no-op.
            if (args.arg1 > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetState.RemoveEffectInner sub {0}", (HeroStateID)args.arg1);
                }
                HeroStateSvc.SubState(buff.owner, (HeroStateID)args.arg1);
                args.arg1 = 0;
            }
            if (args.arg2 > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetState.RemoveEffectInner sub {0}", (HeroStateID)args.arg2);
                }
                HeroStateSvc.SubState(buff.owner, (HeroStateID)args.arg2);
                args.arg2 = 0;
            }
            if (args.arg3 > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetState.RemoveEffectInner sub {0}", (HeroStateID)args.arg3);
                }
                HeroStateSvc.SubState(buff.owner, (HeroStateID)args.arg3);
                args.arg3 = 0;
            }
            if (args.arg4 > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetState.RemoveEffectInner sub {0}", (HeroStateID)args.arg4);
                }
                HeroStateSvc.SubState(buff.owner, (HeroStateID)args.arg4);
                args.arg4 = 0;
            }
            if (args.arg5 > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetState.RemoveEffectInner sub {0}", (HeroStateID)args.arg5);
                }
                HeroStateSvc.SubState(buff.owner, (HeroStateID)args.arg5);
                args.arg5 = 0;
            }
            if (args.arg6 > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetState.RemoveEffectInner sub {0}", (HeroStateID)args.arg6);
                }
                HeroStateSvc.SubState(buff.owner, (HeroStateID)args.arg6);
                args.arg6 = 0;
            }
        }

        /// <summary>
        /// Adds one state and returns whether it took hold. Side effects and events run only in
        /// that case.
        /// </summary>
        private bool InnerDoAddState(BattleObj battle, BattleHero target, BattleHero caster, HeroStateID id)
        {
            // The refusal applies only between non-friends, so allies can still give each other
            // control states while the target is immune to control.
            if (!BattleHeroSvc.CheckIsFriend(target, caster)
                && HeroStateSvc.ImmuneBeControlled(target, true)
                && HeroStateSvc.IsControlState(id))
            {
                return false;
            }
            bool haveState = HeroStateSvc.AddState(target, id);
            // Stopping movement and interrupting spells happen only when another hero applies the
            // state. A self-applied state skips them.
            if (haveState && caster != target)
            {
                // An ongoing move is stopped once the hero's states forbid moving.
                if (target.aiData._moving && HeroStateSvc.IsInNoMoveState(target))
                {
                    AIHeroMoveSvc.StopMove(target, true);
                }
                if (HeroStateSvc.IsInterruptSpellState(id))
                {
                    // A hero in a move action keeps that action. Any other hero is reset to Idle
                    // before its spell is interrupted.
                    if (!AIHeroBehavior.CheckInMoveAction(target))
                    {
                        target.SetAIAction(HeroActionType.Idle);
                    }
                    BattleSpellControl.InterruptSpell(battle, target, SpellInterruptEvent.BeStunState, caster);

                    //丧失站立不动，Move&attack, MapActor不会归位，强制归位
                    if (target.NeedTurnOnMoveAttack())
                    {
                        target.MapActor.SetAlignWithTarget(Fixed64Vector3.InvalidValue);
                    }

                }
                else if (id == HeroStateID.Silence)
                {
                    BattleSpellControl.InterruptSpell(battle, target, SpellInterruptEvent.BeSilenceState, caster);
                }
                // This checks every state the hero has, not just id. Buffs that end on BeControll
                // are removed even when id itself is not a control state.
                if (HeroStateSvc.IsInControlState(target))
                {
                    SpellBuffEvent.RemoveBuffOnEvent(battle, target, BuffRemoveEvent.BeControll, 0, 0, null);
                }
            }
            // The purges and the event below also run for self-applied states.
            if (haveState)
            {
                switch (id)
                {
                    // ImmuneDamage removes all negative buffs. ImmuneBeControlled and
                    // OnlyCastActive remove all control buffs. StaticAtkSpeed recomputes attack
                    // speed at once.
                    case HeroStateID.ImmuneDamage:
                        SpellBuffSvc.RemoveAllNegativeBuff(battle, target);
                        break;
                    case HeroStateID.ImmuneBeControlled:
                    case HeroStateID.OnlyCastActive:
                        SpellBuffSvc.RemoveAllControlBuff(battle, target);
                        break;
                    case HeroStateID.StaticAtkSpeed:
                        BattleLogicUpdate.UpdateAtkSpeedInfo(target);
                        break;
                    case HeroStateID.NoEnergy:
                        break;
                    default:
                        break;
                }
                // Raised after the purges, once for each successful add.
                SpellBuffEvent.OnSetAbnormalState(battle, caster, target, (int)id);
            }
            return haveState;
        }
    }
}
