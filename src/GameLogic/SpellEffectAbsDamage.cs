using ProtoCSClass;

namespace GameLogic
{
    //! 法术直接造成伤害，由单个描述计算一次(新接口)
    internal class SpellEffectAbsDamage : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAbsDamage.DoEffectInner caster {0}-{1} target {2}-{3}"
                            , caster.objId, caster.DescId, target.objId, target.DescId);
            }

            ISpellObj spellObj = castParam.spellObj;
            HurtDataOne hd = BattleDamageCalc.CalcDamage(battle, caster, target, castParam, desc, null);
            // Damage is computed once, then multiplied by the spell's layer. For example, 300 at
            // layer 3 deals 900. Layer 1 or below leaves it unchanged.
            if(spellObj.Layer > 1)
            {
                hd.damage *= spellObj.Layer;
            }
            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hd);
            battle.NotifyHurtOutput(hd);
        }
    }
}
