using ProtoCSClass;

namespace GameLogic
{
    //! 永久属性窃取效果，用于フリズスキャールヴ
    //! 参数一：将窃取的属性定为永久，0是不，1是是
    //! 参数二：将被窃取的属性定为永久，0是不，1是是
    internal class BuffEffectSuckPropForever : BuffEffectBase
    {
        /// <summary>
        /// Marks with canDel = false every extra-prop node keyed by this buff's objId, such as
        /// those BuffEffectSuckProp adds. param1 covers the caster and param2 covers the owner.
        /// Heroes with no such node are unchanged.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (desc.param1 > 0)
            {
                foreach (ExtraPropMulObj mulPropNode in buff.caster.mulPropNodeMap.Values)
                {
                    ExtraPropNode extraPropNode;
                    if (mulPropNode.m_extraPropNodes.TryGetValue(buff.objId, out extraPropNode))
                    {
                        extraPropNode.canDel = false;
                    }
                }
                foreach (ExtraPropAddObj addPropNode in buff.caster.addPropNodeMap.Values)
                {
                    ExtraPropNode extraPropNode;
                    if (addPropNode.m_extraPropNodes.TryGetValue(buff.objId, out extraPropNode))
                    {
                        extraPropNode.canDel = false;
                    }
                }
            }
            if (desc.param2 > 0)
            {
                foreach (ExtraPropMulObj mulPropNode in buff.owner.mulPropNodeMap.Values)
                {
                    ExtraPropNode extraPropNode;
                    if (mulPropNode.m_extraPropNodes.TryGetValue(buff.objId, out extraPropNode))
                    {
                        extraPropNode.canDel = false;
                    }
                }
                foreach (ExtraPropAddObj addPropNode in buff.owner.addPropNodeMap.Values)
                {
                    ExtraPropNode extraPropNode;
                    if (addPropNode.m_extraPropNodes.TryGetValue(buff.objId, out extraPropNode))
                    {
                        extraPropNode.canDel = false;
                    }
                }
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            // Removal does not reset canDel; it only writes a trace.
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectSuckProp.RemoveEffectInner buff:{0}-{1}", buff.objId, buff.DescId);
            }
        }
    }
}
