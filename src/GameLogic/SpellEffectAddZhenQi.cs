using ProtoCSClass;


namespace GameLogic
{
    //改变真气值（配置或者当前真气）%
    //param1: 1 EffectTrigger_EValue 2 BattleHero`s ZhenQi
    //param2: 千分比
	//param3: NONE
	//param4: 0 累加 1 不累加
    class SpellEffectAddZhenQi : SpellEffectOnTarget
    {
        protected override void DoEffectInner(
            BattleObj battle,
            BattleHero caster,
            BattleHero target,
            SpellCastParam castParam,
            int hitIdx,
            EffectDesc desc)
        {
            // param2 is a per-mille factor and long division truncates toward zero: eventValue 300
            // with param2 500 gives add 150, and eventValue 3 with param2 300 gives 0.
            long add = 0;
            switch(desc.param1)
            {
                case 1:
                    // EffectTrigger_Evalue
                    if (castParam.effectTrigger != null)
                    {
                        add = castParam.effectTrigger.eventValue * desc.param2 / 1000;
                    }
                    else
                    {
                        battle.Error("SpellEffectAddZhenQi.DoEffectInner caster {0}-{1} no eventValue",
                            caster.objId, caster.DescId);
                    }
                    break;
                case 2:
                    // ZhenQi
                    add = target.GetPropNoCheck(CSPropIDType.ZhenQi) * desc.param2 / 1000;
                    break;
            }

            // Any other param1, a missing trigger or a truncated result leaves add at 0, and the
            // gauge is not touched.
            if (add != 0)
            {
                BattleRageSvc.ChangeRage(target, add, RageType.ZhenQi);
            }
            // The reset depends only on param4, so it also runs when nothing was added.
            if(desc.param4 > 0)
            {
                target.SetProp(CSPropIDType.ZhenQiEffectValue, 0);
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddZhenQi.DoEffectInner caster {0}-{1} target {2}-{3} add {4}",
                    caster.objId, caster.DescId, target.objId, target.DescId, add);
            }
        }
    }
}
