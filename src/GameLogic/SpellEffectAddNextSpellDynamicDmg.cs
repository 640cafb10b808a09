using System;
using System.Linq;

namespace GameLogic
{
    // 动态
    class SpellEffectAddNextSpellDynamicDmg : SpellEffectAddNextSpellDmg
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            int value = GetValue(caster, target, desc.param4, desc.param5, desc.param6);
            // No effectNum or CD is passed, so the defaults apply: one use and no cooldown.
            AddNextSpellDmg(battle, target,castParam.spellObj, desc.param1, desc.param3, desc.param2, value);
        }

        private int GetValue(BattleHero caster, BattleHero target, int condType, int param1, int param2)
        {
            long value = 0;
            if(condType == 1)
            {
                long minAtk = caster.GetMinimumAtk();
                // This is the target's minimum attack per mille of the caster's, so the caster's
                // minimum attack must be non-zero.
                long targetMinAtk = target.GetMinimumAtk() * 1000 / minAtk;

                // For example, ratio 1500, param1 1000 and param2 -300 give -300.
                if(targetMinAtk > param1)
                {
                    value = param1 - targetMinAtk;
                    value = Math.Max(value, param2);
                }
            }

            return (int)value;
        }
    }
}
