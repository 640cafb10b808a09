using ProtoCSClass;

namespace GameLogic
{
    //添加属性值等于目标损失HP/MAXHP万分比
    internal class BuffEffectAddPropByTargetLoseHpRate : BuffEffectBase
    {
        /// <summary>
        /// Adds a spellExtraProp influence with condition TARGET_LOSE_HP_RATE. This is a different
        /// enum member from TARGET_LOSS_HP_RATE, so keep the two apart.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam,
            int hitIdx, EffectDesc desc)
        {
            int id = BuffEffectRelativeProp.GetPropId(desc.param1);
            // An unmapped param1 gives 0. The effect then logs an error and adds nothing.
            if (id == 0)
            {
                battle.Error("BuffEffectAddPropByTargetLoseHpRate.DoEffectInner buff:{0} prop:{1} error", buff.DescId,
                    desc.param1);
                return;
            }

            DamageInfluenceNode node = new DamageInfluenceNode()
            {
                buffId = buff.DescId,
                buffObjId = buff.objId,
                index = 0,
                cond = (int)SpellExtraEffectType.TargetLoseHpRate,
                condParam1 = id,
                effectSpellType = desc.param2,
                param1 = desc.param3
            };
            buff.owner.AddDamageInfluence(DamageInfluenceType.spellExtraProp, node);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace(
                    "BuffEffectAddPropByTargetLoseHpRate.DoEffectInner hero {0}-{1} buff {2} cond {3}-{4}-{5} param {6}",
                    buff.owner.objId, buff.owner.DescId, buff.DescId, node.cond, node.condParam1,
                    node.effectSpellType, node.param1);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            // Removal is keyed on buff.objId and index 0, the same pair used when the node was
            // added.
            buff.owner.RemoveDamageInfluence(DamageInfluenceType.spellExtraProp, buff.objId, 0);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddPropByTargetLoseHpRate.RemoveEffectInner hero {0}-{1} buff {2}",
                    buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
        }
    }
}
