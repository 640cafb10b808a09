using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// modify effect param
    /// @param1 effectId
    /// @param2 SpellEffectDescModifyType
    /// @param3 value
    /// @param4 valuePerLayer
    /// </summary>
    class BuffEffectModifyEffect : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // A dead owner gets nothing, and arg1 is left unchanged for this call.
            if(buff.owner.IsDead())
            {
                if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectModifyEffect.DoEffectInner hero {0}-{1} is dead", buff.owner.objId, buff.owner.DescId);
                }
                return;
            }
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectModifyEffect.DoEffectInner hero {0}-{1} buff {2} layer {3}", buff.owner.objId, buff.owner.DescId, buff.DescId, buff.Layer);
            }

            // Each applied delta accumulates in args.arg1, so removal can undo exactly what was
            // applied.
            int value = BattleSpellModify.ModifySpellEffect(battle, buff.spellEffectDesc, desc.param1, (SpellEffectDescModifyType) desc.param2, desc.param3, desc.param4);
            args.arg1 += value;
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectModifyEffect.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }

            // Negating the total undoes every application in one call. For example, two applies of
            // 30 leave 60, and removal passes -60.
            long value = -args.arg1;
            BattleSpellModify.ModifySpellEffect(battle, buff.spellEffectDesc, desc.param1, (SpellEffectDescModifyType) desc.param2, (int) value, desc.param4);
        }
    }
}
