using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// 技能伤害转化治疗
    /// </summary>
    class SpellEffectDmgConvHeal : SpellEffectOnTarget
    {
        /// <summary>
        /// Heals the target by a share of the spell's valid damage. Each point of damage is
        /// converted only once across repeated calls for the same spell.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (target.IsDead())
            {
                return;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectDmgConvHeal.DoEffectInner caster {0}-{1} target {2}-{3} hitIdx {4}",
                    caster.objId, caster.DescId, target.objId, target.DescId, hitIdx);
            }
            //获取法术对象
            ISpellObj spell = castParam.spellObj;
            //伤害为0 无法转化治疗
            if (spell.TotalValidDamage <= 0)
            {
                return;
            }

            // args.arg1 records how much of TotalValidDamage has already been converted for this
            // spell and effect index.
            EffectArgs args = BattleSpellSvc.CreateEffectArgsIfNull(battle, spell,
                desc.GetEffectIdx(spell.spellEffectDesc), desc.effectType);

            //检测被前置的技能处理过
            if (args.arg1 >= spell.TotalValidDamage)
            {
                return;
            }

            //未处理的伤害
            long damage = spell.TotalValidDamage - (long)args.arg1;
            //存储已处理伤害量
            args.arg1 = spell.TotalValidDamage;            
            //最终治疗量
            long heal = damage * desc.param1 / Fixed64.kOneThousand;

            // Example: total 300, 100 already converted, param1 500. That gives damage 200 and
            // heal 100, and arg1 becomes 300.
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectDmgConvHeal.DoEffectInner damage {0} heal {1}",
                    damage, heal);
            }
            HurtDataOne hitData = new HurtDataOne()
            {
                attackId = caster.objId,
                targetId = target.objId,
                damage = heal,
                hurtType = (int)CSHurtType.Hurt,
                spellId = spell.SpellId,
                spellLv = spell.Level,
                type = (int)DamageType.GenDamage,
                hitIdx = 1
            };

            BattleHeroSvc.OnHeal(battle, caster, target, castParam, hitIdx, hitData);

            battle.NotifyHurtOutput(hitData);
        }
      
    }
}
