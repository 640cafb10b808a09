using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// manual add extra buff
    /// </summary>
    class BuffEffectManualAddExtraBuff : BuffEffectBase
    {
        /// <summary>
        /// Registers extra-buff params under the Manual activation kind. Removal clears that same
        /// kind, so both handlers must keep using the same SpellActiveParam value.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectManualAddExtraBuff.DoEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }

            ExtraBuffParam.AddExtraBuffParam(battle, buff, SpellActiveParam.Manual, desc);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectManualAddExtraBuff.RemoveEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }

            ExtraBuffParam.RemoveExtraBuffParam(battle, buff, SpellActiveParam.Manual);
        }
    }
}
