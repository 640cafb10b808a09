using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 施法效果 召唤物造成伤害
    /// </summary>
    class SpellEffectCreatorDmg : SpellEffectOnTarget
    {

        /// <summary>
        /// Damage is calculated from the summon's creator, but the hurt and its events are applied
        /// with the summon as attacker.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectCreatorDmg.DoEffectInner caster {0}-{1} target {2}-{3}",
                    caster.objId, caster.DescId, target.objId, target.DescId);
            }

            // A summon with no creator deals no damage here.
            if (caster.creator != null)
            {
                //召唤物有创建者
                HurtDataOne hitData = BattleDamageCalc.CalcDamage(battle, caster.creator, target, castParam, desc);

                BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hitData);

                battle.NotifyHurtOutput(hitData);
            }
        }
    }
}
