using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 强制驱散buff效果
    /// </summary>
    class SpellEffectForceDispel : SpellEffectRemoveBuff
    {
        /// <summary>
        /// Immunity and OnlyCastActive states are cleared before the base removal runs, so those
        /// states are gone when it executes.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectDispelBuff.DoEffectInner caster {0}-{1} target {2}-{3}",
                    caster.objId, caster.DescId, target.objId, target.DescId);
            }

            //体现强制驱散 根据现在的buff设定， 驱散前清除免疫状态


            //清楚免疫伤害
            HeroStateSvc.ClearState(target, HeroStateID.ImmuneDamage);
            //清除免疫控制
            HeroStateSvc.ClearState(target, HeroStateID.ImmuneBeControlled);
            //清除免疫不能.....行为
            HeroStateSvc.ClearState(target, HeroStateID.ImmuneControllCanMove);
            //清除只能使用主动技能状态
            HeroStateSvc.ClearState(target, HeroStateID.OnlyCastActive);


            // The configured params are ignored; these fixed values always drive the base removal.
            EffectDesc new_desc = new EffectDesc()
            {
                param1 = 3,
                param2 = 1,
                param3 = 0,
                param4 = 1
            };

            base.DoEffectInner(battle, caster, target, castParam, hitIdx, new_desc);
        }
    }
}
