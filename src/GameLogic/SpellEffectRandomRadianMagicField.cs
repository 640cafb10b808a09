using System;

using ProtoCSClass;
using Sog;
using Int = System.Int32;

namespace GameLogic
{
    internal class SpellEffectRandomRadianMagicField : SpellEffectMagicField
    {
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            int monsterId = effectDesc.param1;
            int spellId = effectDesc.param2;
            Int beginRadian = effectDesc.param3;
            Int endRadian = effectDesc.param4 + 1;
            // 实际就是匀速
            Int moveSpeed = effectDesc.param5;
            Int initPosDis = effectDesc.param6;
            Fixed64Vector3 velocity = null;

            if (target.objId == caster.objId)
            {
                velocity = GameUtils.FacingToVec3(caster.facing);
            }
            else
            {
                velocity = (target.MapActor.WorldPos - caster.MapActor.WorldPos).Normalized;
            }

            Fixed64Vector3 targetPos = GameUtils.IntFloatToFixedPos(target.posX
                , target.posZ);
            Fixed64Vector3 initPos = caster.MapActor.WorldPos + initPosDis * velocity / 1000;
            int sumRadianDist = (int) BattleMapSvc.GetDistance(target, caster) - initPosDis;
            Fixed64Vector3 rayCenter = (initPos + targetPos) / 2;
            int radian = battle.Random.Next(beginRadian, endRadian);
            // Arc radius is half the chord divided by the sine, read in thousandths. A chord of
            // 4000 at Sin 500 gives radius 4000, and Cos 866 then offsets the centre 3464
            // sideways.
            int rayRadius = sumRadianDist * 500 / ILMath.Sin(radian);

            // + - 左右两侧
            int sign = battle.Random.Next(2) == 0 ? -1 : 1;
            int dist = rayRadius * ILMath.Cos(radian) / 1000;
            // The sideways offset is perpendicular to the caster's facing, not to the chord.
            Fixed64Vector3 offsetDir = GameUtils.FacingToVec3(((caster.facing + 90) % 360));
            Fixed64Vector3 summonPos = rayCenter + dist * sign * offsetDir / 1000;
            // Lifetime grows with the drawn angle and shrinks as moveSpeed grows.
            int surviveTime = 66 * radian * 1000 / moveSpeed;

            BattleHero summonHero = DoSummonMagicField(battle, caster, initPos, summonPos
                , target, castParam, monsterId, MagicFieldMoveType.MoveRoundPos, surviveTime, rayRadius);

            if (summonHero != null)
            {
                summonHero.aiData._moveRoundSpeed = moveSpeed * sign;

                int dir = (int) (GameUtils.Vec3ToFacing((initPos - summonPos).Normalized));

                summonHero.aiData._moveDirType = dir * 1000;

                // The facing is set 90 degrees to either side of the centre-to-start direction,
                // matching the turning direction.
                if (summonHero.aiData._moveRoundSpeed > 0)
                {
                    summonHero.MapActor.SetFacing(((450 + dir) % 360));
                }
                else
                {
                    summonHero.MapActor.SetFacing(((270 + dir) % 360));
                }

                if (spellId > 0)
                {
                    SpellBuffCreator.CreateBuff(battle, caster, summonHero, spellId, 1, 1, 0
                        , castParam, hitIdx);
                }
            }
        }
    }
}
