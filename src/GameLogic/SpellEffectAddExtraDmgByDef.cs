using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 按自身防御，提供额外伤害点数
    /// </summary>
    class SpellEffectAddExtraDmgByDef : SpellEffectOnTarget
    {
        protected override void DoEffectInner(
            BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Only param1-3 go to the base calculation; param4 is the per-mille share of the
            // caster's defence.
            EffectDesc desc1 = new EffectDesc
            {
                effectType = (int)EffectType.Damage,
                param1 = desc.param1,
                param2 = desc.param2,
                param3 = desc.param3,
            };

            HurtDataOne hurt = SpecialDmg.GetHurtDate(battle, caster, target, castParam, desc1);

            // 附带自身防御*比例的额外伤害
            long extraDmg = caster.GetPropNoCheck(CSPropIDType.Def) * desc.param4 / 1000;

            // The flat extra is added after the base damage is worked out. Example: Def 2000,
            // param4 150 gives 300 extra.
            hurt.damage += (int)extraDmg;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectExtraRealDmgByDef.DoEffectInner caster:{0}-{1} target:{2}-{3}  extraDmg:{4}", caster.objId, caster.DescId, target.objId, target.DescId, extraDmg);
            }

            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hurt);
            battle.NotifyHurtOutput(hurt);
        }
    }
}
