namespace GameLogic
{
    //! 表现为嘲讽的效果
    //! param1
    //! 0: 可普通攻击和技能攻击
    //! 1: 只能普通攻击
    internal class BuffEffectTaunt : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // An owner immune to control ignores this taunt completely, and any earlier taunt
            // stays in force.
            if (HeroStateSvc.ImmuneBeControlled(buff.owner, true))
                return;

            // Only one taunt is held at a time. The buff that set the previous taunt is removed
            // before this one takes over. Buffs already flagged needRemove are skipped.
            if (buff.owner.forceAttackBuffObjId > 0)
            {
                for (int i = 0, n = buff.owner.buffList.Count; i < n; ++i)
                {
                    var tbuff = buff.owner.buffList[i];
                    if (!tbuff.needRemove)
                    {
                        if (tbuff.objId == buff.owner.forceAttackBuffObjId)
                        {
                            SpellBuffSvc.RemoveBuffObj(battle, buff.owner, tbuff, 0, ProtoCSClass.BuffRemoveEvent.SpellRemove);
                            break;
                        }
                    }
                }
            }
            buff.owner.forceAttackBuffObjId = buff.objId;
            // param1 == 1 limits the owner to normal attacks. Any other value also allows skills.
            buff.owner.forceAttackOnlyNormalSpell = desc.param1 == 1;
            buff.owner.forceAttackTarget = buff.caster;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                Sog.TraceLog.Trace("BuffEffectTaunt.DoEffectInner buff {0} owner {1} forceAttackTarget {2} onlyNormalSpell {3}", buff.objId, buff.owner.objId, buff.owner.forceAttackTarget.objId, buff.owner.forceAttackOnlyNormalSpell);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            // Clears the taunt only if this buff still owns it. Otherwise removing an older,
            // replaced taunt would wipe the newer taunt's target.
            if (buff.owner.forceAttackBuffObjId == buff.objId)
            {
                buff.owner.forceAttackTarget = null;
                buff.owner.forceAttackBuffObjId = 0;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                Sog.TraceLog.Trace("BuffEffectTaunt.RemoveEffectInner buff {0} owner {1} ", buff.objId, buff.owner.objId);
            }
        }
    }
}
