using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Sog;
using ProtoCSClass;
using ILLitJson;
using BinarySerialize;
namespace GameLogic
{
	//战斗脚本入口
	class AIScriptBattle
	{
        /// <summary>
        /// _logLevel is compared with BattleConst.LLTrace; trace output is written only when it is
        /// at or below that level.
        /// </summary>
        public static int _logLevel = 0;
        public static bool needJsonOutput = true;
        public static bool printViewLog = false;
        public static bool printSelectTestLog = false;

		public GameApp _game;
        /// <summary>
        /// Static copy of the current battle, returned by GetBattle. It is cleared in CreateGameApp
        /// and set again as soon as a BattleObj is built, even if that battle's init then stops
        /// early.
        /// </summary>
        private static BattleObj _battleForClientModeOnly;

		public BattleObj _battle;

        public BattleInfoAll _initBattleInfo;
        public bool _startBattle;
        public bool _pauseBattle;

        public BattleReplayInfo _battleReplayInfo;
        public int _stackOverFlowCallCounter;

		private Queue<IAIViewEvent> _viewEvents = new Queue<IAIViewEvent>();

		private Queue<InputMsg> _inputMsg = new Queue<InputMsg>();
		/// <summary>
		/// Holds only UpdateOneFrame messages; every other message type goes to _inputMsg.
		/// </summary>
		private Queue<InputMsg> _inputMsgUpdateOneFrame = new Queue<InputMsg>();

		public bool _needStackOverflowProtect = true;

		//客户端要求要的配置参数
		private Dictionary<string, string> ConfigParams = new Dictionary<string, string>();

		public static void SetLogLevel(int logLevel)
		{
			_logLevel = logLevel;
		}

		public void OnILRuntimeInitFinished(int timeMs, bool needStackOverflowProtect)
		{
			TraceLog.Debug("AIScriptBattle.OnILRuntimeInitFinished use time {0} ms", timeMs);
			_needStackOverflowProtect = needStackOverflowProtect;
			ILRuntimeInitFinishOutput output = new ILRuntimeInitFinishOutput();
			output.useTimeMs = timeMs;
			AVE_JsonIO jsonIo = new AVE_JsonIO();
			jsonIo.IOType = 900;
			jsonIo.DataJson = SerializeObj.Serialize(output);
			NotifyAIViewEvent(jsonIo);
		}

		//每场战斗进行前调用
		public void StartNewGameIL()
		{
			TraceLog.Debug("AIScriptBattle.StartNewGameIL");
			AppTime appTime = new AppTime();
			appTime.UpdateTime();
			// Frame requests left over from the previous battle are dropped here so they cannot
			// advance the new one; StartNewGame does not clear them.
			_inputMsgUpdateOneFrame.Clear();
			CreateGameApp(appTime);
		}

		public void StartNewGame(AppTime appTime)
		{
			TraceLog.Debug("AIScriptBattle.StartNewGame");
			CreateGameApp(appTime);
		}

		private void CreateGameApp(AppTime appTime)
		{
			// Every battle gets a new GameApp; nothing from the previous one is copied over by
			// this method.
			_game = new GameApp();
			_startBattle = false;
			_pauseBattle = false;
			_battle = null;
            _battleForClientModeOnly = null;
		    _initBattleInfo = null;
		    _battleReplayInfo = null;
		    _stackOverFlowCallCounter = 0;
			_game.Init(appTime);
            // Perf slot 0 is the slot UpdateOneFrame starts and stops around each frame.
            _game._perfStat.Register (0, "OneFrame");
		}

		public void InitGameMap(GridMap gridMap)
		{
			TraceLog.Debug("AIScriptBattle.InitGame");
			_game._gridMap = gridMap;
			_game.InitMapTileGrid(80);
		}

		//每场战斗进行前,在StartNewGameIl后  调用
		public static void StaticInit()
		{
			AppTime.InitTimeZone();

			// Config tables are read only while LoadedConfig is false, and EffectMgr and ScriptMgr
			// are initialised after the tables. An exception is logged and swallowed, so the
			// caller gets no signal that init failed.
			if (GameConfigMgr.Instance.LoadedConfig == false)
			{
				try
				{
					GameConfigMgr.Instance.ReadAllConfig();
					EffectMgr.Instance.Init();
					ScriptMgr.Instance.Init();
				}
				catch(Exception e)
				{
					TraceLog.Error("AIScriptBattle.StaticInit throw exception {0}", e.Message);
					TraceLog.Error("AIScriptBattle.StaticInit exception stacktrace {0}", e.StackTrace);
				}
			}
		}

		public static List<string> GetFileList()
		{
			return GameConfigMgr.Instance.GetFileList();
		}

		public static void SetFileContent(string filename, string content)
		{
            // string.Copy gives the config manager its own string instance instead of the caller's
            // reference.
            GameConfigMgr.Instance.SetFileContent(filename, string.Copy( content));
		}
			
		private Dictionary<string, byte[]> mapGridCache = new Dictionary<string, byte[]>();
		private Stopwatch watch = new Stopwatch();
		public List<string> GetGridMapList()
		{
			List<string> filenameList = new List<string>();
			foreach(KeyValuePair<int, MainlandLineposDesc> kv in MainlandLineposDescMgr.Instance.ItemTable)
			{
				string gridMap = kv.Value.gridMap;
				// Blank or whitespace names fall back to sample.grid, the same fallback
				// InitMainlandGridMapReq uses; if the two differ, the cache lookup there misses.
				if(gridMap.Trim() == string.Empty)
				{
					gridMap = "sample.grid";
				}
				// Several lineup descs can share one grid file; each name is listed once.
				if(! filenameList.Contains(gridMap))
				{
					filenameList.Add(gridMap);
				}
			}
			return filenameList;
		}

		public void SetGridMapFileContent(string filename, byte[] content)
		{
			// The first content stored for a name is kept; later calls with the same name are
			// ignored.
			if(!mapGridCache.ContainsKey(filename))
			{
				mapGridCache.Add(filename, content);
			}
		}

        public static BattleObj GetBattle()
        {
            return _battleForClientModeOnly;
        }

		//玩家点击战斗,进入战斗场景, LateUpdate, 收到AI战斗初始信息以后,调用
		public void Update()
		{
			try
			{
				if(_game != null)
				{
				    _game._appTime.UpdateTime();
                }

				// Any exception below is logged and swallowed. The message being handled has
				// already been dequeued and is not retried.
				ProcessAllInputMsg();
			}
			catch(Exception e)
			{
				TraceLog.Error("AIScriptBattle.Update throw exception {0}", e.Message);
				TraceLog.Error("AIScriptBattle.Update exception stacktrace {0}", e.StackTrace);
			    if (_battle != null)
			    {
			        _battle.Error("AIScriptBattle.Update throw exception {0}", e.Message);
			        _battle.Error("AIScriptBattle.Update exception stacktrace {0}", e.StackTrace);
			    }
			}
		}

		public void NotifyAIViewEvent(IAIViewEvent viewEvent)
		{
			_viewEvents.Enqueue(viewEvent);
		}

		//供客户端调用,获取最新AIViewEvent
		internal IAIViewEvent[] GetOutAllAIViewEvent()
		{
			// Drains the queue, so each event is returned to exactly one caller.
			IAIViewEvent[] ret = _viewEvents.ToArray();
			_viewEvents.Clear();
			return ret;
		}
		public void SendInputMsg(InputMsg msg)
		{
			// Frame requests are kept apart so they run only after every other pending message and
			// any due replay input has been handled in the same Update.
			if(msg._type == InputMsgType.UpdateOneFrame)
			{
				_inputMsgUpdateOneFrame.Enqueue(msg);
				return;
			}
			else
			{
				_inputMsg.Enqueue(msg);
			}
		}

		private void ProcessAllInputMsg()
		{
            int UpdateOneFrameCount = 0;
			while(true)
			{
				// Handles every non-frame message queued so far, in arrival order, unless a
				// SkipBattle stops the loop.
				if(_inputMsg.Count == 0)
				{
					break;
				}

				InputMsg frontMsg = _inputMsg.Dequeue();
			    if (frontMsg._type == InputMsgType.SkipBattle)
			    {
					// Skipping needs the grid map, which arrives later through
					// OnMapGridFileReadFinish. The message goes back to the tail and the loop
					// stops; on a later Update, messages queued behind it are handled before it.
					if(_game._gridMap == null)
					{
						_inputMsg.Enqueue(frontMsg);
						break;
					}
					// With no battle the skip message is discarded, and the remaining messages
					// wait for the next Update.
					if(_battle == null)
					{
						break;
					}
			        BattleIOSvc.SaveSkipBattleInput(_battle);
			        BattleIOSvc.HandleSkipBattle(_battle);
			        BattleControl.OnBattleSkip(_battle);
			        continue;
			    }
			    else if (frontMsg._type== InputMsgType.JsonInput)
				{
					InputMsgJsonInput msg = (InputMsgJsonInput)frontMsg._msg;
					// Inputs rejected by CheckInput are dropped without notice.
					bool check = BattleIOSvc.CheckInput(_battle, msg.IOType);
					if (check)
					{
						BattleIOSvc.HandleBattleInput(this, _battle, msg.IOType, msg.DataJson);
					}
					continue;
				}
				else if (frontMsg._type == InputMsgType.InitTestBattle)
				{
		            // Each init message starts from a fresh GameApp, discarding the battle in
		            // progress and its pending frame requests.
		            StartNewGameIL();
					InputMsgInitTestBattle msg = (InputMsgInitTestBattle)frontMsg._msg;
					InitTestBattle(msg.mainlandId);
					continue;
				}
				else if(frontMsg._type == InputMsgType.InitBattle)
				{
                    StartNewGameIL();
					InputMsgInitBattle msg = (InputMsgInitBattle)frontMsg._msg;
					BattleInit(msg.battleInfo);
					continue;
				}
				else if (frontMsg._type == InputMsgType.InitHangupBattle)
				{
				    StartNewGameIL();
				    var msg = (InputMsgInitHangupBattle) frontMsg._msg;
				    HangupBattleInit(msg.hangupInfo);
				    continue;
				}
                else if (frontMsg._type == InputMsgType.InitReplayBattle)
                {
                    StartNewGameIL();
                    var msg = (InputMsgInitReplayBattle)frontMsg._msg;
                    ReplayBattleInit(msg.replayInfo);
                    continue;
                }
				else if( frontMsg._type == InputMsgType.StartBattle)
				{
					// Sets _startBattle; until then UpdateOneFrame does nothing.
					OnStartBattle();
					continue;
				}
			}

			// Applies recorded inputs whose Frame is at or before the current logic frame, in list
			// order, before any frame is advanced in this Update. Example: at logic frame 10,
			// inputs at frames 8, 10 and 12 apply the first two and leave inputBegin on the third.
			// A paused battle receives no replay input.
			while (!_pauseBattle)
			{
				if(_battleReplayInfo == null || _battleReplayInfo.inputs.Count <= _battleReplayInfo.inputBegin || _battle == null)
				{
					break;
				}
				int frame = _battle._game.GetLogicFrame();
				CSBattleJsonInput input = _battleReplayInfo.inputs[_battleReplayInfo.inputBegin];
				if (input.Frame > frame)
				{
					break;
				}

				BattleIOSvc.HandleReplayInput(this, _battle, input);
				_battleReplayInfo.inputBegin++;
			}

				// Runs at most one frame per Update, except on mainland 10112 where every queued
				// request runs at once. Requests dequeued while _battle is null, or while the
				// battle is not started, paused or finished, are consumed without running a frame.
				while (true)
				{
					if (_inputMsgUpdateOneFrame.Count == 0)
					{
						break;
					}

					InputMsg msg = _inputMsgUpdateOneFrame.Dequeue();
					if (msg._type == InputMsgType.UpdateOneFrame)
				{
					if(_battle != null)
					{
						UpdateOneFrame(ref UpdateOneFrameCount);
					}
                    if(_battle != null && _battle.MainlandId != 10112 && UpdateOneFrameCount > 0)
                    {
                        break;
                    }
				}
                    continue;
				}
	     	// Caps the backlog at 20 by dropping the oldest requests; a dropped request never runs
	     	// a frame.
	     	while(_inputMsgUpdateOneFrame.Count > 20)
	     	{		
				InputMsg msg = _inputMsgUpdateOneFrame.Dequeue();
	     	}
            // Yields the thread for 1 ms only when nothing is waiting and no frame ran.
            if(_inputMsgUpdateOneFrame.Count == 0 && UpdateOneFrameCount == 0)
            {
                Thread.Sleep(1);
            }
		}

        /// <summary>
        /// Advances one logic frame only after OnStartBattle, while not paused and until the battle
        /// reports finished. The counter grows only when a frame really runs.
        /// </summary>
        public void UpdateOneFrame(ref int UpdateOneFrameCount)
        {           
            if (_startBattle)
            {
                if (_pauseBattle)
                {
                    return;
                }

                if (_battle.IsBattleFinished())
                {
                    //战斗结束,暂时不需要进一步操作, 客户端应在收到战斗结果后,调用
                    //AIScriptBattle.StartNewGame进行垃圾回收
                    return;
                }

				_game._perfStat.StartPerf(0);
				
                UpdateOneFrameCount++;
                // Order matters: the app frame begins, battle logic updates, the app frame ends,
                // and only then are positions sent, so the view gets the state at the end of this
                // frame.
                GameAppUpdate.UpdateBegin(_game);
				BattleLogicUpdate.Update(_battle);
				GameAppUpdate.UpdateEnd(_game);
            		
				//战斗逻辑执行到这一帧
				SyncPositionToView(_battle);
            
				_game._perfStat.EndPerf(0);
				// Once finishType is set, the collected perf stats are logged with the battle's
				// logic time.
				if(_battle.finishType != 0)
	     		{
					_game._perfStat.LogAll(_battle.GetLogicTimeMs());
				}
            }
        }

		//将英雄位置 转换成客户端可以直接使用的
		private void SyncPositionToView(BattleObj battle)
		{
			// With no creatures, no position event is sent at all.
			if(battle.creatures.Count == 0)
			{
				return;
			}
			ActorPosSync ret = new ActorPosSync();
			ret.logicFrame = battle._game.GetLogicFrame();
			ret.logicTimeMs = battle._game.GetLogicTimeMs();
			// Creatures are written in reverse list order, so actorPosList starts with the last
			// creature. Each hero's position and facing are pulled from its map actor before they
			// are read.
			for(int i = battle.creatures.Count - 1; i >= 0; i--)
			{
				BattleHero hero = battle.creatures[i];
				hero.SyncPosFacingFromAIMapActor();

				OneActorPos onePos = new OneActorPos();
				ret.actorPosList.Add(onePos);
				BattleIOSvc.MakeHeroSyncPosInfo(battle, hero, onePos);

                BattleSpellBulletControl.SyncBulletPos(ret, hero, onePos);
			}
			AVE_JsonIO jsonIo = new AVE_JsonIO();
			jsonIo.IOType = 1111;
			jsonIo.DataJson = SerializeObj.Serialize(ret);
			NotifyAIViewEvent(jsonIo);
		}

		//主线战斗初始化，有关卡信息
		public void BattleInit(object jsonStr)
		{
			try
			{
				// Deserialization or setup errors are only logged; _battle may be left half-built
				// or still null.
				if(_logLevel <= BattleConst.LLTrace)
				{
					TraceLog.Trace("AIScriptBattle.BattleInit {0}", jsonStr);
				}
                var input = SerializeObj.DeSerialize<BattleInfoAll>(jsonStr);
				InitBattleObj(input);
			}
			catch(Exception e)
			{
				TraceLog.Error("AIScriptBattle.BattleInit exception {0} {1}", e.Message, e.StackTrace);
			}
		}

		//挂机战斗初始化，有关卡信息
		public void HangupBattleInit(object jsonStr)
		{
			try
			{
				if (_logLevel <= BattleConst.LLTrace)
				{
					TraceLog.Trace("AIScriptBattle.HangupBattleInit {0}", jsonStr);
				}
				var hangupInfo = SerializeObj.DeSerialize<HangupBattleInfo>(jsonStr);
				
				var battleInfo = BattleInitSvc.GetHangupBattleInfoAll(hangupInfo);
				// When no BattleInfoAll can be derived from the hangup info, no battle is created
				// and _battle stays null after the reset.
				if (battleInfo != null)
				{
					InitBattleObj(battleInfo);
				}
			}
			catch (Exception e)
			{
				TraceLog.Error("AIScriptBattle.HangupBattleInit exception {0} {1}", e.Message, e.StackTrace);
			}
		}

		public void ReplayBattleInit(object infoJson)
		{
			try
			{
                if (_logLevel <= BattleConst.LLTrace)
                {
                    TraceLog.Trace("AIScriptBattle.ReplayBattleInit replayInfo {0}", infoJson);
                }

			    var replayInfo = SerializeObj.DeSerialize<CSBattleReplay>(infoJson);
                // InitReplayInput must follow InitBattleObj, because it reads _initBattleInfo and
                // marks _battle as a replay. If InitBattleObj stopped early for a missing
                // MainlandDesc, _initBattleInfo is null and no recorded input is installed.
                InitBattleObj(replayInfo.BattleInfoAll);
            	
                InitReplayInput(replayInfo.BattleInput);
			}
            catch (Exception e)
            {
                TraceLog.Error("AIScriptBattle.ReplayBattleInit exception {0} {1}", e.Message, e.StackTrace);
            }
		}

		//InitTest or InitBattle
		public void InitBattleObj(BattleInfoAll battleInfo)
		{
			_battle = new BattleObj(ref battleInfo);
            // Published for GetBattle before the MainlandDesc check, so a battle whose init stops
            // below is still visible there.
            _battleForClientModeOnly = _battle;
			_battle.createdTime = _game.GetAppTimeSecond();
			_battle._scriptBattle = this;
			_battle._game = _game;
            if (_battle.mainlandDesc == null)
            {
                TraceLog.Error("AIScriptBattle.InitCombatType mainland {0} no MainlandDesc", _battle.MainlandId);
                return;
            }
			// Seeded before any setup step below can draw random numbers.
			_game.InitRandomSeed(_battle.randomSeed);
			_battle.Debug("AIScriptBattle.InitBattleObj battle {0} mainland {1} randomSeed {2}",
                _battle.BattleId, _battle.MainlandId, _battle.randomSeed);
            _initBattleInfo = battleInfo;

            // InitCombatType fills mainlandLineposDescId, which InitMainlandGridMapReq reads, so
            // these two must stay in this order.
            InitCombatType (_battle);
			InitMainlandGridMapReq(_battle);
			InitPolygonVertex (_battle);
		}

		public void InitReplayInput(List<CSBattleJsonInput> inputs)
		{
			if(_initBattleInfo == null)
			{
				return;
			}
			_battle._isReplay = true;

			_battleReplayInfo = new BattleReplayInfo();
			_battleReplayInfo.inputs = inputs;
			_battleReplayInfo.inputBegin = 0;
		}
        
		private void InitCombatType(BattleObj battle)
		{
			MainlandDesc mainlandDesc = battle.mainlandDesc;
		    if (mainlandDesc == null)
		    {
		        battle.Error("AIScriptBattle.InitCombatType mainland {0} no MainlandDesc", battle.MainlandId);
		        return;
		    }

			battle.combatType = (MainlandCombatType)mainlandDesc.combatType;
			battle.mainlandLineposDescId = mainlandDesc.linePosId;
			battle.enableTeamAddProp = (mainlandDesc.enableTeamProfProp==1);

			// Only Normal combat places units by lineup; other combat types skip lineup placement
			// here.
			if (battle.combatType == MainlandCombatType.Normal)
			{
				InitBattleLinepos(battle);
			}
		}

		private void InitBattleLinepos(BattleObj battle)
		{
            if (battle.combatType== MainlandCombatType.TowerDefense)
            {
                return;
            }

            var battleInfo = battle.initBattleData;

		    // Side A's slots are rewritten first, then each hero is placed from its new LineupPos.
		    InitBattleLineposBySide(battleInfo, BattleSide.SideA);

		    foreach (var heroInfo in battleInfo.HerosA.List)
		    {
		        BattleLinePosSvc.SetPosByLineupPosOnCreate(battle, heroInfo, (int) BattleSide.SideA);
		    }

            // Side B gets lineup placement only in Arena and Simulator battles.
            if (battle.initBattleData.Type == CSBattleType.Arena
                || battle.initBattleData.Type == CSBattleType.Simulator)
            {
                InitBattleLineposBySide(battleInfo, BattleSide.SideB);

                foreach (var heroInfo in battleInfo.HerosB.List)
                {
                    BattleLinePosSvc.SetPosByLineupPosOnCreate(battle, heroInfo, (int)BattleSide.SideB);
                }
            }
        }

        /// <summary>
        /// Spreads each row across a three-slot row. Input LineupPos 1–6 pairs into rows by
        /// (LineupPos - 1) / 2: 1–2 is row 0, 3–4 row 1, 5–6 row 2. The BattleSceneGridRow values
        /// double as indexes into rowHeroCount, so they must stay within 0–2. Example: heroes at 1,
        /// 3 and 4 give counts {1, 2, 0} and slots [2, 4, 6], and the heroes become 2, 4 and 6.
        /// </summary>
        private void InitBattleLineposBySide(BattleInfoAll battleInfo, BattleSide side)
        {
            BattleSideInfo battleSideInfo = (side == BattleSide.SideA) ? battleInfo.HerosA : battleInfo.HerosB;

            // Sorts the caller's lists in place. List.Sort is not stable, so units with equal
            // LineupPos may come out in either order.
            battleSideInfo.List.Sort((HeroInfo a, HeroInfo b) => {
                return a.LineupPos.CompareTo(b.LineupPos);
            });
            int[] rowHeroCount = {0, 0, 0};
            foreach (var heroInfo in battleSideInfo.List)
            {
                if ((heroInfo.LineupPos - 1) / 2 == (int)BattleSceneGridRow.Back)
                { 
                    rowHeroCount[(int)BattleSceneGridRow.Back] += 1;
                }
                else if ((heroInfo.LineupPos - 1) / 2 == (int)BattleSceneGridRow.Mid)
                {
                    rowHeroCount[(int)BattleSceneGridRow.Mid] += 1;
                }
                else if ((heroInfo.LineupPos - 1) / 2 == (int)BattleSceneGridRow.Front)
                {
                    rowHeroCount[(int)BattleSceneGridRow.Front] += 1;
                }
            }
            // Dungeon employees share side A's rows and are counted with the heroes.
            if (side == BattleSide.SideA)
            {
                battleInfo.DungeonInfo.Employees.Sort((BattleEmployee a, BattleEmployee b) => {
                    return a.LineupPos.CompareTo(b.LineupPos);
                });
                foreach (var employeeInfo in battleInfo.DungeonInfo.Employees)
                {
                    if ((employeeInfo.LineupPos - 1) / 2 == (int)BattleSceneGridRow.Back)
                    {
                        rowHeroCount[(int)BattleSceneGridRow.Back] += 1;
                    }
                    else if ((employeeInfo.LineupPos - 1) / 2 == (int)BattleSceneGridRow.Mid)
                    {
                        rowHeroCount[(int)BattleSceneGridRow.Mid] += 1;
                    }
                    else if ((employeeInfo.LineupPos - 1) / 2 == (int)BattleSceneGridRow.Front)
                    {
                        rowHeroCount[(int)BattleSceneGridRow.Front] += 1;
                    }
                }
            }

            var lineupPos = new List<int>();
            //卡池计算空位
            for (int i = 0; i < 3; i++)
            {
                // A row with one unit gets its middle slot and a row with two gets its outer
                // slots. Rows with no units or more than two add no slots, and positions outside
                // 1–6 are never counted.
                if (rowHeroCount[i] == 1)
                {
                    lineupPos.Add(i * 3 + 2);
                }
                else if (rowHeroCount[i] == 2)
                {
                    lineupPos.Add(i * 3 + 1);
                    lineupPos.Add(i * 3 + 3);
                }
            }

            int lineposIndex = 0;
            int employeeIndex = 0;
            int index = 0;
            // Merges heroes and employees in LineupPos order, giving each the next slot; on equal
            // LineupPos the employee takes the slot first. The loop stops when slots run out, and
            // any unit not reached keeps its input LineupPos.
            while((index < battleSideInfo.List.Count || (side == BattleSide.SideA && employeeIndex < battleInfo.DungeonInfo.Employees.Count)) && lineposIndex < lineupPos.Count)
            {
                if (index == battleSideInfo.List.Count)
                {
                    battleInfo.DungeonInfo.Employees[employeeIndex].LineupPos = lineupPos[lineposIndex];
                    employeeIndex++;
                    lineposIndex++;
                }
                else if (employeeIndex == battleInfo.DungeonInfo.Employees.Count)
                {
                    battleSideInfo.List[index].LineupPos = lineupPos[lineposIndex];
                    index++;
                    lineposIndex++;
                }
                else if (battleSideInfo.List[index].LineupPos < battleInfo.DungeonInfo.Employees[employeeIndex].LineupPos)
                {
                    battleSideInfo.List[index].LineupPos = lineupPos[lineposIndex];
                    index++;
                    lineposIndex++;
                }
                else
                {
                    battleInfo.DungeonInfo.Employees[employeeIndex].LineupPos = lineupPos[lineposIndex];
                    employeeIndex++;
                    lineposIndex++;
                }
            }
        }
        
		/// <summary>
		/// Fixed single-hero lineup shared by InitTestBattle and OnGetPlayerBattleHeros.
		/// </summary>
		public List<HeroInfo> GetTestBattleHeros()
		{
			List<HeroInfo> ret = new List<HeroInfo>();
			HeroInfo oneHero = new HeroInfo();
			oneHero.LineupPos = 2;
			oneHero.Dbhero.DescId = 157;
			oneHero.Dbhero.Level = 1;
			oneHero.Dbhero.Star = 4;
			ret.Add(oneHero);
			return ret;
		}
		/// <summary>
		/// Builds a mainland battle with fixed ids and the test hero list, marked _testHeroOnly.
		/// </summary>
		public void InitTestBattle(int mainlandId)
		{
			BattleInfoAll battleInfo = new BattleInfoAll();
			battleInfo.BattleId = 1;
			battleInfo.MainlandId = mainlandId;
			battleInfo.MainlandLevel = 1;
            battleInfo.Type = CSBattleType.Mainland;
			List<HeroInfo> listHero = GetTestBattleHeros();
			battleInfo.HerosA.List.AddRange(listHero);

            _battle = new BattleObj(ref battleInfo);
            _battle._testHeroOnly = true;
			_battleForClientModeOnly = _battle;
			_battle.createdTime = _game.GetAppTimeSecond();
			_battle._scriptBattle = this;
			_battle._game = _game;
			_initBattleInfo = battleInfo;

            InitCombatType (_battle);
		    InitMainlandGridMapReq(_battle);
			InitPolygonVertex(_battle);
		}

		private void InitMainlandGridMapReq(BattleObj battle)
		{
			// Returns at once if this GameApp already has a map.
			if(battle._game._gridMap != null)
			{
				return;
			}

			MainlandDesc mainlandDesc = battle.mainlandDesc;
            if (mainlandDesc == null)
            {
                battle.Error("AIScriptBattle.InitMainlandGridMap mainland {0} no MainlandDesc", battle.MainlandId);
                return;
            }

			MainlandLineposDesc linePosDesc = MainlandLineposDescMgr.Instance.GetConfig(battle.mainlandLineposDescId);
			if(linePosDesc == null)
			{
				battle.Error("AIScriptBattle.InitMainlandGridMap no desc linePosDescId {0} , mainlandId {1}", 
                    battle.mainlandLineposDescId, battle.MainlandId);
				return;
			}

			battle.gridMapName = linePosDesc.gridMap;
			if(battle.gridMapName.Trim() == string.Empty)
			{
				battle.gridMapName = "sample.grid";
			}
			if(_logLevel <= BattleConst.LLTrace)
			{
				battle.Trace("AIScriptBattle.InitMainlandGridMapReq mainland {0} gridMapFile {1}", battle.MainlandId, battle.gridMapName);
			}

			// Only a cached file is loaded here. On a cache miss nothing happens, and the battle
			// waits until OnMapGridFileReadFinish receives the file.
			if(mapGridCache.ContainsKey(battle.gridMapName))
			{
				OnMapGridFileReadFinish(mapGridCache[battle.gridMapName]);
				return;
			}
		}

		//设置多边形顶点
		private void InitPolygonVertex(BattleObj battle)
		{
			// Fixed four-vertex polygon offset by (6875, 19000); vertex 0 is (670 + 6875, 16670 +
			// 19000) = (7545, 35670). Every battle gets the same shape.
			int x = 6875;
			int z = 19000;
			battle.polygonVertex = new int[4,2];
			battle.polygonVertex[0,0] = 670 + x;
			battle.polygonVertex[0,1] = 16670 + z;

			battle.polygonVertex[1,0] = 11290 + x;
			battle.polygonVertex[1,1] = 700 + z;

			battle.polygonVertex[2,0] = 250 + x;
			battle.polygonVertex[2,1] = -11300 + z;

			battle.polygonVertex[3,0] = -16510 + x;
			battle.polygonVertex[3,1] = -2150 + z;
		}

		//客户端把地图文件通过BattleInputJson回传
		public void OnMapGridFileReadFinish(byte[] mapDataBuffer)
		{
			// Caches under the current battle's gridMapName, so _battle must be set before the
			// file arrives.
			if(! mapGridCache.ContainsKey(_battle.gridMapName))
			{
				mapGridCache.Add(_battle.gridMapName, mapDataBuffer);
			}
			
			GridMap gridMap = GridBuilder.ReadFromData(_game, mapDataBuffer);
			InitGameMap(gridMap);

			// Battle setup runs only after the map is built; SkipBattle waits on the same map.
			BattleInitSvc.InitBattle(_battle);
		}

		//设置 自动战斗
		public void SetAutoFight(bool isAuto)
		{
			BattleIOSvc.HandleSetAutoFight(_battle, isAuto);
		}

		public void OnStartBattle()
		{
			_startBattle = true;
            BattleControl.StartBattle(_battle);
		}


        public void OnGetPlayerBattleHeros()
		{
			GetPlayerBattleHerosOutput output = new GetPlayerBattleHerosOutput();
			foreach(HeroInfo heroInfo in GetTestBattleHeros())
			{
				output.heros.Add(heroInfo.Dbhero.DescId);
			}


			AVE_JsonIO jsonIo = new AVE_JsonIO();
			jsonIo.IOType = 999;
			jsonIo.DataJson = SerializeObj.Serialize(output);
			NotifyAIViewEvent(jsonIo);
		}

		//设置应该由客户端提供的,不受表控制的计算参数
		public void SetConfigParams(string key, string value)
		{
			// A repeated key overwrites the earlier value.
			if(ConfigParams.ContainsKey(key))
			{
				ConfigParams[key] = value;
			}
			else
			{
				ConfigParams.Add(key, value);
			}

			if(_logLevel <= BattleConst.LLTrace)
			{
				TraceLog.Trace("AIScriptBattle.SetConfigParams key {0} value {1}", key, value);
			}
		}

		public int GetApkBuildVersion()
		{
			string versionValue = string.Empty;
				
			// Only a three-part version is read, and only its last part: "2.4.1" gives 1. A
			// missing key, a different part count or a non-numeric last part gives 0.
			if(ConfigParams.TryGetValue("apkVersion", out versionValue))
			{
				//"2.4.1"
				string [] strVec = versionValue.Split('.');
				if(strVec.Length == 3)
				{
					int ret = 0;
					int.TryParse(strVec[2], out ret);
					return ret;
				}
			}
			return 0;
		}

		//TestSerializeTime 反复反序列化,序列化
		public object TestSerializeTime(object data, int times)
		{
			// Runs one deserialize and serialize per time, and at least one when times is 0 or
			// below. The returned value always comes from serializing the first object.
			object objInScript = SerializeObj.DeSerialize<CalcTeamPowerInput>(data);
			object ret = SerializeObj.Serialize(objInScript);
			for(int i = 0; i < times - 1; i++)
			{
				SerializeObj.DeSerialize<CalcTeamPowerInput>(data);
				ret = SerializeObj.Serialize(objInScript);
			}
			return ret;
		}

		public void InitSerialize()
		{
			JsonMapper.ToJson(null);
			JsonMapper.ToObject<HeroInfo>("");
			BinSerialize.Serialize(null);
			BinSerialize.Deserialize<HeroInfo>(null);
		}
	}
}
