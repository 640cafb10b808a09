using ProtoCSClass;


namespace GameLogic
{
    // 转化buff效果
    // 153
    class BuffEffectConvProp : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args,SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // The first run fixes the prop types in arg1 and arg3; later runs must match them, or
            // the stored amounts would be undone on the wrong prop.
            if (args.arg1 == 0 && args.arg3 == 0)
            {
                args.arg1 = desc.param1;
                args.arg3 = desc.param3;
            }
            // 属性必须相同，且auraEffect计算时不应该有转化buff
            if (args.arg1 != desc.param1 || args.arg3 != desc.param3)
            {
                battle.Error("BuffEffectConvProp.DoEffectInner hero {0} buff {1} add prop {2} {3} conv prop {4} {5} not match",
                            buff.owner.objId, buff.DescId, (CSPropIDType)args.arg1, (CSPropIDType)desc.param1, (CSPropIDType)args.arg3, (CSPropIDType)desc.param3);
                return;
            }

            // 先还原
            if (args.arg2 != 0)
            {
                // The previous run is undone before recalculating, so the owner is not reduced
                // twice and the caster does not gain twice.
                buff.owner.AddProp((CSPropIDType)args.arg1, -args.arg2);
                args.arg2 = 0;
            }
            if (args.arg4 > 0)
            {
                buff.caster.AddProp((CSPropIDType)args.arg3, -args.arg4);
                args.arg4 = 0;
            }

            long oldValue = buff.owner.GetProp((CSPropIDType)args.arg1);
            // A zero or negative source value converts nothing.
            if (oldValue <= 0)
            {
                if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectConvProp.DoEffectInner hero {0} buff {1} src prop {2} is 0",
                                buff.owner.objId, buff.DescId, (CSPropIDType)args.arg1);
                }
                return;
            }

            long srcPropVal;
            if (desc.param2 >= 0)
            {
                // The rate is in thousandths. For example, param2 -200 on a source of 5000 gives
                // -1000, which is taken from the owner.
                srcPropVal = oldValue * desc.param2 / 1000;
            }
            else
            {
                // 负值
                srcPropVal = oldValue * desc.param2 / 1000;
                buff.owner.AddProp((CSPropIDType)args.arg1, srcPropVal);
                args.arg2 = (int)srcPropVal;
            }
            long dstPropVal = srcPropVal * desc.param3 / 1000;
            // Only a positive result goes to the caster, and arg4 records it so it can be taken
            // back.
            if (dstPropVal > 0)
            {
                buff.caster.AddProp((CSPropIDType)args.arg3, dstPropVal);
                args.arg4 = (int)dstPropVal;
            }

            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectConvProp.DoEffectInner buff {0} owner {1} prop {2} chg {3} new {4} caster {5} prop {6} chg {7} new {8}",
                            buff.DescId, buff.owner.objId, (CSPropIDType)args.arg1, args.arg2, buff.owner.GetProp((CSPropIDType)args.arg1),
                            buff.caster.objId, (CSPropIDType)args.arg3, args.arg4, buff.caster.GetProp((CSPropIDType)args.arg3));
            }
        }

        /// <summary>
        /// Removal subtracts exactly the stored arg2 and arg4 amounts; they are then zeroed so a
        /// second removal does nothing.
        /// </summary>
        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            // 还原
            if (args.arg2 != 0)
            {
                buff.owner.AddProp((CSPropIDType)args.arg1, -args.arg2);
            }
            if (args.arg4 > 0)
            {
                buff.caster.AddProp((CSPropIDType)args.arg3, -args.arg4);
            }

            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectConvProp.RemoveEffectInner buff {0} owner {1} prop {2} chg {3} new {4} caster {5} prop {6} chg {7} new {8}",
                            buff.DescId, buff.owner.objId, (CSPropIDType)args.arg1, args.arg2, buff.owner.GetProp((CSPropIDType)args.arg1),
                            buff.caster.objId, (CSPropIDType)args.arg3, args.arg4, buff.caster.GetProp((CSPropIDType)args.arg3));
            }

            args.arg2 = 0;
            args.arg4 = 0;
        }

    }
}
