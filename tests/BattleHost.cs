/*
 * Loads every table the script lists from config/, with any matching tests/rows file appended,
 * then runs the static init, feeds the grid maps and starts a new game. Send pushes one input and
 * runs one Update. Update moves every view event the script hands out into Events, which only
 * grows for the host's life, so Of sees all events since construction, in arrival order.
 */
using System.Collections.Generic;
using System.IO;
using Sog;
using Xunit;

// The script keeps static state (the config tables, the current battle, GM settings).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameLogic.Tests
{
    /// <summary>
    /// Drives AIScriptBattle as the example host does, on the shipped config/ and example/ files
    /// (with the rows of tests/rows added), and keeps every view event it hands back.
    /// </summary>
    class BattleHost
    {
        /// <summary>
        /// Guards the static table contents, so two hosts built at once cannot interleave
        /// SetFileContent calls with StaticInit.
        /// </summary>
        static readonly object configLock = new object();
        public static readonly string Root = FindRoot();
        public readonly AIScriptBattle Script = new AIScriptBattle();
        public readonly List<AVE_JsonIO> Events = new List<AVE_JsonIO>();

        public BattleHost()
        {
            lock (configLock)
            {
                foreach (string fileName in AIScriptBattle.GetFileList())
                {
                    string path = Path.Combine(Root, "config", fileName);
                    // tests/rows holds the rows that tests add to a shipped table.
                    string rows = Path.Combine(Root, "tests", "rows", fileName);
                    if (File.Exists(path))
                    {
                        // The extra rows are joined straight onto the shipped text, so a shipped
                        // table must end in a line break, or its last row and the first added row
                        // become one line; a tests/rows file with no shipped table is never read.
                        string extra = File.Exists(rows) ? File.ReadAllText(rows) : "";
                        AIScriptBattle.SetFileContent(fileName, File.ReadAllText(path) + extra);
                    }
                }
                // Runs on every construction, and only after all contents are set.
                AIScriptBattle.StaticInit();
            }
            foreach (string mapName in Script.GetGridMapList())
            {
                Script.SetGridMapFileContent(mapName, File.ReadAllBytes(Path.Combine(Root, "config", mapName)));
            }
            Script.StartNewGameIL();
        }

        static string FindRoot()
        {
            string dir = Directory.GetCurrentDirectory();
            // Walks up from the working directory to the first folder holding config/, which
            // becomes the root.
            while (!Directory.Exists(Path.Combine(dir, "config")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        public static string ExampleFile(string name)
        {
            return File.ReadAllText(Path.Combine(Root, "example", name));
        }

        public void Send(InputMsgType type, object msg = null)
        {
            Script.SendInputMsg(new InputMsg { _type = type, _msg = msg });
            Update();
        }

        public void Input(int ioType, string json)
        {
            Send(InputMsgType.JsonInput, new InputMsgJsonInput { IOType = ioType, DataJson = json });
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Send(InputMsgType.UpdateOneFrame);
            }
        }

        void Update()
        {
            Script.Update();
            foreach (IAIViewEvent viewEvent in Script.GetOutAllAIViewEvent())
            {
                // Every event is cast to AVE_JsonIO, so any other view event type throws here.
                Events.Add((AVE_JsonIO)viewEvent);
            }
        }

        public List<string> Of(int ioType)
        {
            List<string> ret = new List<string>();
            foreach (AVE_JsonIO jsonIo in Events)
            {
                if (jsonIo.IOType == ioType)
                {
                    ret.Add((string)jsonIo.DataJson);
                }
            }
            return ret;
        }
    }
}
