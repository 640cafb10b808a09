using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Shield size comes from an attribute chosen by desc.param4, scaled per mille by desc.param2,
    /// and multiplied by the buff's Layer.
    /// </summary>
    class BuffEffectShield : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero caster = buff.caster;
            BattleHero target = buff.owner;

            long shieldGain = 0;
            switch ((AddShieldSrc)desc.param4)
            {
                case AddShieldSrc.ObjMaxHp:
                    // param1 equal to zero uses the caster's HpMax, any other value uses the
                    // owner's. For example, HpMax 20000 with param2 150 gives 3000.
                    shieldGain = (desc.param1 == 0 ? caster.GetPropNoCheck(CSPropIDType.HpMax) : target.GetPropNoCheck(CSPropIDType.HpMax)) * desc.param2 / 1000;
                    break;
                case AddShieldSrc.SrcAtk:
                    shieldGain = caster.GetPropNoCheck(CSPropIDType.Atk) * desc.param2 / 1000;
                    break;
                case AddShieldSrc.SrcGrayHp:
                    shieldGain = caster.GetPropNoCheck(CSPropIDType.GrepHp) * desc.param2 / 1000;
                    break;
                case AddShieldSrc.SrcGrayHpAddAtk:
                    shieldGain = caster.GetPropNoCheck(CSPropIDType.GrepHp) * desc.param2 / 1000;
                    // Atk is added unscaled on top of the scaled gray HP.
                    shieldGain += caster.GetPropNoCheck(CSPropIDType.Atk);
                    break;
                case AddShieldSrc.SpeicalBuffOwenr:
                    shieldGain = GetSpeicalBuffOwener(battle, caster, desc.param5).GetPropNoCheck(CSPropIDType.Atk) * desc.param2 / 1000;
                    break;
                case AddShieldSrc.BuffOwnerAtk:
                    shieldGain = buff.owner.GetPropNoCheck(CSPropIDType.Atk) * desc.param2 / 1000;
                    break;
                case AddShieldSrc.SrcInitHpMax:
                    shieldGain = caster.GetPropNoCheck(CSPropIDType.InitHpMax) * desc.param2 / 1000;
                    break;
            }

            shieldGain = SpellShieldGainSvc.CalcShieldGain(target, shieldGain);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectShield.DoEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5} shield {6}", caster.objId, caster.DescId,
                    target.objId, target.DescId, buff.objId, buff.DescId, shieldGain);
            }
            // The shield is recomputed, not added to. Per-layer gain times Layer replaces the
            // remaining amount, e.g. 3000 × 2 layers = 6000.
            long shieldNow = buff.shieldRemain;
            buff.shieldLayerMax = shieldGain;
            buff.shieldRemain = shieldGain * buff.Layer;
            buff.shieldMax = shieldGain * buff.Layer;
            buff.shieldType = desc.param3;

            // Only a rise over the previous remaining amount is reported. A refresh that lowers
            // the shield sends nothing.
            long chgShield = buff.shieldRemain - shieldNow;
            if (chgShield > 0)
            {
                HurtDataOne hd = MakeShieldData(caster, target, castParam.spellObj, chgShield, buff.shieldRemain);
                battle.NotifyHurtOutput(hd);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            BattleHero caster = buff.caster;
            BattleHero target = buff.owner;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectShield.RemoveEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5}", caster.objId, caster.DescId,
                    target.objId, target.DescId, buff.objId, buff.DescId);
            }
            // All four shield fields are cleared, then a zero shield is reported.
            buff.shieldRemain = 0;
            buff.shieldMax = 0;
            buff.shieldType = 0;
            buff.shieldLayerMax = 0;

            HurtDataOne hd = MakeShieldData(caster, target, buff, 0, 0);
            battle.NotifyHurtOutput(hd);
        }

        /// <summary>
        /// Packs a shield change into HurtDataOne with type 1001 and hitIdx 1, along with the
        /// target's current HP, max HP and gray HP.
        /// </summary>
        public static HurtDataOne MakeShieldData(BattleHero caster, BattleHero target, ISpellObj spellObj, long chgShield, long newShield)
        {
            HurtDataOne hd = new HurtDataOne()
            {
                attackId = caster.objId,
                targetId = target.objId,
                initMaxhp = target.GetInitHpMax(),
                maxHp = target.prop.GetValueNoCheck(CSPropIDType.HpMax),
                newHp = target.prop.GetValueNoCheck(CSPropIDType.Hp),
                grepHp = target.prop.GetValueNoCheck(CSPropIDType.GrepHp),
                newShield = newShield,
                chgShield = chgShield,
                effectPosX = target.posX,
                effectPosZ = target.posZ,
                spellId = spellObj.SpellId,
                spellLv = spellObj.Level,
                type = 1001,
                hitIdx = 1
            };
            return hd;
        }

        /// <summary>
        /// Returns the owner of the first buff with DescId buffId that the caster put on others and
        /// that is not marked for removal. Falls back to the caster when there is none.
        /// </summary>
        private static BattleHero GetSpeicalBuffOwener(BattleObj battle, BattleHero caster, int buffId)
        {
            BattleHero BuffOwener = caster;
            foreach (BattleBuff sb in caster.addOthersBuff)
            {
                if (!sb.needRemove && sb.DescId == buffId)
                {
                    return sb.owner;
                }
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectShield.GetSpeicalBuffOwener can not get buff:{0} owner caster:{1}-{2}", buffId, caster.objId, caster.DescId);
            }
            return BuffOwener;
        }
    }
}
