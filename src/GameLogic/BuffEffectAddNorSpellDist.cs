using SkillSystem;
using ProtoCSClass;
using System;

namespace GameLogic
{
    // 影响普攻可覆盖距离
    internal class BuffEffectAddNorSpellDist : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero hero = buff.owner;

            // arg1 marks that the rate was added. It stops a repeat call from adding param1 twice,
            // and it tells removal whether there is anything to undo.
            if(args.arg1 > 0)
            {
                return;
            }

            args.arg1 = 1;
            hero.AddProp(CSPropIDType.NorSpellDistRate, desc.param1);
            ReCalNorSpellDistance(hero);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            BattleHero hero = buff.owner;

            if (args.arg1 > 0)
            {
                hero.AddProp(CSPropIDType.NorSpellDistRate, -1 * desc.param1);
                ReCalNorSpellDistance(hero);
            }
        }

        /// <summary>
        /// Always recomputes from the configured distance and never scales the current maxDist, so
        /// repeated calls do not compound.
        /// </summary>
        public static void ReCalNorSpellDistance(BattleHero hero)
        {
            int rate = (int)hero.GetPropNoCheck(CSPropIDType.NorSpellDistRate);

            for (int i = 0; i < hero.spellList.Count; i++)
            {
                BattleSpell spell = hero.spellList[i];

                if (BattleSpellSvc.IsNormalSpell(spell))
                {
                    SpellDesc spellDesc = SpellDescMgr.Instance.GetConfig(spell.DescId, spell.Level);

                    if(spellDesc != null)
                    {
                        // With ThousandRate 1000, a base of 2000 and a rate of 500 give 2000 *
                        // 1500 / 1000 = 3000. The result is never below 1500.
                        int dist = (spellDesc.maxDist * (BConst.ThousandRate + rate)) / BConst.ThousandRate;
                        spell.maxDist = Math.Max(dist, 1500);
                    }
                }
            }
        }
    }
}
