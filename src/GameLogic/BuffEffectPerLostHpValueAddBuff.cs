using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// PerLostHpValueAddBuff
    /// param1 param1Lose hp value per add time
    /// @param2 add buffId
    /// @param3 add buff level
    /// arg struct
    /// a1 addStackCount
    /// </summary>
    class BuffEffectPerLostHpValueAddBuff : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectPerLostHpValueAddBuff.DoEffectInner hero {0}-{1} buff {2} param {3}-{4}-{5}", buff.owner.objId, buff.owner.DescId, buff.DescId, desc.param1, desc.param2, desc.param3);
            }

            // Counts whole multiples of param1 lost since the buff was added, minus those already
            // rewarded in arg1. For example, param1 500, 1700 lost and arg1 1 give 2 new stacks.
            long lostHp = buff.owner.lostHp - buff.ownerLostHpOnBuffAdd;
            long addCount = lostHp/desc.param1 - args.arg1;
            // Only the rewarded count is stored, so a leftover partial multiple still counts
            // toward later calls.
            if(addCount <= 0)
            {
                if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectPerLostHpValueAddBuff.DoEffectInner hero {0}-{1} buff {2} lose {3} not enough", buff.owner.objId, buff.owner.DescId, buff.DescId, lostHp);
                }
                return;
            }
            args.arg1 += addCount;
            
            // Stacks always go to the owner.
            SpellEffectAddBuff.AddBuff(battle, buff.caster, buff.owner, desc.param2, desc.param3, (int)addCount, 0, castParam, hitIdx);
        }
        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectPerLostHpValueAddBuff.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
        }
    }
}
