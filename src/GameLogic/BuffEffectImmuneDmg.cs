using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// immune N damage with spellRangeType
    /// @param1 count of immune
    /// @param2 dmgSpellRangeType
    /// @param3 dmgImmuneHpLimitType
    /// @param4 dmg
    /// </summary>
    class BuffEffectImmuneDmg : BuffEffectBase
    {
        /// <summary>
        /// Fills the owner's single damage-immunity record from the buff params.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectImmuneDmg.DoEffectInner caster {0}-{1} target {2}-{3}", buff.caster.objId, buff.caster.DescId, buff.owner.objId, buff.owner.DescId);
            }
            
            DmgImmuneEx dmgImmune = buff.owner.spellExt.dmgImmuneEx;
            // The count only grows. Range type, limit type and damage are always overwritten by
            // the latest buff.
            if(dmgImmune.dmgImmuneCount < desc.param1)
            {
                dmgImmune.dmgImmuneCount = desc.param1;
            }
            dmgImmune.dmgImmuneSpellRangeType = (SpellRangeType)desc.param2;
            dmgImmune.dmgImmuneBuffId = buff.DescId;
            dmgImmune.dmgImmuneHpLimitType = desc.param3;
            dmgImmune.dmg = desc.param4;
            
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectImmuneDmg.DoEffectInner immune {0} count {1} dmgImmuneHpLimitType {2} dmg {3}", desc.param2, desc.param1, desc.param3, desc.param4);
            }
        }
        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectImmuneDmg.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
            // Every field goes back to zero or None whichever buff wrote it last, so one removal
            // ends immunity granted by any overlapping buff.
            DmgImmuneEx dmgImmune = buff.owner.spellExt.dmgImmuneEx;
            dmgImmune.dmgImmuneCount = 0;
            dmgImmune.dmgImmuneSpellRangeType = SpellRangeType.None;
            dmgImmune.dmgImmuneBuffId = 0;
            dmgImmune.dmgImmuneHpLimitType = 0;
            dmgImmune.dmg = 0;
        }
    }
}
