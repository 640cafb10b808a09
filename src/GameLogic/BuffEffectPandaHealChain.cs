using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// panda heal chain
    /// @param1 dmgToHealRate
    /// @param2 enemyDieHealFriendRate
    /// @param3 friendDeadlyHitHealRate
    /// @param4 show buff
    /// @param5 Second level limit
    /// @param6 sec_limit
    /// </summary>
    class BuffEffectPandaHealChain : BuffEffectBase
    {
        /// <summary>
        /// Links the owner to one living enemy of the caster. Both heroes hold the same
        /// PandaHealChain object.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle , BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero caster = buff.caster;
            BattleHero target = buff.owner;

            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectPandaHealChain.DoEffectInner caster {0}-{1} owner {2}-{3} hitIdx {4}", caster.objId, caster.DescId, target.objId, target.DescId, hitIdx);
            }

            var enemyList = BattleHeroSvc.GetAliveEnemy(battle, caster);
            if(enemyList.Count == 0)
            {
                return;
            }

            // Boss or Monster types win over others, then the lowest hp rate wins. On a tie, the
            // earlier enemy in the list is kept.
            BattleHero chainTarget = enemyList[0];
            bool chainTargetIsBoss = chainTarget.heroType == HeroType.Boss || chainTarget.heroType == HeroType.Monster;
            int chainTargetHpRate = chainTarget.GetHpRate();

            for(var i = 1; i < enemyList.Count; i++)
            {
                var h = enemyList[i];
                bool hIsBoss = h.heroType == HeroType.Boss || h.heroType == HeroType.Monster;
                int hHpRate = h.GetHpRate();

                if((hIsBoss && chainTargetIsBoss == false) ||
                    (hIsBoss == chainTargetIsBoss && hHpRate < chainTargetHpRate))
                {
                    chainTarget = h;
                    chainTargetIsBoss = hIsBoss;
                    chainTargetHpRate = hHpRate;
                }
            }

            #region 移除之前在施加保护状态
            // An existing chain on the owner or on the chosen enemy is broken first by removing
            // its effect buff from that chain's friend.
            if(target.pandaHealChain != null)
            {
                SpellBuffSvc.RemoveBuff(target.Battle, target.pandaHealChain.friend, target.pandaHealChain.effectBuffId, 0, BuffRemoveEvent.SpellRemove, castParam.SpellId);
            }
            if(chainTarget.pandaHealChain != null)
            {
                SpellBuffSvc.RemoveBuff(target.Battle, chainTarget.pandaHealChain.friend, chainTarget.pandaHealChain.effectBuffId, 0, BuffRemoveEvent.SpellRemove, castParam.SpellId);
            }
            #endregion

            // If either link survives those removals, no new chain is built, so a hero never holds
            // two chains.
            if(target.pandaHealChain != null || chainTarget.pandaHealChain != null)
            {
                battle.Error("BuffEffectPandaHealChain.DoEffectInner target {0}-{1} or chainTarget {2}-{3} already be chained", target.objId, target.DescId, chainTarget.objId, chainTarget.DescId);
                return;
            }

            // Goes on only if a buff with this DescId is still on the owner after the removals
            // above.
            var existingBuff = SpellBuffSvc.GetBuff(target, buff.DescId);
            if(existingBuff == null)
            {
                battle.Error("BuffEffectPandaHealChain.DoEffectInner target {0}-{1} or chainTarget {2}-{3} checkBuff is null", target.objId, target.DescId, chainTarget.objId, chainTarget.DescId);
                return;
            }

            #region 添加标记BUFF
            // The chain enemy is set on castParam before the show buff is added. castParam keeps
            // this value after the call.
            castParam.newBuffAttacker = chainTarget;
            // The show buff uses this buff's remaining time as its duration.
            var buffInst = SpellEffectAddBuff.AddBuff(battle, caster, target, desc.param4, 1, 1, buff.remainTime, castParam, 1);
            if(buffInst == null)
            {
                battle.Error("BuffEffectPandaHealChain.DoEffectInner add show Buff {0} failed", desc.param4);
                return;
            }
            #endregion

            PandaHealChain data = new PandaHealChain()
            {
                enemy = chainTarget,
                caster = buff.caster,
                dmgToHealRate = desc.param1,
                enemyDieHealFriendRate = desc.param2,
                friend = target,
                friendDeadlyHitHealRate = desc.param3,
                effectBuffId = buff.DescId,
                effectBuffLevel = buff.Level,
                showBuffId = desc.param4
            };
            // When param5 is 1, the second heal is capped from the owner's max HP. For example,
            // hpMax 10000 and param6 300 give 3000.
            if(desc.param5 == 1)// 二次治疗上限
            {
                data.secHealLimit = target.GetHpMax() * desc.param6/1000;
            }
            // Both links are set last, after every early return, so a failed setup leaves no
            // half-linked pair.
            target.pandaHealChain = data;
            chainTarget.pandaHealChain = data;
        }

        protected override void RemoveEffectInner(BattleObj battle , BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            var caster = buff.caster;
            var target = buff.owner;
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectPandaHealChain.RemoveEffectInner caster {0}-{1} owner {2}-{3}", caster.objId, caster.DescId, target.objId, target.DescId);
            }
            
            if(target.pandaHealChain == null)
            {
                battle.Error("BuffEffectPandaHealChain.RemoveEffectInner owner {0}-{1} no chain data", target.objId, target.DescId);
                return;
            }

            // The enemy side is cleared through the shared record before the owner's own link is
            // nulled, because that record is the only path to the enemy.
            SpellBuffSvc.RemoveBuff(battle, target, target.pandaHealChain.showBuffId, 0, BuffRemoveEvent.SpellRemove, buff.DescId);
            target.pandaHealChain.enemy.pandaHealChain = null;
            target.pandaHealChain = null;
        }
    }
}
