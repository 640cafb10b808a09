using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Deals damage scaled by the buff's layer count, plus a share of the target's max HP once the
    /// buff reaches its max layers.
    /// </summary>
    class BuffEffectDmgByBuffLayer : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            EffectDesc tempDesc = new EffectDesc();
            tempDesc.effectType = 1;
            tempDesc.param1 = 0;
            tempDesc.param2 = desc.param2;
            // The per-layer value times the layer count, e.g. param1 200 with 3 layers gives 600.
            tempDesc.param3 = desc.param1 * buff.Layer;

            var caster = buff.caster;
            var target = buff.owner;
            // With param4 == 1 the damage goes to whoever triggered the effect; with no trigger
            // caster nothing is dealt.
            if (desc.param4 == 1)
            {
                if (castParam.effectTrigger != null && castParam.effectTrigger.triggerCaster != null)
                {
                    target = castParam.effectTrigger.triggerCaster;
                }
                else
                {
                    battle.Error("BuffEffectDmgByBuffLayer.DoEffectInner not effectTrigger.triggerCaster buff:{0}", buff.DescId);
                    return;
                }
            }

            HurtDataOne hurt = SpecialDmg.GetHurtDate(battle, caster, target, castParam, tempDesc);

            //触发BUFF处理
            SpellBuffDesc buffdesc = SpellBuffDescMgr.Instance.GetConfig(buff.DescId, buff.Level);

            // At max layers add param3 per-mille of the target's HpMax, e.g. 50000 * 100 / 1000 =
            // 5000, cast to int.
            if (buffdesc != null && buff.Layer >= buffdesc.layerMax)
            {
                var val = target.GetPropNoCheck(CSPropIDType.HpMax) * desc.param3 / 1000;
                hurt.damage += (int)val;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDmgByBuffLayer.DoEffectInner caster:{0}-{1} target:{2}-{3}  extraDmg:{4}", caster.objId, caster.DescId, target.objId, target.DescId);
            }
            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hurt);
            battle.NotifyHurtOutput(hurt);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {

        }
    }
}
