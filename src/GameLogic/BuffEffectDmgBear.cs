using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// bear of hero's damage to 
    /// @param1 trams hp rate to target
    /// </summary>
    class BuffEffectDmgBear : BuffEffectBase
    {
        /// <summary>
        /// Makes the caster bear the owner's damage at rate param1. Skipped when either hero is
        /// dead or the buff is on its own caster, so a hero never bears its own damage.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if((buff.caster.IsDead() || buff.owner.IsDead()) || (buff.owner.objId == buff.caster.objId))
            {
                if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectDmgTrans.DoEffectInner fail {0}", buff.DescId);
                }
                return;
            }
            DmgBearParam dmgBear = new DmgBearParam()
            {
                spellId = buff.SpellId, 
                spellLevel = buff.Level, 
                tramRate= desc.param1,
                targetObjId = buff.caster.objId, 
                castSeq = battle.GenCastSpellSeq()
            };
            // The cast sequence is kept in the buff args so removal can tell whether the owner's
            // record still belongs to this buff.
            args.arg1 = dmgBear.castSeq;
            if(buff.owner.dmgBear != null)
            {
                if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectDmgTrans.DoEffectInner hero:{0}-{1} bear is override", buff.owner.objId, buff.owner.DescId);
                }
            }
            // Only one bearer record is kept per owner, and a newer buff replaces the existing
            // one.
            buff.owner.dmgBear = dmgBear;
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDmgTrans.DoEffectInner caster:{0}-{1} owner:{2}-{3} buff:{4}", buff.caster.objId, buff.caster.DescId, buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDmgTrans.RemoveEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }
            // The record is cleared only if no later buff has replaced it, so removing an older
            // buff leaves the newer bearer in place.
            if(buff.owner.dmgBear != null && buff.owner.dmgBear.castSeq == args.arg1)
            {
                buff.owner.dmgBear = null;
            }
        }
    }
}
