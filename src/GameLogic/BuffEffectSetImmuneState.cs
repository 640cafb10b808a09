using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Grants up to six immune types from desc.param1..param6 on the first execution and records
    /// each one actually added in args.arg1..arg6, so removal undoes only what this buff added.
    /// </summary>
    class BuffEffectSetImmuneState : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Only the first execution adds states. A later tick of the same buff would add them
            // again, while removal subtracts each recorded one only once.
            if (args.execCount != 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetImmuneState.DoEffectInner hero {0} buff {1} already exec", buff.owner.objId, buff.DescId);
                }
                return;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectSetImmuneState.DoEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }

            // A negative buff from an enemy on a damage-immune owner grants nothing. The args stay
            // zero, so removal also does nothing.
            if (!BattleHeroSvc.CheckIsFriend(castParam.caster, buff.owner) && HeroStateSvc.IsInState(buff.owner, HeroStateID.ImmuneDamage) && SpellBuffSvc.IsNegativeBuff(buff.buffType))
            {
                return;
            }
            // A param of zero or less marks an unused slot. The arg is recorded only when the add
            // returns true.
            if (desc.param1 > 0 && InnerDoAddState(battle, buff.owner, castParam.caster, (BuffType2)desc.param1))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetImmuneState.DoEffectInner add {0}", (BuffType2)desc.param1);
                }
                args.arg1 = desc.param1;
            }
            if (desc.param2 > 0 && InnerDoAddState(battle, buff.owner, castParam.caster, (BuffType2)desc.param2))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetImmuneState.DoEffectInner add {0}", (BuffType2)desc.param2);
                }
                args.arg2 = desc.param2;
            }
            if (desc.param3 > 0 && InnerDoAddState(battle, buff.owner, castParam.caster, (BuffType2)desc.param3))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetImmuneState.DoEffectInner add {0}", (BuffType2)desc.param3);
                }
                args.arg3 = desc.param3;
            }
            if (desc.param4 > 0 && InnerDoAddState(battle, buff.owner, castParam.caster, (BuffType2)desc.param4))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetImmuneState.DoEffectInner add {0}", (BuffType2)desc.param4);
                }
                args.arg4 = desc.param4;
            }
            if (desc.param5 > 0 && InnerDoAddState(battle, buff.owner, castParam.caster, (BuffType2)desc.param5))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetImmuneState.DoEffectInner add {0}", (BuffType2)desc.param5);
                }
                args.arg5 = desc.param5;
            }
            if (desc.param6 > 0 && InnerDoAddState(battle, buff.owner, castParam.caster, (BuffType2)desc.param6))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetImmuneState.DoEffectInner add {0}", (BuffType2)desc.param6);
                }
                args.arg6 = desc.param6;
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectSetImmuneState.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
            // An arg is nonzero only if its add succeeded. Zeroing it after SubState keeps a
            // second removal from subtracting the same state again.
            if (args.arg1 > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetImmuneState.RemoveEffectInner sub {0}", (BuffType2)args.arg1);
                }
                HeroImmuneStateSvc.SubState(buff.owner, (BuffType2)args.arg1);
                args.arg1 = 0;
            }
            if (args.arg2 > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetImmuneState.RemoveEffectInner sub {0}", (BuffType2)args.arg2);
                }
                HeroImmuneStateSvc.SubState(buff.owner, (BuffType2)args.arg2);
                args.arg2 = 0;
            }
            if (args.arg3 > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetImmuneState.RemoveEffectInner sub {0}", (BuffType2)args.arg3);
                }
                HeroImmuneStateSvc.SubState(buff.owner, (BuffType2)args.arg3);
                args.arg3 = 0;
            }
            if (args.arg4 > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetImmuneState.RemoveEffectInner sub {0}", (BuffType2)args.arg4);
                }
                HeroImmuneStateSvc.SubState(buff.owner, (BuffType2)args.arg4);
                args.arg4 = 0;
            }
            if (args.arg5 > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetImmuneState.RemoveEffectInner sub {0}", (BuffType2)args.arg5);
                }
                HeroImmuneStateSvc.SubState(buff.owner, (BuffType2)args.arg5);
                args.arg5 = 0;
            }
            if (args.arg6 > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSetImmuneState.RemoveEffectInner sub {0}", (BuffType2)args.arg6);
                }
                HeroImmuneStateSvc.SubState(buff.owner, (BuffType2)args.arg6);
                args.arg6 = 0;
            }
        }

        /// <summary>
        /// Returns the result of AddState. When it is true, every buff of that BuffType2 already on
        /// the target is removed, so none outlives the new immunity.
        /// </summary>
        private bool InnerDoAddState(BattleObj battle, BattleHero target, BattleHero caster, BuffType2 id)
        {
            bool hadState = HeroImmuneStateSvc.AddState(target, id);
            if (hadState)
            {
                SpellBuffSvc.RemoveAllBuffByBuffType2(battle, target, id);
            }
            return hadState;
        }
    }
}
