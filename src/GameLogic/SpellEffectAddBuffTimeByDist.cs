namespace GameLogic
{
    class SpellEffectAddBuffTimeByDist : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (target.IsDead()) return;

            long distance = BattleMapSvc.GetDistance(caster, target);
            // param5 is time per 1000 units of distance. For example, distance 2500 with param5
            // 400 gives 1000.
            long duration = distance * desc.param5 / 1000;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddBuffTimeByDist.DoEffectInner caster {0}-{1} target {2}-{3} dist {4} time {5}",
                                caster.objId, caster.DescId, target.objId, target.DescId, distance, duration);
            }

            // The result is clamped to param3..param4. If param3 > param4, param4 wins.
            duration = duration < desc.param3 ? desc.param3 : duration;
            duration = duration > desc.param4 ? desc.param4 : duration;

            SpellEffectAddBuff.AddBuff(battle, caster, target, desc.param1, desc.param2, 1, (int)duration, castParam, hitIdx);
        }
    }
}
