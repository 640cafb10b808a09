using Sog;

namespace GameLogic
{
    /// <summary>
    /// Summons monster desc.param1 in desc.param2 copies. Each copy takes the caster's stats scaled
    /// by param4 and, optionally, buff param5.
    /// </summary>
    class SpellEffectInheritPropSummon : SpellEffectBase
    {
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            int monsterId = desc.param1;

            int summonNum = desc.param2;
            int maxSummon = desc.param3;
            var monsterDesc = MonsterBaseDescMgr.Instance.GetConfig(monsterId);
            if (monsterDesc == null) {
                battle.Error("SpellEffectInheritPropSummon.DoEffect invalid monster descId {0}", monsterId);
                return;
            }
            // The summon limit in desc.param3 is enforced through DeleteSummon before any new copy
            // exists, and only when it is above 0.
            if (maxSummon > 0) {
                SpellEffectSummon.DeleteSummon(battle, caster, monsterId, summonNum, maxSummon);
            }

            Fixed64Vector3 pos = caster.MapActor.WorldPos;
            Fixed64Vector3 dir;
            // A self-cast summons along the caster's facing; otherwise the direction points toward
            // the target.
            if (caster == target) {
                dir = GameUtils.FacingToVec3(caster.facing);
            } else {
                dir = (target.MapActor.WorldPos - pos).Normalized;
            }
            Fixed64Vector3 summonPos;
            // desc.param6 sets the distance in thousandths. Without it, the spot sits just past
            // both model radii plus 100, for example 500 + 300 + 100 = 900, which is 0.9 units.
            if (desc.param6 != 0) {
                summonPos = pos + dir * desc.param6 / 1000;
            } else {
                summonPos = pos + dir * (caster.ModelRadius + monsterDesc.modelRadius + 100) / 1000;
            }
            if (summonNum == 1) {
                if (!AIHeroMoveSvc.PosValidCanStand(caster.Battle, monsterDesc.modelRadius, summonPos)) {
                    AIHeroMoveSvc.TransToCanStandPos(caster.Battle, monsterDesc.modelRadius, summonPos);
                }
                // A spot outside the caster's valid area falls back to the caster's own position.
                if (!caster.IsValidPos(summonPos)) {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                        battle.Trace("SpellEffectInheritPropSummon.DoEffect summonPos invalid {0}, use caster pos {1}", summonPos, pos);
                    }
                    summonPos = pos;
                }
                DoSummon(battle, caster, (int)(summonPos.x * 1000), (int)(summonPos.z * 1000), castParam, hitIdx, monsterDesc, desc.param4, desc.param5);
            } else {
                int degree;
                // Spreads copies in a fan. The first spot is rotated by degree, then each next one
                // by -60. With 2 copies that gives +30 and -30.
                if (summonNum % 2 == 0) {//偶数个召唤物，初始偏离夹角为30°的整数倍
                    degree = summonNum / 2 * 30;
                } else {
                    degree = (summonNum - 1) / 2 * 30;
                }

                summonPos = GameUtils.RotateAboutPoint2DDegrees(summonPos, pos, degree);
                for (int i = 0; i < summonNum; ++i) {
                    if (!AIHeroMoveSvc.PosValidCanStand(caster.Battle, monsterDesc.modelRadius, summonPos)) {
                        AIHeroMoveSvc.TransToCanStandPos(caster.Battle, monsterDesc.modelRadius, summonPos);
                    }
                    if (!caster.IsValidPos(summonPos)) {
                        if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                            battle.Trace("SpellEffectInheritPropSummon.DoEffect summonPos invalid {0}, use caster pos {1}", summonPos, pos);
                        }
                        // An invalid fan spot summons at the caster, but the fan keeps rotating
                        // from that spot for the next copy.
                        DoSummon(battle, caster, (int)(pos.x * 1000), (int)(pos.z * 1000), castParam, hitIdx, monsterDesc, desc.param4, desc.param5);
                    } else {
                        DoSummon(battle, caster, (int)(summonPos.x * 1000), (int)(summonPos.z * 1000), castParam, hitIdx, monsterDesc, desc.param4, desc.param5);
                    }
                    summonPos = GameUtils.RotateAboutPoint2DDegrees(summonPos, pos, -60);
                }
            }

        }

        /// <summary>
        /// Point-targeted version. Every copy is created on the same point, which falls back to the
        /// caster's position when invalid. The point is not checked for standability.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, int posX, int posZ, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            int monsterId = desc.param1;

            int summonNum = desc.param2;
            int maxSummon = desc.param3;
            var monsterDesc = MonsterBaseDescMgr.Instance.GetConfig(monsterId);
            if (monsterDesc == null) {
                battle.Error("SpellEffectInheritPropSummon.DoEffect invalid monster descId {0}", monsterId);
                return;
            }
            if (maxSummon > 0) {
                SpellEffectSummon.DeleteSummon(battle, caster, monsterId, summonNum, maxSummon);
            }

            for (int i = 0; i < summonNum; ++i) {
                Fixed64Vector3 summonPos = GameUtils.IntFloatToFixedPos(posX, posZ);
                if (!caster.IsValidPos(summonPos)) {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                        battle.Trace("SpellEffectInheritPropSummon.DoEffect summonPos invalid {0}, use caster pos {1}", summonPos, caster.MapActor.WorldPos);
                    }
                    summonPos = caster.MapActor.WorldPos;
                }
                DoSummon(battle, caster, (int)(summonPos.x * 1000), (int)(summonPos.z * 1000), castParam, hitIdx, monsterDesc, desc.param4, desc.param5);

            }
        }

        protected void DoSummon(BattleObj battle, BattleHero caster, int posX, int posZ, SpellCastParam castParam, int hitIdx, MonsterBaseDesc monsterDesc, int propRate, int buffId)
        {
            var casterPos = caster.MapActor.WorldPos;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                battle.Trace("SpellEffectInheritPropSummon.DoSummon caster {0}-{1} pos {2} {3} summon {4} pos {5} {6}",
                    caster.objId, caster.DescId, (int)(casterPos.x * 1000), (int)(casterPos.z * 1000), monsterDesc.monsterBaseId, posX, posZ);
            }
            int fid = 1002;
            int propId = 10001;
            BattleHero hero = CreateMonster(battle, caster, monsterDesc, fid, propId, posX, posZ, caster.facing);
            if (hero == null) {
                return;
            }
            // The summon takes the caster's level, lineup slot and scaled stats before its passive
            // spells are cast.
            hero.level = caster.level;
            hero.heroType = ProtoCSClass.HeroType.Summon;
            hero.creator = caster;
            hero.heroInfo.LineupPos = caster.heroInfo.LineupPos;
            hero.prop.CopyFrom(caster.prop, propRate);

            BattleHeroSvc.HeroCastPassiveSpell(battle, hero);
            if (buffId > 0) {
                // The buff comes from the caster and its duration is -1.
                SpellBuffCreator.CreateBuff(battle, caster, hero, buffId, 1, 1, -1, castParam, hitIdx);
            }

        }

        /// <summary>
        /// Creates the summon on the caster's side. It enters the map and is recorded in the
        /// caster's summons before the enter event is sent. Returns null and logs an error if
        /// creation fails.
        /// </summary>
        protected BattleHero CreateMonster(BattleObj battle, BattleHero caster, MonsterBaseDesc monsterdesc, int featureId, int propId, int posX, int posZ, int rotation)
        {
            var hero = BattleInitSvc.CreateMonster(battle, monsterdesc.monsterBaseId, featureId, propId, caster.initSide, posX, posZ, rotation, null);
            if (hero == null) {
                battle.Error("SpellEffectSummon.CreateMonster create monster fail");
                return null;
            }

            BattleControl.HeroEnterMap(battle, hero);
            hero.creator = caster;
            caster.summons.Add(hero);
            BattleIOSvc.OnHeroEnterOne(battle, hero);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                battle.Trace("SpellEffectSummon.CreateMonster succ, hero {0}-{1} pos {2} {3}", hero.objId, hero.DescId, posX, posZ);
            }
            return hero;
        }
    }
}
