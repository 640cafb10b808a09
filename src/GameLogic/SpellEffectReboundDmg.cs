using System;
using System.Collections.Generic;

using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// [松果]反弹伤害到敌人
    /// </summary>
    internal class SpellEffectReboundDmg : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectReboundDmg.DoEffectInner caster {0}-{1} target {2}-{3}"
                    , caster.objId, caster.DescId, target.objId, target.DescId);
            }

            // The list built here holds only the hit target.
            List<BattleHero> findHeros = CalcDmgTarget(battle, target, desc);
        }

        /// <summary>
        /// Always returns exactly one entry, the given target. No other units are searched.
        /// </summary>
        private List<BattleHero> CalcDmgTarget(BattleObj battle, BattleHero target
            , EffectDesc desc)
        {
            List<BattleHero> findList = new List<BattleHero>();

            findList.Add(target);

            // Trace arguments are formatted only when trace level is enabled.
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectReboundDmg.CalcDmgTarget target num {0}", findList.Count);
            }

            return findList;
        }
    }
}
