using Sog;

namespace GameLogic
{
    /// <summary>
    /// 施法者与目标互换位置
    /// </summary>
    class SpellEffectTransposition : SpellEffectBase
    {
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            // Targeting oneself does nothing.
            if (target == caster)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectTransposition.DoEffectInner caster {0}-{1} target {2}-{3} is can't change places with self", caster.objId, caster.DescId
                        , target.objId, target.DescId);
                }            
                return;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectForceMove.DoEffectInner caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId
                    , target.objId, target.DescId);
            }
            // Both positions are read before either jump starts, so each unit heads to where the
            // other stood at cast time.
            var casterWorldPos = caster.MapActor.WorldPos;
            var targetWorldPos = target.MapActor.WorldPos;
            // The caster starts both jumps with the same param3; the target goes to the caster's
            // spot first.
            AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, target, casterWorldPos, effectDesc.param3, false, castParam.SpellId, castParam.SpellLevel, 0);
            AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, caster,targetWorldPos, effectDesc.param3, false, castParam.SpellId, castParam.SpellLevel, 0);
        }
    }
}
