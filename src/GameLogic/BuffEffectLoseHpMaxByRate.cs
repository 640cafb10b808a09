using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Lowers HpMax by param1 per-mille of the initial max for each layer. arg1 holds the total
    /// already removed, so repeated runs apply only the difference.
    /// </summary>
    class BuffEffectLoseHpMaxByRate : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            var target = buff.owner;
            if (target.IsDead())
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectConditionLoseHpMax.DoEffectInner fail buff:{0} owner:{1}-{2}", buff.DescId, target.objId, target.DescId);
                }
                return;
            }
            var now = args.arg1;
            var initMax = target.GetProp(CSPropIDType.HpMax);
            var lvMax = target.GetInitHpMax() * desc.param1 / 1000;
            lvMax *= buff.Layer;
            // e.g. initial max 10000, param1 50 and 3 layers give 1500; with 1000 already removed,
            // 500 more is taken.
            lvMax -= now;
            if (lvMax != 0)
            {
                target.AddProp(CSPropIDType.HpMax, -lvMax);
                var afterMax = target.GetProp(CSPropIDType.HpMax);
                // The recorded amount is the measured drop in HpMax, not the requested one, so
                // removal gives back exactly what was taken.
                args.arg1 = now + initMax - afterMax;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectLoseHpMaxByRate.DoEffectInner hero {0} buff {1} value {2}", target.objId, buff.DescId, lvMax);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (args.arg1 != 0)
            {
                buff.owner.AddProp(CSPropIDType.HpMax, args.arg1);
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectLoseHpMaxByRate.RemoveEffectInner hero {0} buff {1} value {2}", buff.owner.objId, buff.DescId, args.arg1);
            }
        }
    }
}
