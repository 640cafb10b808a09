using System;
using System.Collections.Generic;
using GameLogic;

namespace GameLogic
{
    /// <summary>
    /// 限时眩晕-gm
    /// @param1 odds base
    /// @param2 time base
    /// @param3 r
    /// @param4 odds adds per hero
    /// @param5 time adds per ero
    /// </summary>
    class BuffEffectSpecialStun1 : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectSpecialStun1.DoEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }

            if (buff.caster == null || buff.owner == null)
            {
                if (AIScriptBattle._logLevel <= (int)BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectSpecialStun1.DoEffectInner caster or owner is null {0}", buff.DescId);
                }

                return;
            }
            

            int heroCount = 0;
            // Counts heroes from the near-hero selection whose model circle overlaps a circle of
            // radius param3 around the caster.
            List<BattleHero> heroList = AIHeroTargetSelect.HeroSelectNearHero(buff.caster, true, true);
            foreach (var h in heroList)
            {                
                if (Sog.ILMath.IsCollisionCircleCircle(h.posX, h.posZ, h.ModelRadius, buff.caster.posX,
                    buff.caster.posZ, desc.param3))
                {
                    heroCount++;
                }
            }

            // Time and odds grow linearly with that count. For example, param1 300, param4 50 and
            // 2 heroes give odds 400.
            int time = desc.param2 + heroCount * desc.param5;
            int odds = desc.param1 + heroCount * desc.param4;

            // The roll is 0 to 999, so odds are out of 1000 and odds of 999 or more always pass.
            int random = battle.Random.Next(1000);
            if (random <= odds)
            {
                // Only a passing roll adds buff 101 to the owner, with the computed time.
                SpellBuffCreator.CreateBuff(battle, buff.caster, buff.owner, 101, 1, 1, time, castParam, hitIdx);
            }

            if (AIScriptBattle._logLevel <= (int)BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectSpecialStun1.RemoveEffectInner odds:{0} random:{1} time:{2}", odds, random, time);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectSpecialStun1.RemoveEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }
        }
    }
}
