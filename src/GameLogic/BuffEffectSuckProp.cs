using System.Collections.Generic;
using ProtoCSClass;

namespace GameLogic
{
    //吸取属性Buff
    //参数1作用属性
    //参数2为减少数值，此数值是与原值的百分比
    //例如无尽之刃吸取攻击力A% 表现为 吸取属性=攻击力 添加属性=加算百分比 减少数值=-A
    internal class BuffEffectSuckProp : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // The owner loses a percentage through a multiplicative node and the caster gains a
            // flat amount through an additive node. So the prop must be valid for both kinds.
            CSPropIDType propId = (CSPropIDType)BuffEffectRelativeProp.GetPropId(desc.param1);
            if (!HeroProp.IsValidProp(propId)
                || !ExtraPropMulObj.CheckProp(propId)
                || !ExtraPropAddObj.CheckProp(propId))
            {
                battle.Error("BuffEffectSuckProp.DoEffectInner buff:{0}  error prop param:{1}", buff.DescId, desc.param1);
                return;
            }
            // param2 must be positive because it is negated into the owner's reduction below.
            if (desc.param2 <= 0)
            {
                battle.Error("BuffEffectSuckProp.DoEffectInner buff:{0}  error value param:{1}", buff.DescId, desc.param2);
                return;
            }
            // Nothing is taken or given while either hero is dead.
            if (buff.owner.isDead || buff.caster.isDead)
                return;

            int subValue = -1 * desc.param2;
            BattleHero doHero = buff.caster;
            BattleHero beHero = buff.owner;
            Dictionary<CSPropIDType, ExtraPropMulObj> mulPropNodeMap = beHero.mulPropNodeMap;
            // Read before the reduction so the difference is the exact amount lost. For example,
            // attack 1000 falling to 900 gives the caster a flat 100.
            long curProp = beHero.GetProp(propId);
            if (!mulPropNodeMap.ContainsKey(propId))
            {
                mulPropNodeMap.Add(propId, new ExtraPropMulObj(propId));
            }
            ExtraPropMulObj mulProp = mulPropNodeMap[propId];
            // The node is keyed by buff objId so removal finds this buff's share. Repeated execs
            // of the same buff accumulate on one node.
            mulProp.CreateOrGetNode(buff.objId).Value += subValue;
            mulProp.CalFinalResult(beHero);
            long addValue = curProp - beHero.GetProp(propId);
            // The caster gains, and an add node is created, only if the owner actually lost
            // something.
            if (addValue > 0)
            {
                Dictionary<CSPropIDType, ExtraPropAddObj> addPropNodeMap = doHero.addPropNodeMap;
                if (!addPropNodeMap.ContainsKey(propId))
                {
                    addPropNodeMap.Add(propId, new ExtraPropAddObj(propId));
                }
                ExtraPropAddObj addProp = addPropNodeMap[propId];
                addProp.CreateOrGetNode(buff.objId).Value += addValue;
                addProp.CalFinalResult(doHero);
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectSuckProp.DoEffectInner buff:{0}-{1} prop:{2} beHero:{3}-{4}-{5} doHero:{6}-{7}-{8}"
                            , buff.objId, buff.DescId, propId, beHero.objId, beHero.DescId, subValue, doHero.objId, doHero.DescId, addValue);
            }
        }

        /// <summary>
        /// This buff's nodes are looked up in both maps on both heroes. Recalculation happens only
        /// where RemoveNode reports true.
        /// </summary>
        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            CSPropIDType propId = (CSPropIDType)BuffEffectRelativeProp.GetPropId(desc.param1);
            if (!HeroProp.IsValidProp(propId))
                return;
            ExtraPropAddObj addProp;
            if (buff.owner.addPropNodeMap.TryGetValue(propId, out addProp) && addProp.RemoveNode(buff.objId))
            {
                addProp.CalFinalResult(buff.owner);
            }
            ExtraPropMulObj mulProp;
            if (buff.owner.mulPropNodeMap.TryGetValue(propId, out mulProp) && mulProp.RemoveNode(buff.objId))
            {
                mulProp.CalFinalResult(buff.owner);
            }
            if (buff.caster.addPropNodeMap.TryGetValue(propId, out addProp) && addProp.RemoveNode(buff.objId))
            {
                addProp.CalFinalResult(buff.caster);
            }
            if (buff.caster.mulPropNodeMap.TryGetValue(propId, out mulProp) && mulProp.RemoveNode(buff.objId))
            {
                mulProp.CalFinalResult(buff.caster);
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectSuckProp.RemoveEffectInner buff:{0}-{1}", buff.objId, buff.DescId);
            }
        }
    }
}
