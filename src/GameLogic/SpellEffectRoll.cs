using System.Collections.Generic;
using Sog;
using GameLogic;

namespace GameLogic
{
    class SpellEffectRoll : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectRoll.DoEffectInner caster {0}-{1} target {2}-{3}",
                    caster.objId, caster.DescId, target.objId, target.DescId);
            }
            // param2 selects the position rule and param3 the roll distance in thousandths; param1
            // and param4 go to StartJumpTo.
            var endPos = GetJumpPos(caster, target, desc.param2, desc.param3);

            // 无效跳跃位置为自己
            if (!AIMapSvc.IsValidPos(battle._game, endPos, battle.polygonVertex))
            {
                battle.Error("SpellEffectRoll.DoEffectInner ValidPos");
                endPos = caster.MapActor.WorldPos;
            }

            // The caster turns to face the landing point only when it turns on move attacks and
            // param5 is positive.
            if (caster.NeedTurnOnMoveAttack() && desc.param5 > 0)
            {
                // 强制移动命中朝向,朝向主动
                Fixed64 facing = GameUtils.Vec3ToFacing(endPos - caster.MapActor.WorldPos);
                caster.MapActor.SetFacing(facing);
                caster.facing = (int)facing;
                caster.MapActor.SetAlignWithTarget(endPos);
            }
            AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, caster, endPos, desc.param4, true, castParam.SpellId, castParam.SpellLevel, desc.param1);
        }

        /// <summary>
        /// Only rule 1 computes a new spot; any other value returns the caster's own position, so
        /// the roll goes nowhere.
        /// </summary>
        public static Fixed64Vector3 GetJumpPos(BattleHero caster, BattleHero target, int dircalType, int rollDist)
        {
            var endPos = caster.MapActor.WorldPos;

            //火狐炸弹人技能2
            if (dircalType == 1)
            {
                return GetBoomTzbRollPos(caster, target, rollDist);
            }
            return endPos;
        }

        //火狐炸弹人技能2 移动位置计算
        public static Fixed64Vector3 GetBoomTzbRollPos(BattleHero caster, BattleHero target, int rollDist)
        {                
            var casterPos = caster.MapActor.WorldPos;
            var casterVec3 = caster.MapActor.WorldPos;
            var vec = target.MapActor.WorldPos - casterVec3;
            var distSqr = BattleMapSvc.GetDistanceSqr(caster, target);
            // radius is the caster's attack distance plus the target's model radius. rollDist is
            // divided by 1000 before being added to world positions.
            var radius = BattleHeroSvc.GetHeroAttackDist(caster) + target.ModelRadius;

            //攻击距离外不用移动
            if (radius * radius < distSqr)
            {
                // Out of reach, the caster rolls rollDist straight toward the target.
                return casterVec3 + (vec.Normalized) * rollDist / 1000;
            }

            var posList = new List<Fixed64Vector3>();
            for (int i = -1; i <= 1; i++)
			{
                for (int j = -1; j <= 1; j++)
                {
                    //跳过原地不动方向坐标
                    if (i == 0 && j == 0)
					{
                        continue;
					}

                    // Eight directions around the caster; Normalized gives diagonals the same
                    // length as straight ones. Only landing points within radius of the target are
                    // kept; target.posX/posZ are in thousandths, hence the * 1000.
                    var dir = new Fixed64Vector3(i, 0, j);
                    var jumpPos = casterVec3 + dir.Normalized * rollDist / 1000;
                    //移动在目标圆内
                    if (BattleMapSvc.GetDistanceSqr(target.posX, target.posZ, (int)(jumpPos.x * 1000), (int)(jumpPos.z * 1000)) <= radius * radius)
                    {
                        posList.Add(jumpPos);
                    }
                }
			}

            //打乱数组
            var list = new List<Fixed64Vector3>();
            for (var i = 0; i < posList.Count - 1; ++i)
            {
                var index = posList.Count - 1 - i;
                var n = caster.Battle.Random.Next(index);
                list.Add(posList[n]);
                posList[n] = posList[index];
            }
            if (posList.Count > 0)
            {
                list.Add(posList[0]);
            }

            //跳过不用移动
            if (list.Count == 0)
            {
                return casterPos;
            }

            //选择移动势力范围最小目标
            int minRange = -1;
            foreach (var item in list)
            {
                // Picks the candidate with the fewest enemies within 3000 of it; on a tie the
                // earlier candidate wins.
                var areaCount = BattleHeroSvc.GetEnemyAroundPos(caster.Battle, caster, (int)(item.x * 1000), (int)(item.z * 1000), 3000);
                if (areaCount < minRange || minRange == -1)
                {
                    minRange = areaCount;
                    casterPos = item;
                }
            }

            //目标位置不可站立随机缩小替换位置
            if (!AIHeroMoveSvc.PosValidCanStand(caster, casterPos))
            {
                casterPos = AIHeroMoveSvc.SelectJumpValidPos(caster, null, casterPos);
            }

            return casterPos;
        }
    }
}
