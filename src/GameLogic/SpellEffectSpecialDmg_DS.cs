using ProtoCSClass;

namespace GameLogic
{
    //庭院法术特殊伤害
    class SpellEffectSpecialDmg_DS : SpellEffectOnTarget
    {
        protected override void DoEffectInner(
            BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Only param1-3 feed the base damage calculation, and the effect type is forced to
            // Damage; param4-6 are used here for the buff bonus.
            EffectDesc desc1 = new EffectDesc
            {
                effectType = (int)EffectType.Damage,
                param1 = desc.param1,
                param2 = desc.param2,
                param3 = desc.param3,
            };

            HurtDataOne hurt = SpecialDmg.GetHurtDate(battle, caster, target, castParam, desc1);

            // The bonus is in per mille of damage. A result of 0 leaves the damage unchanged.
            int addRate = GetAddRate(target, desc.param4, desc.param5, desc.param6);
            hurt.damage = hurt.damage * (1000 + addRate) / 1000;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectSpecialDmg_DS.DoEffectInner caster:{0}-{1} target:{2}-{3}  addRate:{4} pram:{5}-{6}-{7}-{8}-{9}-{10}", caster.objId, caster.DescId, target.objId, target.DescId, addRate,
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

        // 暗属性效果：攻击技能对附带低温庭院状态的目标，增加额外伤害
        private int GetAddRate(BattleHero target, int buffID, int hpPermillage, int addPermillage)
        {
            // A param4 of 0 or less turns the bonus off.
            if (buffID <= 0)
            {
                return 0;
            }
            BattleBuff buff = SpellBuffSvc.GetBuff(target, buffID);
            if (buff == null)
            {
                return 0;
            }

            int hpPercent = target.GetHpRate();

            // Example: target has lost 600‰ of its HP, hpPermillage 200, addPermillage 50 gives
            // 600*50/200 = 150 per layer. With 3 layers that is 450, so damage ×1.45.
            int addRate = ((1000 - hpPercent) * addPermillage) / hpPermillage;

            return buff.Layer * addRate;
        }

    }
}
