using System;
using Sog;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Same placement as the opposite-side variant, but summons join the caster's own side.
    /// </summary>
    class SpellEffectSummonOffset : SpellEffectBase
    {
        // 召唤 param1: 召唤怪物ID param2: 召唤数量 param3: 召唤特性ID param4: 初始属性ID  param5: 召唤点偏移 param6: 同时存在最大数量
        public override void DoEffect(
            BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // dir points from caster to target. With param5 0 the summon lands on the target.
            var dir = target.MapActor.WorldPos - caster.MapActor.WorldPos;
            Fixed64Vector3 dest = target.MapActor.WorldPos;

            // |param5| is in mm. Positive measures from the caster toward the target; negative
            // measures back from the target toward the caster.
            Fixed64 offset = (Fixed64)Math.Abs(desc.param5) / (Fixed64)1000;
            if (desc.param5 > 0)
            {
                //以施法者为标准
                dest = caster.MapActor.WorldPos + offset * dir.Normalized;
            }
            else if (desc.param5 < 0)
            {
                //以施法目标为标准
                dest = target.MapActor.WorldPos - offset * dir.Normalized;
            }

            int summonid = desc.param1;
            int summonNum = desc.param2;
            int summonFeatureId = desc.param3;
            int summonPropId = desc.param4;
            int summonMaxCount = desc.param6;
            int summonSide = caster.initSide;
            // Converts back to whole millimetres, truncated.
            int posX = (int)(long)(dest.x * (Fixed64)1000);
            int posZ = (int)(long)(dest.z * (Fixed64)1000);
            // posGroupId 0, so the computed point is always used.
            SpellEffectSummon.DoSummon(battle, caster, hitIdx, summonid, summonNum, summonFeatureId, summonPropId, 0,
                summonMaxCount, summonSide, posX, posZ);
        }

        /// <summary>
        /// The given point is used as is; param5 is ignored.
        /// </summary>
        public override void DoEffect(
            BattleObj battle, BattleHero caster, int posX, int posZ,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            int summonid = desc.param1;
            int summonNum = desc.param2;
            int summonFeatureId = desc.param3;
            int summonPropId = desc.param4;
            int summonMaxCount = desc.param6;
            int summonSide = caster.initSide;
            SpellEffectSummon.DoSummon(battle, caster, hitIdx, summonid, summonNum, summonFeatureId, summonPropId, 0,
                summonMaxCount, summonSide, posX, posZ);
        }
    }
}
