/*
 * Formats a message, tags it with a bracketed level name and writes it as one line to standard
 * error. The four plain methods differ only in that tag. Each Battle* form puts the battle head in
 * front of the format string before formatting. No state is kept between calls.
 */
using System;

namespace Sog
{
    /// <summary>
    /// The log, written to standard error. The Battle* forms carry the battle's owner, id and logic
    /// frame.
    /// </summary>
    public static class TraceLog
    {
        static void Write(string level, string strFormat, object[] argvList)
        {
            // With no arguments the format string is written as is, so text holding braces such as
            // "{x}" never reaches string.Format. With arguments, string.Format reads every brace
            // pair and throws FormatException on one it cannot parse.
            string text = (argvList == null || argvList.Length == 0) ? strFormat : string.Format(strFormat, argvList);
            Console.Error.WriteLine("[{0}] {1}", level, text);
        }

        public static void TraceDetail(string strFormat, params object[] argvList) { Write("DETAIL", strFormat, argvList); }
        public static void Trace(string strFormat, params object[] argvList) { Write("TRACE", strFormat, argvList); }
        public static void Debug(string strFormat, params object[] argvList) { Write("DEBUG", strFormat, argvList); }
        public static void Error(string strFormat, params object[] argvList) { Write("ERROR", strFormat, argvList); }

        public static void BattleTraceDetail(long uid, ulong battleId, int frame, string strFormat, params object[] argvList) { Write("DETAIL", BattleHead(uid, battleId, frame) + strFormat, argvList); }
        public static void BattleTrace(long uid, ulong battleId, int frame, string strFormat, params object[] argvList) { Write("TRACE", BattleHead(uid, battleId, frame) + strFormat, argvList); }
        public static void BattleDebug(long uid, ulong battleId, int frame, string strFormat, params object[] argvList) { Write("DEBUG", BattleHead(uid, battleId, frame) + strFormat, argvList); }
        public static void BattleError(long uid, ulong battleId, int frame, string strFormat, params object[] argvList) { Write("ERROR", BattleHead(uid, battleId, frame) + strFormat, argvList); }

        static string BattleHead(long uid, ulong battleId, int frame)
        {
            // The head holds only words, numbers and spaces, no braces, so putting it in front of
            // strFormat leaves {0} and the other placeholders pointing at the same arguments.
            return "uid " + uid + " battle " + battleId + " frame " + frame + " ";
        }
    }
}
