using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Plain field holder for debug switches. Every field starts at zero.
    /// </summary>
    class GmConfig
    {
        public int smash; // 一击必杀
        public int nocd; // 无冷却时间
        public int safeMode; // 战斗安全模式
        public int openSnapshot; // 是否打开快照缓存功能
        public int testSpell;
        public int testSpellLevel;
        public int showSpellArea;
    }
}
