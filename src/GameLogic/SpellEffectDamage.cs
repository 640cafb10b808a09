using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 伤害效果
    /// </summary>
    class SpellEffectDamage : SpellEffectOnTarget
    {
        /// <summary>
        /// Applies calculated damage to the target, scaled by the spell object's layer count.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectDamage.DoEffectInner caster {0}-{1} target {2}-{3} dmgRate {4}",
                    caster.objId, caster.DescId, target.objId, target.DescId, desc.param3);
            }
            //获取法术对象
            ISpellObj spell = castParam.spellObj;
            
            HurtDataOne hitData = BattleDamageCalc.CalcDamage(battle, caster, target, castParam, desc);

            // Layers above 1 multiply the damage: 3 layers turn 100 into 300. A layer count of 0
            // or 1 leaves it unchanged.
            if (spell.Layer > 1)
            {
                hitData.damage *= spell.Layer;
            }

            //触发 OnHurt 
            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hitData);

            battle.NotifyHurtOutput(hitData);
        }
    }
}
