using ProtoCSClass;

namespace GameLogic
{
    //麦金惠子特殊伤害
    class SpellEffectSpecialDmgMJHZ : SpellEffectOnTarget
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

            HurtDataOne hurt = SpecialDmg.GetHurtDate(battle, caster, target, castParam, desc1);

            int addRate = desc.param4;
            //法术施放附带所有目标增加伤害结算加成效果，但当法术目标超过1个的时候，每多一个目标，该额外加成减少param5，减少后不足param6则等于param6
            if (castParam.effectTargetCount > 1)
            {
                // Example: param4 300, param5 50, 4 targets gives 300 - 50*3 = 150. With param6
                // 200 the bonus is raised to 200.
                addRate = desc.param4 - desc.param5 * (castParam.effectTargetCount - 1);
                // With param6 at 0 or less there is no floor, so the bonus can drop below zero and
                // lower the damage.
                if (desc.param6 > 0 && addRate < desc.param6)
                {
                    addRate = desc.param6;
                }
            }
            hurt.damage = hurt.damage * (1000 + addRate) / 1000;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectSpecialDmgMJHZ.DoEffectInner caster:{0}-{1} target:{2}-{3}  addRate:{4} pram:{5}-{6}-{7}-{8}-{9}-{10}", caster.objId, caster.DescId, target.objId, target.DescId, addRate,
                desc.param1,
                desc.param2,
                desc.param3,
                desc.param4,
                desc.param5,
                desc.param6
                );
            }

            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hurt);
            battle.NotifyHurtOutput(hurt);
        }

    }
}
