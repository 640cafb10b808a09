using System.Collections.Generic;

namespace GameLogic
{
    class SingleMonsterInfo
    {
        public int monsterId;
        public int posX;
        public int posZ;
        public int facing;
        public int propId;
        public int featureId;
    }

    /// <summary>
    /// Monsters that enter together at enterTime.
    /// </summary>
    class MonsterGroupInfo
    {
        public int enterTime;
        public List<SingleMonsterInfo> monsterInfos = new List<SingleMonsterInfo>();
    }
}
