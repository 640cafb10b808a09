using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Adding only traces. Removal deletes the owner's dmgTransferList entry whose id matches
    /// buff.dmgTransferHeroId.
    /// </summary>
    class BuffEffectDmgTransfer : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDmgTransfer.DoEffectInner caster {0} buff {1} owner {2}",
                    buff.caster.objId, buff.DescId, buff.owner.objId);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc effectDesc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDmgTransfer.RemoveEffectInner caster {0} buff {1} owner {2}",
                    buff.caster.objId, buff.DescId, buff.owner.objId);
            }
            // Only the first matching entry is removed. Other entries for the same hero stay in
            // the list.
            for (int i = 0; i < buff.owner.dmgTransferList.Count; i++)
            {
                if (buff.owner.dmgTransferList[i].id == buff.dmgTransferHeroId)
                {
                    buff.owner.dmgTransferList.RemoveAt(i);
                    break;
                }
            }
        }
    }
}
