using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// modify critical rate of spell
    /// @param1 spellId
    /// @param2 criRateAdd
    /// @param3 cond type [CondType]
    /// @param4 cond param1 [CondType]
    /// @param5 cond param2 [CondType]
    /// </summary>
    class BuffEffectModifySpellCriRate : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectModifyEffect.DoEffectInner hero {0}-{1} buff {2} layer {3}", buff.owner.objId, buff.owner.DescId, buff.DescId, buff.Layer);
            }
            // Any entry this buff added earlier is dropped first, so reapplying replaces it
            // instead of adding a duplicate.
            RemoveModify(battle, buff.owner, buff);

            SpellCriModify teamBuff = new SpellCriModify();
            teamBuff.buffObjId = buff.objId;
            teamBuff.spellId = desc.param1;
            // The bonus scales with layers. For example, param2 50 at 3 layers gives 150.
            teamBuff.criRateAdd = desc.param2 * buff.Layer;
            teamBuff.condType = desc.param3;
            teamBuff.condParam1 = desc.param4;
            teamBuff.condParam2 = desc.param5;
            buff.owner.spellExt.criModifyList.Add(teamBuff);
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectModifyEffect.DoEffectInner hero {0}-{1} buff {2} modify {3}", buff.owner.objId, buff.owner.DescId, buff.DescId, teamBuff);
            }

        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectModifySpellCriRate.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }

            RemoveModify(battle, buff.owner, buff);
        }

        /// <summary>
        /// Matches by buff instance id, so entries from other buffs for the same spell stay. Walks
        /// backwards so RemoveAt does not skip the element that shifts into place.
        /// </summary>
        private void RemoveModify(BattleObj battle, BattleHero hero, BattleBuff buff)
        {
            for(int i = hero.spellExt.criModifyList.Count - 1; i >= 0; i--)
            {
                if(hero.spellExt.criModifyList[i].buffObjId == buff.objId)
                {
                    hero.spellExt.criModifyList.RemoveAt(i);
                }
            }
        }
    }
}
