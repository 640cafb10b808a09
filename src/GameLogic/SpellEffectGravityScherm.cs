using ProtoCSClass;

namespace GameLogic
{

    /// <summary>
    /// Always applies buff desc.param2 for desc.param3. When desc.param5 is above 0, a second buff
    /// (param5, lasting param6) is added once the target's hp drops below param4 thousandths of its
    /// max. Example: param4 300 with hp 2999 of 10000 gives 2999000 &lt; 3000000.
    /// </summary>
    class SpellEffectGravityScherm : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            ISpellObj sp = castParam.spellObj;
            SpellBuffCreator.CreateBuff(target.Battle, caster, target, desc.param2, 1, 1, desc.param3, castParam, hitIdx);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                battle.Trace("BuffEffectGravityScherm.DealBuffEffect hero:{0}-{1} param:{2}-{3}-{4}-{5}-{6}", caster.objId, target.objId, desc.param2, desc.param3, desc.param4, desc.param5,
                    desc.param6);
            }
            if (desc.param5 > 0) {
                // The sign is keyed by caster and spell. While it exists, later hits only refresh
                // its time to desc.param3 and never re-add the second buff.
                BattleSign sign = BattleSignSvc.GetSign(target, caster.objId, sp.DescId);
                if (sign != null) {
                    sign.remainTime = desc.param3;
                    return;
                }
                long maxHp = target.prop.GetValueNoCheck(CSPropIDType.HpMax);
                if (target.prop.GetValueNoCheck(CSPropIDType.Hp) * 1000 < maxHp * desc.param4) {
                    BattleSignSvc.AddSign(target, SignCreateType.Caster, caster.objId, sp.DescId, desc.param3);
                    SpellBuffCreator.CreateBuff(target.Battle, caster, target, desc.param5, 1, 1, desc.param6, castParam, hitIdx);
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                        battle.Trace("BuffEffectGravityScherm.DealBuffEffect hero add buff2:{0} time:{1}", desc.param5, desc.param6);
                    }
                }
            }
        }
    }
}
