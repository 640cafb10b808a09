namespace GameLogic
{
    using ProtoCSClass;
    using Sog;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Chooses which ready spell a hero casts next and where it is aimed.
    /// </summary>
    internal static class AIHeroSpellSelect
    {
        /// <summary>
        /// Tries spells in priority order and returns the first one that finds a target. When it
        /// returns null, castTarget is null as well.
        /// </summary>
        public static BattleSpell SelectCastSpell(BattleObj battle, BattleHero hero, out SpellSelectCastTarget castTarget)
        {
            castTarget = null;
            List<BattleSpell> allCanCastSpellPriority = GetAllCanCastSpellPriority(battle, hero);
            // On side 1, outside auto fight, spells that IsManualSpell reports are left out of the
            // AI's choice. The loop runs backwards so RemoveAt does not skip the entry after a
            // removed one.
            if ((hero.initSide == 1) && !battle.AutoFight)
            {
                for (int i = allCanCastSpellPriority.Count - 1; i >= 0; i--)
                {
                    if (BattleSpellSvc.IsManualSpell(allCanCastSpellPriority[i]))
                    {
                        allCanCastSpellPriority.RemoveAt(i);
                    }
                }
            }
            if (allCanCastSpellPriority.Count == 0)
            {
                return null;
            }
            // Set on the first replacement found and never cleared, so the retarget below also
            // applies to later spells in the same call.
            bool flag = false;
            using (List<BattleSpell>.Enumerator enumerator = allCanCastSpellPriority.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    BattleSpell spell2 = enumerator.Current;
                    BattleSpell spell = spell2;
                    if (spell2.replaceSpellId > 0)
                    {
                        // When a replacement is found, it is the spell that gets targeted and
                        // returned instead of the listed one.
                        BattleSpell spell3 = BattleSpellReplaceSvc.CheckGetRepalceSpell(battle, hero, spell2);
                        if (spell3 != null)
                        {
                            spell = spell3;
                            flag = true;
                        }
                    }
                    castTarget = CalcCastTargetBySpell(battle, hero, spell);
                    if (castTarget != null)
                    {
                        // Moves the hero's AI target to the non-friend that the replacement spell
                        // aimed at.
                        if (flag && ((castTarget.hero != null) && !BattleHeroSvc.CheckIsFriend(castTarget.hero, hero)))
                        {
                            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                            {
                                BattleLogExtension.Trace(battle, "AIHeroSpellSelect.SelectCastSpell hero {0}-{1} change AI target {2}-{3} by replace spell {4}", new object[] { hero.objId, hero.DescId, castTarget.hero.objId, castTarget.hero.DescId, spell2.DescId });
                            }
                            AIHeroBehavior.SetAITarget(hero, castTarget.hero);
                        }
                        return spell;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Collects Active spells that are not forbidden on this mainland and for which
        /// CheckHeroCanCastSpell returns 0. The lowest priority value comes first.
        /// </summary>
        private static List<BattleSpell> GetAllCanCastSpellPriority(BattleObj battle, BattleHero hero)
        {
            List<BattleSpell> list = new List<BattleSpell>();
            for (int i = 0; i < hero.spellList.Count; i++)
            {
                BattleSpell spell = hero.spellList[i];
                if (spell.category == SpellCategory.Active)
                {
                    if (BattleSpellSvc.ForbiddenInThisMainland(battle, spell))
                    {
                        continue;
                    }
                    if (BattleSpellSvc.CheckHeroCanCastSpell(battle, hero, spell, true) == 0)
                    {
                        list.Add(spell);
                    }
                }
            }
            if (list.Count <= 1)
            {
                return list;
            }
            // Shuffles with battle.Random before sorting. This makes the order among equal
            // priorities follow the battle's random sequence instead of spellList order.
            if (hero.samePriorityRandSpell)
            {
                List<BattleSpell> list2 = new List<BattleSpell>(list.Count);
                list2.AddRange(list);
                list.Clear();
                // Draws only while two or more spells remain and appends the last one without a
                // draw. A shuffle of n spells therefore uses n-1 values from battle.Random.
                while (list2.Count > 1)
                {
                    int index = battle.Random.Next(list2.Count);
                    list.Add(list2[index]);
                    list2.RemoveAt(index);
                }
                if (list2.Count == 1)
                {
                    list.Add(list2[0]);
                }
            }
            // Sorts by ascending priority. The subtraction comparer assumes that priority
            // differences fit in an int.
            list.Sort((e1, e2) => e1.priority - e2.priority);
            return list;
        }

        /// <summary>
        /// An AreaDamage spell whose caster owns an AttackPoint magic field is aimed at that
        /// field's position, with no hero set. Otherwise the position is copied from the chosen
        /// hero.
        /// </summary>
        public static SpellSelectCastTarget CalcCastTargetBySpell(BattleObj battle, BattleHero hero, BattleSpell spell)
        {
            BattleHero attackPoint = SelectAttackPointMagicFieldBySpell(battle, hero, spell);
            if (attackPoint != null)
            {
                return new SpellSelectCastTarget { posX = attackPoint.posX, posZ = attackPoint.posZ };
            }
            SpellSelectCastTarget target = DoCalcCastTargetBySpell(battle, hero, spell);
            if ((target != null) && (target.hero != null))
            {
                target.posX = target.hero.posX;
                target.posZ = target.hero.posZ;
            }
            return target;
        }

        /// <summary>
        /// Order matters here. Restore spells are handled before the forced target, so healing
        /// ignores it, and a forced target overrides the line-position rules.
        /// </summary>
        private static SpellSelectCastTarget DoCalcCastTargetBySpell(BattleObj battle, BattleHero hero, BattleSpell spell)
        {
            if (!HeroStateSvc.CanCastSpellAction(hero, spell))
            {
                return null;
            }
            BattleHero forceAttackTarget = BattleHeroExt.GetForceAttackTarget(hero);
            List<BattleHero> list = TargetSelectSvc.SelectSpellCastTarget(battle, hero, hero.aiData._targetInView, spell);
            if ((list == null) || (list.Count == 0))
            {
                return null;
            }
            if (BattleSpellSvc.IsRestoreSpell(spell))
            {
                BattleHero restoreTarget = SelectCastTargetByRuleRestore(battle, hero, spell, list);
                if (restoreTarget != null)
                {
                    return new SpellSelectCastTarget { hero = restoreTarget };
                }
                return null;
            }
            // If the forced target is not among the candidates, this returns null instead of
            // picking another one, and the caller moves on to the next spell.
            if (forceAttackTarget != null)
            {
                if (list.FirstOrDefault(h => h.objId == forceAttackTarget.objId) != null)
                {
                    return new SpellSelectCastTarget { hero = forceAttackTarget };
                }
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(battle, "AIHeroSpellSelect.DoCalcCastTargetBySpell hero {0}-{1} spell {2}, force attack target can not attack now", new object[] { hero.objId, hero.DescId, spell.DescId });
                }
                return null;
            }
            // 1 is front, 2 middle and 3 back. 4 is another hero in the caster's own line. 5 is
            // the first back or middle candidate, whichever comes first in the list. If nothing
            // matches, it falls through to the first candidate.
            if (spell.targetLinePos > 0)
            {
                BattleHero lineTarget = null;
                switch (spell.targetLinePos)
                {
                    case 1:
                        lineTarget = list.FirstOrDefault(h => BattleLinePosSvc.GetHeroLineType(h) == HeroLineType.Front);
                        break;

                    case 2:
                        lineTarget = list.FirstOrDefault(h => BattleLinePosSvc.GetHeroLineType(h) == HeroLineType.Middle);
                        break;

                    case 3:
                        lineTarget = list.FirstOrDefault(h => BattleLinePosSvc.GetHeroLineType(h) == HeroLineType.Back);
                        break;

                    case 4:
                        lineTarget = list.FirstOrDefault(h => (h.objId != hero.objId) && (BattleLinePosSvc.GetHeroLineType(h) == BattleLinePosSvc.GetHeroLineType(hero)));
                        break;

                    case 5:
                        foreach (BattleHero candidate in list)
                        {
                            HeroLineType heroLineType = BattleLinePosSvc.GetHeroLineType(candidate);
                            if (heroLineType == HeroLineType.Back)
                            {
                                lineTarget = candidate;
                                break;
                            }
                            if (heroLineType == HeroLineType.Middle)
                            {
                                lineTarget = candidate;
                                break;
                            }
                        }
                        break;
                }
                if (lineTarget != null)
                {
                    // A candidate with objId 0 is aimed at by position only.
                    if (lineTarget.objId != 0)
                    {
                        return new SpellSelectCastTarget { hero = lineTarget };
                    }
                    return new SpellSelectCastTarget { posX = lineTarget.posX, posZ = lineTarget.posZ };
                }
            }
            if (list[0].objId != 0)
            {
                return new SpellSelectCastTarget { hero = list[0] };
            }
            return new SpellSelectCastTarget { posX = list[0].posX, posZ = list[0].posZ };
        }

        /// <summary>
        /// Applies only to AreaDamage spells. Returns the first friendly AttackPoint field whose
        /// creator is this exact hero object.
        /// </summary>
        private static BattleHero SelectAttackPointMagicFieldBySpell(BattleObj battle, BattleHero hero, BattleSpell spell)
        {
            if (spell.spellType != SpellType.AreaDamage)
            {
                return null;
            }
            for (int i = 0; i < battle.magicFields.Count; i++)
            {
                BattleHero field = battle.magicFields[i];
                if (((field.specialType == HeroSpecialType.AttackPoint) && BattleHeroSvc.CheckIsFriend(field, hero)) && (field.creator == hero))
                {
                    return field;
                }
            }
            return null;
        }

        /// <summary>
        /// A self heal is skipped when the caster is at full HP. Otherwise the first hurt candidate
        /// that meets the line rule is taken. For values other than 4, targetLinePos is compared
        /// with the integer value of HeroLineType.
        /// </summary>
        private static BattleHero SelectCastTargetByRuleRestore(BattleObj battle, BattleHero caster, BattleSpell spell, List<BattleHero> targetList)
        {
            if ((spell.castTargetType == SpellCastTargetType.Self) && (spell.spellType == SpellType.Heal))
            {
                if (BattleHeroSvc.IsFullHp(caster))
                {
                    return null;
                }
                return caster;
            }
            for (int i = 0; i < targetList.Count; i++)
            {
                BattleHero hero = targetList[i];
                if (!BattleHeroSvc.IsFullHp(hero))
                {
                    if (spell.targetLinePos > 0)
                    {
                        HeroLineType heroLineType = BattleLinePosSvc.GetHeroLineType(hero);
                        if (spell.targetLinePos == 4)
                        {
                            if ((hero.objId != caster.objId) && (heroLineType == BattleLinePosSvc.GetHeroLineType(caster)))
                            {
                                return hero;
                            }
                        }
                        else if ((int) heroLineType == spell.targetLinePos)
                        {
                            return hero;
                        }
                    }
                    else
                    {
                        return hero;
                    }
                }
            }
            // Falls back to the first candidate even when every candidate is at full HP.
            if (targetList.Count > 0)
            {
                return targetList[0];
            }
            return null;
        }
    }
}
