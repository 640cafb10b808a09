using Sog;

namespace GameLogic
{
    /// <summary>
    /// Each method falls back to the plain TraceLog when battle is null or BattleId is 0. Otherwise
    /// the entry carries LogUid, BattleId and the current logic frame, which needs battle._game to
    /// be non-null.
    /// </summary>
    static class BattleLogExtension
    {
        public static void TraceDetail(this BattleObj battle, string strFormat, params object[] argvList)
        {
            if (battle == null || battle.BattleId == 0)
            {
                TraceLog.TraceDetail(strFormat, argvList);
                return;
            }
            TraceLog.BattleTraceDetail(battle.LogUid, battle.BattleId, battle._game.GetLogicFrame(), strFormat,
                argvList);
        }

        public static void Trace(this BattleObj battle, string strFormat, params object[] argvList)
        {
            if (battle == null || battle.BattleId == 0)
            {
                TraceLog.Trace(strFormat, argvList);
                return;
            }

            TraceLog.BattleTrace(battle.LogUid, battle.BattleId, battle._game.GetLogicFrame(), strFormat, argvList);
        }

        public static void Debug(this BattleObj battle, string strFormat, params object[] argvList)
        {
            if (battle == null || battle.BattleId == 0)
            {
                TraceLog.Debug(strFormat, argvList);
                return;
            }
            TraceLog.BattleDebug(battle.LogUid, battle.BattleId, battle._game.GetLogicFrame(), strFormat, argvList);
        }

        public static void Error(this BattleObj battle, string strFormat, params object[] argvList)
        {
            if (battle == null || battle.BattleId == 0)
            {
                 TraceLog.Error(strFormat, argvList);
                 return;
            }

            TraceLog.BattleError(battle.LogUid, battle.BattleId, battle._game.GetLogicFrame(), strFormat, argvList);
        }

        /// <summary>
        /// Logs as an error. If init is not yet complete it also sets initError, even when BattleId
        /// is 0; after init it only logs.
        /// </summary>
        public static void InitFetal(this BattleObj battle, string strFormat, params object[] argvList)
        {
            if (battle != null && !battle.initCompleted)
            {
                battle.initError = true;
            }
            
            if (battle == null || battle.BattleId == 0)
            {
                 TraceLog.Error(strFormat, argvList);
                 return;
            }
            
            TraceLog.BattleError(battle.LogUid, battle.BattleId, battle._game.GetLogicFrame(), strFormat, argvList);
        }
    }
}
