namespace GameLogic
{
    /// <summary>
    /// Looks up the level of a spell or buff held by a chosen hero, so an effect can scale with it.
    /// </summary>
    class AddBuffLevelBySpell
    {
        /// <summary>
        /// srcType picks the hero: the caster by default, the target, or the caster's creator.
        /// Returns 0 when spellType is none of the three handled or the hero does not hold the
        /// spell.
        /// </summary>
        public static int GetBuffLevel(BattleObj battle, BattleHero caster, BattleHero target, int srcType, int spellType, int spellId)
        {
            BattleHero srcHero = caster;
            switch ((SrcHeroType)srcType)
            {
                case SrcHeroType.Target:
                    {
                        srcHero = target;
                    }
                    break;
                case SrcHeroType.Castercreator:
                    {
                        // Without a creator, the error is logged and the caster is used instead.
                        if (caster.creator != null)
                        {
                            srcHero = caster.creator;
                        }
                        else
                        {
                            battle.Error("AddBuffLevelBySpell.GetBuffLevel caster:{0}-{1} no creator", caster.objId, caster.DescId);
                        }
                    }
                    break;
            }

            ISpellObj spellObj = null;
            switch ((SpellListType)spellType)
            {
                case SpellListType.NormalAttack:
                case SpellListType.Passive:
                    {
                        spellObj = BattleSpellSvc.GetHeroSpell(srcHero, spellId);
                    }
                    break;
                case SpellListType.Buff:
                    {
                        spellObj = SpellBuffSvc.GetBuff(srcHero, spellId);
                    }
                    break;
            }

            if (spellObj == null) return 0;
            return spellObj.Level;
        }
    }

    // 根据目标身上技能等级添加buff
    class SpellEffectAddBuffLevelBySpell : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (target.IsDead()) return;

            int buffLv = AddBuffLevelBySpell.GetBuffLevel(battle, caster, target, desc.param4, desc.param5, desc.param6);

            // Level 0 means the source hero lacks the spell, so no buff is created.
            if (buffLv > 0)
            {
                SpellBuffCreator.CreateBuff(battle, caster, target,
                        desc.param1, buffLv, desc.param2, desc.param3, castParam, hitIdx);
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddBuffLevelBySpell caster {0}-{1} target {2}-{3} buff {4}-{5}-{6}-{7}",
                            caster.objId, caster.DescId, target.objId, target.DescId, 
                            desc.param1, buffLv, desc.param2, desc.param3);
            }
        }
    }

    class SpellEffectAddBuffToSelfBySpell : SpellEffectAddBuffLevelBySpell
    {
        /// <summary>
        /// Unlike the base class, there is no dead-target check here. The target is still the
        /// source hero when srcType is Target.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            int buffLv = AddBuffLevelBySpell.GetBuffLevel(battle, caster, target, desc.param4, desc.param5, desc.param6);

            if (buffLv > 0)
            {
                SpellBuffCreator.CreateBuff(battle, caster, caster,
                        desc.param1, buffLv, desc.param2, desc.param3, castParam, hitIdx);
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddBuffToSelfBySpell caster {0}-{1} buff {2}-{3}-{4}-{5}",
                            caster.objId, caster.DescId,
                            desc.param1, buffLv, desc.param2, desc.param3);
            }
        }
    }
}
