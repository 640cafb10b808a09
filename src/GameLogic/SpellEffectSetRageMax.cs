namespace GameLogic
{
    class SpellEffectSetRageMax : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            long eMax = desc.param2;
            if (HeroProp.IsValidProp(desc.param3))
            {
                // New max = param2 + prop param3 * param4 / 1000. E.g. 100 + 2000 * 500 / 1000 =
                // 1100. An invalid prop id leaves just param2.
                eMax += target.GetProp((ProtoCSClass.CSPropIDType)desc.param3) * desc.param4 / 1000;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectSetOtherEnegyMax.DoEffectInner target {0}-{1} type:{2} value:{3}", target.objId, target.DescId, desc.param1, eMax);
            }
            BattleRageSvc.SetRageMax(target, (ProtoCSClass.RageType)desc.param1, eMax);
        }
    }
}
