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

namespace GameLogic
{
    /// <summary>
    /// Scale constants of the battle formulas.
    /// </summary>
    internal static class BConst
    {
        /// <summary>
        /// Per-mille rates: a rate of 200 adds 200 / ThousandRate = 20%.
        /// </summary>
        public const int ThousandRate = 1000;
    }
}
