using ProtoCSClass;
using System.Collections.Generic;
using Sog;

namespace GameLogic
{
    //英雄身上携带的buff限制承受的最大伤害
    internal class BuffEffectSetBeHurtMaxDmg : BuffEffectBase
    {
        /// <summary>
        /// Registers a cap per buff on the damage the owner takes from one hit. The owner's
        /// effective cap is the smallest cap registered.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam,
            int hitIdx, EffectDesc desc)
        {
            long maxHp = desc.param2;
            var type = desc.param1;
            // Type 1 is per mille of max HP, e.g. 20000 * 300 / 1000 = 6000. Any other type uses
            // param2 as a flat value.
            if (type == 1)
            {
                maxHp = (buff.owner.GetHpMax() * desc.param2 / 1000);
            }
            else if (type == 2)
            {
                maxHp = desc.param2;
            }

            // Zero or less is rejected, because ReCalHurtDmg uses 0 to mean that no cap is
            // registered.
            if (maxHp <= 0)
            {
                battle.Error("BuffEffectSetBeHurtMaxDmg.DoEffectInner buff {0} error param {1}-{2}", buff.DescId, desc.param1, desc.param2);
                return;
            }

            if (buff.owner.hurtMaxDmgMap == null)
            {
                buff.owner.hurtMaxDmgMap = new Dictionary<uint, OneHurtMaxDmg>();
            }

            // A buff registers only once. Running the effect again keeps the first cap.
            if (buff.owner.hurtMaxDmgMap.ContainsKey(buff.objId))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    TraceLog.Debug("BuffEffectSetBeHurtMaxDmg.DoEffectInner had return hero:{0}-{1} buff:{2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
                }
                return;
            }

            buff.owner.hurtMaxDmgMap.Add(buff.objId, new OneHurtMaxDmg() {buffObjId = buff.objId, maxDmg = maxHp});
            ReCalHurtDmg(buff.owner);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                TraceLog.Trace("BuffEffectSetBeHurtMaxDmg.DoEffectInner buff {0} owner {1} beHurtMaxDmg {2}", buff.objId, buff.owner.objId, maxHp);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (buff.owner.hurtMaxDmgMap != null)
            {
                // The cap is recalculated only when an entry was actually removed.
                if (buff.owner.hurtMaxDmgMap.Remove(buff.objId))
                {
                    ReCalHurtDmg(buff.owner);
                }
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    TraceLog.Trace("BuffEffectSetBeHurtMaxDmg.RemoveEffectInner buff {0} owner {1}", buff.objId, buff.owner.objId);
                }
            }
        }

        public static void ReCalHurtDmg(BattleHero hero)
        {
            long hurtDmg = 0;
            if (hero.hurtMaxDmgMap != null)
            {
                foreach (OneHurtMaxDmg oneHurtMaxDmg in hero.hurtMaxDmgMap.Values)
                {
                    // 0 means nothing has been picked yet, so the first entry is taken and then
                    // any smaller one. Caps {6000, 4000} give 4000.
                    if (oneHurtMaxDmg.maxDmg < hurtDmg || hurtDmg == 0)
                    {
                        hurtDmg = oneHurtMaxDmg.maxDmg;
                    }
                }
            }

            // The value is written even when the map is empty or null, so removing the last cap
            // resets it to 0.
            hero.hurtMaxDmg = hurtDmg;
        }
    }
}
