using System;
using System.Collections.Generic;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// Splits the caster into up to param5 bullets aimed at free spots around it. Each bullet's
    /// cast carries the per-summon HP share in transParam.recordRate.
    /// </summary>
    class SpellEffectJTZSSplit : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // The HP share is written into transParam, so the split cannot go on without it.
            if (castParam.transParam == null)
            {
                battle.Error("SpellEffectJTZSSplit.DoEffect caster {0}-{1} error SpellCastParam", caster.objId, caster.DescId);
                return;
            }

            BattleSpell battleSpell = BattleSpellSvc.GetHeroSpell(caster, desc.param1);
            if (battleSpell == null)
            {
                battle.Error("SpellEffectJTZSSplit.DoEffect caster {0}-{1} spell {2} error", caster.objId, caster.DescId, desc.param1);
                return;
            }
            int bulletId = desc.param2;
            int maxRadus = desc.param3;
            int checkRadius = desc.param4;
            int count = desc.param5;

            List<SummomPosObj> validTargetList = GetAllSummomPos(caster, maxRadus, checkRadius);
            var targetList = new List<SummomPosObj>();
            // With no more spots than wanted, all of them are used. Otherwise spots are drawn at
            // random without repeats.
            if (validTargetList.Count <= count)
            {
                targetList = validTargetList;
            }
            else
            {
                while (targetList.Count < count && validTargetList.Count > 0)
                {
                    int rd = caster.Battle.Random.Next(validTargetList.Count - 1);
                    targetList.Add(validTargetList[rd]);
                    validTargetList.RemoveAt(rd);
                }
            }
            if (targetList.Count == 0)
            {
                battle.Error("SpellEffectSectorRandomCreateBullet.DoEffect caster {0}-{1} count zero", caster.objId, caster.DescId);
                return;
            }
            count = Math.Min(targetList.Count, count);
            // Per-summon share in thousandths, using integer division. Three summons get 333 each,
            // so the shares add up to 999, not 1000.
            castParam.transParam.recordRate = 1000 / count;

            for (int i = 0; i < count; i++)
            {
                var posTarget = new EffectTarget()
                {
                    hero = null,
                    posX = targetList[i].x,
                    posZ = targetList[i].z
                };
                BattleSpellBulletControl.CreateBullet(battle, caster, battleSpell.bulletType, battleSpell.bulletSpeed, caster.MapActor.WorldPos, posTarget, battleSpell, castParam, bulletId, 0);
            }
        }

        /// <summary>
        /// Samples every 30 degrees and every 500 units of radius, from checkRadius plus the model
        /// radius out to maxRadius. A point is kept only if it is valid on the map and farther than
        /// 2 x checkRadius from every point kept so far.
        /// </summary>
        public static List<SummomPosObj> GetAllSummomPos(BattleHero hero, int maxRadius, int checkRadius)
        {
            List<SummomPosObj> allowList = new List<SummomPosObj>();
            int delAngle = 30;

            var battle = hero.Battle;

            for (int angle = 0; angle <= 360; angle += delAngle)
            {
                var vec = GameUtils.FacingToVec3(angle);
                for(int radius = checkRadius + hero.ModelRadius; radius <= maxRadius; radius +=  500)
                {
                    // radius is in thousandths, so radius 1500 puts the test point 1.5 world units
                    // out.
                    var testPoint = hero.MapActor.WorldPos+ radius * vec / 1000;
                    if(AIMapSvc.IsValidPos(battle._game, testPoint,battle.polygonVertex))
                    {
                        // Stored as integer thousandths, the same scale as posX/posZ.
                        int testPtX = (int)(testPoint.x * 1000);
                        int testPtZ = (int)(testPoint.z * 1000);

                        bool checkAllowSame = false;
                        for(int index = 0; index < allowList.Count; ++index)
                        {
                            var eatch = allowList[index];
                            var dist = BattleMapSvc.GetDistanceSqr(testPtX, testPtZ, eatch.x, eatch.z);
                            // Squared distances are compared, so with checkRadius 500 any kept
                            // point within 1000 blocks the new one.
                            if (dist <= checkRadius * checkRadius * 4)
                            {
                                checkAllowSame = true;
                                break;
                            }
                        }
                        if(!checkAllowSame)
                            allowList.Add(new SummomPosObj(testPtX, testPtZ));
                    }
                }
            }
            return allowList;
        }
    }

    /// <summary>
    /// Spawns one summon at the given position with a share of the caster's HP and max HP, taken
    /// from transParam.recordRate in thousandths.
    /// </summary>
    class SpellEffectJTZSSummmon : SpellEffectBase
    {
        public override void DoEffect(BattleObj battle, BattleHero caster, int posX, int posZ, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // recordRate must be positive. It is the thousandths share set by the split.
            if (castParam.transParam == null || castParam.transParam.recordRate <= 0)
            {
                battle.Error("SpellEffectJTZSSummmon.DoEffectInner error castParam.transParam.recordRate");
                return;
            }

            long beforeHp = caster.GetHp();
            long beforeMaxHp = caster.GetHpMax();
            var hero = BattleInitSvc.CreateMonster(battle, desc.param1, caster.featureConfigId, caster.propConfigId, caster.initSide,
                        posX, posZ, 180, caster);
            if (hero == null)
            {
                battle.Error("SpellEffectJTZSSummmon.DoEffectInner CreateMonster create monster fail {0}", desc.param1);
                return;
            }

            hero.prop.CopyFrom(caster.prop, desc.param2);

            BattleHeroSvc.HeroCastPassiveSpell(battle, hero);

            // HP and max HP are written after the passive spells, so the summon starts with this
            // share. Example: max HP 9000 at rate 333 gives 2997.
            long newMaxHp = beforeMaxHp * castParam.transParam.recordRate / 1000;
            long newHp = beforeHp * castParam.transParam.recordRate / 1000;

            // Clamped to at least 1, so a tiny share never spawns a summon with zero HP.
            newMaxHp = Math.Max(1, newMaxHp);
            newHp = Math.Max(1, newHp);

            hero.prop.SetValueNoCheck(ProtoCSClass.CSPropIDType.InitHpMax, newMaxHp);
            hero.prop.SetValueNoCheck(ProtoCSClass.CSPropIDType.HpMax, newMaxHp);
            hero.prop.SetValueNoCheck(ProtoCSClass.CSPropIDType.Hp, newHp);

            BattleControl.HeroEnterMap(battle, hero);
            hero.creator = caster;
            // Listing the summon in caster.summons is what lets the mix effect find it again by
            // DescId.
            caster.summons.Add(hero);

            BattleIOSvc.OnHeroEnterOne(battle, hero);
        }
    }

    /// <summary>
    /// Merges the caster's living summons of type param1 back into it. The caster moves to their
    /// average position, and each summon fires one bullet to it and is then removed.
    /// </summary>
    class SpellEffectJTZSMix : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            int monsterId = desc.param1;
            int spellId = desc.param2;
            int bulletId = desc.param3;

            BattleSpell battleSpell = BattleSpellSvc.GetHeroSpell(caster, spellId);
            if (battleSpell == null)
            {
                battle.Error("SpellEffectJTZSMix.DoEffect caster {0}-{1} spell {2} error", caster.objId, caster.DescId, spellId);
                return;
            }

            int posXSum = 0;
            int posZSum = 0;
            List<BattleHero> summonList = new List<BattleHero>();
            for (int index = 0; index < caster.summons.Count; ++index)
            {
                var summom = caster.summons[index];
                if (summom.DescId != monsterId || summom.IsDead())
                    continue;
                summonList.Add(summom);
                posXSum += summom.posX;
                posZSum += summom.posZ;
            }
            // With no living summons there is nothing to merge, so the caster itself is removed.
            if (summonList.Count == 0)
            {
                BattleHeroSvc.RemoveHero(caster,  HeroDieReson.SKillRemove);
                if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    battle.Trace("SpellEffectJTZSMix.DoEffect caster {0} {1} summon all die", caster.objId, caster.DescId);
                return;
            }
            // 主角血量置为1
            caster.prop.SetValueNoCheck(ProtoCSClass.CSPropIDType.Hp, 1);

            // Integer average of the summon positions, truncated.
            int pposX =  posXSum/summonList.Count;
            int pposZ =  posZSum/summonList.Count;
            var pos =  GameUtils.IntFloatToFixedPos(pposX, pposZ);
			BattleMapSvc.ForceSetPosition(caster, pos);

            for (int index = 0; index < summonList.Count; ++index)
            {
                var summom = summonList[index];
                SpellCastParam spellCastParam = new SpellCastParam(battle.GenCastSpellSeq())
                {
                    caster = caster,
                    spellObj = battleSpell
                };
                spellCastParam.selectTarget = caster;
                spellCastParam.selectPosition = new Vector3IntFloat{
                    x = caster.posX,
                    z = caster.posZ,
                };
                // Here recordRate carries the summon's current HP, not a thousandths rate.
                spellCastParam.transParam = new SpellTransParam{
                    srcSpell = battleSpell,
                    recordRate = summom.GetHp()
                };
                SpellEffectCreateBullet.CreateBulletToPos(battle, caster, battleSpell.bulletType, battleSpell.bulletSpeed,
                    summom.MapActor.WorldPos, pposX, pposZ, spellCastParam, bulletId);

                // The summon is removed only after its bullet is created, because the bullet
                // starts from the summon's world position.
                BattleHeroSvc.RemoveHero(summom, HeroDieReson.SKillRemove);
            }
        }
    }
}
