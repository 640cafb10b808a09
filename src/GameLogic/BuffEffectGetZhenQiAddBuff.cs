using ProtoCSClass;
namespace GameLogic
{
    /// <summary>
    /// Stores gained ZhenQi in ZhenQiEffectValue; each full checkValue step adds one layer of the
    /// buff given by param3.
    /// </summary>
    class BuffEffectGetZhenQiAddBuff : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // A non-positive event value returns quietly; a null trigger falls through to the
            // error below.
            if(castParam.effectTrigger != null && castParam.effectTrigger.eventValue <= 0)
            {
                return;
            }
            long checkValue = 0;
            long maxStep = 0;
            if (desc.param1 == 1)
            {
                // param2 per-mille of max ZhenQi, e.g. max 1000 with param2 250 gives 250. Only
                // param1 == 1 is handled; any other value logs an error.
                checkValue = desc.param2 * BattleRageSvc.GetRageMax(buff.owner, RageType.ZhenQi) / 1000;
            }
            if(checkValue <= 0)
            {
                battle.Error("BuffEffectGetZhenQiAddBuff.DoEffectInner buff:{0} hero:{1}-{2} checkValue error", buff.DescId,  buff.owner.objId, buff.owner.DescId);
                return;
            }
            if (castParam.effectTrigger == null || castParam.effectTrigger.eventValue <= 0)
            {
                battle.Error("BuffEffectGetZhenQiAddBuff.DoEffectInner buff:{0} hero:{1}-{2} effectTrigger.eventValue", buff.DescId, buff.owner.objId, buff.owner.DescId);
                return;
            }
            var now = buff.owner.GetPropNoCheck(CSPropIDType.ZhenQiEffectValue);
            now = now + castParam.effectTrigger.eventValue;
            // e.g. stored 100 plus a gain of 600 gives 700; with a check of 250 that is 2 layers
            // and 200 carried over.
            maxStep = now / checkValue;
            if (maxStep > 0)
            {
                now = now - checkValue * maxStep;
                SpellBuffCreator.CreateBuff(battle, buff.caster, buff.owner, desc.param3, desc.param4, (int)maxStep, desc.param5, castParam, hitIdx);
            }
            buff.owner.SetProp(CSPropIDType.ZhenQiEffectValue, now);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectGetZhenQiAddBuff.DoEffectInner buff:{0} hero:{1}-{2} addBuff:{3} check:{4} now:{5} layer:{6}", buff.DescId, buff.owner.objId, buff.owner.DescId, desc.param3, checkValue, args.arg1, maxStep);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectGetZhenQiAddBuff.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
        }
    }
}
