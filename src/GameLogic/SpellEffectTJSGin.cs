using System;

namespace GameLogic
{
    /// <summary>
    /// 进入领域的buff：持续时间随施法者已损失血量比例延长，且不低于保底值
    /// </summary>
    class SpellEffectTJSGin : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam
            , int hitIdx, EffectDesc desc)
        {
            // The buff gets a fresh cast sequence with the caster attached, not the triggering
            // castParam.
            var effParam = new SpellCastParam(target.Battle.GenCastSpellSeq()) { caster = caster };
            long time;
            var buffId = desc.param2;
            var t1 = desc.param3;
            var t2 = desc.param4;

            // Example: lost 400 of 1000 hp with param1 = 10 gives 400000 / 10000 = 40.
            var hpRate = caster.lostHp * 1000L / (caster.GetHpMax() * desc.param1);//把百分比放大1000倍再取整
            // Example: t1 = 2000, t2 = 5, hpRate = 40 gives 2200.
            time = t1 + t2 * hpRate;

            time = Math.Max(time, desc.param5);//策划要求有个保底值                        
            // The long time is narrowed to int for the buff.
            SpellBuffCreator.CreateBuff(target.Battle, caster, target, buffId, 1, 1, (int)time, effParam, hitIdx);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace(
                    "SpellEffectTJSGout.DealBuffEffect hero:{0}-{1} param:{1}-{2}-{3}-{4}-{5}-{6} bufftime:{7}",
                    caster.objId, target.objId, desc.param2, desc.param3, desc.param4, desc.param5, desc.param6, time);
            }

        }
    }
}
