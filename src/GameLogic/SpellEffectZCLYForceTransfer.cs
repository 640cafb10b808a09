using System.Collections.Generic;

using Sog;
using ProtoCSClass;
using GameLogic;

namespace GameLogic
{
    /// <summary>
    /// Pulls a duel pair out of the fight. Caster and target each get the escape buff and target
    /// each other. The target is moved to slot 0 of its side's formation in desc.param3. Every
    /// other fighter gets the buff in desc.param5 and is laid out by the formation in desc.param1.
    /// </summary>
    class SpellEffectZCLYForceTransfer : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                battle.Trace("SpellEffectZCLYForceTransfer.DoEffectInner caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId, target.objId, target.DescId);
            }
            // The same formation group is looked up once per side. If either side's layout is
            // missing, the effect does nothing. Only the first slot of the target's side is used.
            var posTbl = MainlandPosGroupDescMgr.Instance.GetConfig(desc.param3, caster.initSide);//阵法表
            var posTbl1 = MainlandPosGroupDescMgr.Instance.GetConfig(desc.param3, target.initSide);//阵法表

            if (posTbl == null || posTbl1 == null) {
                return;
            }
            Fixed64Vector3 targetPo = GameUtils.IntFloatToFixedPos(posTbl1.posX[0], posTbl1.posZ[0]);//目标点
            // Summons are removed before anyone moves, so none are left behind in the old
            // positions.
            RemoveAllSummon(battle);
            int vampireId = desc.param1;
            int escapeId = desc.param4;
            int transId = desc.param5;//transId 双方不可被指定

            // Each becomes the other's AI target, so the pair keep fighting each other after the
            // move.
            AIHeroBehavior.SetAITarget(caster, target);
            AIHeroBehavior.SetAITarget(target, caster);
            SpellEffectAddBuff.AddBuff(battle, caster, caster, escapeId, 1, 1, 0, castParam, hitIdx);//施法者逃脱术
            SpellEffectAddBuff.AddBuff(battle, caster, target, escapeId, 1, 1, 0, castParam, hitIdx);//目标逃脱术
            // The target's cast is interrupted before it is placed.
            BattleSpellControl.InterruptSpell(battle, target, SpellInterruptEvent.SystemInterrup,caster);
            BattleMapSvc.ForceSetPosition(target, targetPo);

            List<BattleHero> heroes = GetNeedTransHero(battle, caster, target);
            for (int i = 0; i < heroes.Count; i++) {
                SpellEffectAddBuff.AddBuff(battle, heroes[i], heroes[i], transId, 1, 1, 0, castParam, hitIdx);
            }
            OnForceTransfer(battle, caster, heroes, vampireId);
        }
        /// <summary>
        /// Lists living, present fighters, leaving out magic fields, summons, the caster and the
        /// target.
        /// </summary>
        List<BattleHero> GetNeedTransHero(BattleObj battle, BattleHero caster, BattleHero target)
        {
            List<BattleHero> heroes = new List<BattleHero>();
            for (int i = 0; i < battle.creatures.Count; ++i) {
                BattleHero hero = battle.creatures[i];
                if (!hero.isDead && !hero.isLeave) {
                    if (hero.heroType != HeroType.MagicField && hero.heroType != HeroType.Summon) {
                        if (hero != caster && hero != target) {
                            heroes.Add(hero);
                        }
                    }
                }
            }
            return heroes;
        }

        // 删除召唤物
        public static void RemoveAllSummon(BattleObj battle)
        {
            for (int i = 0; i < battle.creatures.Count; ++i) {
                BattleHero hero = battle.creatures[i];
                if (!hero.isDead && !hero.isLeave) {
                    if (hero.heroType == HeroType.Summon) {
                        BattleHeroSvc.RemoveHero(hero, HeroDieReson.SKillRemove);
                    }
                }
            }
        }

        // 吸血鬼特效
        public static void OnForceTransfer(BattleObj battle, BattleHero caster, List<BattleHero> heroes, int posGroupId)
        {
            // Each side takes its own layout of the same group, and both must exist. Slots are
            // handed out in list order, counted separately per side. Once a side runs out of
            // slots, its remaining fighters stay where they are. A fighter whose initSide is
            // neither side is never moved.
            MainlandPosGroupDesc pg1 = MainlandPosGroupDescMgr.Instance.GetConfig(posGroupId, (int)BattleSide.SideA);
            MainlandPosGroupDesc pg2 = MainlandPosGroupDescMgr.Instance.GetConfig(posGroupId, (int)BattleSide.SideB);
            if (pg1 == null || pg2 == null) {
                battle.Error("SpellEffectZCLYForceTransfer.OnForceTransfer error pos {0}", posGroupId);
                return;
            }
            int side1Index = 0;
            int side2Index = 0;
            for (int i = 0; i < heroes.Count; ++i) {
                BattleHero hero = heroes[i];
                // Movement is stopped first, so a path in progress does not carry the fighter away
                // from the slot it is forced to.
                if (hero.aiData._moving) {
                    AIHeroMoveSvc.StopMove(hero, true);
                }
                if (hero.initSide == (int)BattleSide.SideA && side1Index < pg1.posX.Length) {
                    Fixed64Vector3 fixedpos = GameUtils.IntFloatToFixedPos(pg1.posX[side1Index], pg1.posZ[side1Index]);
                    ++side1Index;
                    // Each placed fighter loses its view target and its current cast, then
                    // restarts idle at its slot.
                    hero.aiData._targetInView = null;
                    BattleSpellControl.InterruptSpell(battle, hero, SpellInterruptEvent.SystemInterrup, caster);
                    BattleMapSvc.ForceSetPosition(hero, fixedpos);
                    hero.SetAIAction(HeroActionType.Idle);
                } else if (hero.initSide == (int)BattleSide.SideB && side2Index < pg2.posX.Length) {
                    Fixed64Vector3 fixedpos = GameUtils.IntFloatToFixedPos(pg2.posX[side2Index], pg2.posZ[side2Index]);
                    ++side2Index;
                    hero.aiData._targetInView = null;
                    BattleSpellControl.InterruptSpell(battle, hero, SpellInterruptEvent.SystemInterrup, caster);
                    BattleMapSvc.ForceSetPosition(hero, fixedpos);
                    hero.SetAIAction(HeroActionType.Idle);
                }
            }
        }
    }
}
