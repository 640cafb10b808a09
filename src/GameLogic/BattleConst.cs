namespace GameLogic
{
    /// <summary>
    /// Log levels. Trace output is written when AIScriptBattle._logLevel is at or below LLTrace.
    /// </summary>
    internal class BattleConst
    {
        public static int LLTrace = 2;
        public static int LLTraceDetail = 1;
        public static int LLDebug = 3;
        public static int LLNoLog = 10;
    }
}
