using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// Registers a cast-time entry that adds a conditional value to the cast's condAddSteal list.
    /// </summary>
    class BuffEffectXLZLEffectB : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            var caster = buff.owner;
            if (caster.dmgSpellCastDealInfos == null)
            {
                caster.dmgSpellCastDealInfos = new Dictionary<uint, DmgSpellCastDealInfo>();
            }
            CastDealType type = CastDealType.XLZLEffectB;
            // The old entry is cleared first so the Add below cannot hit a duplicate key.
            DmgSepllCastCommon.CleanOldInfo(caster, buff.objId);
            DmgSpellCastDealInfo info = new DmgSpellCastDealInfo()
            {
                buffObjId = buff.objId,
                limitTimes = desc.param5,
                dealType = type,
                p1 = desc.param1,
                p2 = desc.param2,
                p3 = desc.param3,
                p4 = desc.param4
            };
            caster.dmgSpellCastDealInfos.Add(buff.objId,info);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectXLZLEffectB.DoEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            DmgSepllCastCommon.CleanOldInfo(buff.owner, buff.objId);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectXLZLEffectB.RemoveEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }
        }

        public static void CastDealDmgSpell(BattleHero caster, BattleSpell spell, DmgSpellCastDealInfo info, SpellTransParam transParam)
        {
            //参数1:减疗效加算 参数2:减疗效加算条件类型 参数3:减疗效加算条件 param4:减疗效加算条件2 
            if (transParam.condAddSteal == null)
            {
                // The list is created only when needed and only ever appended to, so entries from
                // several buffs accumulate on one cast.
                transParam.condAddSteal = new List<TransCondAddProp>();
            }
            transParam.condAddSteal.Add(new TransCondAddProp { conditionType = info.p2, condParam1 = info.p3, condParam2 = info.p4, value = info.p1 });
        }
    }
}
