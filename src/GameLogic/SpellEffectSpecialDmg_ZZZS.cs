using ProtoCSClass;
using System;

namespace GameLogic
{
    class SpellEffectSpecialDmg_ZZZS : SpellEffectOnTarget
    {
        protected override void DoEffectInner(
            BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            long total = 0;
            long addRate = 0;

            // Damage rests on the caster's max HP, not on attack. Example: maxHp 100000, param2
            // 50, param3 150 gives a base of 5000 and a cap of 15000.
            long maxHp = caster.GetHpMax();
            long min = maxHp * desc.param2 / 1000;
            long max = maxHp * desc.param3 / 1000;


            //浚精敕令-天照·真彼岸增益效果
            //由驱邪威能光环、被动法术陨罚苍穹-天照和法球更新光环的“攻防增益效果”提供
            long totalRateDef = target.GetPropNoCheck(CSPropIDType.TotalRateDef);
            long magicDmgReduceRate = target.GetPropNoCheck(CSPropIDType.MagicDmgReduceRate);

            // Only when the weaker of the two reduction props is negative does extra damage apply.
            total = Math.Min(totalRateDef, magicDmgReduceRate);

            if (total < 0)
            {
                // The division truncates first. Example: total -130, param4 50, param5 100 gives
                // 2*100 = 200, so 5000*1.2 = 6000, then capped at max.
                addRate = -1 * total / desc.param4 * desc.param5;
            }

            long damage = min * (1000 + addRate) / 1000;
            damage = Math.Min(max, damage);

            ISpellObj spell = castParam.spellObj;

            // The hurt is built directly, with no attack/defence formula. Its hitIdx is fixed at
            // 1.
            HurtDataOne hurt = new HurtDataOne
            {
                attackId = caster.objId,
                targetId = target.objId,
                spellId = spell.DescId,
                spellLv = spell.Level,
                damage = damage,
                damageType = desc.param1,
                hurtType = 0,
                type = (int)CSEventType.HuRtRs,
                hitIdx = 1,
            };

            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hurt);
            battle.NotifyHurtOutput(hurt);
        }
    }
}
