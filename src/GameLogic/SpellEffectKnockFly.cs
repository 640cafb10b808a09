namespace GameLogic
{
    /// <summary>
    /// Knocks the target along a direction. param1 picks how the direction is found, param2 is the
    /// distance passed to CalcValidFlyJumpTargetPos, and param3 is passed on to StartJumpTo.
    /// </summary>
    class SpellEffectKnockFly : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectKnockFly.DoEffectInner caster {0}-{1} target {2}-{3} param {4}", caster.objId, caster.DescId, target.objId, target.DescId, desc.param1);
            }
            if (AIHeroBehavior.CheckInMoveAction(target))
            {
                // 已经在击飞运动中，后续命中的击飞忽略（主要是回旋镖落地处会命中一次击飞）
                return;
            }
            // A param2 of 0 is checked against the down immunity, and a positive param2 against
            // the forced-move immunity. The two checks never both apply to one hit.
            if (desc.param2 == 0 && HeroStateSvc.ImmuneBeDown(target))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectKnockFly.DoEffectInner caster {0}-{1} target {2}-{3} skip effect by ImmuneBeDown state", caster.objId, caster.DescId, target.objId, target.DescId);
                }
                return;
            }
            if (desc.param2 > 0 && HeroStateSvc.ImmuneBeForceMove(target))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectKnockFly.DoEffectInner caster {0}-{1} target {2}-{3} skip effect by ImmuneBeForceMove state", caster.objId, caster.DescId, target.objId, target.DescId);
                }
                return;
            }
            // A param1 other than 0, 1 or 2 does nothing.
            switch (desc.param1)
            {
                case 0: // 施法方位圆形
                    KonckFlyCastPosCircile(battle, caster, target, castParam, hitIdx, desc);
                    break;
                case 1: // 目标位置方向
                    KonckFlyTargetDir(battle, caster, target, castParam, hitIdx, desc);
                    break;
                case 2: // 施法方位圆形随机
                    KonckFlyCastPosCircileRandom(battle, caster, target, castParam, hitIdx, desc);
                    break;
                default:
                    break;
            }
        }

        private void KonckFlyCastPosCircile(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectKnockFly.KonckFlyCastPosCircile caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId, target.objId, target.DescId);
            }
            var targetPos = castParam.selectPosition.ToFixed64();
            // The direction points from the selected cast position to the target, so targets are
            // pushed outward from that point.
            var forward = (target.MapActor.WorldPos - targetPos).Normalized;
            var newPos = AIHeroMoveSvc.CalcValidFlyJumpTargetPos(target, forward, desc.param2);
            AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, target, newPos, desc.param3, true, castParam.SpellId, castParam.SpellLevel, 0, false);
        }
        private void KonckFlyTargetDir(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectKnockFly.KonckFlyTargetDir caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId, target.objId, target.DescId);
            }
            // The direction points away from the caster, whatever position was selected.
            var forward = (target.MapActor.WorldPos - caster.MapActor.WorldPos).Normalized;
            var newPos = AIHeroMoveSvc.CalcValidFlyJumpTargetPos(target, forward, desc.param2);
            AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, target, newPos, desc.param3, true, castParam.SpellId, castParam.SpellLevel, 0, false);
        }
        private void KonckFlyCastPosCircileRandom(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectKnockFly.KonckFlyCastPosCircileRandom caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId, target.objId, target.DescId);
            }
            var targetPos = target.GetPosition().ToFixed64();
            var targetSelectPos = castParam.selectPosition.ToFixed64();
            // Each axis is jittered by (0.5 - r) * 10. For example, r = 0.2 moves it by +3. These
            // draws come from battle.Random, so the number and order of calls here affect every
            // later roll in the battle.
            targetPos.x += ((Sog.Fixed64)0.5 - battle.Random.NextFloat()) * 10;
            targetPos.z += ((Sog.Fixed64)0.5 - battle.Random.NextFloat()) * 10;
            var forward = (targetPos - targetSelectPos).Normalized; // 选择方位由选择位置和读条英雄位置决定
            battle.Random.Next(4000);
            var newPos = AIHeroMoveSvc.CalcValidFlyJumpTargetPos(target, forward, desc.param2);
            AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, target, newPos, desc.param3, true, castParam.SpellId, castParam.SpellLevel, 0, false);
        }
    }
}
