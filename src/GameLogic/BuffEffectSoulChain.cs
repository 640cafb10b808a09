using ProtoCSClass;
using System.Collections.Generic;
using System.Linq;

namespace GameLogic
{
    /// <summary>
    /// One chain exists per caster objId and buff DescId across the battle. Each owner joins once,
    /// and soulChainCount counts the chains it is in.
    /// </summary>
    class BuffEffectSoulChain : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            // buffLevel comes from the buff that creates the chain and is not updated when later
            // heroes join.
            SoulChainData chain = battle.soulChains.FirstOrDefault(s => s.casterId == buff.caster.objId && s.buffId == buff.DescId);
            if (chain == null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSoulChain.DoEffectInner caster {0} buff {1} create chain, add hero {2}", 
                        buff.caster.objId, buff.DescId, buff.owner.objId);
                }
                chain = new SoulChainData()
                {
                    casterId = buff.caster.objId,
                    buffId = buff.DescId,
                    buffLevel = buff.Level,
                };
                chain.heroList.Add(buff.owner);
                buff.owner.soulChainCount++;
                battle.soulChains.Add(chain);
            }
            else if (chain.heroList.FirstOrDefault(h => h == buff.owner) == null)
            {
                chain.heroList.Add(buff.owner);
                buff.owner.soulChainCount++;
            }
            else
            {
                battle.Error("BuffEffectSoulChain.DoEffectInner caster {0} buff {1} hero {2} already in chain", buff.caster.objId, buff.DescId, buff.owner.objId);
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectSoulChain.DoEffectInner caster {0} buff {1} hero {2} chainCount {3}",
                    buff.caster.objId, buff.DescId, buff.owner.objId, buff.owner.soulChainCount);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc effectDesc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectSoulChain.RemoveEffectInner caster {0} buff {1} owner {2}",
                    buff.caster.objId, buff.DescId, buff.owner.objId);
            }
            // This guard keeps the count from going below zero.
            if (buff.owner.soulChainCount > 0)
            {
                buff.owner.soulChainCount--;
            }
            // The loop runs backwards so RemoveAt(i) skips no chain. An emptied chain is dropped,
            // and the next add creates a fresh one.
            for (int i = battle.soulChains.Count - 1; i >= 0; i--)
            {
                SoulChainData chain = battle.soulChains[i];
                if (chain.casterId == buff.caster.objId && chain.buffId == buff.DescId)
                {
                    chain.heroList.Remove(buff.owner);
                    if (chain.heroList.Count == 0)
                    {
                        battle.soulChains.RemoveAt(i);
                    }
                }
            }
        }
    }
}
