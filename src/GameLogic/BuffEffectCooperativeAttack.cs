using System.Collections.Generic;
using System.Linq;

namespace GameLogic
{
    /// <summary>
    //1. 指定自己和某友方英雄一起攻击当前目标。
    //	a. 主机做合法性校验。
    //	b. 相关表现：当自己与目标距离小于一个阈值时，自己不再移动，播放攻击技能表现。
    //	c. 友方英雄与自己和目标的距离为2倍自己与目标的距离，前后搭配好，相互不重叠。
    //	d. 自己死亡、目标死亡或者到达指定时长价格效果。
    //	e. 增加效果
    /// </summary>
    class BuffEffectCooperativeAttack : BuffEffectBase
    {
        /// <summary>
        /// Puts the owner on the caster's sync list. The owner is paired with the caster only if
        /// the caster's current view target is alive and not the owner's friend.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args,SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectCooperativeAttack.DoEffectInner caster {0}-{1} target {2}-{3}", 
                            buff.caster.objId, buff.caster.DescId, buff.owner.objId, buff.owner.DescId);
            }

            if (buff.caster.aiData._herosNeedSyncAttackTarget == null)
            {
                buff.caster.aiData._herosNeedSyncAttackTarget = new List<BattleHero>();
            }
            var herosNeedSyncAttackTarget = buff.caster.aiData._herosNeedSyncAttackTarget;

            // The owner is added once, so repeated executions do not duplicate it.
            var buffOwnNode = herosNeedSyncAttackTarget.FirstOrDefault(h => h == buff.owner);
            if(buffOwnNode == null)
            {
                // 加入保护单位
                herosNeedSyncAttackTarget.Add(buff.owner);
            }

            var attackTarget = buff.caster.aiData._targetInView;
            if (attackTarget != null && !attackTarget.isDead && !BattleHeroSvc.CheckIsFriend(buff.owner, attackTarget))
            {
                if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectCooperativeAttack.DoEffectInner cooperative attack target {0}-{1}", attackTarget.objId, attackTarget.DescId);
                }
                buff.owner.cooperativePartner = buff.caster;
                buff.owner.cooperativeAttackTarget = attackTarget;
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectCooperativeAttack.RemoveEffectInner caster {0}-{1} target {2}-{3}",
                            buff.caster.objId, buff.caster.DescId, buff.owner.objId, buff.owner.DescId);
            }
            // Without a partner, no pairing was made, so only the caster's list is cleaned. Otherwise
            // cleanup goes through the partner's list, not buff.caster.
            if (buff.owner.cooperativePartner == null)
            {
                if (buff.caster.aiData._herosNeedSyncAttackTarget != null)
                {
                    buff.caster.aiData._herosNeedSyncAttackTarget.Remove(buff.owner);
                }
                return;
            }
            var herosNeedSyncAttackTarget = buff.owner.cooperativePartner.aiData._herosNeedSyncAttackTarget;
            // Partner and target are reset only when the partner's list exists.
            if (herosNeedSyncAttackTarget != null)
            {
                herosNeedSyncAttackTarget.Remove(buff.owner);
                buff.owner.cooperativePartner = null;
                buff.owner.cooperativeAttackTarget = null;
            }

        }

    }
}
