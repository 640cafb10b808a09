using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// increase spell damage
    /// @param1 spellId
    /// @param2 rate
    /// </summary>
    class BuffEffectIncSpellDmg : BuffEffectBase
    {
        /// <summary>
        /// The owner has one slot for a boosted spell id and rate, and each apply overwrites it.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= (int)BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectIncSpellDmg.DoEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }

            buff.owner.spellExt.buffIncDmgSpellId = desc.param1;
            buff.owner.spellExt.buffIncSpellDmgRate = desc.param2;
            buff.owner.spellExt.isBuffIncSpellDmg = true;
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= (int)BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectIncSpellDmg.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }

            // The slot is cleared unconditionally, even when a different buff wrote it after this
            // one.
            buff.owner.spellExt.buffIncDmgSpellId = 0;
            buff.owner.spellExt.buffIncSpellDmgRate = 0;
            buff.owner.spellExt.isBuffIncSpellDmg = false;
        }
    }
}
