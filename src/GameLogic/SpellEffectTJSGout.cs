using System;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// 领域外的目标添加buff：持续时间随施法者已损失血量比例延长，且不低于保底值
    /// 在领域内的目标不受影响
    /// </summary>
    class SpellEffectTJSGout : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam
            , int hitIdx, EffectDesc desc)
        {
            // Targets whose circle overlaps the circle of radius param6 at the selected position
            // get nothing.
            if (ILMath.IsCollisionCircleCircle(target.posX, target.posZ, target.ModelRadius
                , castParam.selectPosition.x, castParam.selectPosition.z, desc.param6))
            {
                return;
            }
            var effParam = new SpellCastParam(target.Battle.GenCastSpellSeq()) { caster = caster };
            long time;
            var buffId = desc.param2;
            var t1 = desc.param3;
            var t2 = desc.param4;

            // Example: lost 300 of 1000 hp with param1 = 1 gives 300.
            var hpRate = caster.lostHp * 1000L / (caster.GetHpMax() * desc.param1);//把百分比放大1000倍再取整
            // Example: t1 = 1000, t2 = 2, hpRate = 300 gives 1600.
            time = t1 + t2 * (int)hpRate;

            // param5 is the minimum, so a caster with no lost health still gets it.
            time = Math.Max(desc.param5, (int)time);                    //策划要求有个保底值
            SpellBuffCreator.CreateBuff(target.Battle, caster, target, buffId, 1, 1, (int)time, effParam, hitIdx);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace(
                    "SpellEffectTJSGout.DealBuffEffect hero:{0}-{1} param:{1}-{2}-{3}-{4}-{5}-{6} bufftime:{7}",
                    caster.objId, target.objId, desc.param2, desc.param3, desc.param4, desc.param5, desc.param6,time);
            }
        }
    }
}
