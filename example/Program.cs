/*
 * Runs one battle script from text commands. Main loads, in this order, every config table the
 * script lists from one folder, then calls StaticInit, then loads the grid maps that this script
 * instance lists, then starts the game. After that, each line of standard input becomes a command
 * word plus the rest of the line, and Run dispatches it. After every accepted line, whether the
 * command succeeded or threw, the script gets one Update and its JSON view events are printed. A
 * failing command is logged and the loop moves on to the next line.
 */
using System;
using System.IO;
using System.Reflection;
using GameLogic;
using ProtoCSClass;
using Sog;

namespace Example
{
    /// <summary>
    /// Plays the host's part: hands the script the config tables and grid maps of one folder, then
    /// turns each line of standard input into the message a game client sends and prints the view
    /// events that come back, one a line: IOTYPE JSON. The log goes to standard error.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // With no argument the folder is "config", relative to the working directory.
            string configDir = args.Length > 0 ? args[0] : "config";
            AIScriptBattle script = new AIScriptBattle();
            foreach (string fileName in AIScriptBattle.GetFileList())
            {
                string path = Path.Combine(configDir, fileName);
                // A listed file that is missing from the folder is skipped without any message.
                if (File.Exists(path))
                {
                    AIScriptBattle.SetFileContent(fileName, File.ReadAllText(path));
                }
            }
            AIScriptBattle.StaticInit();
            // GetGridMapList is called on the instance after StaticInit. Maps are read as raw
            // bytes, while tables are read as text.
            foreach (string mapName in script.GetGridMapList())
            {
                string path = Path.Combine(configDir, mapName);
                if (File.Exists(path))
                {
                    script.SetGridMapFileContent(mapName, File.ReadAllBytes(path));
                }
            }
            script.StartNewGameIL();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Splits into at most two parts, the command and the whole rest of the line, so
                // the argument may contain spaces: "input 5 {\"a\": 1}" gives "input" and "5
                // {\"a\": 1}".
                string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                // Blank lines and lines starting with # are skipped before the Update, so they
                // never advance the script.
                if (words.Length == 0 || words[0].StartsWith("#"))
                {
                    continue;
                }
                string arg = words.Length > 1 ? words[1] : string.Empty;
                try
                {
                    Run(script, words[0], arg);
                }
                catch (Exception e)
                {
                    // Only the exception message is logged. Execution still falls through to
                    // Update and PrintEvents, so events queued before the failure are printed.
                    TraceLog.Error("example: {0} failed: {1}", line, e.Message);
                }
                // This runs for every accepted line, including commands such as version or maps
                // that send nothing to the script.
                script.Update();
                PrintEvents(script);
            }
            return 0;
        }

        /// <summary>
        /// Maps a command word to one input message or one direct call. Arguments named as files
        /// are paths whose whole text is read. A bad number makes int.Parse throw, and Main's loop
        /// catches it.
        /// </summary>
        static void Run(AIScriptBattle script, string command, string arg)
        {
            switch (command)
            {
                case "init":
                    Send(script, InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = File.ReadAllText(arg) });
                    break;
                case "simulate":
                    // Builds a battle from a serialized simulator request file, then sends it
                    // re-serialized as an ordinary InitBattle, the same message that init sends.
                    BattleInfoAll simulated = BattleSimulatorSvc.GetBattleInfoBySimulatorReq(SerializeObj.DeSerialize<CsBattleSimulatorReq>(File.ReadAllText(arg)));
                    Send(script, InputMsgType.InitBattle, new InputMsgInitBattle { battleInfo = SerializeObj.Serialize(simulated) });
                    break;
                case "test":
                    Send(script, InputMsgType.InitTestBattle, new InputMsgInitTestBattle { mainlandId = int.Parse(arg) });
                    break;
                case "hangup":
                    Send(script, InputMsgType.InitHangupBattle, new InputMsgInitHangupBattle { hangupInfo = File.ReadAllText(arg) });
                    break;
                case "replay":
                    Send(script, InputMsgType.InitReplayBattle, new InputMsgInitReplayBattle { replayInfo = File.ReadAllText(arg) });
                    break;
                case "start":
                    // start and skip carry no payload, so _msg is null.
                    Send(script, InputMsgType.StartBattle, null);
                    break;
                case "skip":
                    Send(script, InputMsgType.SkipBattle, null);
                    break;
                case "input":
                    string[] parts = arg.Split(new[] { ' ' }, 2);
                    // The first word is the IOType and the rest is the JSON. "input 12" on its own
                    // sends IOType 12 with "{}".
                    Send(script, InputMsgType.JsonInput, new InputMsgJsonInput { IOType = int.Parse(parts[0]), DataJson = parts.Length > 1 ? parts[1] : "{}" });
                    break;
                case "frame":
                    // Each frame gets its own Update and print, so events come out frame by frame.
                    // Main then runs one more Update after the command. A count of 0 or less sends
                    // nothing.
                    int count = int.Parse(arg);
                    for (int i = 0; i < count; i++)
                    {
                        Send(script, InputMsgType.UpdateOneFrame, null);
                        script.Update();
                        PrintEvents(script);
                    }
                    break;
                case "loglevel":
                    AIScriptBattle.SetLogLevel(int.Parse(arg));
                    break;
                case "ilinit":
                    script.OnILRuntimeInitFinished(int.Parse(arg), true);
                    break;
                case "config":
                    string[] keyValue = arg.Split(new[] { ' ' }, 2);
                    // The value is everything after the key, or empty when there is none.
                    script.SetConfigParams(keyValue[0], keyValue.Length > 1 ? keyValue[1] : string.Empty);
                    break;
                case "version":
                    Console.WriteLine("version {0}", script.GetApkBuildVersion());
                    break;
                case "serialize":
                    string[] timesJson = arg.Split(new[] { ' ' }, 2);
                    // The repeat count comes first and the JSON second. With no JSON part,
                    // timesJson[1] throws and Main logs it.
                    Console.WriteLine("serialize {0}", script.TestSerializeTime(timesJson[1], int.Parse(timesJson[0])));
                    break;
                case "initserialize":
                    script.InitSerialize();
                    break;
                case "maps":
                    Console.WriteLine("maps {0}", string.Join(" ", script.GetGridMapList()));
                    break;
                case "battle":
                    BattleObj battle = AIScriptBattle.GetBattle();
                    // Prints "none" when GetBattle returns null.
                    Console.WriteLine("battle {0}", battle == null ? "none" : battle.BattleId + " mainland " + battle.MainlandId + " finished " + battle.IsBattleFinished());
                    break;
                case "perf":
                    // Split on single spaces, so two spaces in a row produce an empty word that is
                    // passed on as a parameter value.
                    Perf(arg.Split(' '));
                    break;
                case "addspell":
                    // addspell and spells take inline JSON, not a file path.
                    Console.WriteLine("addspell {0}", BattleIOSvc.HandleAddSpell(AIScriptBattle.GetBattle(), SerializeObj.DeSerialize<AddSpellInput>(arg)));
                    break;
                case "spells":
                    Console.WriteLine("spells {0}", BattleIOSvc.GetHeroSpellList(SerializeObj.DeSerialize<GetHeroSpellInput>(arg)));
                    break;
                default:
                    // An unknown word is only logged, and Main still runs Update after it.
                    TraceLog.Error("example: unknown command {0}", command);
                    break;
            }
        }

        /// <summary>
        /// perf NAME ARGS: runs the ILRuntimeTest timing routine NAME; TestPrimes and TestMath log
        /// their times.
        /// </summary>
        static void Perf(string[] words)
        {
            // GetMethod(string) finds only public methods, and Invoke(null, …) needs the method to
            // be static. An unknown name returns null and the next line throws.
            MethodInfo method = typeof(ILRuntimeTest).GetMethod(words[0]);
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                // Words after the name are converted in order to each parameter's type: "perf
                // TestPrimes 1000" converts "1000" for the first parameter. Extra words are
                // ignored, and too few throws.
                values[i] = Convert.ChangeType(words[i + 1], parameters[i].ParameterType);
            }
            try
            {
                Console.WriteLine("perf {0} {1}", words[0], method.Invoke(null, values));
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception makes Main log the routine's own message instead
                // of the reflection wrapper's.
                throw e.InnerException;
            }
        }

        static void Send(AIScriptBattle script, InputMsgType type, object msg)
        {
            script.SendInputMsg(new InputMsg { _type = type, _msg = msg });
        }

        static void PrintEvents(AIScriptBattle script)
        {
            // Only AVE_JsonIO events are printed; every other view event type is left out of the
            // output.
            foreach (IAIViewEvent viewEvent in script.GetOutAllAIViewEvent())
            {
                AVE_JsonIO jsonIo = viewEvent as AVE_JsonIO;
                if (jsonIo != null)
                {
                    Console.WriteLine("{0} {1}", jsonIo.IOType, jsonIo.DataJson);
                }
            }
        }
    }
}
