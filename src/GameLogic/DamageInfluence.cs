using System.Collections.Generic;
namespace GameLogic
{
    internal class DamageInfluenceNode
    {
        public int buffId = 0;
        public uint buffObjId = 0;
        public int index = 0;
        public int cond = 0;
        public int condParam1 = 0;
        public int condParam2 = 0;
        public int effectSpellType = 0;
        public long param1 = 0;
        public long param2 = 0;
        public long param3 = 0;
        public long param4 = 0;
        public int cdMs = 0;
        public long lastTime = 0;
    }

    internal class DamageInfluenceFactor
    {
        public List<DamageInfluenceNode> infList = new List<DamageInfluenceNode>();

    }

    internal class BattleDamageInfluence
    {
        /// <summary>
        /// 对伤害计算系数产生影响
        /// </summary>
        public DamageInfluenceFactor[] data = null;

        /// <summary>
        /// 记录伤害计算系数产生影响记录
        /// </summary>
        public BattleDamageInfluence()
        {
            // Always five factor lists, each created here, so data[i] for i in 0–4 is never null.
            data = new DamageInfluenceFactor[5];
            for (var i = 0; i < 5; ++i)
                data[i] = new DamageInfluenceFactor();
        }
    }
}
