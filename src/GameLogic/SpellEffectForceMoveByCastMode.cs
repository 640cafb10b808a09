using Sog;

namespace GameLogic
{
    /// <summary>
    /// 强制随机区域
    /// </summary>
    class SpellEffectForceMoveByCastMode : SpellEffectBase
    {
        /// <summary>
        /// Jumps the caster itself to the cast point, after adjusting it to a valid jump spot.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, int posX, int posZ, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectForceMoveByCastMode.DoEffectInner caster {0}-{1} pos {2} {3}",
                    caster.objId, caster.DescId, posX, posZ);
            }


            Fixed64Vector3 posDes = GameUtils.IntFloatToFixedPos(posX, posZ);

            //随机区域技能 模式2时 移动到施法范围 离自身最远的位置
            if (castParam.isManualCast == false && desc.param1 == 1)
            {
                // For automatic casts with param1 set to 1, the point becomes param2 away from the
                // target position along the line toward the caster.
                posDes = GetPosStayAwayFromTarget(caster, posDes, desc.param2);
            }

            // Every destination goes through SelectJumpValidPos, including the manual cast point.
            posDes = AIHeroMoveSvc.SelectJumpValidPos(caster, null, posDes);

            AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, caster, posDes, desc.param3, true, castParam.SpellId, castParam.SpellLevel);
        }

        /// <summary>
        /// 获取离目标位置 固定距离的位置
        /// </summary>
        private Fixed64Vector3 GetPosStayAwayFromTarget(BattleHero caster, Fixed64Vector3 targetPos, int dist)
        {
            //以施法目标 为圆心 距离为参数 一定能获得有效坐标
            Fixed64Vector3 result = BattleMapSvc.GetPosAlongLine(caster.Battle, targetPos, caster.MapActor.WorldPos, dist);

            //如果当前坐标离目标已经大于 固定距离 则 取 施法者自身坐标
            if ((result - targetPos).Magnitude < (caster.MapActor.WorldPos - targetPos).Magnitude)
            {
                // If the derived point is nearer the target than the caster already is, the caster
                // keeps its position, so it never moves closer.
                result = caster.MapActor.WorldPos;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                caster.Battle.Trace("SpellEffectForceMoveByCastMode.GetPosStayAwayFromTarget target pos {0} new pos {1}"
                    , targetPos, result);
            }

            return result;
        }
    }
}
