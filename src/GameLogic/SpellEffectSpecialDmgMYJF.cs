using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 施加玛雅魦妖之火
    /// </summary>
    class SpellEffectSpecialDmgMYJF : SpellEffectOnTarget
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

            // param5 is a buff id on the target. Each layer adds param4 to the damage rate param3
            // before the base calculation.
            if (desc.param5 > 0)
            {
                BattleBuff buff = SpellBuffSvc.GetBuff(target, desc.param5);
                if (buff != null)
                {
                    desc1.param3 += desc.param4 * buff.Layer;
                }
            }

            // This multiplies the already-raised rate, so the order matters. Example: param3 1000,
            // param4 200, 2 layers give 1400. A sleeping target with param6 500 then gives 2100.
            if (desc.param6 > 0 && target.IsInState(HeroStateID.Sleep))
            {
                desc1.param3 = desc1.param3 * (1000 + desc.param6) / 1000;
            }
            HurtDataOne hurt = SpecialDmg.GetHurtDate(battle, caster, target, castParam, desc1);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectDmgAddByRuneNum.DoEffectInner caster:{0}-{1} target:{2}-{3}", caster.objId, caster.DescId, target.objId, target.DescId);
            }

            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hurt);
            battle.NotifyHurtOutput(hurt);
        }
    }
}
