using ProtoCSClass;

namespace GameLogic
{
    //! 属性窃取
    //! args.arg1 被窃取的属性
    //! args.arg2 窃取值
    //! param1 被窃取的属性
    //! param2 窃取上限
    internal class BuffEffectStealProp : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // The steal runs only on the first exec of this buff instance. A repeat is logged and
            // ignored so the amount is never taken twice.
            if (args.execCount != 0)
            {
                battle.Error("BuffEffectStealProp.DoEffectInner hero {0} buff {1} already exec", buff.owner.objId, buff.DescId);
                return;
            }

            long curValue = buff.owner.GetProp((CSPropIDType)desc.param1);

            // Takes at most param2 and never more than the owner has. For example, 50 current with
            // cap 80 takes 50.
            long subValue = curValue >= desc.param2 ? desc.param2 : curValue;
            long addValue = subValue;
            // With param1 == 1 the caster gains no more than its missing HP (HpMax - Hp). A
            // full-HP caster gains 0 while the owner still loses subValue.
            if (desc.param1 == 1)
            {
                addValue = buff.caster.GetPropNoCheck(CSPropIDType.HpMax) - buff.caster.GetPropNoCheck(CSPropIDType.Hp);
            }
            if(addValue > subValue)
            {
                addValue = subValue;
            }

            buff.owner.AddProp((CSPropIDType)desc.param1, -subValue);
            buff.caster.AddProp((CSPropIDType)desc.param1, addValue);
            // The exact amounts applied are stored so that removal undoes them instead of
            // recomputing from props that may have changed since.
            args.arg1 = desc.param1;
            args.arg2 = subValue;
            args.arg3 = addValue;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectStealProp.DoEffectInner hero {0} buff {1} prop {2} sub {3} target new {4} add {5} caster new {6}"
                            , buff.owner.objId, buff.DescId
                            , (CSPropIDType)(int)args.arg1, subValue
                            , buff.owner.GetProp((CSPropIDType)(int)args.arg1)
                            , addValue
                            , buff.caster.GetProp((CSPropIDType)(int)args.arg1));
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            // Removal gives the owner back everything it lost, but takes from the caster only what
            // the caster actually gained.
            buff.owner.AddProp((CSPropIDType)(int)args.arg1, args.arg2);
            buff.caster.AddProp((CSPropIDType)(int)args.arg1, -args.arg3);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                battle.Trace("BuffEffectStealProp.RemoveEffectInner hero {0} buff {1} prop {2} sub {3} target new {4} add {5} caster new {6}"
                            , buff.owner.objId, buff.DescId
                            , (CSPropIDType)(int)args.arg1, args.arg2
                            , buff.owner.GetProp((CSPropIDType)(int)args.arg1)
                            , args.arg3
                            , buff.caster.GetProp((CSPropIDType)(int)args.arg1));

            // Reset so that stored amounts are not applied again by a later remove.
            args.arg1 = 0;
            args.arg2 = 0;
            args.arg3 = 0;
        }
    }
}
