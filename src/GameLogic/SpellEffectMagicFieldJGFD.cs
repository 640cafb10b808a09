using ProtoCSClass;
using Sog;

namespace GameLogic
{
    internal class SpellEffectMagicFieldJGFD : SpellEffectMagicField
    {
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            int monsterId = effectDesc.param1;
            int forwardDist = effectDesc.param2;
            MagicFieldMoveType moveType = MagicFieldMoveType.MoveToCenterPos;
            int moveSpeed = effectDesc.param3;
            int surviveTime = effectDesc.param4;
            int spellLevel = castParam.SpellLevel;
            int buffTime = -1;
            int buffId = effectDesc.param5;
            SpellBuffDesc buffDesc = null;
            // A negative addBuff lets addBuffLv and addBuffTime replace the spell level and the
            // buff time. Otherwise the buff time stays -1.
            if (effectDesc.addBuff < 0)
            {
                // 以下字段才有意义
                spellLevel = effectDesc.addBuffLv;
                buffTime = effectDesc.addBuffTime;
            }
            if (buffId > 0)
            {
                buffDesc = SpellBuffSvc.GetBuffDescDynamicLevel(buffId, spellLevel);
            }
            Fixed64Vector3 dir = GameUtils.FacingToVec3((Fixed64)target.facing);
            Fixed64Vector3 targetPos = target.MapActor.WorldPos;
            // Distances are in thousandths along the target's facing. With forwardDist 2000 and
            // moveSpeed 500, the field starts 2.0 units ahead of the target and heads for 2.5.
            Fixed64Vector3 startPos = targetPos + dir * forwardDist / 1000;
            Fixed64Vector3 endPos = targetPos + dir * (forwardDist + moveSpeed) / 1000;
            BattleHero summonHero = DoSummonMagicField(battle, caster
                , startPos
                , endPos
                , target
                , castParam
                , monsterId
                , moveType
                , moveSpeed
                , surviveTime);

            // The buff needs both a summoned field and a positive param5 that resolved to a buff
            // description.
            if (summonHero != null && buffDesc != null)
            {
                SpellBuffCreator.CreateBuff(battle, caster, summonHero, buffId, buffDesc.level, 1, buffTime
                    , castParam, hitIdx);
            }
        }
    }
}
