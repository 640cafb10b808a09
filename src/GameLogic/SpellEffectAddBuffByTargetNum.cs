namespace GameLogic
{
    //! 按施法的有效目标数量附加不同的buff
    //! param1 第一档最大有效目标数
    //! param2 buffId
    //! param3 第二档最大有效目标数
    //! param4 buffId
    internal class SpellEffectAddBuffByTargetNum : SpellEffectAddBuff
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Tiers by the cast's total effect targets. Up to param1 adds param2, up to param3
            // adds param4, and above that adds nothing. For example, param1 2 and param3 5: 1
            // target gets param2, 4 get param4, 6 get none. Always level 1, one layer, duration 0.
            int num = castParam.spellObj.GetTotalEffectTargetNum();
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddBuffByTargetNum.DoEffectInner caster {0}-{1} target {2}-{3} targetNum {4}"
                            , caster.objId, caster.DescId, target.objId, target.DescId, num);
            }
            if(num <= desc.param1)
            {
                AddBuff(battle, caster, target, desc.param2, 1, 1, 0, castParam, hitIdx);
            }
            else if(num <= desc.param3)
            {
                AddBuff(battle, caster, target, desc.param4, 1, 1, 0, castParam, hitIdx);
            }
        }
    }
}
