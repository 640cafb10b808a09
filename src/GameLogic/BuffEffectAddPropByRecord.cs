using ProtoCSClass;

namespace GameLogic
{
    //添加属性值等于数据表数值 + 施法者攻击*千分比
    internal class BuffEffectAddPropByRecord : BuffEffectBase
    {
        /// <summary>
        /// Adds a spellExtraProp influence with condition TARGET_LOSE_HP_RATE. Its rate is param3
        /// plus an optional part based on the caster's attack, fixed when the effect runs.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam,
            int hitIdx, EffectDesc desc)
        {
            int id = BuffEffectRelativeProp.GetPropId(desc.param1);
            // An unmapped param1 gives 0. The effect then logs an error and adds nothing.
            if (id == 0)
            {
                battle.Error("BuffEffectAddPropByRecord.DoEffectInner buff:{0} prop:{1} error", buff.DescId,
                    desc.param1);
                return;
            }

            // Example: param3 500, caster Atk 8000, param5 150 gives 500 + 8000 * 150 / 1000 =
            // 1700.
            long rate = desc.param3 + GetExtraValue(buff, desc.param4, desc.param5, desc.param6);
            DamageInfluenceNode node = new DamageInfluenceNode()
            {
                buffId = buff.DescId,
                buffObjId = buff.objId,
                index = 0,
                cond = (int)SpellExtraEffectType.RecordValue,
                condParam1 = id,
                effectSpellType = desc.param2,
                param1 = rate
            };
            buff.owner.AddDamageInfluence(DamageInfluenceType.spellExtraProp, node);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace(
                    "BuffEffectAddPropByRecord.DoEffectInner hero {0}-{1} buff {2} cond {3}-{4}-{5} param {6}",
                    buff.owner.objId, buff.owner.DescId, buff.DescId, node.cond, node.condParam1,
                    node.effectSpellType, node.param1);
            }
        }

        /// <summary>
        /// Type 1 is the only type handled; any other type adds 0. Attack is multiplied as a long
        /// before the division by 1000.
        /// </summary>
        private static long GetExtraValue(BattleBuff buff, int type, int param1, int param2)
        {
            long extraParam = 0;
            if (type == 1)
            {
                extraParam = buff.caster.GetPropNoCheck(CSPropIDType.Atk) * param1 / 1000;
            }

            return extraParam;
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
