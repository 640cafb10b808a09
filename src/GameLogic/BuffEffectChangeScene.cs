namespace GameLogic
{
    //143
    class BuffEffectChangeScene : BuffEffectBase
    {
        /// <summary>
        /// Effect 143 does nothing here on apply or on removal.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args,SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {

        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {

        }
    }
}
