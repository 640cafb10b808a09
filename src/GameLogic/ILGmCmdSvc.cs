using ProtoCSClass;
using System.Collections.Generic;
using Sog;
using SkillSystem;

namespace GameLogic
{
    /// <summary>
    /// GM battle commands. Each handler takes the raw argument strings and returns 0 when it ran or
    /// -1 when it rejected its input. Settings live in one static GmConfig, so they outlast a
    /// single battle and apply to every battle until changed.
    /// </summary>
    static class ILGmCmdSvc
    {
        /// <summary>
        /// Private to this class, so only the handlers below change these settings. The flags
        /// compared with 1 treat every other value, such as 2, as off.
        /// </summary>
        static GmConfig gmcfg = new GmConfig();

        /// <summary>
        /// True only when nocd is exactly 1 and the side asked about is 1; side 2 never has
        /// cooldowns removed here.
        /// </summary>
        public static bool IsNoCd(int side)
        {
            if (gmcfg.nocd == 1 && side == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The smash type is keyed on initSide, not the current side. Only casters with initSide 1
        /// receive it; every other caster gets 0.
        /// </summary>
        public static int GetSmashType(BattleHero caster)
        {
            if (caster.initSide == 1)
            {
                return gmcfg.smash;
            }
            return 0;
        }

        public static int Smash(string[] cmdParams)
        {
            // Cleared first, so the command turns smash off when given no argument, more than one
            // argument, or a non-number. Any parsed integer is stored as is, including negatives.
            gmcfg.smash = 0;

            if (cmdParams.Length == 1)
            {
                int smashType = 0;
                if (int.TryParse(cmdParams[0], out smashType))
                {
                    gmcfg.smash = smashType;
                }
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                TraceLog.Trace("ILGmCmdSvc.Smash {0}", gmcfg.smash);
            }

            return 0;
        }

        /// <summary>
        /// Only targets whose initSide is 1 are protected, and only while safeMode is exactly 1.
        /// </summary>
        public static bool IsSafeMode(BattleHero target)
        {
            if (gmcfg.safeMode == 1 && target.initSide == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Nothing in this class sets testSpell back to 0, so once TestSpell has run it stays on.
        /// </summary>
        public static bool UseTestSpell()
        {
            return (gmcfg.testSpell == 1);
        }

        public static int GetTestSpellLevel()
        {
            return gmcfg.testSpellLevel;
        }

        /// <summary>
        /// Like testSpell, this flag is only ever switched on here.
        /// </summary>
        public static bool ShowSpellArea()
        {
            return (gmcfg.showSpellArea == 1);
        }

        public static int Safe(string[] cmdParams)
        {
            // Same reset rule as Smash: anything but a single numeric argument turns safe mode
            // off.
            gmcfg.safeMode = 0;

            if (cmdParams.Length == 1)
            {
                int enable = 0;
                if (int.TryParse(cmdParams[0], out enable))
                {
                    gmcfg.safeMode = enable;
                }
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                TraceLog.Trace("ILGmCmdSvc.Safe {0}", gmcfg.safeMode);
            }

            return 0;
        }

        public static int NoCd(string[] cmdParams)
        {
            // Same reset rule: anything but a single numeric argument turns no-cooldown off.
            gmcfg.nocd = 0;

            if (cmdParams.Length == 1)
            {
                int enable = 0;
                if (int.TryParse(cmdParams[0], out enable))
                {
                    gmcfg.nocd = enable;
                }
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                TraceLog.Trace("ILGmCmdSvc.NoCd {0}", gmcfg.nocd);
            }

            return 0;
        }

        /// <summary>
        /// Removes the unit with the given objId from either side by searching creatures. Returns 0
        /// even when no unit matched.
        /// </summary>
        public static int DeleteHero(string[] cmdParams)
        {
            if (cmdParams.Length < 1) { return -1; }

            int id = 0;
            if (!int.TryParse(cmdParams[0], out id))
            {
                TraceLog.Error("ILGmCmdSvc.DeleteHero invalid mosnter id {0}", cmdParams[0]);
                return -1;
            }

            BattleObj battle = AIScriptBattle.GetBattle();
            // Walks from the end and stops right after RemoveHero, so the list is not read again
            // once the removal may have changed it. With duplicate ids, only the last one is
            // removed.
            for (int i = battle.creatures.Count - 1; i >= 0; --i)
            {
                BattleHero hero = battle.creatures[i];
                if (hero.objId == id)
                {
                    BattleHeroSvc.RemoveHero(hero, HeroDieReson.SKillRemove);
                    break;
                }
            }
            return 0;
        }

        /// <summary>
        /// Arguments are monster id, side, feature id, prop id, posX and posZ. Side has no usable
        /// default: when omitted it becomes 0 and the call is rejected, so at least two arguments
        /// are needed in practice.
        /// </summary>
        public static int AddMonster(string[] cmdParams)
        {
            if (cmdParams.Length < 1) { return -1; }

            int id = 0;
            if (!int.TryParse(cmdParams[0], out id))
            {
                TraceLog.Error("ILGmCmdSvc.AddMonster invalid mosnter id {0}", cmdParams[0]);
                return -1;
            }

            MonsterBaseDesc MonsterBaseDesc = MonsterBaseDescMgr.Instance.GetConfig(id);
            if (MonsterBaseDesc == null)
            {
                TraceLog.Error("ILGmCmdSvc.AddMonster monster {0} no base desc", id);
                return -1;
            }

            int side = 0;
            if (cmdParams.Length > 1)
            {
                // int.TryParse writes 0 on failure, so an unparsable side is treated like a
                // missing one.
                int.TryParse(cmdParams[1], out side);
            }
            if (side != 1 && side != 2)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    TraceLog.Trace("ILGmCmdSvc.AddMonster invalid side {0}", side);
                }
                return -1;
            }

            BattleObj battle = AIScriptBattle.GetBattle();
            if (battle == null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    TraceLog.Trace("ILGmCmdSvc.AddMonster no battle");
                }
                return -1;
            }

            int MainlandId = battle.MainlandId;
            MainlandSpawnDesc spawnDesc = MainlandSpawnDescMgr.Instance.GetConfig(MainlandId);

            // Feature id and prop id default to 0, so a MonsterFeatureDesc and a MonsterPropDesc
            // with id 0 must exist for the short form to work. These two failures return without
            // logging.
            int featureId = 0;
            if (cmdParams.Length > 2)
            {
                int.TryParse(cmdParams[2], out featureId);
            }
            MonsterFeatureDesc featureDesc = MonsterFeatureDescMgr.Instance.GetConfig(featureId);
            if (featureDesc == null)
            {
                return -1;
            }

            int propId = 0;
            if (cmdParams.Length > 3)
            {
                int.TryParse(cmdParams[3], out propId);
            }
            MonsterPropDesc propDesc = MonsterPropDescMgr.Instance.GetConfig(propId);
            if (propDesc == null)
            {
                return -1;
            }

            // Positions default to -1 when omitted, but an unparsable value becomes 0 through
            // TryParse, not -1.
            int posX = -1;
            if (cmdParams.Length > 4)
            {
                int.TryParse(cmdParams[4], out posX);
            }

            int posZ = -1;
            if (cmdParams.Length > 5)
            {
                int.TryParse(cmdParams[5], out posZ);
            }

            // Checked after all argument validation, so nothing is created in a finished battle.
            if (battle.finishType != 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    TraceLog.Trace("ILGmCmdSvc.AddMonster battle finished");
                }
                return -1;
            }
            BattleHero monster = BattleInitSvc.CreateMonster(battle, id, featureId, propId, side, posX, posZ, 0, null);
            if (monster == null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("ILGmCmdSvc.AddMonster create monster {0} fail", id);
                }
                return -1;
            }

            // The monster enters the map and its enter event is sent before its passive spells are
            // cast.
            BattleControl.HeroEnterMap(battle, monster);
            BattleIOSvc.OnHeroEnterOne(battle, monster);
            BattleHeroSvc.HeroCastPassiveSpell(battle, monster);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("ILGmCmdSvc.AddMonster succ, monster {0} side {1} feature {2} prop {3} pos {4} {5}",
                    monster.objId, side, featureId, propId, posX, posZ);
            }

            return 0;
        }

        /// <summary>
        /// Adds the amount to TotalAtk of every hero in herosA. The amount may be negative, since
        /// int.TryParse accepts a sign.
        /// </summary>
        public static int AddAttack(string[] cmdParams)
        {
            if (cmdParams.Length < 1) { return -1; }

            int attack = 0;
            if (!int.TryParse(cmdParams[0], out attack))
            {
                TraceLog.Error("ILGmCmdSvc.AddAttack invalid attack {0}", cmdParams[0]);
                return -1;
            }

            BattleObj battle = AIScriptBattle.GetBattle();
            if (battle == null || battle.finishType != 0)
            {
                battle.Error("ILGmCmdSvc.AddAttack invalid battle");
                return -1;
            }

            foreach (BattleHero hero in battle.herosA)
            {
                hero.AddProp(CSPropIDType.TotalAtk, attack);

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("ILGmCmdSvc.AddAttack hero {0} new attack {1}", hero.objId, hero.GetPropNoCheck(CSPropIDType.Atk));
                }
            }

            return 0;
        }

        /// <summary>
        /// Builds a cast of the unit's first listed spell at a target. It uses spellID1 from
        /// HeroDesc when heroType is 0, and spellId[0] from MonsterBaseDesc otherwise. Returns null
        /// unless both the spell and its effect config exist at level 1.
        /// </summary>
        public static SpellCastParam MakeGoodsSpellCastParam(BattleObj battle, BattleHero hero, BattleHero target)
        {
            BattleHero caster = hero;

            int spellId = 0;
            if (hero.heroType == 0)
            {
                spellId = HeroDescMgr.Instance.GetConfig(hero.DescId).spellID1;
            }
            else
            {
                spellId = MonsterBaseDescMgr.Instance.GetConfig(hero.DescId).spellId[0];
            }

            if (SpellDescMgr.Instance.GetConfig(spellId, 1) == null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    TraceLog.Trace("BattleSpellSvc.MakeSpellCastParamByTile spell {0} no SpellDesc", spellId);
                }
                return null;
            }
            if (SpellEffectDescMgr.Instance.GetConfig(spellId, 1) == null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    TraceLog.Trace("BattleSpellSvc.MakeGoodsSpellCastParam spell {0} no SpellTargetDesc", spellId);
                }
                return null;
            }

            BattleSpell spellObj = BattleSpellSvc.GetHeroSpell(caster, spellId);
            SpellCastParam param = new SpellCastParam(battle.GenCastSpellSeq());
            param.caster = caster;
            param.spellObj = spellObj;
            param.selectTarget = target;
            // The position is copied from the target, so the cast aims where the target stands
            // when the param is built.
            param.selectPosition = new Vector3IntFloat { x = target.posX, z = target.posZ };

            return param;
        }

        /// <summary>
        /// Arguments are objId, prop id and amount. Only herosA is searched, and the loop does not
        /// stop at the first match, so every hero there with that objId is changed.
        /// </summary>
        public static int AddProp(string[] cmdParams)
        {
            if (cmdParams.Length < 3) { return -1; }

            int objId = 0;
            if (!int.TryParse(cmdParams[0], out objId))
            {
                TraceLog.Error("ILGmCmdSvc.AddProp invalid objId id {0}", cmdParams[0]);
                return -1;
            }
            int propId = 0;
            if (!int.TryParse(cmdParams[1], out propId))
            {
                TraceLog.Error("ILGmCmdSvc.AddProp invalid prop id {0}", cmdParams[1]);
                return -1;
            }
            int value = 0;
            if (!int.TryParse(cmdParams[2], out value))
            {
                TraceLog.Error("ILGmCmdSvc.AddProp invalid add value {0}", cmdParams[2]);
                return -1;
            }

            BattleObj battle = AIScriptBattle.GetBattle();
            if (battle == null || battle.finishType != 0)
            {
                battle.Error("ILGmCmdSvc.AddProp invalid battle");
                return -1;
            }
            foreach (BattleHero hero in battle.herosA)
            {
                if (hero.objId == objId)
                {
                    // Read before and after AddProp, so the change comes from the stored values
                    // rather than the requested amount.
                    long prevProp = hero.GetProp((CSPropIDType)propId);
                    hero.AddProp((CSPropIDType)propId, value);
                    long nextProp = hero.GetProp((CSPropIDType)propId);

                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("ILGmCmdSvc.AddProp hero {0} id {1} value {2}", hero.objId, (CSPropIDType)propId, hero.GetProp((CSPropIDType)propId));
                    }

                    HurtDataOne hurtData = new HurtDataOne();
                    hurtData.attackId = hero.objId;
                    hurtData.targetId = hero.objId;
                    hurtData.effectPosX = hero.posX;
                    hurtData.effectPosZ = hero.posZ;
                    hurtData.hurtSeq = hero.hurtSeq++;
                    hurtData.newHp = hero.GetHp();
                    hurtData.initMaxhp = hero.GetInitHpMax();
                    hurtData.maxHp = hero.GetProp(CSPropIDType.HpMax);
                    hurtData.grepHp = hero.GetProp(CSPropIDType.GrepHp);
                    hurtData.newShield = hero.GetProp(CSPropIDType.Shield);
                    hurtData.type = 1001;
                    hurtData.hitIdx = 1;
                    // chgHp is set only for prop id 1. It holds the difference actually stored:
                    // for example, 800 before and 950 after gives 150.
                    if (propId == 1)
                    {
                        hurtData.chgHp = nextProp - prevProp;
                    }
                    battle.NotifyHurtOutput(hurtData);
                }
            }
            return 0;
        }

        /// <summary>
        /// Arguments are objId, spell id and spell level, plus a fourth that must be present but is
        /// not read, so fewer than four arguments are rejected. Only heroes in herosA are searched.
        /// </summary>
        public static int AddSpell(string[] cmdParams)
        {
            if (cmdParams.Length < 4) { return -1; }
            int objId = 0;
            if (!int.TryParse(cmdParams[0], out objId))
            {
                TraceLog.Error("ILGmCmdSvc.AddProp invalid objId id {0}", cmdParams[0]);
                return -1;
            }
            int spellId = 0;
            if (!int.TryParse(cmdParams[1], out spellId))
            {
                TraceLog.Error("ILGmCmdSvc.AddProp invalid spell Id {0}", cmdParams[1]);
                return -1;
            }
            int spellLevel = 0;
            if (!int.TryParse(cmdParams[2], out spellLevel))
            {
                TraceLog.Error("ILGmCmdSvc.AddProp invalid level Id {0}", cmdParams[2]);
                return -1;
            }

            BattleObj battle = AIScriptBattle.GetBattle();
            if (battle == null || battle.finishType != 0)
            {
                battle.Error("ILGmCmdSvc.AddProp invalid battle");
                return -1;
            }
            foreach (BattleHero hero in battle.herosA)
            {
                if (hero.objId == objId)
                {
                    // The spell is looked up again right after adding, so HeroAddSpell must leave
                    // it findable by GetHeroSpell.
                    BattleSpellInitSvc.HeroAddSpell(hero, spellId, spellLevel);
                    // 准备释放
                    BattleSpellSvc.GetHeroSpell(hero, spellId).category = SpellCategory.Active;
                }
            }

            return 0;
        }

        /// <summary>
        /// Arguments are creator objId, buff id, buff level, layer and time. The buff is put on the
        /// creator itself; there is no separate target.
        /// </summary>
        public static int AddBuff(string[] cmdParams)
        {
            if (cmdParams.Length < 5) { return -1; }
            int creatorId = 0;
            if (!int.TryParse(cmdParams[0], out creatorId))
            {
                TraceLog.Error("ILGmCmdSvc.AddBuff invalid objId id {0}", cmdParams[0]);
                return -1;
            }
            int buffId = 0;
            if (!int.TryParse(cmdParams[1], out buffId))
            {
                TraceLog.Error("ILGmCmdSvc.AddBuff invalid buff Id {0}", cmdParams[1]);
                return -1;
            }
            int buffLevel = 0;
            if (!int.TryParse(cmdParams[2], out buffLevel))
            {
                TraceLog.Error("ILGmCmdSvc.AddBuff invalid buff level {0}", cmdParams[2]);
                return -1;
            }
            int layer = 0;
            if (!int.TryParse(cmdParams[3], out layer))
            {
                TraceLog.Error("ILGmCmdSvc.AddBuff invalid layer {0}", cmdParams[3]);
                return -1;
            }
            int time = 0;
            if (!int.TryParse(cmdParams[4], out time))
            {
                TraceLog.Error("ILGmCmdSvc.AddBuff invalid layer {0}", cmdParams[4]);
                return -1;
            }
            BattleObj battle = AIScriptBattle.GetBattle();
            if (battle == null || battle.finishType != 0)
            {
                battle.Error("ILGmCmdSvc.AddBuff invalid battle");
                return -1;
            }

            // 检查 buffId
            if (SpellBuffDescMgr.Instance.GetConfig(buffId, buffLevel) == null)
            {
                battle.Error("ILGmCmdSvc.AddBuff invalid buffId {0} level {1}", buffId, buffLevel);
                return -1;
            }

            // Looked up after the buff config check, so a bad buff id or level is reported even
            // when the unit does not exist.
            BattleHero creator = BattleHeroSvc.GetHeroByObjID(battle, (uint)creatorId, true);
            if (creator == null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("ILGmCmdSvc.AddBuff hero {0} not exist", creatorId);
                }
                return -1;
            }

            BattleHero owner = creator;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("ILGmCmdSvc.AddBuff owner {0} buff {1} layer {2}", creatorId, buffId, layer);
            }

            // The cast context names the owner as both caster and target, at the owner's position,
            // giving the buff a self-cast origin.
            SpellCastParam param = new SpellCastParam(battle.GenCastSpellSeq());
            param.caster = owner;
            param.selectTarget = owner;
            param.selectPosition = new Vector3IntFloat { x = owner.posX, z = owner.posZ };
            SpellBuffCreator.CreateBuff(battle, owner, owner, buffId, buffLevel, layer, time, param, 1);
            return 0;
        }

        /// <summary>
        /// Arguments are objId and buff id. Removes the buff that SpellBuffSvc.GetBuff returns for
        /// that id, tagged as a GM removal.
        /// </summary>
        public static int DelBuff(string[] cmdParams)
        {
            if (cmdParams.Length < 2) { return -1; }
            int objId = 0;
            if (!int.TryParse(cmdParams[0], out objId))
            {
                TraceLog.Error("ILGmCmdSvc.DelBuff invalid objId id {0}", cmdParams[0]);
                return -1;
            }
            int buffId = 0;
            if (!int.TryParse(cmdParams[1], out buffId))
            {
                TraceLog.Error("ILGmCmdSvc.DelBuff invalid buff Id {0}", cmdParams[1]);
                return -1;
            }
            BattleObj battle = AIScriptBattle.GetBattle();
            if (battle == null || battle.finishType != 0)
            {
                battle.Error("ILGmCmdSvc.DelBuff invalid battle");
                return -1;
            }

            BattleHero owner = BattleHeroSvc.GetHeroByObjID(battle, (uint)objId, true);
            if (owner == null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("ILGmCmdSvc.DelBuff hero {0} not exist", objId);
                }
                return -1;
            }
            BattleBuff buff = SpellBuffSvc.GetBuff(owner, buffId);
            if (buff == null)
            {
                battle.Error("ILGmCmdSvc.DelBuff no buffId {0} hero {1}", buffId, objId);
                return -1;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("ILGmCmdSvc.DelBuff owner {0} buff {1} ", objId, buffId);
            }
            SpellBuffSvc.RemoveBuffObj(battle, owner, buff, 0, BuffRemoveEvent.GM, 0, 1, null);
            return 0;
        }

        /// <summary>
        /// Kills by dealing normal-attack damage from the opposing side until the target dies or a
        /// full round of casters no longer lowers its hp and shield, so the death goes through
        /// OnHurt like a real hit instead of a plain removal. A match in herosB is hit by herosA
        /// casters, and a match in herosA by herosB casters.
        /// </summary>
        public static int KillHero(string[] cmdParams)
        {
            if (cmdParams.Length < 1) { return -1; }
            int objId = 0;
            if (!int.TryParse(cmdParams[0], out objId))
            {
                TraceLog.Error("ILGmCmdSvc.AddProp invalid objId id {0}", cmdParams[0]);
                return -1;
            }
            BattleObj battle = AIScriptBattle.GetBattle();
            // Shared by both loops. Every attempt, useful or skipped, moves on to the next caster
            // in turn; with three casters the order is 0, 1, 2, 0, and so on.
            int selectIdx = 0;
            for (int i = battle.herosB.Count-1; i >= 0; --i)
            {
                BattleHero killTarget = battle.herosB[i];
                if (killTarget.objId != objId)
                {
                    continue;
                }
                // A herosB match is attacked only if it is a Monster, a Summon or heroType 0.
                // Other types with that id are left alive.
                int roundStart = selectIdx;
                long roundLife = KillHeroLife(killTarget);
                while ((killTarget.heroType == HeroType.Monster || killTarget.heroType == HeroType.Summon || killTarget.heroType == 0) && !killTarget.IsDead())
                {
                    if (selectIdx - roundStart >= battle.herosA.Count)
                    {
                        if (KillHeroLife(killTarget) >= roundLife)
                        {
                            break;
                        }
                        roundStart = selectIdx;
                        roundLife = KillHeroLife(killTarget);
                    }
                    BattleHero caster = battle.herosA[selectIdx % battle.herosA.Count];
                    HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(caster.DescId);
                    if (heroDesc == null)
                    {
                        ++selectIdx;
                        continue;
                    }

                    int spellId = heroDesc.commSpellID;

                    SpellEffectDesc spellEffectDesc = SpellEffectDescMgr.Instance.GetConfig(spellId, 1);
                    if (spellEffectDesc == null)
                    {
                        ++selectIdx;
                        continue;
                    }

                    EffectDesc damageEffectDesc = null;
                    // Damage is computed from the first Damage effect of the caster's common
                    // spell; later effects are ignored.
                    foreach (EffectDesc effectDesc in spellEffectDesc.effectDesc)
                    {
                        if (effectDesc.effectType == ProtoCSClass.EffectType.Damage)
                        {
                            damageEffectDesc = effectDesc;
                            break;
                        }
                    }

                    if (damageEffectDesc == null)
                    {
                        ++selectIdx;
                        continue;
                    }

                    // normalSpell is the spell object passed to the cast, so casters without one
                    // are skipped.
                    if (caster.normalSpell == null)
                    {
                        ++selectIdx;
                        continue;
                    }

                    Vector3IntFloat selectPosition = new Vector3IntFloat { x = killTarget.posX, z = killTarget.posZ };
                    SpellCastParam param = new SpellCastParam(battle.GenCastSpellSeq());
                    param.caster = caster;
                    param.spellObj = caster.normalSpell;
                    param.selectPosition = selectPosition;
                    param.selectTarget = killTarget;
                    // The attack list holds only the target, so the hit does not spread to other
                    // units.
                    param.attackTargetList = new List<EffectTarget>();
                    param.attackTargetList.Add(TargetSelectSvc.BattleHeroToEffectTarget(killTarget, EffectTargetType.None));

                    HurtDataOne hurtData = BattleDamageCalc.CalcDamage(battle, caster, killTarget, param, damageEffectDesc, null);

                    BattleHeroSvc.OnHurt(battle, caster, killTarget, param, 1, hurtData);

                    ++selectIdx;
                }

            }

            for (int i = battle.herosA.Count - 1; i >= 0; --i)
            {
                BattleHero killTarget = battle.herosA[i];
                if (killTarget.objId != objId)
                {
                    continue;
                }
                // Unlike the herosB loop, a herosA match of any heroType is attacked.
                int roundStart = selectIdx;
                long roundLife = KillHeroLife(killTarget);
                while (!killTarget.IsDead())
                {
                    if (selectIdx - roundStart >= battle.herosB.Count)
                    {
                        if (KillHeroLife(killTarget) >= roundLife)
                        {
                            break;
                        }
                        roundStart = selectIdx;
                        roundLife = KillHeroLife(killTarget);
                    }
                    BattleHero caster = battle.herosB[selectIdx % battle.herosB.Count];
                    MonsterBaseDesc monsterDesc = MonsterBaseDescMgr.Instance.GetConfig(caster.DescId);
                    if (monsterDesc == null)
                    {
                        ++selectIdx;
                        continue;
                    }

                    // The damage effect comes from the monster's first spell, while the cast
                    // itself still uses the caster's normalSpell.
                    int spellId = monsterDesc.spellId[0];
                    SpellEffectDesc spellEffectDesc = SpellEffectDescMgr.Instance.GetConfig(spellId, 1);
                    if (spellEffectDesc == null)
                    {
                        ++selectIdx;
                        continue;
                    }

                    EffectDesc damageEffectDesc = null;
                    foreach (EffectDesc effectDesc in spellEffectDesc.effectDesc)
                    {
                        if (effectDesc.effectType == ProtoCSClass.EffectType.Damage)
                        {
                            damageEffectDesc = effectDesc;
                            break;
                        }
                    }

                    if (damageEffectDesc == null)
                    {
                        ++selectIdx;
                        continue;
                    }

                    if (caster.normalSpell == null)
                    {
                        ++selectIdx;
                        continue;
                    }

                    Vector3IntFloat selectPosition = new Vector3IntFloat { x = killTarget.posX, z = killTarget.posZ };
                    SpellCastParam param = new SpellCastParam(battle.GenCastSpellSeq());
                    param.caster = caster;
                    param.spellObj = caster.normalSpell;
                    param.selectPosition = selectPosition;
                    param.selectTarget = killTarget;
                    param.attackTargetList = new List<EffectTarget>();
                    param.attackTargetList.Add(TargetSelectSvc.BattleHeroToEffectTarget(killTarget, EffectTargetType.None));

                    HurtDataOne hurtData = BattleDamageCalc.CalcDamage(battle, caster, killTarget, param, damageEffectDesc, null);

                    BattleHeroSvc.OnHurt(battle, caster, killTarget, param, 1, hurtData);

                    ++selectIdx;
                }

            }
            // Set once after both loops, whether or not any unit matched.
            battle.battleStats.NoWaitHeroDeath = 1;

            return 0;
        }

        /// <summary>
        /// Kills every Monster, Summon or heroType 0 unit in herosB with hits from herosA casters.
        /// The caster's Atk rises on each attempt, and a target that survives too long is removed
        /// outright.
        /// </summary>
        public static int KillAllMonster(string[] cmdParam)
        {
            BattleObj battle = AIScriptBattle.GetBattle();
            int selectIdx = 0;
            for (int i = battle.herosB.Count - 1; i >= 0; --i)
            {
                // Doubled before every attempt on a target, giving 2, 4, 8 and 16. When it reaches
                // 32 the target is removed with RemoveHero instead, so each target gets at most
                // four attempts.
                int multipleAtk = 1;
                BattleHero killTarget = battle.herosB[i];
                while ((killTarget.heroType == HeroType.Monster || killTarget.heroType == HeroType.Summon || killTarget.heroType == 0) && !killTarget.IsDead())
                {
                    if (multipleAtk >= 1 << 5)
                    {
                        BattleHeroSvc.RemoveHero(killTarget, HeroDieReson.SKillRemove);
                        break;
                    }
                    if (multipleAtk < 1 << 30)
                    {
                        multipleAtk <<= 1;
                    }
                    // An empty herosA stops the whole command with -1; targets handled before that
                    // stay dead.
                    if (battle.herosA.Count == 0)
                    {
                        return -1;
                    }
                    BattleHero caster = battle.herosA[selectIdx % battle.herosA.Count];
                    // Atk is multiplied before the config checks and written back without being
                    // restored. Skipped casters are boosted too, and a reused caster compounds:
                    // one caster at Atk 100 attacks one target with 200, 800, 6400 and 102400.
                    caster.SetProp(CSPropIDType.Atk, caster.GetProp(CSPropIDType.Atk) * multipleAtk);

                    HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(caster.DescId);
                    // A skipped attempt still uses up one doubling, so a target whose casters all
                    // lack config is removed after four attempts without a hit.
                    if (heroDesc == null)
                    {
                        ++selectIdx;
                        continue;
                    }

                    int spellId = heroDesc.commSpellID;
                    SpellEffectDesc spellEffectDesc = SpellEffectDescMgr.Instance.GetConfig(spellId, 1);
                    if (spellEffectDesc == null)
                    {
                        ++selectIdx;
                        continue;
                    }

                    EffectDesc damageEffectDesc = null;
                    foreach (EffectDesc effectDesc in spellEffectDesc.effectDesc)
                    {
                        if (effectDesc.effectType == ProtoCSClass.EffectType.Damage)
                        {
                            damageEffectDesc = effectDesc;
                            break;
                        }
                    }

                    if (damageEffectDesc == null)
                    {
                        ++selectIdx;
                        continue;
                    }

                    if (caster.normalSpell == null)
                    {
                        ++selectIdx;
                        continue;
                    }

                    Vector3IntFloat selectPosition = new Vector3IntFloat { x = killTarget.posX, z = killTarget.posZ };
                    SpellCastParam param = new SpellCastParam(battle.GenCastSpellSeq());
                    param.caster = caster;
                    param.spellObj = caster.normalSpell;
                    param.selectPosition = selectPosition;
                    param.selectTarget = killTarget;
                    param.attackTargetList = new List<EffectTarget>();
                    param.attackTargetList.Add(TargetSelectSvc.BattleHeroToEffectTarget(killTarget, EffectTargetType.None));

                    HurtDataOne hurtData = BattleDamageCalc.CalcDamage(battle, caster, killTarget, param, damageEffectDesc, null);

                    BattleHeroSvc.OnHurt(battle, caster, killTarget, param, 1, hurtData);

                    ++selectIdx;
                }
            }
            // Same flag as in KillHero, set even when no target was found.
            battle.battleStats.NoWaitHeroDeath = 1;
            return 0;
        }

        /// <summary>
        /// Any nonzero number turns auto fight on; 0 or a non-number turns it off.
        /// </summary>
        public static int SetAutoFight(string[] cmdParams)
        {
            if (cmdParams.Length < 1) { return -1; }
            int enable;
            if (!int.TryParse(cmdParams[0], out enable)) { enable = 0; }
            AIScriptBattle.GetBattle().AutoFight = (enable == 0 ? false : true);
            return 0;
        }

        /// <summary>
        /// Turns test spell mode on with the given level. An unparsable or non-positive level
        /// becomes 1, and no argument turns the mode off.
        /// </summary>
        public static int TestSpell(string[] cmdParams)
        {
            if (cmdParams.Length < 1) { return -1; }
            int spellLevel;
            if (!int.TryParse(cmdParams[0], out spellLevel)) { spellLevel = 1; }
            if (spellLevel <= 0) { spellLevel = 1; }

            BattleObj battle = AIScriptBattle.GetBattle();
            gmcfg.testSpell = 1;
            gmcfg.testSpellLevel = spellLevel;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("ILGmCmdSvc.TestSpell spellLevel {0}", spellLevel);
            }
            return 0;
        }

        /// <summary>
        /// Arguments are ignored; this can only switch the area display on.
        /// </summary>
        public static int ShowSpellArea(string[] cmdParams)
        {
            gmcfg.showSpellArea = 1;
            return 0;
        }

        /// <summary>
        /// Logs every unit in creatures, on both sides; output appears only at trace level.
        /// </summary>
        public static int PrintProp(string[] cmdParams)
        {
            BattleObj battle = AIScriptBattle.GetBattle();
            foreach (BattleHero hero in battle.creatures)
            {
                PrintHeroProp(hero);
            }
            return 0;
        }

        /// <summary>
        /// Arguments are objId and spell id. Sets that spell's cd and priority to 0 for the unit
        /// found by GetHeroByObjID.
        /// </summary>
        public static int NextCastSpell(string[] cmdParams)
        {
            if (cmdParams.Length < 2) { return -1; }

            int objId;
            if (!int.TryParse(cmdParams[0], out objId))
            {
                TraceLog.Error("ILGmCmdSvc.NextCastSpell invalid cmdParams objId id {0}", cmdParams[0]);
                return -1;
            }
            int spellId;
            if (!int.TryParse(cmdParams[1], out spellId))
            {
                TraceLog.Error("ILGmCmdSvc.NextCastSpell invalid cmdParams spell id {0}", cmdParams[1]);
                return -1;
            }

            BattleObj battle = AIScriptBattle.GetBattle();
            BattleHero owner = BattleHeroSvc.GetHeroByObjID(battle, (uint)objId, true);
            if (owner == null)
            {
                TraceLog.Error("ILGmCmdSvc.NextCastSpell invalid objId id {0}", objId);
                return -1;
            }
            BattleSpell spell = BattleSpellSvc.GetHeroSpell(owner, spellId);
            if (spell == null)
            {
                TraceLog.Error("ILGmCmdSvc.NextCastSpell invalid spell id {0}", spellId);
                return -1;
            }

            spell.cd = 0;
            spell.priority = 0;

            return 0;
        }

        /// <summary>
        /// 进入下一场
        /// </summary>
        public static int EnterNewStage(string[] cmdParams)
        {
            // Goes through the same handler as the end of the ending movie; arguments are ignored.
            BattleIOSvc.HandleEndingMovieFinish(AIScriptBattle.GetBattle());
            return 0;
        }

        static long KillHeroLife(BattleHero hero)
        {
            return hero.GetHp() + hero.GetShieldValue();
        }

        /// <summary>
        /// GetValueNoCheck reads each value straight from prop. The string is built even when trace
        /// logging is off.
        /// </summary>
        static void PrintHeroProp(BattleHero hero)
        {
            string log = string.Format("PrintHeroProp hero {0}-{1} name {2} level {3}", hero.DescId, hero.objId, hero.name, hero.level);
            log += string.Format("|Hp {0}", hero.prop.GetValueNoCheck(CSPropIDType.Hp));
            log += string.Format("|HpMax {0}", hero.prop.GetValueNoCheck(CSPropIDType.HpMax));
            log += string.Format("|Speed {0}", hero.prop.GetValueNoCheck(CSPropIDType.Speed));
            log += string.Format("|Atk {0}", hero.prop.GetValueNoCheck(CSPropIDType.Atk));
            log += string.Format("|Def {0}", hero.prop.GetValueNoCheck(CSPropIDType.Def));
            log += string.Format("|CriRate {0}", hero.prop.GetValueNoCheck(CSPropIDType.CriRate));
            log += string.Format("|CriPower {0}", hero.prop.GetValueNoCheck(CSPropIDType.CriPower));
            log += string.Format("|Uncri {0}", hero.prop.GetValueNoCheck(CSPropIDType.Uncri));
            log += string.Format("|Hit {0}", hero.prop.GetValueNoCheck(CSPropIDType.Hit));
            log += string.Format("|Dodge {0}", hero.prop.GetValueNoCheck(CSPropIDType.Dodge));
            log += string.Format("|AtkSpeedValue {0}", hero.prop.GetValueNoCheck(CSPropIDType.AtkSpeedValue));
            log += string.Format("|AtkSpeedRate {0}", hero.prop.GetValueNoCheck(CSPropIDType.AtkSpeedRate));
            log += string.Format("|DmgRate {0}", hero.prop.GetValueNoCheck(CSPropIDType.DmgRate));
            log += string.Format("|UndmgRate {0}", hero.prop.GetValueNoCheck(CSPropIDType.UndmgRate));
            log += string.Format("|Steal {0}", hero.prop.GetValueNoCheck(CSPropIDType.Steal));
            log += string.Format("|Shield {0}", hero.prop.GetValueNoCheck(CSPropIDType.Shield));
            log += string.Format("|Heal {0}", hero.prop.GetValueNoCheck(CSPropIDType.Heal));
            log += string.Format("|BeHeal {0}", hero.prop.GetValueNoCheck(CSPropIDType.BeHeal));
            log += string.Format("|PhysicalRateAdd {0}", hero.prop.GetValueNoCheck(CSPropIDType.PhysicalRateAdd));
            log += string.Format("|PhysicalRateRdu {0}", hero.prop.GetValueNoCheck(CSPropIDType.PhysicalRateRdu));
            log += string.Format("|MagicDmgReduceRate {0}", hero.prop.GetValueNoCheck(CSPropIDType.MagicDmgReduceRate));
            log += string.Format("|MagicDmgAddRate {0}", hero.prop.GetValueNoCheck(CSPropIDType.MagicDmgAddRate));
            log += string.Format("|Energy {0}", hero.prop.GetValueNoCheck(CSPropIDType.Energy));
            log += string.Format("|ReboundRate {0}", hero.prop.GetValueNoCheck(CSPropIDType.ReboundRate));

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace(log);
            }
        }
    }

}
