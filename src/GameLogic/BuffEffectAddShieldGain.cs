using System.Linq;


namespace GameLogic
{
    // buff效果类型
    //136 启用获盾量变动
    class BuffEffectAddShieldGain : BuffEffectBase
    {
        /// <summary>
        /// Adds one shieldGain influence node per buff instance and hit index (args.index), so a
        /// multi-hit buff can hold one node per hit.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args,SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {

            var influenceFactor = BattleHeroSvc.GetDmgInfluenceFactor(buff.owner, DamageInfluenceType.shieldGain);
            // Without a shieldGain factor on the owner there is nothing to attach to, and the buff
            // has no effect.
            if (influenceFactor == null)
            {
                battle.Error("BuffEffectAddShieldGain.DoEffectInner hero {0}-{1} shieldGain is null", buff.owner.objId, buff.owner.DescId);
                return;
            }
            // 查找对应buff和段数的属性
            DamageInfluenceNode node = influenceFactor.infList.FirstOrDefault(n => n.buffObjId == buff.objId && n.index == args.index);
            // Only a new buff/index pair adds a node, so re-running the same hit never stacks the
            // gain; an existing node keeps its first params.
            if (node == null)
            {
                node = new DamageInfluenceNode()
                {
                    buffId = buff.DescId,
                    buffObjId = buff.objId,
                    index = args.index, // 参数部分存储段数
                    cond = desc.param1,
                    param1 = desc.param2,         // 加盾量(万分比)
                    param2 = desc.param3,
                    param3 = desc.param4,
                    param4 = desc.param5,
                };
                BattleHeroSvc.AddDamageInfluence(buff.owner, DamageInfluenceType.shieldGain, node);
            }

            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddShieldGain.DoEffectInner target {0}-{1} buff {2} param {3} {4} {5} {6}", buff.owner.objId, buff.owner.DescId, buff.DescId, node.param1, node.param2, node.param3, node.param4);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddShieldGain.DoEffectInner target {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }

            var influenceFactor = BattleHeroSvc.GetDmgInfluenceFactor(buff.owner, DamageInfluenceType.shieldGain);
            if (influenceFactor == null)
            {
                battle.Error("BuffEffectAddShieldGain.RemoveEffectInner hero {0}-{1} relativeProp is null", buff.owner.objId, buff.owner.DescId);
                return;
            }

            // Removal uses the same buffObjId and index key as the lookup on apply, so only this
            // hit's node goes.
            BattleHeroSvc.RemoveDamageInfluence(buff.owner, DamageInfluenceType.shieldGain, buff.objId, args.index);
        }
    }
}
