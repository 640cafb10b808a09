namespace GameLogic
{
    /// <summary>
    /// 效果：设置战斗的胜利标记
    /// </summary>
    class SpellEffectWinBattle : SpellEffectOnTarget
    {

        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam
            , int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SSpellEffecWinBattle.DoEffectInner caster {0}-{1} ", caster.objId, caster.DescId);
            }          
            // Only the flag is set here; the target is not used.
            battle.effectWin = true;
        }
    }
}
