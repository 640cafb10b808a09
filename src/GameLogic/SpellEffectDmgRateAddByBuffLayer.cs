using ProtoCSClass;

namespace GameLogic
{
    // buff层数增加伤害
    class SpellEffectDmgRateAddByBuffLayer : SpellEffectOnTarget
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

            // param4 is the buff id; 0 or less means no bonus.
            if (desc.param4 > 0)
            {
                BattleHero dest = caster;
                // param6 == 1 reads the buff from the target; any other value reads it from the
                // caster.
                if (desc.param6 == 1)
                {
                    dest = target;
                }

                BattleBuff buff = SpellBuffSvc.GetBuff(dest, desc.param4);
                if (buff != null)
                {
                    // Example: param3 1000, param5 100, 3 layers give a rate of 1300.
                    desc1.param3 = desc1.param3 + desc.param5 * buff.Layer;
                }
            }


            HurtDataOne hurt = SpecialDmg.GetHurtDate(battle, caster, target, castParam, desc1);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectSpecialDmgEnergyColumn.DoEffectInner caster:{0}-{1} target:{2}-{3}", caster.objId, caster.DescId, target.objId, target.DescId);
            }

            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hurt);
            battle.NotifyHurtOutput(hurt);
        }
    }
}
