using System.Collections.Generic;
using System.Linq;

namespace GameLogic
{
    /// <summary>
    /// Aggregates per-hero and per-spell combat numbers into the fightInfo records and the
    /// BattleSpell stat fields that the battle reports.
    /// </summary>
    static class BattleStatisticSvr
    {
        /// <summary>
        /// Hits between friends are never counted. Damage dealt is credited to the caster, or to
        /// its creator for summons and magic fields. Damage taken is always credited to the target
        /// itself.
        /// </summary>
        public static void OnHurt(BattleObj battle, BattleHero caster, BattleHero target, ProtoCSClass.HurtDataOne hurt, SpellCastParam castParam)
        {
            if (BattleHeroSvc.CheckIsFriend(caster, target))
            {
                return;
            }

            // A summon or magic field with no creator keeps the credit for its own damage.
            BattleHero heroForStat = caster;

            if (caster.heroType == ProtoCSClass.HeroType.Summon || caster.heroType == ProtoCSClass.HeroType.MagicField)
            {
                if (caster.creator != null)
                {
                    heroForStat = caster.creator;
                }
            }

            // hurt.damage is subtracted here while OnHeal adds healOne.damage. The sign of the
            // damage field therefore decides which way Damage, Hurt and statTotoalDamage move.
            if (heroForStat.fightInfo != null)
            {
                heroForStat.fightInfo.Damage -= hurt.damage;
            }
            if (target.fightInfo != null)
            {
                target.fightInfo.Hurt -= hurt.damage;
            }

            // Only hits from a spell add to that spell's total. Hits from buffs and other sources
            // feed only the hero totals.
            if (castParam.SpellObjType == SpellObjType.Spell)
            {
                // A SpellObjType.Spell source is taken to be a BattleSpell; any other object here
                // would make the cast throw.
                BattleSpell spell = (BattleSpell)castParam.spellObj;
                spell.statTotoalDamage -= hurt.damage;
            }
        }

        public static void OnHeal(BattleObj battle, BattleHero caster, ProtoCSClass.HurtDataOne healOne)
        {
            if(caster.fightInfo != null)
            {
                caster.fightInfo.Cure += healOne.damage;
            }
        }

        /// <summary>
        /// Only top-level Normal and Monster heroes are tracked. Summons, magic fields and anything
        /// with a creator are excluded.
        /// </summary>
        public static bool NeedStatHero(BattleHero hero)
        {
            if(hero.heroType != ProtoCSClass.HeroType.Normal && hero.heroType != ProtoCSClass.HeroType.Monster)
            {
                return false;
            }

            if(hero.creator != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deaths of untracked heroes are ignored. The killer itself is not filtered, so a summon
        /// that kills gets its own KillInfo entry.
        /// </summary>
        public static void OnHeroDie(BattleObj battle, BattleHero hero, BattleHero caster)
        {
            if (!NeedStatHero(hero))
            {
                return;
            }

            // Only Mainland battles count killed monsters, and only heroes that started on SideB.
            if (battle.initBattleData.Type == ProtoCSClass.CSBattleType.Mainland && hero.initSide == (int)BattleSide.SideB)
            {
                battle.battleStats.KillMonsterNum++;
            }

            if (caster.fightInfo != null)
            {
                // At most 8 kills are kept per caster. Later kills are dropped silently, not
                // rotated in.
                if (caster.fightInfo.KillInfo.Count < 8)
                {
                    int nowFrame = battle._game.GetLogicFrame();

                    ProtoCSClass.KillOneInfo kill = new ProtoCSClass.KillOneInfo()
                    {
                        KillEnemy = hero.DescId,
                        KillObjID = (int)hero.objId,
                        NowFrame = nowFrame,
                        IsCommon = hero.creator == null ? 1 : 0
                    };

                    caster.fightInfo.KillInfo.Add(kill);
                }
            }

            // The dead hero's spell stats are frozen now. The battle-end pass will not overwrite
            // an entry that already exists.
            WriteHeroSpellStat(battle, hero);
        }

        /// <summary>
        /// Counts casts and distinct targets per spell. A change of CastSeq marks a new cast; the
        /// previous cast is closed first so its targets are added to the running total.
        /// </summary>
        public static void OnSpellEffect(BattleObj battle, SpellCastParam castParam, BattleSpell spell, List<EffectTarget> effectTarget)
        {
            if (!NeedStatHero(castParam.caster))
            {
                return;
            }

            if (!BattleSpellSvc.IsActiveSpell(spell))
            {
                return;
            }

            if (spell.statThisCastSeq != castParam.CastSeq)
            {
                OnSpellCastStatEnd(spell);
                spell.statThisCastSeq = castParam.CastSeq;
                spell.statCastTimes++;
            }

            foreach (var target in effectTarget)
            {
                if (target.hero == null)
                {
                    continue;
                }

                // The caster never counts as a target of its own spell.
                if (target.hero == castParam.caster)
                {
                    continue;
                }

                // Each hero counts once per cast, however many hits land. For example, a cast that
                // hits A, B and then A again records 2 targets.
                if (!spell.statThisCastTargetsList.Contains((int)target.hero.objId))
                {
                    spell.statThisCastTargetsList.Add((int)target.hero.objId);
                }
            }
        }

        /// <summary>
        /// Folds the current cast's target count into the total and clears it. Calling it twice in
        /// a row adds 0 the second time, so the death pass and the battle-end pass can both call
        /// it.
        /// </summary>
        public static void OnSpellCastStatEnd(BattleSpell spell)
        {
            // A reset sequence makes the next OnSpellEffect start a new cast for any nonzero
            // CastSeq.
            spell.statThisCastSeq = 0;
            spell.statTotoalEffectTargets += spell.statThisCastTargetsList.Count;
            spell.statThisCastTargetsList.Clear();
        }

        public static void WriteHeroSpellStat(BattleObj battle, BattleHero hero)
        {
            ProtoCSClass.OneFightInfo heroFightInfo = hero.fightInfo;
            if (heroFightInfo != null)
            {
                for (int i = 0; i < hero.spellList.Count; i++)
                {
                    var spell = hero.spellList[i];
                    if (!BattleSpellSvc.IsActiveSpell(spell))
                    {
                        continue;
                    }

                    // No more than 6 spell entries are written per hero; spells past that are not
                    // reported.
                    if (heroFightInfo.SpellStat.Count >= 6)
                    {
                        break;
                    }

                    OnSpellCastStatEnd(spell);

                    var findInfo = heroFightInfo.SpellStat.FirstOrDefault(h => h.SpellId == spell.DescId);
                    // An entry already present for this spell id is left unchanged, so the first
                    // write wins.
                    if (findInfo == null)
                    {
                        ProtoCSClass.FightHeroSpell newInfo = new ProtoCSClass.FightHeroSpell();
                        newInfo.CastCount = spell.statCastTimes;
                        newInfo.SpellId = spell.DescId;
                        newInfo.SpellLv = spell.Level;
                        newInfo.TotalDamage = spell.statTotoalDamage;
                        newInfo.TotalEffectTarget = spell.statTotoalEffectTargets;
                        heroFightInfo.SpellStat.Add(newInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Same write as WriteHeroSpellStat for every tracked hero still in battle.creatures.
        /// Heroes already written at death keep their earlier entries.
        /// </summary>
        public static void OnBattleEndWirteSpellStat(BattleObj battle)
        {
            foreach (var hero in battle.creatures)
            {
                if (!NeedStatHero(hero))
                {
                    continue;
                }

                ProtoCSClass.OneFightInfo heroFightInfo = hero.fightInfo;
                if (heroFightInfo != null)
                {
                    for (int i = 0; i < hero.spellList.Count; i++)
                    {
                        var spell = hero.spellList[i];
                        // This pass filters on category Active directly, not on
                        // BattleSpellSvc.IsActiveSpell as the death pass does.
                        if (spell.category != ProtoCSClass.SpellCategory.Active)
                        {
                            continue;
                        }

                        if (heroFightInfo.SpellStat.Count >= 6)
                        {
                            break;
                        }

                        OnSpellCastStatEnd(spell);

                        var findInfo = heroFightInfo.SpellStat.FirstOrDefault(h => h.SpellId == spell.DescId);
                        if (findInfo == null)
                        {
                            ProtoCSClass.FightHeroSpell newInfo = new ProtoCSClass.FightHeroSpell();
                            newInfo.CastCount = spell.statCastTimes;
                            newInfo.SpellId = spell.DescId;
                            newInfo.SpellLv = spell.Level;
                            newInfo.TotalDamage = spell.statTotoalDamage;
                            newInfo.TotalEffectTarget = spell.statTotoalEffectTargets;
                            heroFightInfo.SpellStat.Add(newInfo);
                        }
                    }
                }
            }
        }
    }
}
