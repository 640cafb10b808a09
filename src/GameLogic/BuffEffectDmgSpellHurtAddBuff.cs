using System.Collections.Generic;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Helpers for buffs that register cast-time entries in hero.dmgSpellCastDealInfos, keyed by
    /// buff objId.
    /// </summary>
    static class DmgSepllCastCommon
    {
        /// <summary>
        /// A null map is tolerated, and removing an absent key does nothing.
        /// </summary>
        public static void CleanOldInfo(BattleHero hero, uint buffObjId)
        {
            var map = hero.dmgSpellCastDealInfos;
            if (map == null)
            {
                return;
            }
            map.Remove(buffObjId);
        }

        /// <summary>
        /// Sends a registered entry to the effect matching its dealType; an unknown type is logged
        /// and ignored.
        /// </summary>
        public static void CastDealDmgSpell(BattleHero hero, BattleSpell spell, DmgSpellCastDealInfo info, SpellTransParam transParam)
        {
            switch (info.dealType)
            {
                case CastDealType.XLZLEffectA:
                    BuffEffectXLZLEffectA.CastDealDmgSpell(hero, spell, info, transParam);
                    break;
                case CastDealType.XLZLEffectB:
                    BuffEffectXLZLEffectB.CastDealDmgSpell(hero, spell, info, transParam);
                    break;
                case CastDealType.hurtAddBuff:
                    BuffEffectDmgSpellHurtAddBuff.CastDealDmgSpell(hero, spell, info, transParam);
                    break;
                default:
                    Sog.TraceLog.Error("BattleSpellSvc.DoDmgSpellBeforeCast error type:{0}", info.dealType);
                    break;
            }
        }
    }

    //技能释放时额外施展一些效果
    class BuffEffectDmgSpellHurtAddBuff : BuffEffectBase
    {
        /// <summary>
        /// The buff owner is the hero whose later casts receive the extra buff.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            var caster = buff.owner;
            if (caster.dmgSpellCastDealInfos == null)
            {
                caster.dmgSpellCastDealInfos = new Dictionary<uint, DmgSpellCastDealInfo>();
            }
            CastDealType type = CastDealType.hurtAddBuff;
            // The old entry must go first, because Dictionary.Add throws on a duplicate key if
            // this buff takes effect again.
            DmgSepllCastCommon.CleanOldInfo(caster, buff.objId);
            DmgSpellCastDealInfo info = new DmgSpellCastDealInfo
            {
                buffObjId = buff.objId,
                limitTimes = desc.param5,
                dealType = type,
                p1 = desc.param1,
                p2 = desc.param2,
                p3 = desc.param3,
                p4 = desc.param4,
            };
            caster.dmgSpellCastDealInfos.Add(buff.objId, info);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDmgSpellHurtAddBuff.DoEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            DmgSepllCastCommon.CleanOldInfo(buff.owner, buff.objId);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDmgSpellHurtAddBuff.RemoveEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }
        }



        /// <summary>
        /// Each call appends one more entry, so entries from several buffs all apply to the same
        /// cast.
        /// </summary>
        public static void CastDealDmgSpell(BattleHero caster, BattleSpell spell, DmgSpellCastDealInfo info, SpellTransParam transParam)
        {
            // 技能施放到目标身上: 技能id 技能等级 叠加层数 持续时间
            if (transParam.extraBuffInfo == null)
            {
                transParam.extraBuffInfo = new List<TransExtraBuff>();
            }
            transParam.extraBuffInfo.Add(new TransExtraBuff { buffId=info.p1, buffLevel= info.p2, buffLayer= info.p3, buffTime = info.p4});
        }
    }
}
