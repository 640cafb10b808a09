using Sog;

namespace GameLogic
{
    /// <summary>
    /// 把目标扔到另一个敌方英雄附近
    /// </summary>
    class SpellEffectXXFThrow : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectXXFThrow.DoEffectInner caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId
                    , target.objId, target.DescId);
            }
            var spellObj = castParam.spellObj;
            // Candidates are heroes near the target; with none, the throw is skipped.
            var heroTar = AIHeroTargetSelect.HeroSelectNearHero(target, false, true, false);
            if (heroTar.Count == 0)
            {
                battle.Error("pellEffectXXFThrow.DoEffectInner caster {0}-{1} target {2}-{3} no friend", caster.objId, caster.DescId
                    , target.objId, target.DescId);
                return;

            }
            // The candidate farthest from the caster wins. Squared distances keep the order, and
            // ties keep the earlier one.
            var friHero = heroTar[0];
            var len = BattleMapSvc.GetDistanceSqr(caster, friHero);
            for (var idx = 1; idx < heroTar.Count; idx++)
            {
                var len2 = BattleMapSvc.GetDistanceSqr(caster, heroTar[idx]);
                if (len2 > len)
                {
                    friHero = heroTar[idx];
                    len = len2;
                }
            }
            var signId = desc.param2;
            var duration = desc.param3;
            var hitterBuffId = desc.param4;
            var reStun = desc.param6;
            var friPos = friHero.MapActor.WorldPos;
            //临近点
            var targetPos = AIHeroMoveSvc.CalcValidTargetPos(target, friPos, true, 0);
            // The thrown target and the hero it lands by get the same mark, each for param3 ms.
            BattleSignSvc.AddSign(target, SignCreateType.Caster, caster.objId, signId, duration);
            BattleSignSvc.AddSign(friHero, SignCreateType.Caster, caster.objId, signId, duration);
            SpellBuffCreator.CreateBuff(battle, caster, target, hitterBuffId, spellObj.Level, 1, duration, castParam, hitIdx);
            // The param6 buff is added only while the caster holds buff param5.
            if (desc.param5 > 0 && null != SpellBuffSvc.GetBuff(caster, desc.param5))
            {
                SpellBuffCreator.CreateBuff(battle, caster, target, reStun, spellObj.Level, 1, duration, castParam, hitIdx);
            }
            // The jump uses param1 and carries the hitter buff id.
            AIHeroMoveSvc.StartJumpTo(caster, spellObj, target, targetPos, desc.param1, true, spellObj.DescId, spellObj.Level, hitterBuffId);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectXXFThrow.DoEffectInner caster {0}-{1} target {2}-{3} friHeo {4}-{5}", caster.objId, caster.DescId
                    , target.objId, target.DescId, friHero.objId, friHero.DescId);
            }
        }
    }
}
