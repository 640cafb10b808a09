// 输出EventMask见BattleIOTypeDesc.xlsx
// 输出是指服务端运行输出的。如果客户端连接服务端，才会有这些输出。有的输出客户端也必须要有，不然功能无法成立。
// 输入主要是指客户端发的，也有服务端自动化运行的输入。
using System;
using System.Collections.Generic;
using System.Linq;
using Sog;
using SkillSystem;
using ProtoCSClass;



namespace GameLogic
{
    /// <summary>
    /// Connects the battle simulation to its clients and its AI layer in both directions. Input
    /// dispatchers decode typed inputs and route them to handlers that change BattleObj state:
    /// auto-fight, pause, skip, manual spell casts and queries. Client inputs arrive as JSON;
    /// server automation and replays arrive as a Type plus numeric Params. Live inputs are appended
    /// to battle.battleInput with the current logic frame; that list is sent out with BattleEnd and
    /// can be run again through HandleReplayInput. Output methods are gated by
    /// AIScriptBattle.needJsonOutput and send serialized ProtoCSClass messages through NotifyOutput
    /// under a BattleIOType. A manual cast takes two steps: a select test freezes the battle and
    /// stores the chosen target on the caster, the later cast reuses that target, and resume clears
    /// the pause.
    /// </summary>
    internal static class BattleIOSvc
    {
        // ioType: 对应ProtoCSClass.BattleIOType，用数字表示以便AI层可传入整数
        // dataJson: 输入数据的JSON表示
        internal static int HandleBattleInput(AIScriptBattle scriptBattle, BattleObj battle, int ioType, object dataJson)
        {
            // Unknown values reach the default case and make the method return -1. Every listed
            // case returns 0 whatever its handler did, so the return value only tells whether the
            // type was recognised. Inputs that pass through a Save* call are appended to
            // battle.battleInput with the current logic frame, so HandleReplayInput can run them
            // again. The pause, calculation, query and GM cases leave no record.
            var ioType2 = (BattleIOType)ioType;
            switch (ioType2)
            {
                case BattleIOType.GetPlayerBattleHeros:
                    {
                        // GetPlayerBattleHeros carries no payload and is handled by the script
                        // battle itself, so dataJson is not read.
                        scriptBattle.OnGetPlayerBattleHeros();
                    }
                    break;

                case BattleIOType.SetAutoFight:
                    {
                        var input = SerializeObj.DeSerialize<ProtoCSClass.SetAutoFightInput>(dataJson);

                        // Before _startBattle only a request to turn auto-fight on passes. For
                        // example, with _startBattle false, bAuto false is dropped without being
                        // applied or recorded, while bAuto true is both saved and applied at once.
                        // After start, both values pass.
                        if (battle != null)
                        {
                            // 战斗开始前的自动战斗命令，在战斗开始时统一处理
                            if (scriptBattle._startBattle || input.bAuto)
                            {
                                // The record is written even when HandleSetAutoFight then ignores
                                // the request because the battle has finished; a replay goes
                                // through the same finished check.
                                SaveAutoFightInput(battle, input.bAuto);
                                HandleSetAutoFight(battle, input.bAuto);
                            }
                        }
                    }
                    break;

                case BattleIOType.HeroCastSpell:
                    {
                        // The payload is decoded twice because HandleHeroCastSpell rewrites
                        // input.spellLv and input.target with the server's spell level and chosen
                        // target. input2 keeps the request as it was received, and that untouched
                        // copy is what gets recorded, so a replay repeats the same target
                        // selection instead of starting from already resolved values.
                        var input = SerializeObj.DeSerialize<ProtoCSClass.HeroCastSpellInput>(dataJson);
                        var input2 = SerializeObj.DeSerialize<ProtoCSClass.HeroCastSpellInput>(dataJson);
                        HandleHeroCastSpell(battle, input);
                        // Recording happens after the cast attempt whatever its outcome, and it
                        // also points battle.lastCastSpellInputIdx at this new entry.
                        SaveRealCastSpellInput(battle, input2);
                    }
                    break;
                case BattleIOType.HeroCastSpellSelectTest:
                    {
                        // The seed is snapshotted so the check below can tell whether the select
                        // test consumed randomness.
                        var originalRandSeed = scriptBattle._battle.randomSeed;
                        var input = SerializeObj.DeSerialize<ProtoCSClass.HeroCastSpellSelectTestInput>(dataJson);
                        var input2 = SerializeObj.DeSerialize<ProtoCSClass.HeroCastSpellSelectTestInput>(dataJson);
                        // Returns 0 on success and -1 on any rejection; input may be rewritten by
                        // the handler, while input2 stays as received.
                        var ret = HandleHeroCastSpellSelectTest(battle, input);
                        if (ret == 0)
                        {
                            // 只记录成功的
                            SaveSelectTestInput(battle, input2);
                        }
                        // If the preview changed the seed, it is logged as an error and the seed
                        // is put back, so every later random draw in the battle is the same as if
                        // the test had not run.
                        if (scriptBattle._battle.randomSeed != originalRandSeed)
                        {
                            BattleLogExtension.Error(battle, "BattleIOSvc.HandleBattleInput select test chg randseed {0} -> {1}",
                                originalRandSeed, scriptBattle._battle.randomSeed);
                            scriptBattle._battle.randomSeed = originalRandSeed;
                        }
                    }
                    break;

                case BattleIOType.PauseBattle:
                    {
                        if (battle != null)
                        {
                            // Trace calls sit behind a comparison with the global log level, so
                            // their format arguments are only evaluated when tracing is enabled.
                            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                            {
                                BattleLogExtension.Trace(battle, "BattleIOSvc.HandleBattleInput PauseBattle battle {0}", battle.BattleId);
                            }
                            // Pause is only set on a running battle; HandleHeroResumePauseBattle
                            // or HandleSkipBattle clears it again. The pause request itself is not
                            // recorded.
                            if (!BattleObjExt.IsBattleFinished(battle))
                            {
                                scriptBattle._pauseBattle = true;
                            }
                        }
                    }
                    break;
                case BattleIOType.ResumePauseBattle:
                    {
                        var input = SerializeObj.DeSerialize<ProtoCSClass.ResumePauseBattleInput>(dataJson);
                        // The resume is recorded before it is applied, storing casterId and the
                        // client's pauseFrame. HandleReplayInput accepts such records but takes no
                        // action on them.
                        SaveResumePauseBattleInput(battle, input);
                        HandleHeroResumePauseBattle(battle, input.casterId);
                    }
                    break;

                case BattleIOType.TDHeroOutInput:
                    {
                        var input = SerializeObj.DeSerialize<ProtoCSClass.TDHeroOutInput>(dataJson);
                        // The decoded TD hero-out request is handed to BattleTDSvc unchanged and
                        // is not recorded.
                        BattleTDSvc.ProcessHeroOutReq(battle, input);
                    }
                    break;

                case BattleIOType.CalcHeroProp:
                    {
                        // The calculation cases read only dataJson and answer through
                        // scriptBattle's AI view event; they touch no battle state.
                        CalcHeroProp(scriptBattle, dataJson);
                    }
                    break;

                case BattleIOType.CalcTeamPowerInput:
                    {
                        CalcTeamPower(scriptBattle, dataJson);
                    }
                    break;

                case BattleIOType.CalcEquipPowerInput:
                    {
                        CalcEquipPower(scriptBattle, dataJson);
                    }
                    break;

                case BattleIOType.GMGetHeroDebugInfo:
                    {
                        HandleGetHeroDebugInfo(battle);
                    }
                    break;

                case BattleIOType.GM:
                    {
                        var input = SerializeObj.DeSerialize<ProtoCSClass.GmCmdInput>(dataJson);
                        // The command string goes to the GM command manager unchanged, and nothing
                        // about it is recorded for replay.
                        ILGmCmdMgr.Instance.HandleGmCommand(input.cmdstr);
                    }
                    break;

                case BattleIOType.GetHeroPropInput:
                    {
                        var input = SerializeObj.DeSerialize<ProtoCSClass.GetHeroPropInput>(dataJson);
                        HandleGetHeroProp(battle, input);
                    }
                    break;

                case BattleIOType.CancelCastSpell:
                    {
                        var input = SerializeObj.DeSerialize<ProtoCSClass.CancelCastSpellInput>(dataJson);
                        // Cancelling only resets the caster's manual-cast state through
                        // DealHeroManualCastFail, and nothing is recorded.
                        HandleCancelCastSpell(battle, input.casterObjId);
                    }
                    break;

                case BattleIOType.EndingMovieFinish:
                    {
                        HandleEndingMovieFinish(battle);
                    }
                    break;
                case BattleIOType.BattleGetStatisticsInput:
                    {
                        OnGetStatistics(battle);
                    }
                    break;

                default:
                    {
                        BattleLogExtension.Error(battle, "BattleIOSvc.HandleBattleInput battle {0} invalid opType {1}", battle.BattleId, (BattleIOType)ioType);
                        return -1;
                    }
            }
            return 0;
        }

        // 战斗服务器自动操作执行
        internal static void HandleBattleServerAutoInput(BattleObj battle, ProtoCSClass.CSBattleJsonInput inputData)
        {
            // Inputs here already use the compact recorded form (Type plus numeric Params) and are
            // applied without being saved again. SetAutoFight counts only a Params[0] of exactly 1
            // as on; any other value, for example 2, turns auto-fight off.
            switch ((BattleIOType)(inputData.Type))
            {
                case BattleIOType.SetAutoFight:
                    {
                        HandleSetAutoFight(battle, inputData.Params[0] == 1);
                    }
                    break;
                case BattleIOType.HeroCastSpell:
                    {
                        // Expects six Params in the order written by SaveRealCastSpellInput.
                        var input = ConvToHeroCastSpellInput(inputData);
                        HandleHeroCastSpell(battle, input);
                    }
                    break;
                case BattleIOType.HeroCastSpellSelectTest:
                    {
                        // The seed guard is the same as on the client path; the test's result code
                        // is not used here.
                        var originalRandSeed = battle.randomSeed;
                        var input = ConvToCastSpellSelectTestInput(inputData);
                        HandleHeroCastSpellSelectTest(battle, input);
                        if (battle.randomSeed != originalRandSeed)
                        {
                            BattleLogExtension.Error(battle, "BattleIOSvc.HandleBattleServerAutoInput select test chg randseed {0} -> {1}",
                                originalRandSeed, battle.randomSeed);
                            battle.randomSeed = originalRandSeed;
                        }
                    }
                    break;

                case BattleIOType.ResumePauseBattle:
                    {
                        // Params[0] holds the caster id, the first value written by
                        // SaveResumePauseBattleInput; the recorded pauseFrame is not read.
                        HandleHeroResumePauseBattle(battle, (uint)inputData.Params[0]);
                    }
                    break;

                case BattleIOType.SkipBattle:
                    {
                        // A skip first forces auto-fight on and then flags the skip; both handlers
                        // return early for a null or finished battle.
                        HandleSetAutoFight(battle, true);
                        HandleSkipBattle(battle);
                    }
                    break;

                default:
                    {
                        BattleLogExtension.Error(battle, "BattleIOSvc.HandleBattleServerAutoInput invalid opType {0}", inputData.Type);
                    }
                    break;
            }
        }

        // 客户端重新打开的战斗输入回放
        internal static int HandleReplayInput(AIScriptBattle scriptBattle, BattleObj battle, ProtoCSClass.CSBattleJsonInput input)
        {
            // Runs recorded entries again. Nothing here calls a Save* method, so replaying never
            // appends to battle.battleInput. The method returns -1 only for an unlisted type;
            // malformed cast entries are logged and skipped with a 0 return.
            var ioType2 = (BattleIOType)(input.Type);
            switch (ioType2)
            {
                case BattleIOType.SetAutoFight:
                    {
                        bool bAuto = false;
                        // Unlike the server path, any positive Params[0] counts as on, and an
                        // empty Params list means off. For example, Params [3] turns auto-fight
                        // on.
                        if (input.Params.Count > 0)
                        {
                            if (input.Params[0] > 0)
                                bAuto = true;
                        }

                        // The same start-of-battle rule as for live input applies: before
                        // _startBattle an off command is ignored.
                        if (battle != null)
                        {
                            if (scriptBattle._startBattle || bAuto)
                            {
                                HandleSetAutoFight(battle, bAuto);
                            }
                        }
                    }
                    break;

                case BattleIOType.HeroCastSpell:
                    {
                        //1.设置释放英雄，目标id，目标位置，技能ID
                        if (input.Params.Count < 6)
                        {
                            // Six values are needed, in the layout written by
                            // SaveRealCastSpellInput. A shorter entry is logged and the switch is
                            // left with break, so the method still returns 0.
                            Sog.TraceLog.Error("BattleIOSvc.HandleReplayInput HeroCastSpell params count:{0} error", input.Params.Count);
                            break;
                        }

                        // The cast input is rebuilt by index in the same order as
                        // ConvToHeroCastSpellInput uses.
                        var castInput = new ProtoCSClass.HeroCastSpellInput();
                        castInput.casterId = (uint)input.Params[0];
                        castInput.spellId = (int)input.Params[1];
                        castInput.spellLv = (int)input.Params[2];
                        castInput.target.heroId = (uint)input.Params[3];
                        castInput.target.posX = (int)input.Params[4];
                        castInput.target.posZ = (int)input.Params[5];
                        HandleHeroCastSpell(battle, castInput);
                    }
                    break;
                case BattleIOType.HeroCastSpellSelectTest:
                    {
                        if (input.Params.Count < 6)
                        {
                            Sog.TraceLog.Error("BattleIOSvc.HandleReplayInput HeroCastSpellSelectTest params count:{0} error", input.Params.Count);
                            break;
                        }

                        // The seed is snapshotted and restored here as for live select tests.
                        var originalRandSeed = scriptBattle._battle.randomSeed;
                        var input2 = new ProtoCSClass.HeroCastSpellSelectTestInput();
                        input2.casterId = (uint)input.Params[0];
                        input2.spellId = (int)input.Params[1];
                        input2.spellLv = (int)input.Params[2];
                        input2.target.heroId = (uint)input.Params[3];
                        input2.target.posX = (int)input.Params[4];
                        input2.target.posZ = (int)input.Params[5];
                        HandleHeroCastSpellSelectTest(battle, input2);

                        if (scriptBattle._battle.randomSeed != originalRandSeed)
                        {
                            BattleLogExtension.Error(battle, "BattleIOSvc.HandleReplayInput select test chg randseed {0} -> {1}",
                                originalRandSeed, scriptBattle._battle.randomSeed);
                            scriptBattle._battle.randomSeed = originalRandSeed;
                        }
                    }
                    break;

                case BattleIOType.SkipBattle:
                    {
                        HandleSetAutoFight(battle, true);
                        HandleSkipBattle(battle);
                    }
                    break;

                case BattleIOType.ResumePauseBattle:
                    // Recorded resume entries are accepted and return 0, but they cause no action
                    // during replay.
                    break;

                default:
                    {
                        BattleLogExtension.Error(battle, "BattleIOSvc.HandleReplayInput battle {0} invalid opType {1}", battle.BattleId, (BattleIOType)input.Type);
                        return -1;
                    }
            }
            return 0;
        }

        /// <summary>
        /// True for replay battles. This makes every Save* method return without appending, so a
        /// replayed battle adds no new records to battle.battleInput.
        /// </summary>
        internal static bool CheckNoSaveInput(BattleObj battle)
        {
            return battle._isReplay;
        }

        /// <summary>
        /// Accepts every input type when battle is null or is not a replay. In a replay only
        /// SetAutoFight is refused: SetAutoFight with _isReplay true returns false, and any other
        /// type returns true.
        /// </summary>
        internal static bool CheckInput(BattleObj battle, int inputType)
        {
            if (battle == null || !battle._isReplay)
            {
                return true;
            }
            return inputType != (int)BattleIOType.SetAutoFight;
        }

        // 设置自动战斗
        internal static void HandleSetAutoFight(BattleObj battle, bool autoFight)
        {
            // Does nothing for a null or finished battle, so AutoFight keeps its final value after
            // the end.
            if (battle == null)
            {
                return;
            }

            if (BattleObjExt.IsBattleFinished(battle))
            {
                return;
            }

            battle.AutoFight = autoFight;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleIOSvc.HandleSetAutoFight battle {0} auto {1}", battle.BattleId, autoFight);
            }

            if (AIScriptBattle.needJsonOutput)
            {
                var autoFightOutput = new ProtoCSClass.SetAutoFightOutput();
                // The output echoes battle.AutoFight as read after the assignment.
                autoFightOutput.bAuto = battle.AutoFight;
                var json = ProtoCSClass.SerializeObj.Serialize(autoFightOutput);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.SetAutoFightOut, json);
            }
        }

        /// <summary>
        /// A skip record carries only Type and Frame with no Params; the SkipBattle replay case
        /// needs none.
        /// </summary>
        internal static void SaveSkipBattleInput(BattleObj battle)
        {
            if (CheckNoSaveInput(battle))
            {
                return;
            }

            var input = new CSBattleJsonInput()
            {
                Type = (int)BattleIOType.SkipBattle,
                Frame = battle._game.GetLogicFrame(),
            };
            battle.battleInput.Add(input);
        }

        // 跳过战斗
        // 战斗开始前的跳过，在战斗开始时统一处理
        internal static void HandleSkipBattle(BattleObj battle)
        {
            if (battle == null)
            {
                return;
            }
            if (BattleObjExt.IsBattleFinished(battle))
            {
                return;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleIOSvc.HandleSkipBattle battle {0}", battle.BattleId);
            }
            // Setting _skipBattle together with clearing _pauseBattle means a battle frozen by a
            // select test or by PauseBattle does not stay paused once it is skipped.
            battle._skipBattle = true;
            battle._scriptBattle._pauseBattle = false;
        }

        /// <summary>
        /// Announces only the battle id, and only when JSON output is on.
        /// </summary>
        internal static void OnBattleInit(BattleObj battle)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var json = new BattleInitOutput();
                json.battleId = battle.BattleId;
                BattleObjExt.NotifyOutput(battle, BattleIOType.BattleInit, SerializeObj.Serialize(json));
            }
        }

        /// <summary>
        /// Fills the caller's info object in place from the hero's state at call time, so a hero
        /// that enters with reduced hp reports its current hp next to maxHp.
        /// </summary>
        internal static void MakeEnterHeroInfo(BattleHero hero, EnterHeroInfo info)
        {
            info.objId = hero.objId;
            info.descId = hero.DescId;
            info.level = hero.level;
            info.star = hero.star;
            info.name = hero.name;
            info.side = hero.initSide;

            // Reads hero.heroInfo.Dbhero, so every hero passed here must carry heroInfo with a
            // Dbhero.
            info.serialNum = hero.heroInfo.Dbhero.SerialNum;
            info.heroType = (int)hero.heroType;

            info.hp = hero.GetPropNoCheck(ProtoCSClass.CSPropIDType.Hp);
            info.maxHp = hero.GetPropNoCheck(ProtoCSClass.CSPropIDType.HpMax);

            info.energy = hero.GetPropNoCheck(ProtoCSClass.CSPropIDType.Energy);
            info.maxEnergy = hero.GetPropNoCheck(ProtoCSClass.CSPropIDType.EnergyMax);
            info.posX = hero.posX;
            info.posZ = hero.posZ;
            info.facing = hero.facing;
            // A hero without a creator reports creatorObjId 0.
            info.creatorObjId = (uint)(hero.creator != null ? hero.creator.objId : 0);
            info.radius = hero.ModelRadius;
            info.linePos = hero.GetLinepos();
            info.enterType = (int)hero.enterBattleType;
        }

        /// <summary>
        /// Copies only the identity fields: object id, desc id and initial side.
        /// </summary>
        internal static void MakeLeaveHeroInfo(BattleHero hero, LeaveHeroInfo info)
        {
            info.objId = hero.objId;
            info.descId = hero.DescId;
            info.side = hero.initSide;
        }

        // 英雄死亡输出
        internal static void OnHeroDie(BattleObj battle, BattleHero target)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var heroDieOutput = new ProtoCSClass.HeroDieOutput();
                heroDieOutput.heroObjId = target.objId;
                heroDieOutput.killMonCount = battle.battleStats.KillMonsterNum;
                heroDieOutput.heroDescID = target.DescId;
                // killMonCount is the battle-wide kill count at the moment of death, and canRevive
                // is 1 exactly when target.reviving is set.
                heroDieOutput.canRevive = target.reviving ? 1 : 0;
                var json = ProtoCSClass.SerializeObj.Serialize(heroDieOutput);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.HeroDie, json);
            }
        }

        // 英雄离开输出
        internal static void OnHeroLeave(BattleObj battle, BattleHero hero, int reason)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                // The trace is written whether or not JSON output is on. The message wraps a
                // single LeaveHeroInfo in the same list form that the list overload sends.
                BattleLogExtension.Trace(battle, "BattleIOSvc.OnHeroLeave battle {0} hero {1} desc {2} reason {3}", battle.BattleId, hero.objId, hero.DescId, reason);
            }
            if (AIScriptBattle.needJsonOutput)
            {
                var heroLeaveOutput = new ProtoCSClass.HeroLeaveOutPut();
                var info = new LeaveHeroInfo();
                MakeLeaveHeroInfo(hero, info);
                heroLeaveOutput.heros.Add(info);
                heroLeaveOutput.Reason = reason;
                var json = ProtoCSClass.SerializeObj.Serialize(heroLeaveOutput);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.HeroLeave, json);
            }
        }

        /// <summary>
        /// InitHpMax is stamped with the hero's max hp on entry whether or not output is enabled.
        /// The HeroEnter message goes out before the hero's spell messages, so a receiver knows the
        /// hero before its spells arrive.
        /// </summary>
        internal static void OnHeroEnterOne(BattleObj battle, BattleHero hero)
        {
            hero.SetProp(ProtoCSClass.CSPropIDType.InitHpMax, hero.GetHpMax());
            if (AIScriptBattle.needJsonOutput)
            {
                var heroEnterOutput = new ProtoCSClass.HeroEnterOutput();
                var info = new EnterHeroInfo();
                MakeEnterHeroInfo(hero, info);
                heroEnterOutput.heros.Add(info);
                var json = ProtoCSClass.SerializeObj.Serialize(heroEnterOutput);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.HeroEnter, json);

                NotifySpellInfoOnHeroEnter(hero);
            }
        }

        /// <summary>
        /// Batch form: all heroes share one HeroEnter message, and each hero's spell messages
        /// follow only after it. With output on, an empty list still sends a HeroEnter with no
        /// heroes.
        /// </summary>
        internal static void OnHeroEnter(BattleObj battle, IList<BattleHero> heros)
        {
            foreach (var hero in heros)
            {
                hero.SetProp(ProtoCSClass.CSPropIDType.InitHpMax, hero.GetHpMax());
            }
            if (AIScriptBattle.needJsonOutput)
            {
                var heroEnterOutput = new ProtoCSClass.HeroEnterOutput();
                foreach (var hero in heros)
                {
                    var info = new EnterHeroInfo();
                    MakeEnterHeroInfo(hero, info);
                    heroEnterOutput.heros.Add(info);
                }
                var json = ProtoCSClass.SerializeObj.Serialize(heroEnterOutput);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.HeroEnter, json);

                foreach (var hero in heros)
                {
                    NotifySpellInfoOnHeroEnter(hero);
                }
            }
        }

        /// <summary>
        /// The caller's list is placed into the message as the same list object, and no trace is
        /// written.
        /// </summary>
        internal static void OnHeroLeave(BattleObj battle, List<ProtoCSClass.LeaveHeroInfo> heros, int reason)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var heroLeaveOutput = new ProtoCSClass.HeroLeaveOutPut();
                heroLeaveOutput.Reason = reason;
                heroLeaveOutput.heros = heros;
                var json = ProtoCSClass.SerializeObj.Serialize(heroLeaveOutput);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.HeroLeave, json);
            }
        }

        /// <summary>
        /// The end message carries the whole battle.battleInput list, with every recorded input and
        /// its frame, alongside battleStats and briefStatistics, so the receiver gets what a replay
        /// needs.
        /// </summary>
        internal static void OnBattleEnd(BattleObj battle)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var obj = new ProtoCSClass.BattleEndOutput();
                obj.battleStats = battle.battleStats;
                obj.briefStatistics = battle.briefStatistics;
                obj.battleInput.AddRange(battle.battleInput);
                var json = ProtoCSClass.SerializeObj.Serialize(obj);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.BattleEnd, json);
            }
        }

        /// <summary>
        /// FillBattleStatisticsInfo runs first, with false, so battle.briefStatistics is refreshed
        /// before the attacker hero list is copied out. With output off, nothing is refreshed.
        /// </summary>
        internal static void OnGetStatistics(BattleObj battle)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                BattleSpecialStatisticsSvc.FillBattleStatisticsInfo(battle, false);
                var obj = new ProtoCSClass.BattleGetStatisticsOutput();
                obj.attackHeroList.AddRange(battle.briefStatistics.Attacker.HeroList);
                var json = ProtoCSClass.SerializeObj.Serialize(obj);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.BattleGetStatisticsOutput, json);
            }
        }

        /// <summary>
        /// Uses the BattleEnd type like OnBattleEnd but leaves battleStats unset, sending only
        /// briefStatistics and the recorded inputs.
        /// </summary>
        internal static void OnBattleSkip(BattleObj battle)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var obj = new ProtoCSClass.BattleEndOutput();
                obj.briefStatistics = battle.briefStatistics;
                obj.battleInput.AddRange(battle.battleInput);
                var json = ProtoCSClass.SerializeObj.Serialize(obj);

                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.BattleEnd, json);
            }
        }

        // 计算英雄属性
        //【界面调用，无战斗】
        internal static void CalcHeroProp(AIScriptBattle scriptBattle, object inputJson)
        {
            // The result of the static calculation is wrapped in an AVE_JsonIO with a fixed
            // IOType. It is delivered through the script battle's AI view event instead of
            // NotifyOutput, because no battle is involved.
            var aveOut = new Sog.AVE_JsonIO();
            aveOut.IOType = 1101;
            aveOut.DataJson = CalcHeroProp(inputJson);
            scriptBattle.NotifyAIViewEvent(aveOut);
        }

        /// <summary>
        /// Uses the same delivery path as CalcHeroProp, under its own IOType value.
        /// </summary>
        internal static void CalcTeamPower(AIScriptBattle scriptBattle, object inputJson)
        {
            var aveOut = new Sog.AVE_JsonIO();
            aveOut.IOType = 1103;
            aveOut.DataJson = CalcTeamPower(inputJson);
            scriptBattle.NotifyAIViewEvent(aveOut);
        }

        /// <summary>
        /// The team bonus comes first: TeamAddprop looks at the descIds of all heroes and returns
        /// bonus props plus an addPropId. Every bonus entry is added to every hero before that
        /// hero's power is computed. Powers are summed into a long; for example, heroes worth 1000,
        /// 1200 and 900 after bonuses give power 3100. seq and type are echoed so the caller can
        /// pair the reply with its request.
        /// </summary>
        internal static object CalcTeamPower(object inputJson)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                Sog.TraceLog.Trace("BattleIOSvc.CalcTeamPower json {0}", inputJson);
            }

            var input = SerializeObj.DeSerialize<ProtoCSClass.CalcTeamPowerInput>(inputJson);
            var output = new ProtoCSClass.CalcTeamPowerOutput();

            var descIds = new List<int>();
            foreach (var heroInfo in input.heroInfos)
            {
                // Each heroInfo must carry a Dbhero; descIds follow the order of input.heroInfos.
                descIds.Add(heroInfo.Dbhero.DescId);
            }
            var addPropId = 0;
            // addPropId is filled by TeamAddprop through out and passed on to the output
            // unchanged.
            var addProps = BattleHeroSvc.TeamAddprop(descIds, out addPropId);

            long totalpower = 0;
            for (var n = 0; n < input.heroInfos.Count; ++n)
            {
                var heroInfo = input.heroInfos[n];
                var heroProp = new HeroProp();
                CalculatePlayerPropUtils.CalculateHeroProp(ref heroInfo, heroProp, input.treasureInfo, input.commanderInfo, input.blessLevel);
                for (var m = 0; m < addProps.Count; ++m)
                {
                    heroProp.AddValue((CSPropIDType)addProps[m].id, addProps[m].value, true);
                }
                heroProp.power = CalculatePlayerPropUtils.CalculateHeroPower(heroProp);
                totalpower += heroProp.power;
            }

            output.seq = input.seq;
            output.addPropId = addPropId;
            output.power = totalpower;
            output.type = input.type;
            var outputJson = SerializeObj.Serialize(output);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                Sog.TraceLog.Trace("BattleIOSvc.CalcTeamPower prop {0}", outputJson);
            }
            return outputJson;
        }

        /// <summary>
        /// Only seq is taken from the decoded input and echoed, so the reply can be matched to its
        /// request. The reply goes through the AI view event under its own IOType.
        /// </summary>
        internal static void CalcEquipPower(AIScriptBattle scriptBattle, object inputJson)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                Sog.TraceLog.Trace("BattleIOSvc.CalcEquipPower json {0}", inputJson);
            }

            var input = SerializeObj.DeSerialize<ProtoCSClass.CalcEquipPowerInput>(inputJson);
            var output = new ProtoCSClass.CalcEquipPowerOutput();
            output.seq = input.seq;
            output.power = 0;
            var outputJson = SerializeObj.Serialize(output);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                Sog.TraceLog.Trace("BattleIOSvc.CalcEquipPower prop {0}", outputJson);
            }
            var aveOut = new Sog.AVE_JsonIO();
            aveOut.IOType = 1104;
            aveOut.DataJson = outputJson;
            scriptBattle.NotifyAIViewEvent(aveOut);
        }

        /// <summary>
        /// When CalculateHeroProp fails, props, power, serialNum and descId stay unset, yet the
        /// spell list is still filled, so a reply is always produced. Only the property ids from
        /// HeroProp.GetIDListForView are reported, in that list's order.
        /// </summary>
        internal static object CalcHeroProp(object inputJson)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                Sog.TraceLog.Trace("BattleIOSvc.CalcHeroProp json {0}", inputJson);
            }

            var input = SerializeObj.DeSerialize<ProtoCSClass.CalcHeroPropInput>(inputJson);
            var output = new ProtoCSClass.CalcHeroPropOutput();
            output.seq = input.seq;
            var heroProp = new HeroProp();
            // input.heroInfo is passed by ref, so the calculation can update it before serialNum
            // and descId are read from it.
            if (CalculatePlayerPropUtils.CalculateHeroProp(ref input.heroInfo, heroProp, input.treasureInfo, input.commanderInfo, input.blessLevel))
            {
                output.serialNum = input.heroInfo.Dbhero.SerialNum;
                output.descId = input.heroInfo.Dbhero.DescId;
                var showIds = HeroProp.GetIDListForView();
                for (int m = 0; m < showIds.Count; ++m)
                {
                    var id = showIds[m];
                    output.heroProp.Add(new ProtoCSClass.IDValue64IL() { id = (int)id, value = heroProp.GetValue(id) });
                }
                output.power = heroProp.power;
            }

            // Each entry pairs a spell id with a level in value. An entry is dropped when
            // SpellDescMgr has no config for that id and level.
            var allSpells = HeroSpellSvc.GetHeroAllSpell(ref input.heroInfo, input.treasureInfo, input.commanderInfo);
            output.heroSpell = new System.Collections.Generic.List<ProtoCSClass.IDValue32IL>();
            for (var n = 0; n < allSpells.Count; ++n)
            {
                if (SkillSystem.SpellDescMgr.Instance.GetConfig(allSpells[n].id, allSpells[n].value) != null) //技能降阶按钮不显示需要检查
                {
                    var spellInfo = new ProtoCSClass.IDValue32IL();
                    spellInfo.id = allSpells[n].id;
                    spellInfo.value = allSpells[n].value;
                    output.heroSpell.Add(spellInfo);
                }
            }

            var outputJson = SerializeObj.Serialize(output);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                Sog.TraceLog.Trace("BattleIOSvc.CalcHeroProp prop {0}", outputJson);
            }
            return outputJson;
        }

        /// <summary>
        /// Dead heroes are skipped on both sides. Side A lists every living hero; side B lists only
        /// living Monster, Summon, MagicField and Player heroes. The output is sent without
        /// checking needJsonOutput.
        /// </summary>
        internal static void HandleGetHeroDebugInfo(BattleObj battle)
        {
            var output = new HeroDebugInfoOutput();
            foreach (var hero in battle.herosA)
            {
                if (hero.IsDead())
                {
                    continue;
                }
                var info = GetHeroDebugInfo(battle, hero.objId);
                output.heroList.Add(info);
            }

            foreach (var hero in battle.herosB)
            {
                if (hero.IsDead())
                {
                    continue;
                }
                if (hero.heroType != HeroType.Monster && hero.heroType != HeroType.Summon
                    && hero.heroType != HeroType.MagicField && hero.heroType != HeroType.Player)
                {
                    continue;
                }
                var info = GetHeroDebugInfo(battle, hero.objId);
                output.heroList.Add(info);
            }
            var outputJson = SerializeObj.Serialize(output);
            BattleObjExt.NotifyOutput(battle, BattleIOType.GMGetHeroDebugInfoOut, outputJson);
        }

        /// <summary>
        /// An unknown heroId yields an entry carrying only heroObjId, with every other field left
        /// at its default rather than returning null.
        /// </summary>
        internal static HeroDebugInfoOne GetHeroDebugInfo(BattleObj battle, uint heroId)
        {
            var info = new HeroDebugInfoOne() { heroObjId = heroId, };
            var hero = BattleHeroSvc.GetHeroByObjID(battle, heroId);
            if (hero == null)
            {
                return info;
            }

            info.descId = hero.DescId;
            info.posX = hero.posX;
            info.posZ = hero.posZ;
            info.side = hero.initSide;
            info.energy = hero.GetPropNoCheck(ProtoCSClass.CSPropIDType.Energy);
            info.maxHp = hero.prop.GetValueNoCheck(ProtoCSClass.CSPropIDType.HpMax);
            info.currentHp = hero.prop.GetValueNoCheck(ProtoCSClass.CSPropIDType.Hp);            
            info.atk = hero.prop.GetValueNoCheck(ProtoCSClass.CSPropIDType.Atk);
            info.phyDef = hero.prop.GetValueNoCheck(ProtoCSClass.CSPropIDType.Def);
            info.magicDef = hero.prop.GetValueNoCheck(ProtoCSClass.CSPropIDType.MagicDef);

            for (var n = 0; n < hero.spellList.Count; n++)
            {
                var spell = hero.spellList[n];
                info.spellInfo.Add(new ProtoCSClass.HeroSpellDebugInfo() { spellId = spell.DescId, cd = spell.cd, });
            }
            foreach (var spell in hero.passiveSpellList)
            {
                // Passive spells are listed with the constant -1000 as cd instead of a value read
                // from the spell.
                info.spellInfo.Add(new ProtoCSClass.HeroSpellDebugInfo() { spellId = spell.DescId, cd = -1000, });
            }
            foreach (var buff in hero.buffList)
            {
                // Buffs flagged needRemove are still in buffList but are left out of the report.
                if (buff.needRemove)
                {
                    continue;
                }
                info.buffs.Add(new ProtoCSClass.HeroBuffDebugInfo() { spellId = buff.DescId, layer = buff.Layer });
            }
            return info;
        }

        /// <summary>
        /// Sends the complete current list of global signs as id and count each time, not only the
        /// sign that changed; an empty list sends nothing.
        /// </summary>
        internal static void OnGlobalSignChange(BattleObj battle)
        {
            if (!AIScriptBattle.needJsonOutput)
            {
                return;
            }

            var output = new GlobalSignOutput();
            output.signs = new List<IDValue32>();

            foreach (var sign in battle.globalSignList)
            {
                output.signs.Add(new IDValue32() { Id = sign.signId, Value = sign.count });
            }

            if (output.signs.Count > 0)
            {
                var json = SerializeObj.Serialize(output);
                BattleObjExt.NotifyOutput(battle, BattleIOType.GlobalSignOutput, json);
            }
        }

        /// <summary>
        /// The caller builds the message; this method only traces the buff id and forwards the
        /// message unchanged.
        /// </summary>
        internal static void OnAddBuff(BattleObj battle, ProtoCSClass.AddBuffOutput addbuff)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleIOSvc.OnAddBuff battle {0} buff {1}", battle.BattleId, addbuff.buffId);
            }
            if (AIScriptBattle.needJsonOutput)
            {
                var json = SerializeObj.Serialize(addbuff);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.AddBuff, json);
            }
        }

        /// <summary>
        /// Mirrors OnAddBuff for removals: it traces the buff id and forwards the caller's message.
        /// </summary>
        internal static void OnRemoveBuff(BattleObj battle, ProtoCSClass.RemoveBuffOutput remove)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleIOSvc.OnRemoveBuff battle {0} buff {1}", battle.BattleId, remove.buffId);
            }
            if (AIScriptBattle.needJsonOutput)
            {
                var json = SerializeObj.Serialize(remove);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.RemoveBuff, json);
            }
        }

        static bool IsOnlineMode()
        {
            // 暂时都当做发全部信息
            return false;
        }

        /// <summary>
        /// Replies only for the requested prop ids, in request order, plus the hero's level. An
        /// unknown hero gets no reply, only a trace line.
        /// </summary>
        internal static void HandleGetHeroProp(BattleObj battle, GetHeroPropInput input)
        {
            var hero = BattleHeroSvc.GetHeroByObjID(battle, input.heroId);
            if (hero == null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    BattleLogExtension.Trace(battle, "BattleIOSvc.HandleGetHeroProp hero {0} is null", input.heroId);
                }
                return;
            }

            if (AIScriptBattle.needJsonOutput)
            {
                var obj = new ProtoCSClass.GetHeroPropOutput() { heroId = input.heroId, level = hero.level };
                foreach (var id in input.propId)
                {
                    obj.propList.Add(new ProtoCSClass.IDValue64IL() { id = id, value = hero.GetProp((CSPropIDType)id) });
                }
                var json = ProtoCSClass.SerializeObj.Serialize(obj);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.GetHeroPropOutput, json);
            }
        }

        /// <summary>
        /// Only the target position is sent. Fixed64 coordinates are scaled by 1000 and cast to
        /// int, so a target x of 3.5 is sent as 3500.
        /// </summary>
        internal static void OnHeroStartMove(BattleObj battle, BattleHero hero, Fixed64Vector3 targetPos)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var p = new HeroStartMoveOutput();
                p.heroObjId = hero.objId;
                p.targetPosX = (int)(long)(targetPos.x * (Fixed64)1000);
                p.targetPosZ = (int)(long)(targetPos.z * (Fixed64)1000);
                var json = ProtoCSClass.SerializeObj.Serialize(p);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.StartMove, json);
            }
        }

        internal static void OnHeroStopMove(BattleObj battle, BattleHero hero)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var output = new HeroStopMoveOutput();
                output.heroObjId = hero.objId;
                var json = ProtoCSClass.SerializeObj.Serialize(output);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.StopMove, json);
            }
        }

        /// <summary>
        /// tdData.waveIndex counts from zero and is sent counting from one, so index 0 goes out as
        /// wave 1.
        /// </summary>
        internal static void OnBattleWaveStart(BattleObj battle)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var output = new TDWaveStartOutput();
                output.waveIndex = battle.tdData.waveIndex + 1;
                var strJson = SerializeObj.Serialize(output);
                BattleObjExt.NotifyOutput(battle, BattleIOType.TDWaveStart, strJson);
            }
        }

        /// <summary>
        /// Uses the same +1 wave numbering as OnBattleWaveStart, and passes the configured wait
        /// time and the caller's reward list along unchanged.
        /// </summary>
        internal static void OnBattleTDWaveEnd(BattleObj battle, List<int> rewards)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var output = new TDWaveEndOutput();
                output.waveIndex = battle.tdData.waveIndex + 1;
                output.waitTime = battle.tdData.waveEndWaitTimeCfg;
                output.rewardList = rewards;
                var strJson = SerializeObj.Serialize(output);
                BattleObjExt.NotifyOutput(battle, BattleIOType.TDWaveEnd, strJson);
            }
        }

        /// <summary>
        /// Reports the caller's ret and objId together with tdData.costValue as it stands at send
        /// time.
        /// </summary>
        internal static void OnTDHeroOut(BattleObj battle, uint objId, int ret)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var output = new TDHeroOutOutput();
                output.ret = ret;
                output.objId = objId;
                output.costValue = battle.tdData.costValue;
                var strJson = SerializeObj.Serialize(output);
                BattleObjExt.NotifyOutput(battle, BattleIOType.TDHeroOutOutput, strJson);
            }
        }

        internal static void OnSubDelayEnterTime(BattleObj battle, int subTime)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var output = new SubDelayEnterTimeOutput();
                output.subTime = subTime;
                var strJson = SerializeObj.Serialize(output);
                BattleObjExt.NotifyOutput(battle, BattleIOType.SubDelayEnterTime, strJson);
            }
        }

        /// <summary>
        /// Does not check needJsonOutput. moveSpeed is written in three cases only: an Idle hero
        /// whose aiData says it is moving, a MagicField moving to its target position, or a hero in
        /// any other action whose map actor has nonzero velocity. In each case it is the Speed prop
        /// cast to int.
        /// </summary>
        public static void MakeHeroSyncPosInfo(BattleObj battle, BattleHero hero, ProtoCSClass.OneActorPos actorPos)
        {
            actorPos.actorObjId = hero.objId;
            actorPos.posX = hero.posX;
            actorPos.posZ = hero.posZ;
            actorPos.facing = hero.facing;
            if (hero.aiData._action == HeroActionType.Idle)
            {
                if (hero.aiData._moving)
                {
                    actorPos.moveSpeed = (int)hero.prop.GetValueNoCheck(ProtoCSClass.CSPropIDType.Speed);
                }
            }
            else if (hero.heroType == ProtoCSClass.HeroType.MagicField)
            {
                if (hero.aiData._action == HeroActionType.MoveToTargetPos)
                {
                    actorPos.moveSpeed = (int)hero.prop.GetValueNoCheck(ProtoCSClass.CSPropIDType.Speed);
                }
            }
            else
            {
                // 容错处理，有的状态（如僵直）下，实际有位移，玩家主角状态不对时强行矫正一下
                if (hero.MapActor.Velocity.SqrMagnitude > Fixed64.Zero)
                {
                    actorPos.moveSpeed = (int)hero.prop.GetValueNoCheck(ProtoCSClass.CSPropIDType.Speed);
                }
            }
            // GetViewAction writes actionParam straight into actorPos through out.
            actorPos.action = hero.GetViewAction(out actorPos.actionParam);
            actorPos.updateSpeedModifyRate = hero.AtkSpeedModifyRate;
            // Only side-1 Player heroes get canCastManualSpell filled; for all others the field is
            // not written.
            if (hero.initSide == 1 && hero.heroType == ProtoCSClass.HeroType.Player)
            {
                actorPos.canCastManualSpell = BattleSpellSvc.HeroCanCastSuperSpellForView(battle, hero);
            }
        }

        /// <summary>
        /// The Params order is fixed: casterId, spellId, spellLv, target heroId, posX, posZ.
        /// ConvToHeroCastSpellInput and HandleReplayInput read the values back by these indexes, so
        /// all three must keep the same order.
        /// </summary>
        internal static void SaveRealCastSpellInput(BattleObj battle, ProtoCSClass.HeroCastSpellInput input)
        {
            if (CheckNoSaveInput(battle))
            {
                return;
            }

            var inputSave = new CSBattleJsonInput()
            {
                Type = (int)BattleIOType.HeroCastSpell,
                Frame = battle._game.GetLogicFrame(),
            };
            inputSave.Params.Add(input.casterId);
            inputSave.Params.Add(input.spellId);
            inputSave.Params.Add(input.spellLv);
            inputSave.Params.Add(input.target.heroId);
            inputSave.Params.Add(input.target.posX);
            inputSave.Params.Add(input.target.posZ);
            battle.battleInput.Add(inputSave);
            // lastCastSpellInputIdx points at the entry just appended; with four entries already
            // recorded, it becomes 4.
            battle.lastCastSpellInputIdx = battle.battleInput.Count - 1;
        }

        /// <summary>
        /// Stores 1 for on and 0 for off; both the replay path and the server path read Params[0].
        /// </summary>
        internal static void SaveAutoFightInput(BattleObj battle, bool autoFight)
        {
            if (CheckNoSaveInput(battle))
            {
                return;
            }

            var input = new CSBattleJsonInput()
            {
                Type = (int)BattleIOType.SetAutoFight,
                Frame = battle._game.GetLogicFrame(),
            };
            input.Params.Add(autoFight ? 1 : 0);
            battle.battleInput.Add(input);
        }

        /// <summary>
        /// Keeps only the latest successful select test per caster per frame. Entries are appended
        /// with non-decreasing frames, so the backward scan can stop at the first entry from an
        /// earlier frame. A same-frame select-test entry with the same casterId is overwritten in
        /// place. For example, if caster 7 tests spell 101 and then spell 102 on frame 30, one
        /// entry remains and it holds 102. A different caster on frame 30 gets its own entry.
        /// </summary>
        static void SaveSelectTestInput(BattleObj battle, ProtoCSClass.HeroCastSpellSelectTestInput input)
        {
            if (CheckNoSaveInput(battle))
            {
                return;
            }
            //1.查看帧数
            //2.找到相同帧数的选择测试.英雄相同的就进行技能覆盖
            //3.id不同,就进行新增

            bool found = false;
            var item = battle._game.GetLogicFrame();
            for (int i = battle.battleInput.Count - 1; i >= 0; i--)
            {
                var inputSave = battle.battleInput[i];
                // Same-frame entries of other types are passed over without stopping the scan.
                if (inputSave.Frame < item)
                {
                    break;
                }
                if (inputSave.Frame == item
                    && inputSave.Type == (int)BattleIOType.HeroCastSpellSelectTest
                    && inputSave.Params[0] == input.casterId)
                {
                    //替换
                    inputSave.Params[0] = input.casterId;
                    inputSave.Params[1] = input.spellId;
                    inputSave.Params[2] = input.spellLv;
                    inputSave.Params[3] = input.target.heroId;
                    inputSave.Params[4] = input.target.posX;
                    inputSave.Params[5] = input.target.posZ;
                    found = true;
                    break;
                }
            }
            // A new entry is appended only when no same-frame select test by this caster was
            // found, using the same six-value layout as cast records.
            if (!found)
            {
                //new
                var inputSave = new CSBattleJsonInput() 
                {
                    Frame = item,
                    Type = (int)BattleIOType.HeroCastSpellSelectTest,
                };
                inputSave.Params.Add(input.casterId);
                inputSave.Params.Add(input.spellId);
                inputSave.Params.Add(input.spellLv);
                inputSave.Params.Add(input.target.heroId);
                inputSave.Params.Add(input.target.posX);
                inputSave.Params.Add(input.target.posZ);
                battle.battleInput.Add(inputSave);
            }
        }

        /// <summary>
        /// Two Params are stored: casterId, then the client's pauseFrame. The server path reads
        /// only Params[0].
        /// </summary>
        internal static void SaveResumePauseBattleInput(BattleObj battle, ProtoCSClass.ResumePauseBattleInput resumePauseInput)
        {
            if (CheckNoSaveInput(battle))
            {
                return;
            }

            var inputSave = new CSBattleJsonInput()
            {
                Type = (int)BattleIOType.ResumePauseBattle,
                Frame = battle._game.GetLogicFrame(),
            };
            inputSave.Params.Add(resumePauseInput.casterId);
            inputSave.Params.Add(resumePauseInput.pauseFrame);
            battle.battleInput.Add(inputSave);
        }

        /// <summary>
        /// Reverses SaveRealCastSpellInput's layout and needs at least six Params.
        /// </summary>
        internal static ProtoCSClass.HeroCastSpellInput ConvToHeroCastSpellInput(ProtoCSClass.CSBattleJsonInput input)
        {
            var castInput = new ProtoCSClass.HeroCastSpellInput();
            castInput.casterId = (uint)input.Params[0];
            castInput.spellId = (int)input.Params[1];
            castInput.spellLv = (int)input.Params[2];
            castInput.target.heroId = (uint)input.Params[3];
            castInput.target.posX = (int)input.Params[4];
            castInput.target.posZ = (int)input.Params[5];
            return castInput;
        }

        /// <summary>
        /// Uses the same six-value layout, for select-test records written by SaveSelectTestInput.
        /// </summary>
        internal static ProtoCSClass.HeroCastSpellSelectTestInput ConvToCastSpellSelectTestInput(ProtoCSClass.CSBattleJsonInput input)
        {
            var castInput = new ProtoCSClass.HeroCastSpellSelectTestInput();
            castInput.casterId = (uint)input.Params[0];
            castInput.spellId = (int)input.Params[1];
            castInput.spellLv = (int)input.Params[2];
            castInput.target.heroId = (uint)input.Params[3];
            castInput.target.posX = (int)input.Params[4];
            castInput.target.posZ = (int)input.Params[5];
            return castInput;
        }

        /// <summary>
        /// Casts any spell, whether or not the hero owns it: a missing spell is first added at
        /// level 1. CastSpell is then called directly, without the manual-cast checks of
        /// HandleHeroCastSpell. The target is set only when input.target.heroId resolves to a hero.
        /// </summary>
        static void HandleGmCastSpell(BattleObj battle, ProtoCSClass.HeroCastSpellInput input)
        {
            var spellDescId = input.spellId;
            var hero = BattleHeroSvc.GetHeroByObjID(battle, input.casterId);
            var caster = BattleSpellSvc.GetHeroSpell(hero, spellDescId);
            if (caster == null)
            {
                BattleSpellInitSvc.HeroAddSpell(hero, spellDescId, 1);
                caster = BattleSpellSvc.GetHeroSpell(hero, spellDescId);
            }

            // Each cast takes a fresh sequence number from battle.GenCastSpellSeq.
            var param = new SpellCastParam(battle.GenCastSpellSeq()) { caster = hero, spellObj = caster };

            var target = BattleHeroSvc.GetHeroByObjID(battle, input.target.heroId);
            if (target != null)
            {
                param.selectTarget = target;
            }

            BattleSpellSvc.CastSpell(battle, param);
        }

        /// <summary>
        /// In this file's calls, ret is 0 on acceptance and -1 on rejection. op.spellLv is whatever
        /// the handler has written into it by then.
        /// </summary>
        public static void OnCastSpellResult(BattleObj battle, ProtoCSClass.HeroCastSpellInput op, int ret)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var obj = new ProtoCSClass.CastSpellResultOutput();
                obj.ret = ret;
                obj.caster = op.casterId;
                obj.spell = op.spellId;
                obj.spellLv = op.spellLv;

                var json = ProtoCSClass.SerializeObj.Serialize(obj);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.CastSpellResult, json);
            }
        }

        /// <summary>
        /// Second step of a manual cast, normally run after a successful select test. The checks
        /// run in order: battle still running, caster exists, caster is on side 1, caster owns the
        /// spell, the spell is manual, a target is resolved, and CheckCastSpellAction passes. input
        /// is changed in place (spellLv and target), which is why HandleBattleInput records a
        /// separate copy.
        /// </summary>
        static void HandleHeroCastSpell(BattleObj battle, ProtoCSClass.HeroCastSpellInput input)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleIOSvc.HandleHeroCastSpell caster {0} spell {1} target {2} pos {3} {4}",
                    input.casterId, input.spellId, input.target.heroId, input.target.posX, input.target.posZ);
            }
            if (BattleObjExt.IsBattleFinished(battle))
            {
                return;
            }

            var caster = BattleHeroSvc.GetHeroByObjID(battle, input.casterId);
            if (caster == null)
            {
                BattleLogExtension.Error(battle, "BattleIOSvc.HandleHeroCastSpell battle {0} no valid caster {1}", battle.BattleId, input.casterId);
                OnCastSpellResult(battle, input, -1);
                return;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleIOSvc.HandleHeroCastSpell battle {0} input casterId {1}  pos {2} {3} selecttarget {4} selectpos {5} {6}",
                battle.BattleId, input.casterId, caster.posX, caster.posZ, input.target.heroId, input.target.posX, input.target.posZ);
            }

            // Only side-1 heroes may cast manually; any other side is refused with result -1.
            if (caster.initSide != 1)
            {
                BattleLogExtension.Error(battle, "BattleIOSvc.HandleHeroCastSpell battle {0} caster {1} invalid side {2}", battle.BattleId, input.casterId, caster.initSide);
                OnCastSpellResult(battle, input, -1);
                return;
            }

            // 判断当前英雄是否存在input.spellId
            BattleSpell spellObj = BattleSpellSvc.GetHeroSpell(caster, input.spellId);
            // Ownership is checked before the manual flag, and both checks end the request.
            if (spellObj == null)
            {
                BattleLogExtension.Error(battle, "BattleIOSvc.HandleHeroCastSpell battle {0} caster {1} desc {2} no spell", battle.BattleId, caster.DescId, input.spellId);
                return;
            }
            input.spellLv = spellObj.Level; // 发到客户端的等级验证用，不然客户端被更进度后经验够了但技能等级未提升会被判定为非法
            if (!BattleSpellSvc.IsManualSpell(spellObj))
            {
                BattleLogExtension.Error(battle, "BattleIOSvc.HandleHeroCastSpell battle {0} caster {1} desc {2} no manual active spell", battle.BattleId, caster.DescId, input.spellId);
                return;
            }
            if (spellObj.castPosType == SpellCastPosType.Target || spellObj.castPosType == SpellCastPosType.TargetPosition)
            {
                // For target-type spells, the hero stored by the last successful select test in
                // successTestTargetObjId wins over the client's position. Only when that id no
                // longer resolves is a target picked near input.target posX and posZ.
                var selectTarget = BattleHeroSvc.GetHeroByObjID(battle, caster.successTestTargetObjId);
                if (selectTarget == null)
                {
                    selectTarget = AutoSelectSingleCastTarget(battle, caster, spellObj, input.target.posX, input.target.posZ);
                }
                if (selectTarget == null)
                {
                    BattleLogExtension.Error(battle, "BattleIOSvc.HandleHeroCastSpell battle {0} caster {1} desc {2} auto select cast target failed, need hero", battle.BattleId, caster.DescId, input.spellId);
                    OnCastSpellResult(battle, input, -1);
                    DealHeroManualCastFail(battle, caster);
                    return;
                }
                // The request's target is replaced with the chosen hero's id and current position
                // before the action check.
                input.target.heroId = selectTarget.objId;
                input.target.posX = selectTarget.posX;
                input.target.posZ = selectTarget.posZ;
            }

            var castParam = BattleSpellSvc.CheckCastSpellAction(battle, caster, input, false);
            if (castParam == null)
            {
                BattleLogExtension.Error(battle, "BattleIOSvc.HandleHeroCastSpell battle {0} caster {1} desc {2} CheckCastSpellAction failed", battle.BattleId, caster.DescId, input.spellId);
                OnCastSpellResult(battle, input, -1);
                // On failure, DealHeroManualCastFail resets castSuperSpellFreezeOther and returns
                // the caster to Idle.
                DealHeroManualCastFail(battle, caster);
                return;
            }

            // Success is reported before movement stops and the spell starts, so the result
            // message comes before anything the cast itself emits.
            OnCastSpellResult(battle, input, 0);
            if (caster.aiData._moving)
            {
                AIHeroMoveSvc.StopMove(caster);
            }
            // AI引擎的停止读条，是带CastSkillActionType.Skill的，所以要单独处理
            caster.aiData._action = HeroActionType.Attacking;
            // A spell already being cast is interrupted with CastSuperSpell as the event and the
            // caster as the source, so the manual spell replaces it.
            if (caster.spellCastingInst._castingSpell != null)
            {
                BattleSpellControl.InterruptSpell(battle, caster, SpellInterruptEvent.CastSuperSpell, caster);
            }
            castParam.isManualCast = true;
            BattleHeroSvc.HeroCastActiveSpell(battle, castParam, spellObj);
        }

        /// <summary>
        /// Undoes the select-test state on the caster: castSuperSpellFreezeOther goes back to 0 and
        /// the AI action to Idle. It is used after a failed manual cast and on cancel. It does not
        /// touch _pauseBattle or successTestTargetObjId.
        /// </summary>
        public static void DealHeroManualCastFail(BattleObj battle, BattleHero caster)
        {
            caster.castSuperSpellFreezeOther = 0;
            caster.SetAIAction(HeroActionType.Idle);
        }

        /// <summary>
        /// Builds the failure reply, which carries only ret and the spell identity. The success
        /// reply, with target position and effect targets, is built inside
        /// HandleHeroCastSpellSelectTest.
        /// </summary>
        public static void OnCastSpellSelectTestFail(BattleObj battle, ProtoCSClass.HeroCastSpellSelectTestInput op, int ret)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var obj = new ProtoCSClass.CastSpellSelectTestResultOutput();
                obj.ret = ret;
                obj.caster = op.casterId;
                obj.spell = op.spellId;
                obj.spellLv = op.spellLv;

                var json = ProtoCSClass.SerializeObj.Serialize(obj);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.CastSpellSelectTestResult, json);
            }
        }

        /// <summary>
        /// First step of a manual cast. It validates the request like HandleHeroCastSpell, resolves
        /// a target and runs CheckCastSpellAction in test mode. If that passes, the battle is
        /// frozen: _pauseBattle is set, caster.successTestTargetObjId is stored for the later cast,
        /// and castSuperSpellFreezeOther holds the spell id. Returns 0 on success and -1 on every
        /// failure.
        /// </summary>
        static int HandleHeroCastSpellSelectTest(BattleObj battle, ProtoCSClass.HeroCastSpellSelectTestInput input)
        {
            if (BattleObjExt.IsBattleFinished(battle))
            {
                return -1;
            }

            var caster = BattleHeroSvc.GetHeroByObjID(battle, input.casterId);
            if (caster == null)
            {
                Sog.TraceLog.Error("BattleIOSvc.HandleHeroCastSpellSelectTest battle {0} no valid caster {1}", battle.BattleId, input.casterId);
                OnCastSpellSelectTestFail(battle, input, -1);
                return -1;
            }
            if (caster.initSide != 1)
            {
                Sog.TraceLog.Error("BattleIOSvc.HandleHeroCastSpellSelectTest battle {0} caster {1} invalid side {2}", battle.BattleId, input.casterId, caster.initSide);
                OnCastSpellSelectTestFail(battle, input, -1);
                return -1;
            }

            // 判断当前英雄是否存在input.spellId
            BattleSpell spellObj = BattleSpellSvc.GetHeroSpell(caster, input.spellId);
            if (spellObj == null)
            {
                Sog.TraceLog.Error("BattleIOSvc.HandleHeroCastSpellSelectTest battle {0} caster {1} desc {2} no spell", battle.BattleId, caster.DescId, input.spellId);
                OnCastSpellSelectTestFail(battle, input, -1);
                return -1;
            }
            input.spellLv = spellObj.Level; // 发到客户端的等级验证用，不然客户端被更进度后经验够了但技能等级未提升会被判定为非法
            if (!BattleSpellSvc.IsManualSpell(spellObj))
            {
                Sog.TraceLog.Error("BattleIOSvc.HandleHeroCastSpellSelectTest battle {0} caster {1} desc {2} no manual active spell", battle.BattleId, caster.DescId, input.spellId);
                OnCastSpellSelectTestFail(battle, input, -1);
                return -1;
            }

            // A client-supplied heroId is used unchanged; only heroId 0 on a target-type spell
            // triggers the automatic pick.
            if (input.target.heroId == 0)
            {
                if (spellObj.castPosType == SpellCastPosType.Target || spellObj.castPosType == SpellCastPosType.TargetPosition)
                {
                    var selectTarget = AutoSelectSingleCastTarget(battle, caster, spellObj, input.target.posX, input.target.posZ);
                    if (selectTarget == null)
                    {
                        Sog.TraceLog.Error("BattleIOSvc.HandleHeroCastSpellSelectTest battle {0} caster {1} desc {2} auto select cast target failed, need hero", battle.BattleId, caster.DescId, input.spellId);
                        return -1;
                    }
                    input.target.heroId = selectTarget.objId;
                    input.target.posX = selectTarget.posX;
                    input.target.posZ = selectTarget.posZ;
                }
            }
            // The check runs on a separate HeroCastSpellInput built from the test input;
            // cmd.target also supplies the positions reported on success.
            var cmd = new ProtoCSClass.HeroCastSpellInput();
            cmd.casterId = input.casterId;
            cmd.spellId = input.spellId;
            cmd.spellLv = input.spellLv;
            cmd.target.heroId = input.target.heroId;
            cmd.target.posX = input.target.posX;
            cmd.target.posZ = input.target.posZ;
            // Logging is silenced for the check unless printSelectTestLog is set, and the saved
            // level is restored on both the failure and success paths. Any new return added
            // between here and the restore must also restore it, or the global log level stays at
            // LLNoLog.
            var originalLogLevel = AIScriptBattle._logLevel;
            if (!AIScriptBattle.printSelectTestLog)
            {
                AIScriptBattle._logLevel = BattleConst.LLNoLog;
            }
            // The extra true argument sets this call apart from the real cast in
            // HandleHeroCastSpell, which passes only false.
            var castParam = BattleSpellSvc.CheckCastSpellAction(battle, caster, cmd, false, true);
            if (castParam == null)
            {
                Sog.TraceLog.Error("BattleIOSvc.HandleHeroCastSpellSelectTest battle {0} caster {1} desc {2} CheckCastSpellAction failed", battle.BattleId, caster.DescId, input.spellId);
                OnCastSpellSelectTestFail(battle, input, -1);
                if (!AIScriptBattle.printSelectTestLog)
                {
                    AIScriptBattle._logLevel = originalLogLevel;
                }
                return -1;
            }
            if (!AIScriptBattle.printSelectTestLog)
            {
                AIScriptBattle._logLevel = originalLogLevel;
            }

            // A passing test already stops movement, sets Attacking and interrupts the current
            // cast, the same steps the real cast takes.
            if (caster.aiData._moving)
            {
                AIHeroMoveSvc.StopMove(caster);
            }
            // AI引擎的停止读条，是带CastSkillActionType.Skill的，所以要单独处理
            caster.aiData._action = HeroActionType.Attacking;
            if (caster.spellCastingInst._castingSpell != null)
            {
                BattleSpellControl.InterruptSpell(battle, caster, SpellInterruptEvent.CastSuperSpell, caster);
            }

            // 选目标测试成功，通知客户端技能特写开始
            if (AIScriptBattle.needJsonOutput)
            {
                // Effect targets are gathered only for the message; entries without a hero are
                // skipped.
                var selectTargets = BattleSpellSvc.SelectEffectTargetForView(battle, caster, castParam);
                var obj = new ProtoCSClass.CastSpellSelectTestResultOutput();
                obj.ret = 0;
                obj.caster = input.casterId;
                obj.spell = input.spellId;
                obj.spellLv = input.spellLv;
                obj.selectTargetPosX = cmd.target.posX;
                obj.selectTargetPosZ = cmd.target.posZ;
                foreach (var target in selectTargets)
                {
                    if (target.hero != null)
                        obj.effectTargets.Add(target.hero.objId);
                }
                var json = ProtoCSClass.SerializeObj.Serialize(obj);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.CastSpellSelectTestResult, json);
            }

            // These two fields are read later: HandleHeroCastSpell prefers the stored target, and
            // HandleHeroResumePauseBattle echoes the spell id.
            caster.castSuperSpellFreezeOther = spellObj.DescId;
            caster.successTestTargetObjId = cmd.target.heroId;
            battle._scriptBattle._pauseBattle = true;
            // The resume time only moves forward. With an existing resume time of 6000 ms, a
            // current time of 4000 ms and a freezeOtherTime of 1500 ms, max(6000, 5500) keeps
            // 6000; a freezeOtherTime of 3000 would give 7000.
            battle._playerHeroCastSuperSpellFreezeOtherResumeTime = Math.Max(battle._playerHeroCastSuperSpellFreezeOtherResumeTime,
                battle.GetLogicTimeMs() + spellObj.freezeOtherTime);

            if (AIScriptBattle.needJsonOutput)
            {
                var timeFreezeOutput = new SuperSpellTimeFreezeOutput();
                timeFreezeOutput.heroObjId = caster.objId;
                timeFreezeOutput.spellId = spellObj.DescId;
                var json = ProtoCSClass.SerializeObj.Serialize(timeFreezeOutput);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.SuperSpellTimeFreeze, json);
            }
            return 0;
        }

        // 取消手动释放技能
        public static void HandleCancelCastSpell(BattleObj battle, uint casterId)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleIOSvc.HandleCancelCastSpell battle {0} input casterId {1}", battle.BattleId, casterId);
            }
            if (BattleObjExt.IsBattleFinished(battle))
            {
                return;
            }

            var caster = BattleHeroSvc.GetHeroByObjID(battle, casterId);
            if (caster == null)
            {
                BattleLogExtension.Error(battle, "BattleIOSvc.HandleCancelCastSpell battle {0} no valid caster {1}", battle.BattleId, casterId);
                return;
            }

            // Cancel leaves _pauseBattle as it is; unpausing comes only from a resume or a skip.
            DealHeroManualCastFail(battle, caster);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleIOSvc.HandleCancelCastSpell battle {0} casterId {1} success", battle.BattleId, casterId);
            }
        }

        // 剧情终结动画播放完成
        public static void HandleEndingMovieFinish(BattleObj battle)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleIOSvc.HandleEndingMovieFinish battle {0} {1}", battle.BattleId, battle.nowStage);
            }

            // The stage-finish callback runs only when both the mainland script and its
            // _OnBattleStageFinish delegate are present; otherwise this input does nothing.
            if (battle.mainlandScript != null && battle.mainlandScript._OnBattleStageFinish != null)
            {
                battle.mainlandScript._OnBattleStageFinish(battle);
            }
        }

        //时停恢复
        public static void HandleHeroResumePauseBattle(BattleObj battle, uint casterId)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "BattleIOSvc.HandleHeroResumePauseBattle battle {0} input casterId {1}", battle.BattleId, casterId);
            }
            // The pause is cleared before any check, so a resume always unfreezes the battle, even
            // when it has finished or the caster is unknown. For an unknown caster the resume
            // message still goes out, with spellId 0.
            battle._scriptBattle._pauseBattle = false;
            if (BattleObjExt.IsBattleFinished(battle))
            {
                return;
            }
            var caster = BattleHeroSvc.GetHeroByObjID(battle, casterId);
            if (caster == null)
            {
                BattleLogExtension.Error(battle, "BattleIOSvc.HandleHeroResumePauseBattle battle {0} no valid caster {1}", battle.BattleId, casterId);
            }

            if (AIScriptBattle.needJsonOutput)
            {
                var timeFreezeOutput = new SuperSpellTimeResumeOutput();
                timeFreezeOutput.heroObjId = casterId;
                timeFreezeOutput.spellId = caster != null ? caster.castSuperSpellFreezeOther : 0;
                var json = ProtoCSClass.SerializeObj.Serialize(timeFreezeOutput);
                BattleObjExt.NotifyOutput(battle, ProtoCSClass.BattleIOType.SuperSpellTimeResume, json);
            }
        }
        /// <summary>
        /// Candidates come from TargetSelectSvc, based on the caster's _targetInView. When
        /// castIgnoreInputPos is 1, the first candidate is taken. Otherwise the candidate nearest
        /// the given position by squared distance wins, and the earlier one wins a tie. For
        /// example, from (300,0), heroes at (0,0) and (300,400) have squared distances 90000 and
        /// 160000, so the first is chosen. No candidates gives null.
        /// </summary>
        private static BattleHero AutoSelectSingleCastTarget(BattleObj battle, BattleHero caster, BattleSpell spell, int posX, int posZ)
        {
            var heros = TargetSelectSvc.SelectSpellCastTarget(battle, caster, caster.aiData._targetInView, spell);
            // 大招位置技能，不接受客户端传目标位置
            if (spell.castIgnoreInputPos == 1)
            {
                // 取最优的
                if (heros.Count == 0)
                {
                    return null;
                }
                return heros[0];
            }

            // 这里其实应该考虑出生点，或者技能范围，不过现在单目标技能只有20级，不考虑了
            BattleHero selectHero = null;
            // Starting from Int64.MaxValue means the first candidate always replaces the initial
            // null.
            long minDistSqr = Int64.MaxValue;
            foreach (var hero in heros)
            {
                var distSqr = BattleMapSvc.GetDistanceSqr(hero.posX, hero.posZ, posX, posZ);
                if (distSqr < minDistSqr)
                {
                    minDistSqr = distSqr;
                    selectHero = hero;
                }
            }
            return selectHero;
        }

        /// <summary>
        /// Adds the spell at input.level to every side-A hero and forces its category to Active.
        /// The reply describes the spell object of the last side-A hero, paired with the hero found
        /// by input.objId. An empty string comes back when that last lookup found no spell.
        /// </summary>
        public static object HandleAddSpell(BattleObj battle, AddSpellInput input)
        {
            var output = new AddSpellOutPut();

            BattleSpell spell = null;
            foreach (var teamHero in battle.herosA)
            {
                BattleSpellInitSvc.HeroAddSpell(teamHero, input.spellId, input.level);
                spell = BattleSpellSvc.GetHeroSpell(teamHero, input.spellId);
                if (spell != null)
                {
                    spell.category = SpellCategory.Active;
                }
            }
            if (spell == null)
            {
                return "";
            }
            var hero = BattleHeroSvc.GetHeroByObjID(battle, (uint)input.objId);
            var one = MakeSpellInfoOne(battle, hero, spell);
            output.one = one;
            return SerializeObj.Serialize(output);
        }

        /// <summary>
        /// castState and maxDist are worked out for this hero at call time, through
        /// CheckHeroCanCastSpell and GetSpellMaxDist, so they reflect current state as well as the
        /// spell's config.
        /// </summary>
        private static SpellInfoOne MakeSpellInfoOne(BattleObj battle, BattleHero hero, BattleSpell spell)
        {
            var info = new ProtoCSClass.SpellInfoOne
            {
                spellId = spell.DescId,
                spellLevel = spell.Level,
                cd = spell.cd,
                costEnergy = spell.CostEnergy,
                castState = BattleSpellSvc.CheckHeroCanCastSpell(battle, hero, spell, false),
                minDist = spell.minDist,
                maxDist = BattleSpellSvc.GetSpellMaxDist(hero, spell),
                targetType = (int)spell.castTargetType,
                areaType = spell.attackTargetDesc.areaType,
                areaParam1 = spell.attackTargetDesc.areaParam1,
                areaParam2 = spell.attackTargetDesc.areaParam2,
                spellRangeType = (int)spell.RangeType,
            };
            return info;
        }

        /// <summary>
        /// Out-of-battle list of spell id and level pairs from heroInfo, treasure and commander
        /// data. Unlike CalcHeroProp, it drops no entry for a missing config.
        /// </summary>
        public static object GetHeroSpellList(GetHeroSpellInput input)
        {
            var output = new GetHeroSpellOutput();
            var spells = HeroSpellSvc.GetHeroAllSpell(ref input.heroInfo, input.treasureInfo, input.commanderInfo);
            foreach (var spell in spells)
            {
                output.spell.Add(new IDValue32() { Id = spell.id, Value = spell.value });
            }
            return SerializeObj.Serialize(output);
        }

        /// <summary>
        /// Sends one AddSpellOutput per Active-category spell and announces no other category. It
        /// uses hero.Battle, so the hero must belong to a battle.
        /// </summary>
        public static void NotifySpellInfoOnHeroEnter(BattleHero hero)
        {
            if (AIScriptBattle.needJsonOutput)
            {
                var spellList = hero.spellList;
                for (int i = 0; i < spellList.Count; ++i)
                {
                    var spell = spellList[i];
                    if (spell.category == SpellCategory.Active)
                    {
                        var output = new AddSpellOutPut();
                        output.heroObjId = hero.objId;
                        var one = MakeSpellInfoOne(hero.Battle, hero, spell);
                        output.one = one;
                        BattleObjExt.NotifyOutput(hero.Battle, ProtoCSClass.BattleIOType.AddSpellOutput, SerializeObj.Serialize(output));
                    }
                }
            }
        }

        /// <summary>
        /// Sent only for manual spells, reusing the AddSpellOutPut shape under the
        /// ReplaceManualSpellOutput type.
        /// </summary>
        public static void NotifyReplaceManualSpell(BattleHero hero, BattleSpell spell)
        {
            if (AIScriptBattle.needJsonOutput && BattleSpellSvc.IsManualSpell(spell))
            {
                var output = new AddSpellOutPut();
                output.heroObjId = hero.objId;
                var one = MakeSpellInfoOne(hero.Battle, hero, spell);
                output.one = one;
                BattleObjExt.NotifyOutput(hero.Battle, ProtoCSClass.BattleIOType.ReplaceManualSpellOutput, SerializeObj.Serialize(output));
            }
        }
    }
}
