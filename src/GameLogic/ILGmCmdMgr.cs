using System;
using System.Collections.Generic;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// Entry for one registered debug command. Cmd keeps the case the command was registered with.
    /// </summary>
    class ILGmCmdInfo
    {
        public string Cmd;
        public string HelpDesc;
        public Func<string[], int> Function;
    }
    class ILGmCmdMgr
    {
        private Dictionary<string, ILGmCmdInfo> cmdMap;

        private static ILGmCmdMgr _instance;
        /// <summary>
        /// Created on first access, and construction registers the full command table.
        /// </summary>
        public static ILGmCmdMgr Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new ILGmCmdMgr();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The constructor is public, so every extra instance builds its own separate table.
        /// </summary>
        public ILGmCmdMgr()
        {
            cmdMap = new Dictionary<string, ILGmCmdInfo>();

            RegisterAllGmCmd();
        }

        private void RegisterAllGmCmd()
        {
            Register("smash", "smash 0/1", ILGmCmdSvc.Smash);
            Register("nocd", "nocd 0/1", ILGmCmdSvc.NoCd);
            Register("safe", "safe 0/1", ILGmCmdSvc.Safe);
            Register("addmonster", "monsterId featureId propId", ILGmCmdSvc.AddMonster);
            Register("addatk", "add atk", ILGmCmdSvc.AddAttack);
            Register("addprop", "add prop", ILGmCmdSvc.AddProp);
            Register("addbuff", "add buff", ILGmCmdSvc.AddBuff);
            Register("delbuff", "del buff", ILGmCmdSvc.DelBuff);
            Register("addspell", "add spell", ILGmCmdSvc.AddSpell);
            Register("testspell", "use test config spell", ILGmCmdSvc.TestSpell);
            Register("showspellarea", "show spell area", ILGmCmdSvc.ShowSpellArea);

            Register("printprop", "print hero prop", ILGmCmdSvc.PrintProp);
            Register("KillAllMonster", "Kill All Monster", ILGmCmdSvc.KillAllMonster);
            Register("KillHero", "Kill Hero(or Monster) by objId", ILGmCmdSvc.KillHero);
            Register("DeleteHero", "delete hero by objId", ILGmCmdSvc.DeleteHero);
            Register("SetAutoFight", "SetAutoFight 1", ILGmCmdSvc.SetAutoFight);
            Register("nextCastSpell", "next cast spell", ILGmCmdSvc.NextCastSpell);
            Register("EnterNewStage", "battle enter new stage", ILGmCmdSvc.EnterNewStage);
        }


        public void Register(string gmcmd, string helpDesc, Func<string[], int> gmFun)
        {
            if (gmFun == null)
            {
                TraceLog.Error("ILGmCmdMgr.Register gmcmd {0} invalid gmFun", gmcmd);
                return;
            }

            // Keys are lowercased, so lookup ignores case and "KillHero" matches "killhero". A
            // null gmcmd throws here.
            var funcLow = gmcmd.ToLower();
            // A duplicate that differs only in case is rejected too, so the first registration
            // wins.
            if (cmdMap.ContainsKey(funcLow))
            {
                TraceLog.Error("ILGmCmdMgr.Register gmcmd {0} already registed", gmcmd);
                return;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                TraceLog.Trace("ILGmCmdMgr.Register gmcmd {0} helpdesc [{1}] success", gmcmd, helpDesc);
            }
            ILGmCmdInfo info = new ILGmCmdInfo();
            info.Cmd = gmcmd;
            info.HelpDesc = helpDesc;
            info.Function = gmFun;
            cmdMap.Add(funcLow, info);
        }

        /// <summary>
        /// After this, every command lookup fails until Register is called again.
        /// </summary>
        public void ClearAll()
        {
            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                TraceLog.Trace("ILGmCmdMgr.ClearAll clear all registed gmcmd");
            }

            cmdMap.Clear();
        }

        /// <summary>
        /// A null gmstr throws. Splitting on single spaces means consecutive spaces reach the
        /// handler as empty-string arguments, and an empty input looks up "" and returns -1.
        /// </summary>
        public int HandleGmCommand(string gmstr)
        {
            // 依据空格解析gm命令
            var array = gmstr.Split(new char[] { ' ' });
            if (array.Length < 1)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    TraceLog.Trace("ILGmCmdMgr.HandleGmCommand gmcmd {0} invalid len", gmstr);
                }
                return -1;
            }

            ILGmCmdInfo info;
            var cmdLow = array[0].ToLower();

            if (!cmdMap.TryGetValue(cmdLow, out info))
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    TraceLog.Trace("ILGmCmdMgr.HandleGmCommand gmcmd {0} not register", cmdLow);
                }
                return -1;
            }

            // 解析参数
            List<string> paramList = new List<string>();
            // The command word is dropped, so the handler sees only its arguments, possibly an
            // empty array.
            for (int idx = 1; idx < array.Length; idx++)
            {
                paramList.Add(array[idx]);
            }

            // 调用命令注册的GM命令处理函数
            var ret = info.Function(paramList.ToArray());

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                TraceLog.Trace("ILGmCmdMgr.HandleGmCommand gmcmd {0} ret {1}", gmstr, ret);
            }
            return ret;
        }
    }
}
