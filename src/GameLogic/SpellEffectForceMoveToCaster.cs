using Sog;

namespace GameLogic
{
    /// <summary>
    /// 强制行为 目标向释放者方向移动
    /// </summary>
    class SpellEffectForceMoveToCaster : SpellEffectBase
    {
        /// <summary>
        /// Pulls the target to a point param1 thousandths of a unit ahead of the caster's facing.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // A caster affecting itself ignores force-move immunity.
            if (target != caster && HeroStateSvc.ImmuneBeForceMove(target))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectForceMoveToCaster.DoEffectInner target {0}-{1} is ImmuneBeControlled",
                        target.objId, target.DescId);
                }
                return;
            }

            //boss空间相互隔离，导致技能无法造成伤害
            if (battle.booSpace.bOpen == true && BattleMapSvc.IsInBossSpace(caster) != BattleMapSvc.IsInBossSpace(target))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectForceMoveToCaster.DoEffectInner caster {0}-{1}， target {2}-{3} not in the same space ",
                        caster.objId, caster.DescId, target.objId, target.DescId);
                }
                return;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectForceMoveToCaster.DoEffectInner caster {0}-{1} target {2}-{3}",
                    caster.objId, caster.DescId, target.objId, target.DescId);
            }

            //位移距离
            Fixed64 moveDist = (Fixed64)desc.param1 / Fixed64.kOneThousand;

            //施法者面朝方向单位向量
            Fixed64Vector3 faceDir = GameUtils.FacingToVec3(caster.facing);

            //目的地坐标
            Fixed64Vector3 des = caster.MapActor.WorldPos + moveDist * faceDir;

            // A target already within half a unit of the destination does not move.
            if ((target.MapActor.WorldPos - des).Magnitude < Fixed64.halfOne)
            {
                return;
            }

            //检测坐标合法性
            while (AIMapSvc.IsValidPos(battle._game, des, battle.polygonVertex) == false)
            {
                // Shrinks the distance by 0.2 toward the caster until the point is valid; if it
                // reaches zero first, nothing moves. 1000 tries 1.0, 0.8, 0.6 and so on.
                if(moveDist <= Fixed64.zero)
                {
                    return;
                }

                moveDist = moveDist - (Fixed64)0.2;
                des = caster.MapActor.WorldPos + moveDist * faceDir;
            }

            AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, target, des, desc.param2, true, castParam.SpellId, castParam.SpellLevel);

            // A positive param3 sets the target's sync end time after the jump has started.
            if (desc.param3 > 0)
            {
                //设置目标同步时间
                target.MapActor.ForceSetPhsicsSyncEndTime(desc.param3);
            }
        }
    }
}
