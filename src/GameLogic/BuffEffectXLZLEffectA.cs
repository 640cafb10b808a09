using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// Registers a cast-time entry that raises damage on the owner's spells, with extra crit for
    /// normal spells.
    /// </summary>
    class BuffEffectXLZLEffectA : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            var caster = buff.owner;
            if (caster.dmgSpellCastDealInfos == null)
            {
                caster.dmgSpellCastDealInfos = new Dictionary<uint, DmgSpellCastDealInfo>();
            }
            CastDealType type = CastDealType.XLZLEffectA;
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
                battle.Trace("BuffEffectXLZLEffectA.DoEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            DmgSepllCastCommon.CleanOldInfo(buff.owner, buff.objId);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectXLZLEffectA.RemoveEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }
        }

        public static void CastDealDmgSpell(BattleHero caster, BattleSpell spell, DmgSpellCastDealInfo info, SpellTransParam transParam)
        {
            // Normal spells get +p1 damage rate and +p2 crit rate; other spells get +p3 damage
            // rate only. The values add up, so several entries stack.
            if (BattleSpellSvc.IsNormalSpell(spell))
            {
                transParam.extraDamageAddRate += info.p1;
                transParam.extraCriRate += info.p2;
            }
            else
            {
                transParam.extraDamageAddRate += info.p3;
            }
        }
    }
}
