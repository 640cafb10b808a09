using System.Collections.Generic;

using Sog;
using ProtoCSClass;
using GameLogic;

namespace GameLogic
{
    /// <summary>
    /// Same layout as the ZCLY effect without the duel pair. Summons are removed, then every living
    /// fighter except the caster, target included, goes to the formation in desc.param1.
    /// </summary>
    class SpellEffectSSSForceTransfer : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                battle.Trace("SpellEffectSSSForceTransfer.DoEffectInner caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId, target.objId, target.DescId);
            }
            SpellEffectZCLYForceTransfer.RemoveAllSummon(battle);

            List<BattleHero> heroes = GetNeedTransHero(battle, caster, target);
            SpellEffectZCLYForceTransfer.OnForceTransfer(battle, caster, heroes, desc.param1);
        }
        /// <summary>
        /// Unlike the ZCLY list, this one keeps the target. The caster is the only non-summon,
        /// non-field fighter left in place.
        /// </summary>
        List<BattleHero> GetNeedTransHero(BattleObj battle, BattleHero caster, BattleHero target)
        {
            List<BattleHero> heroes = new List<BattleHero>();
            for (int i = 0; i < battle.creatures.Count; ++i) {
                BattleHero hero = battle.creatures[i];
                if (!hero.isDead && !hero.isLeave) {
                    if (hero.heroType != HeroType.MagicField && hero.heroType != HeroType.Summon) {
                        if (hero != caster) {
                            heroes.Add(hero);
                        }
                    }
                }
            }
            return heroes;
        }

    }
}
