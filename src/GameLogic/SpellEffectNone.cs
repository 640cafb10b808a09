namespace GameLogic
{
    /// <summary>
    /// 没有效果
    /// </summary>
    internal class SpellEffectNone : SpellEffectBase
    {
        /// <summary>
        /// Both overloads only emit a trace line, so this effect leaves battle state untouched.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target
            , SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectNone.DoEffect do nothing");
            }
        }

        public override void DoEffect(BattleObj battle, BattleHero caster, int posX, int posZ
            , SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectNone.DoEffect do nothing");
            }
        }
    }
}
