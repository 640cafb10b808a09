namespace GameLogic
{
    /// <summary>
    /// 复活
    /// </summary>
    class SpellEffectRevive : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectRevive.DoEffectInner caster {0}-{1} target {2}-{3}",
                    caster.objId, caster.DescId, target.objId, target.DescId);
            }

            // A living hero is rejected, so full HP is only ever restored to a dead one.
            if (!target.IsDead())
            {
                battle.Error("SpellEffectRevive.DoEffectInner target {0} not dead", target.objId);
                return;
            }

            // Revived at full HpMax; passive spells are cast only after HP is set.
            var hp = target.GetPropNoCheck(ProtoCSClass.CSPropIDType.HpMax);
            target.SetHp(hp);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectRevive.DoEffectInner target {0} revive succ, hp {1}",
                    target.objId, hp);
            }

            BattleHeroSvc.HeroCastPassiveSpell(battle, target);
        }
    }
}
