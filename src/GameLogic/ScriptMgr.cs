namespace GameLogic
{
    class ScriptMgr
    {
        static ScriptMgr _instance;
        ScriptMainlandBase[] mainlandScript;
        public static ScriptMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ScriptMgr();
                }
                return _instance;
            }
        }
        public ScriptMgr()
        {
            // Slot 0 is never filled, so valid ids run 1 to 6 and the array length must stay one
            // above the highest id.
            mainlandScript = new ScriptMainlandBase[7];
        }
        public void Init()
        {
            mainlandScript[1] = new ScriptMainlandSmall();
            mainlandScript[2] = new ScriptMainlandNewbieXiuXing();
            mainlandScript[3] = new ScriptMainlandNewbieSpell();
            mainlandScript[4] = new ScriptMainlandDungeon();
            mainlandScript[5] = new ScriptMainlandSummonFirstHero();
            mainlandScript[6] = new ScriptManyStageRaid();
        }

        /// <summary>
        /// Must agree with the array length and the slots filled in Init. An id of 0 or anything
        /// above 6 makes GetMainlandScript return null.
        /// </summary>
        public bool IsValidMainlandScriptID(int id)
        {
            return 0 < id && id < 7;
        }

        /// <summary>
        /// Before Init runs, every slot is still null, so this returns null even for a valid id.
        /// </summary>
        public ScriptMainlandBase GetMainlandScript(int id)
        {
            if (IsValidMainlandScriptID(id))
            {
                return mainlandScript[id];
            }
            return null;
        }
    }
}
