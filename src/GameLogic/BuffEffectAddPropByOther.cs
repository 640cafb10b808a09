using ProtoCSClass;

namespace GameLogic
{
    //添加属性值等于当前对方属性值*万分比
    internal class BuffEffectAddPropByOther : BuffEffectBase
    {
        /// <summary>
        /// Adds a spellExtraProp influence with condition COUNT. param3..param6 are passed through
        /// unchanged as node param1..param4.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam,
            int hitIdx, EffectDesc desc)
        {
            int id = BuffEffectRelativeProp.GetPropId(desc.param1);
            // An unmapped param1 gives 0. The effect then logs an error and adds nothing.
            if (id == 0)
            {
                battle.Error("BuffEffectAddPropByOther.DoEffectInner buff:{0} prop:{1} error", buff.DescId,
                    desc.param1);
                return;
            }

            DamageInfluenceNode node = new DamageInfluenceNode()
            {
                buffId = buff.DescId,
                buffObjId = buff.objId,
                index = 0,
                cond = (int)SpellExtraEffectType.CasterPropAboveRate,
                condParam1 = id,
                effectSpellType = desc.param2,
                param1 = desc.param3,
                param2 = desc.param4,
                param3 = desc.param5,
                param4 = desc.param6,
            };

            buff.owner.AddDamageInfluence(DamageInfluenceType.spellExtraProp, node);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace(
                    "BuffEffectPropAboveAddOther.DoEffectInner hero {0}-{1} buff {2} param {3}-{4}-{5}-{6}",
                    buff.owner.objId, buff.owner.DescId, buff.DescId, desc.param1, desc.param2, desc.param3,
                    desc.param4);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            // Removal is keyed on buff.objId and index 0, the same pair used when the node was
            // added.
            buff.owner.RemoveDamageInfluence(DamageInfluenceType.spellExtraProp, buff.objId, 0);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddPropByOther.RemoveEffectInner hero {0}-{1} buff {2}",
                    buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
        }
    }
}
