using ProtoCSClass;

namespace GameLogic
{
    //添加属性值等于目标上特殊标记值*万分比
    internal class BuffEffectAddPropBySign : BuffEffectBase
    {
        /// <summary>
        /// Adds a spellExtraProp influence with condition BUFF_SIGN. param3..param5 are passed
        /// through unchanged as node param1..param3.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam,
            int hitIdx, EffectDesc desc)
        {
            int id = BuffEffectRelativeProp.GetPropId(desc.param1);
            // An unmapped param1 gives 0. The effect then logs an error and adds nothing.
            if (id == 0)
            {
                battle.Error("BuffEffectAddPropBySign.DoEffectInner buff:{0} prop:{1} error", buff.DescId,
                    desc.param1);
                return;
            }

            DamageInfluenceNode node = new DamageInfluenceNode()
            {
                buffId = buff.DescId,
                buffObjId = buff.objId,
                index = 0,
                cond = (int)SpellExtraEffectType.CasterTargetSignCount,
                condParam1 = id,
                effectSpellType = desc.param2,
                param1 = desc.param3,
                param2 = desc.param4,
                param3 = desc.param5,
            };

            buff.owner.AddDamageInfluence(DamageInfluenceType.spellExtraProp, node);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace(
                    "BuffEffectAddPropBySign.DoEffectInner hero {0}-{1} buff {2} cond {3}-{4}-{5} param {6} {7}",
                    buff.owner.objId, buff.owner.DescId, buff.DescId, node.cond, node.condParam1,
                    node.effectSpellType, node.param1, node.param2);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            // Removal is keyed on buff.objId and index 0, the same pair used when the node was
            // added.
            buff.owner.RemoveDamageInfluence(DamageInfluenceType.spellExtraProp, buff.objId, 0);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddPropBySign.RemoveEffectInner hero {0}-{1} buff {2}",
                    buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
        }
    }
}
