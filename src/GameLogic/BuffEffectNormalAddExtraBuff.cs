using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// normal add extra buff
    /// </summary>
    class BuffEffectNormalAddExtraBuff : BuffEffectBase
    {
        /// <summary>
        /// Registers extra-buff params under the Normal activation kind. Removal clears the same
        /// kind, so apply and remove must agree on the SpellActiveParam value.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectNormalAddExtraBuff.DoEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }

            ExtraBuffParam.AddExtraBuffParam(battle, buff, SpellActiveParam.Normal, desc);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectNormalAddExtraBuff.RemoveEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }

            ExtraBuffParam.RemoveExtraBuffParam(battle, buff, SpellActiveParam.Normal);
        }
    }
}
