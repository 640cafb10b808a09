using System;
using System.Collections.Generic;
using System.Linq;

namespace GameLogic
{
    /// 根据 本方指定种族(param2)英雄（包括施法者自身） 的数量给符文值 上限为(param4)

    class SpellEffectAddRuneByLineRaceNum : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            List<BattleHero> heroes = null;
            // The side comes from initSide, so the list is the caster's starting side, caster
            // included. Any other side value is logged and skipped.
            switch (caster.initSide)
            {
                case (int)BattleSide.SideA:
                    heroes = battle.herosA;
                    break;
                case (int)BattleSide.SideB:
                    heroes = battle.herosB;
                    break;
            }

            if(heroes == null)
            {
                battle.Error("SpellEffectAddRuneByLineRaceNum.DoEffectInner error side {0}_{1}_{2}", 
                                caster.objId, caster.DescId, caster.initSide);
                return;
            }

            int raceNum = GetRaceNum(desc.param2, heroes);
            // param3 per matching hero: 4 heroes of race param2 with param3 5 give 20.
            int deltaValue = desc.param3 * raceNum;
            int maxValue = desc.param4;

            // Capped as in SpellEffectAddRune: only a positive gain under a positive cap is
            // trimmed to cap minus current.
            if (deltaValue > 0 && maxValue > 0)
            {
                int curValue = BattleSpellRuneSvc.GetRuneValue(target, desc.param1);    // 当前数值
                deltaValue = Math.Min(deltaValue, maxValue - curValue);
            }

            if (deltaValue == 0) return;

            BattleSpellRuneSvc.AddRune(target, desc.param1, deltaValue);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddRuneByLineRaceNum.DoEffectInner caster {0}-{1} target {2}-{3} rune {4}__{5}",
                            caster.objId, caster.DescId, target.objId, target.DescId, desc.param1,deltaValue);
            }
            
        }

        private static int GetRaceNum(int race, List<BattleHero> heroes)
        {
            int num = 0;
            // No alive check is made here.
            foreach (var hero in heroes)
            {
                if ((int)hero.race == race)
                {
                    num++;
                }
            }
            return num;
        }
    }
}
