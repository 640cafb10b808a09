using ProtoCSClass;

namespace GameLogic
{
  
    /// <summary>
    /// The shield equals the damage the owner was immune to since buff desc.param1 was added,
    /// scaled per mille by desc.param2 and raised per layer of buff desc.param3.
    /// </summary>
    class BuffEffectShieldHGZD : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero caster = buff.caster;
            BattleHero target = buff.owner;

            // 触发护盾的时间
            BattleBuff trigTimeBuff = SpellBuffSvc.GetBuff(target, desc.param1);
            // Without the timing buff there is no baseline, so no shield is set.
            if (trigTimeBuff == null)
            {
                battle.Error("BuffEffectShieldHGZD.DoEffectInner target:{0} {1} no buff:{2}", target.objId, target.DescId, desc.param1);
                return;
            }
            // For example, totalImmuneDamage 50000, a baseline of 30000 and param2 500 give 10000.
            long shieldGain = (target.totalImmuneDamage - trigTimeBuff.ownerImmuneDamageOnBuffAdd) * desc.param2 / 1000;

            // 叠层加成
            BattleBuff layerBuff = SpellBuffSvc.GetBuff(target, desc.param3);
            if (layerBuff != null)
            {
                // Each layer adds param4 per mille. 10000 with 3 layers and param4 100 gives 10000
                // + 3000 = 13000.
                shieldGain += shieldGain * layerBuff.Layer * desc.param4 / 1000;
            }

            // A zero result is also raised to 1, so this buff always sets a nonzero shield.
            if (shieldGain <= 0)
            {
                // 伤害免疫为负数
                shieldGain = 1;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectShieldHGZD.DoEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5} shield {6}", caster.objId, caster.DescId, 
                    target.objId, target.DescId, buff.objId, buff.DescId, shieldGain);
            }
            long shieldNow = buff.shieldRemain;
            buff.shieldLayerMax = shieldGain;
            buff.shieldRemain = shieldGain * buff.Layer;
            buff.shieldMax = shieldGain * buff.Layer;
            // shieldType is always 0 here, unlike BuffEffectShield, which takes it from
            // desc.param3.
            buff.shieldType = 0;

            long chgShield = buff.shieldRemain - shieldNow;
            if (chgShield > 0)
            {
                HurtDataOne hd = BuffEffectShield.MakeShieldData(caster, target, buff, chgShield, buff.shieldRemain);
                battle.NotifyHurtOutput(hd);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            BattleHero caster = buff.caster;
            BattleHero target = buff.owner;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectShieldHGZD.RemoveEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5}", caster.objId, caster.DescId,
                    target.objId, target.DescId, buff.objId, buff.DescId);
            }
            buff.shieldRemain = 0;
            buff.shieldMax = 0;
            buff.shieldType = 0;
            buff.shieldLayerMax = 0;

            HurtDataOne hd = BuffEffectShield.MakeShieldData(caster, target, buff, 0, 0);
            battle.NotifyHurtOutput(hd);
        }
    }
}
