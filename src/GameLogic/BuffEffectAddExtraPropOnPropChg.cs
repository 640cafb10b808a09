using System.Linq;
using ProtoCSClass;

namespace GameLogic
{
    // 属性变化的同时，也会附加其他属性的变化
    internal class BuffEffectAddExtraPropOnPropChg : BuffEffectBase
    {
        /// <summary>
        /// Registers one rule on the owner. A change of prop param1 also changes prop param4, under
        /// condition param2/param3 and rule param5/param6. The spell id, source prop and target
        /// prop together are the key. A second add with the same key is logged and ignored, so a
        /// rule is never registered twice.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddExtraPropOnPropChg.DoEffectInner hero {0}-{1} buff {2} srcPropId {3} targetPropId {4}", buff.owner.objId, buff.owner.DescId, buff.DescId, desc.param1, desc.param4);
            }

            var found = buff.owner.heroPropChgList.FirstOrDefault(d =>
            {
                return d.createSpellId == buff.DescId && d.srcPropId == desc.param1 && d.targetPropId == desc.param4;
            });

            if (found != null)
            {
                battle.Error("BuffEffectAddExtraPropOnPropChg.DoEffectInner hero {0}-{1} buff {2} srcPropId {3} targetPropId {4} already exist", buff.owner.objId, buff.owner.DescId, buff.DescId, desc.param1, desc.param4);
                return;
            }

            found = new HeroPropChgData();
            found.createSpellId = buff.DescId;
            found.srcPropId = desc.param1;
            found.cond = desc.param2;
            found.condParam1 = desc.param3;
            found.targetPropId = desc.param4;
            found.rule = desc.param5;
            found.ruleParam1 = desc.param6;
            buff.owner.heroPropChgList.Add(found);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddExtraPropOnPropChg.RemoveEffectInner hero {0}-{1} buff {2} srcPropId {3} targetPropId {4}", buff.owner.objId, buff.owner.DescId, buff.DescId, desc.param1, desc.param4);
            }

            // Removes only the first entry with the same key. A missing entry is not an error.
            int index = buff.owner.heroPropChgList.FindIndex(d =>
            {
                return d.createSpellId == buff.DescId && d.srcPropId == desc.param1 && d.targetPropId == desc.param4;
            });

            if (index >= 0)
            {
                buff.owner.heroPropChgList.RemoveAt(index);
            }
        }

        /// <summary>
        /// One registered rule cannot be partly undone, so layer removal only logs.
        /// </summary>
        protected override void RemoveEffectByLayerInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc, int rmLayer)
        {
            battle.Error("BuffEffectAddExtraPropOnPropChg.RemoveEffectByLayerInner Can Not Remove By Layer");
        }
    }
}
