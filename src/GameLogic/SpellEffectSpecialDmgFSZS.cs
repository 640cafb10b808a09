using ProtoCSClass;

namespace GameLogic
{
    class SpellEffectSpecialDmgFSZS : SpellEffectOnTarget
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

            // The buff is kept outside the block so the later max-HP bonus applies only when it
            // was found. param4 is added once, whatever the layer count.
            BattleBuff buff = null;
            if (desc.param5 > 0)
            {
                buff = SpellBuffSvc.GetBuff(target, desc.param5);
                if (buff != null)
                {
                    desc1.param3 += desc.param4;
                }
            }

            HurtDataOne hurt = SpecialDmg.GetHurtDate(battle, caster, target, castParam, desc1);

            // 法术增加目标最大生命值百分比的伤害
            if (desc.param6 > 0 && buff != null)
            {
                // Adds param6 per mille of the target's max HP after the base calculation.
                // Example: maxHp 80000, param6 50 gives 4000 extra.
                long lostHpDmg = (target.GetHpMax() * desc.param6) / 1000;
                hurt.damage += lostHpDmg;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectDmgAddByRuneNum.DoEffectInner caster:{0}-{1} target:{2}-{3}", caster.objId, caster.DescId, target.objId, target.DescId);
            }

            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hurt);
            battle.NotifyHurtOutput(hurt);
        }
    }
}
