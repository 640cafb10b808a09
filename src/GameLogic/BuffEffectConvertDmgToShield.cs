
namespace GameLogic
{
    /// <summary>
    /// Only stores the shield buff id and rate on the buff instance; no conversion happens in this
    /// class.
    /// </summary>
    class BuffEffectConvertDmgToShield : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args,SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero src = buff.caster;
            BattleHero dst = buff.owner;
            
            buff.convertDmgToShieldBuffId = desc.param1;
            buff.convertDmgToShieldRate = desc.param2;

            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)    
            {
                battle.Trace("BuffEffectConvertDmgToShield.DoEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5} convertDmgToShieldBuffId {6}", src.objId, src.DescId, dst.objId, dst.DescId, buff.objId, buff.DescId, buff.convertDmgToShieldBuffId);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            BattleHero src = buff.caster;
            BattleHero dst = buff.owner;

            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectConvertDmgToShield.RemoveEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5}", src.objId, src.DescId, dst.objId, dst.DescId, buff.objId, buff.DescId);
            }

            // Only the id is reset to 0 on removal; the rate keeps its value.
            buff.convertDmgToShieldBuffId = 0;
        }

    }
}
