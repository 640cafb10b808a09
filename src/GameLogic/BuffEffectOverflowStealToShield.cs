using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// overflow life steal to shield
    /// @param1 show buff id
    /// @param2 transRate
    /// @param3 max shield hp rate
    /// </summary>
    class BuffEffectOverflowStealToShield : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Only the first such buff on an owner takes effect. Later ones return before storing
            // anything.
            if(buff.owner.overflowStealShield != null)
                return;
            
            buff.owner.overflowStealShield = new OverflowStealShield()
            {
                transRate = desc.param2,
                buffId = desc.param1,
                srcBuff = buff
            };
            if(desc.param3 > 0)
            {
                // The cap is fixed from max HP at apply time. For example, hpMax 8000 and param3
                // 250 give 2000. With param3 at 0 or below, no cap is set here.
                buff.owner.overflowStealShield.maxSheild = (buff.owner.GetHpMax()) * desc.param3/1000;
            }
            
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectOverflowStealToShield hero {0}-{1} buff {2} shieldBuff {3}", buff.owner.objId, buff.owner.DescId, buff.DescId, desc.param1);
            }
        }
        
        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            OverflowStealShield buffInst = buff.owner.overflowStealShield;
            // Only the buff that created the record may clear it, so removing an ignored later
            // buff keeps the first shield active.
            if(buffInst != null && buffInst.srcBuff.objId == buff.objId)
            {
                buff.owner.overflowStealShield = null;
                if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectOverflowStealToShield.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
                }
            }
        }
    }
}
