using Sog;

namespace GameLogic
{
    /// <summary>
    /// 强制移动
    /// </summary>
    class SpellEffectForceMove : SpellEffectBase
    {
        /// <summary>
        /// Moves the target toward a point chosen by param1, by at most param2 thousandths of a
        /// unit, then starts a jump there.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam,
            int hitIdx, EffectDesc effectDesc)
        {
            //是否是本身 强制移动自身时 本效果生效
            bool forceMoveSelf = false;

            // param5 set to 1 treats the move as a self-move, so immunity is ignored.
            if (target.objId == caster.objId || effectDesc.param5 == 1)
            {
                forceMoveSelf = true;
            }

            // Self-moves skip the immunity check only; the boss-space check below still applies.
            if (forceMoveSelf == false && HeroStateSvc.ImmuneBeForceMove(target))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectForceMove.DoEffectInner caster {0}-{1} target {2}-{3} skip effect by ImmuneBeControlled state",
                        caster.objId, caster.DescId, target.objId, target.DescId);
                }
                return;
            }

            //boss空间相互隔离，导致技能无法造成伤害
            if (battle.booSpace.bOpen == true && BattleMapSvc.IsInBossSpace(caster) != BattleMapSvc.IsInBossSpace(target))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectForceMove.DoEffectInner caster {0}-{1}， target {2}-{3} not in the same space ",
                        caster.objId, caster.DescId, target.objId, target.DescId);
                }
                return;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectForceMove.DoEffectInner caster {0}-{1} target {2}-{3}",
                    caster.objId, caster.DescId, target.objId, target.DescId);
            }

            Fixed64Vector3 posDes = new Fixed64Vector3(0, 0, 0);

            //int param1, //0:选点方向， 1：施法者位置   2: 施法者朝向
            int direction = effectDesc.param1;
            switch (direction)
            {
                case 0: //选点方向移动
                    posDes = GameUtils.IntFloatToFixedPos(castParam.selectPosition.x, castParam.selectPosition.z);
                    break;
                case 1: //施法者位置移动
                    posDes = caster.MapActor.WorldPos;
                    break;
                case 2: //施法者朝向
                    Fixed64Vector3 toline3 = GameUtils.FacingToVec3(caster.facing);

                    // param4 is in thousandths along the caster's facing: 2000 places the point 2
                    // units ahead.
                    posDes = caster.MapActor.WorldPos + toline3 * effectDesc.param4 / Fixed64.kOneThousand;
                    break;
                default:
                    // An unknown param1 logs an error and no move happens.
                    battle.Error("SpellEffectForceMove.DoEffectInner error param {0}", castParam.SpellId);
                    return;
            }

            //计算位移终点
            //获取施法目标位置
            Fixed64Vector3 tarPos = target.MapActor.WorldPos;
            //计算方向
            Fixed64Vector3 toline = (posDes - tarPos).Normalized;
            //计算距离
            Fixed64 toLineLenth = (posDes - tarPos).Magnitude;

            // A target already within half a unit of the point does not move, which also avoids
            // normalizing a near-zero vector.
            if (toLineLenth < Fixed64.halfOne)
            {
                return;
            }

            //默认疾跑距离
            Fixed64 offsetDist = effectDesc.param2 / Fixed64.AsFixed64(Fixed64.kOneThousand);

            // The move is capped to stop 0.2 short of the point: param2 5000 with a distance of 3
            // moves 2.8.
            if (offsetDist > toLineLenth)
            {
                offsetDist = toLineLenth - (Fixed64)0.2;
            }

            Fixed64Vector3 newPos = tarPos + toline * offsetDist;

            //检测坐标合法性
            if (AIMapSvc.IsValidPos(battle._game, newPos, battle.polygonVertex) == false)
            {
                // Steps back 0.2 at a time toward the target until a valid spot is found or the
                // distance runs out.
                while (offsetDist > Fixed64.zero)
                {
                    offsetDist -= (Fixed64)0.2;
                    newPos = tarPos + toline * offsetDist;
                    if (AIMapSvc.IsValidPos(battle._game, newPos, battle.polygonVertex))
                    {
                        break;
                    }
                }
            }

            //强制坐标不合法
            if (AIMapSvc.IsValidPos(battle._game, newPos, battle.polygonVertex) == false)
            {
                // If no valid spot was found, the target stays put.
                return;
            }

            // The caster starts the jump for the target, with param3 passed as the jump parameter.
            AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, target, newPos, effectDesc.param3, false, castParam.SpellId, castParam.SpellLevel);

        }

    }
}
