using System.Linq;
using ProtoCSClass;

namespace GameLogic
{
    //基础属性相关
    internal class BuffEffectRelativeProp : BuffEffectBase
    {
        /// <summary>
        /// Keeps one relativeProp node per pair of buff objId and args.index. A repeated execution
        /// with the same index reuses the existing node, so the influence does not stack.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam,
            int hitIdx, EffectDesc desc)
        {
            DamageInfluenceFactor factor = buff.owner.GetDmgInfluenceFactor(DamageInfluenceType.relativeProp);
            // The owner has no relativeProp factor. The effect is logged and nothing is added.
            if (factor == null)
            {
                battle.Error("BuffEffectRelativeProp.DoEffectInner hero {0}-{1} relativeProp is null", buff.owner.objId,
                    buff.owner.DescId);
                return;
            }

            int param = GetPropId(desc.param1);
            if (param == 0)
            {
                battle.Error("BuffEffectRelativeProp.DoEffectInner invalid param1 {0}", desc.param1);
                return;
            }
            // A node that is found is kept as it is; its values are not refreshed from desc.
            var node = factor.infList.FirstOrDefault(n => n.buffObjId == buff.objId && n.index == args.index);
            if (node == null)
            {
                // param1 holds the property id, param2 the value from desc.param2, and cdMs
                // desc.param3. The condition and its two parameters come from param4..param6.
                node = new DamageInfluenceNode()
                {
                    buffId = buff.DescId,
                    buffObjId = buff.objId,
                    index = args.index,
                    cond = desc.param4,
                    condParam1 = desc.param5,
                    condParam2 = desc.param6,
                    param1 = param,
                    param2 = desc.param2,
                    cdMs = desc.param3,
                };
                buff.owner.AddDamageInfluence(DamageInfluenceType.relativeProp, node);
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace(
                    "BuffEffectRelativeProp.DoEffectInner target {0}-{1} buff {2} cond {3} prop {4} propVal {5}",
                    buff.owner.objId, buff.owner.DescId, buff.DescId, (SpellConditionType) desc.param4,
                    (CSPropIDType)node.param1, node.param2);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args,
            EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectRelativeProp.DoEffectInner target {0}-{1} buff {2}",
                    buff.owner.objId, buff.owner.DescId, buff.DescId);
            }

            DamageInfluenceFactor factor = buff.owner.GetDmgInfluenceFactor(DamageInfluenceType.relativeProp);
            if (factor == null)
            {
                battle.Error("BuffEffectRelativeProp.RemoveEffectInner hero {0}-{1} relativeProp is null",
                    buff.owner.objId, buff.owner.DescId);
                return;
            }

            // Removes only the node for this args.index. Other indexes of the same buff stay in
            // place.
            buff.owner.RemoveDamageInfluence(DamageInfluenceType.relativeProp, buff.objId, args.index);
        }

        /// <summary>
        /// Maps config codes 1..8 to property ids. Any other code returns 0, which every caller
        /// shown treats as invalid.
        /// </summary>
        public static int GetPropId(int param1)
        {
            switch (param1)
            {
                case 1:
                    return (int) CSPropIDType.BonusMin;
                case 2:
                    return (int) CSPropIDType.BonusMax;
                case 3:
                    return (int) CSPropIDType.ArmorMin;
                case 4:
                    return (int) CSPropIDType.ArmorMax;
                case 5:
                    return (int) CSPropIDType.Dmg;
                case 6:
                    return (int) CSPropIDType.Cure;
                case 7:
                    return (int) CSPropIDType.HpLimit;
                case 8:
                    return (int) CSPropIDType.BackDmg;
                default:
                    return 0;
            }
        }
    }
}
