using Sog;
using System;

namespace GameLogic
{
    /// <summary>
    /// Jumps lightning from the target to one nearby ally. Layers of eventBuffId on allies count
    /// the jumps, param2 caps the layer total over the whole side, and param4 scales the effect
    /// buff by that total.
    /// </summary>
    class SpellEffectLightningChain : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectLightningChain.DoEffectInner caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId, target.objId, target.DescId);
            }
            var chainRange = desc.param1;
            var maxHitCount = desc.param2;
            var eventCount = desc.param3;
            var eventReviseIdx = desc.param4;
            var eventEffectBuffId = desc.param5;
            var eventBuffId = desc.param6;
            var findCount = 0;
            var lightningHitList = new System.Collections.Generic.List<HeroValue2>();
            var friendHeroList = BattleHeroSvc.GetFriend(battle, target);
            for (var i = 0; i < friendHeroList.Count; ++i)
            {
                var findHero = friendHeroList[i];
                var findBuff = SpellBuffSvc.GetBuff(findHero, eventBuffId);
                var layer = findBuff != null ? findBuff.Layer : 0;
                // Layers are summed before the skips below. Dead, capped and out-of-range allies,
                // and the target itself, still count toward findCount.
                findCount += layer;
                // An ally already holding eventCount layers is never picked again. An eventCount
                // of 0 removes this limit.
                if (eventCount > 0 && layer >= eventCount)
                {
                    continue;
                }
                if (findHero.isDead)
                {
                    continue;
                }
                if (findHero.objId == target.objId)
                {
                    continue;
                }
                // chainRange is a circle around the target that must touch the ally's model
                // radius.
                if (!ILMath.IsCollisionCircleCircle(target.posX, target.posZ, chainRange, findHero.posX, findHero.posZ, findHero.ModelRadius))
                {
                    continue;
                }
                lightningHitList.Add(new HeroValue2() { hero = findHero, value = layer });
            }
            // For example, maxHitCount 5 with 5 layers across the side stops the chain. A
            // maxHitCount of 0 or less always stops it.
            if (findCount >= maxHitCount)
            {
                // 限制数量后截止调用 
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectLightningChain.DoEffectInner hit max {0}", maxHitCount);
                }
                return;
            }
            if (lightningHitList.Count == 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectLightningChain.DoEffectInner no target");
                }
                return;
            }
            if (lightningHitList.Count > 1)
            {
                // Fewest layers come first, then the lowest HP rate, so the chain spreads out
                // before it repeats on an ally.
                lightningHitList.Sort(LightningHitCompare);
            }
            var targetHero = lightningHitList[0].hero;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectLightningChain.DoEffectInner target {0}-{1} -> {2}-{3}", target.objId, target.DescId, targetHero.objId, targetHero.DescId);
            }
            var newBuff = SpellEffectAddBuff.AddBuff(battle, caster, targetHero, eventBuffId, 1, 1, 0, castParam);
            if (newBuff == null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectLightningChain.DoEffectInner add mark Buff {0} failed", eventBuffId);
                }
                return;
            }
            // The mark buff is already added, so its layer counts even if this effect buff fails.
            var effectBuff = SpellEffectAddBuff.AddBuff(battle, caster, targetHero, eventEffectBuffId, 1, 1, 0, castParam);
            if (effectBuff == null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectLightningChain.DoEffectInner add effect Buff {0} failed", eventEffectBuffId);
                }
                return;
            }
            // The previous hop is recorded as the attacker. For example, findCount 3 with
            // eventReviseIdx 200 adds 600 to DmgHealReviseRate.
            effectBuff.attacker = target;
            effectBuff.DmgHealReviseRate += findCount * eventReviseIdx;
        }
        private static int LightningHitCompare(HeroValue2 h1, HeroValue2 h2)
        {
            if (h1.hero == h2.hero) // 同一个英雄比较值为0
            {
                return 0;
            }
            // 层数比大小
            if (h1.value != h2.value)
            {
                return h1.value < h2.value ? -1 : 1;
            }
            // 血量比大小
            var hpRate1 = h1.hero.GetHpRate();
            var hpRate2 = h2.hero.GetHpRate();
            if (hpRate1 != hpRate2)
            {
                return hpRate1 < hpRate2 ? -1 : 1;
            }
            // 随机大小
            var ran = h1.hero.Battle.Random.Next(1000);
            if (ran < 500)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
    }
}
