using ProtoCSClass;

namespace GameLogic
{
    //副本 管理 函数脚本
    static class MainlandScriptSvc
    {
        /// <summary>
        /// Returns 0 when the level has no script or no _RemoveBuff handler.
        /// </summary>
        public static int RemoveBuff(BattleObj battle, BattleBuff buff)
        {
            ScriptMainlandBase script = battle.mainlandScript;
            if (script == null) { return 0; }
            if (script._RemoveBuff == null) { return 0; }
            return script._RemoveBuff(battle, buff);
        }
    }
}
