using System;
using System.Linq;

namespace GameLogic
{
    /// <summary>
    /// 添加符文
    /// </summary>
    class SpellEffectAddRune : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddRune.DoEffectInner caster {0}-{1} target {2}-{3} add rune {4} value {5}",
                            caster.objId, caster.DescId, target.objId, target.DescId, desc.param1, desc.param2);
            }

            int curValue = BattleSpellRuneSvc.GetRuneValue(target, desc.param1);    // 当前数值

            int deltaValue = desc.param2;       // 加减值
            int maxValue = desc.param3;         // 上限   
            // Only gains under a positive cap are limited: current 8, cap 10 and delta 5 add 2.
            // Above the cap the delta turns negative. Losses are never capped.
            if(deltaValue > 0 && maxValue > 0)
            {
                deltaValue = Math.Min(deltaValue, maxValue - curValue);
            }

            if (deltaValue == 0) return;

            BattleSpellRuneSvc.AddRune(target, desc.param1, deltaValue);
        }
    }
}
