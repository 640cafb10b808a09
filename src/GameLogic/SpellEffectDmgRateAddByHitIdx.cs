using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 根据hitIdx段数提升伤害倍率
    /// </summary>
    class SpellEffectDmgRateAddByHitIdx : SpellEffectOnTarget
    {
        protected override void DoEffectInner(
            BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            EffectDesc desc1 = new EffectDesc
            {
                effectType = (int)EffectType.Damage,
                param1 = desc.param1,
                param2 = desc.param2,
                param3 = desc.param3,
            };

            // A later hit gets a higher rate. Example: param4 100 at hitIdx 2 adds 200 to param3.
            if (desc.param4 > 0)
            {
                // 根据段数增加伤害
                desc1.param3 += desc.param4 * hitIdx;
            }
            // This calls BattleDamageCalc.CalcDamage directly, with a null last argument, instead
            // of SpecialDmg.
            HurtDataOne hurt = BattleDamageCalc.CalcDamage(battle, caster, target, castParam, desc1, null);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectDmgRateAddByHitIdx.DoEffectInner caster:{0}-{1} target:{2}-{3} hitindex:{4}-{5}", caster.objId, caster.DescId, target.objId, target.DescId, hitIdx, desc.param3);
            }

            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hurt);
            battle.NotifyHurtOutput(hurt);
        }
    }
}
