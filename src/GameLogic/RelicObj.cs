using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// Immutable relic record. All fields are set once in the constructor.
    /// </summary>
    internal class RelicObj
    {
        // 遗物类型
        public readonly int type;
        // 遗物等级
        public readonly int level;
        // 本关卡胜场数
        public readonly int winNum;
        // 来自什么英雄,英雄专属,什么英雄就只对哪个英雄起效(0就是未知来源)
        public readonly int ownerHero;

        public RelicObj(int type,int level,int winNum, int ownerHero = 0)
        {
            this.type = type;
            this.level = level;
            this.winNum = winNum;
            this.ownerHero = ownerHero;
        }
    }
    
    internal class MatchRelicHero
    {
        public uint heroId;
        public BattleHero heroObj;
        public List<DungeonRelicEffectDesc> relicList;

        /// <summary>
        /// Keeps both the objId and the hero reference. The relic list is stored as passed in.
        /// </summary>
        public MatchRelicHero(BattleHero hero, List<DungeonRelicEffectDesc> list)
        {
            heroId = hero.objId;
            heroObj = hero;
            relicList = list;
        }
    }
}
