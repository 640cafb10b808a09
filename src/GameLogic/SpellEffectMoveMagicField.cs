using ProtoCSClass;
using Sog;

namespace GameLogic
{
    internal class SpellEffectMoveMagicField : SpellEffectMagicField
    {
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            Fixed64Vector3 targetPos = target.MapActor.WorldPos;
            Fixed64Vector3 velocity = null;

            // param2 1 aims at the target, or along the caster's facing when the caster targets
            // itself. param2 2 always uses the caster's facing, and any other value does nothing.
            if (effectDesc.param2 == 1)
            {
                if (target.objId == caster.objId)
                {
                    velocity = GameUtils.FacingToVec3(caster.facing);
                }
                else
                {
                    velocity = (target.MapActor.WorldPos - caster.MapActor.WorldPos).Normalized;
                }
            }
            else if (effectDesc.param2 == 2)
            {
                velocity = GameUtils.FacingToVec3(caster.facing);
            }
            else
            {
                return;
            }

            int monsterId = effectDesc.param1;
            int surviveTime = effectDesc.param3;
            int spellId = effectDesc.param4;
            int initSpeed = effectDesc.param5;
            int initPosDis = effectDesc.param6;

            // 圆心点是目标点
            targetPos = caster.MapActor.WorldPos + velocity * surviveTime / 1000;

            // 怪物出现位置是与玩家有个距离
            Fixed64Vector3 initPos = caster.MapActor.WorldPos + velocity * initPosDis / 1000;

            BattleHero summonHero = DoSummonMagicField(battle, caster, initPos, targetPos
                , target, castParam, monsterId, MagicFieldMoveType.MoveToCenterPos, -1);

            if (summonHero != null)
            {
                SpellBuffCreator.CreateBuff(battle, caster, summonHero, spellId, 1, 1, 0
                    , castParam, hitIdx);

                // Speed is set before it is read below, so a positive initSpeed drives the
                // lifetime.
                if (initSpeed > 0)
                {
                    summonHero.prop.SetValueNoCheck(CSPropIDType.Speed, initSpeed, true);
                }

                int speed = BattleHeroExt.GetMoveSpeed(summonHero);
                // The lifetime is the remaining path over speed. With surviveTime 5000, initPosDis
                // 1000 and speed 2000, it is 2000.
                int moveCenterTime = (surviveTime - initPosDis) * 1000 / speed;

                summonHero.survieTime = moveCenterTime;
            }
        }
    }
}
