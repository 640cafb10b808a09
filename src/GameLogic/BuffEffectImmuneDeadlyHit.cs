using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// immune N deadly hit
    /// @param1 count of immune
    /// @param2 eval rune value flag
    /// @param3 rune value index
    /// </summary>
    class BuffEffectImmuneDeadlyHit : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectImmuneDeadlyHit.DoEffectInner caster {0}-{1} target {2}-{3}", buff.caster.objId, buff.caster.DescId, buff.owner.objId, buff.owner.DescId);
            }
            
            // The count is param1, plus a rune value when param2 is 1. For example, param1 2 with
            // rune value 1 gives 3.
            int count = desc.param1;
            if(desc.param2 == 1)
            {
                count += BattleSpellRuneSvc.GetRuneValue(buff.owner, desc.param3);
            }
            
            // The larger count is kept, so reapplying never lowers the remaining immunities. The
            // buff id always moves to the latest buff.
            if(buff.owner.spellExt.immuneDeadlyHitCount < count)
            {
                buff.owner.spellExt.immuneDeadlyHitCount = count;
            }
            buff.owner.spellExt.immuneDeadlyHitBuffId = buff.DescId;
            
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectImmuneDeadlyHit.DoEffectInner immune count {0}", count);
            }
        }
        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectImmuneDeadlyHit.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
            // Both fields are reset no matter which buff last set them.
            buff.owner.spellExt.immuneDeadlyHitCount = 0;
            buff.owner.spellExt.immuneDeadlyHitBuffId = 0;
        }
    }
}
