
namespace GameLogic
{
    /// <summary>
    /// Both handlers only write to the trace. It logs param1 as the spell category and param2 as
    /// the count.
    /// </summary>
    class BuffEffectInterruptSpell : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectInterruptSpell.DoEffectInner hero {0} buff {1} spell category {2} count {3}", buff.owner.objId, buff.DescId, desc.param1, desc.param2);
            }
        }
        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectInterruptSpell.RemoveEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }
        }
    }
}
