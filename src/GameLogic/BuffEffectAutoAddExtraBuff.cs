using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// auto add extra buff
    /// </summary>
    class BuffEffectAutoAddExtraBuff : BuffEffectBase
    {
        /// <summary>
        /// Registers extra-buff params under the Auto activation kind. Removal clears the same
        /// kind, so both handlers must pass matching SpellActiveParam values.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAutoAddExtraBuff.DoEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }

            ExtraBuffParam.AddExtraBuffParam(battle, buff, SpellActiveParam.Auto, desc);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAutoAddExtraBuff.RemoveEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }

            ExtraBuffParam.RemoveExtraBuffParam(battle, buff, SpellActiveParam.Auto);
        }
    }
}
