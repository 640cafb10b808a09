using ProtoCSClass;

namespace GameLogic
{
    //英雄持有buff的英雄，英雄基础属性（atk，def，hp）根据目标最大血量，追加伤害数值
    internal class BuffEffectAddPropByTargetMaxHp : BuffEffectBase
    {
        /// <summary>
        /// Adds a spellExtraProp influence on the owner with condition HP_USER_MAX. The property
        /// comes from desc.param1 through BuffEffectRelativeProp.GetPropId.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam,
            int hitIdx, EffectDesc desc)
        {
            int id = BuffEffectRelativeProp.GetPropId(desc.param1);
            // Zero means param1 is not one of the mapped codes 1..8. The effect is logged and
            // nothing is added.
            if (id == 0)
            {
                battle.Error("BuffEffectAddPropByTargetMaxHp.DoEffectInner buff:{0} prop:{1} error", buff.DescId,
                    desc.param1);
                return;
            }

            long extraParam = 0;
            // A snapshot taken once, when the effect runs: owner property param5 times param6 per
            // mille, e.g. 5000 * 200 / 1000 = 1000. Later changes to that property are not
            // followed, and the division truncates.
            if (desc.param4 > 0)
            {
                extraParam = buff.owner.GetProp((CSPropIDType)desc.param5);
                extraParam = extraParam * desc.param6 / 1000;
            }
            DamageInfluenceNode node = new DamageInfluenceNode()
            {
                buffId = buff.DescId,
                buffObjId = buff.objId,
                index = 0,
                cond = (int)SpellExtraEffectType.TargetMaxHpRate,
                condParam1 = id,
                effectSpellType = desc.param2,
                param1 = desc.param3,
                param2 = desc.param4,
                param3 = (int)extraParam
            };
            buff.owner.AddDamageInfluence(DamageInfluenceType.spellExtraProp, node);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace(
                    "BuffEffectAddPropByTargetMaxHp hero {0}-{1} buff {2} cond {3}-{4}-{5} param {6}",
                    buff.owner.objId, buff.owner.DescId, buff.DescId, node.cond, node.condParam1,
                    node.effectSpellType, node.param1);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            // Index 0 matches the index given to the node when it was added.
            buff.owner.RemoveDamageInfluence(DamageInfluenceType.spellExtraProp, buff.objId, 0);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddPropByTargetMaxHp.RemoveEffectInner hero {0}-{1} buff {2}",
                    buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
        }
    }
}
