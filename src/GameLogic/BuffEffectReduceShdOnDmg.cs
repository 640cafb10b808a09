using ProtoCSClass;

namespace GameLogic
{
    //加特定效果减少灵盾消耗
    internal class BuffEffectReduceShdOnDmg : BuffEffectBase
    {
        /// <summary>
        /// The body runs at most once per effect, keyed on args.execCount.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam,
            int hitIdx, EffectDesc desc)
        {
            // Only the first execution gets past this check. Every later one logs at trace level
            // and returns.
            if (args.execCount != 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectReduceShdOnDmg.DoEffectInner hero {0}-{1} buff {2} can only exec 1 time",
                        buff.owner.objId, buff.owner.DescId, buff.DescId);
                }

                return;
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
        }
    }
}
