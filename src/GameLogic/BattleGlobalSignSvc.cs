using System.Collections.Generic;
using ProtoCSClass;

// 战场角色全局印记服务

namespace GameLogic
{
    // 全局印记相关
    internal static class BattleGlobalSignSvc
    {
        // 刷新印记变化
        public static void UpdateSign(BattleObj battle)
        {
            // 印记增加
            if (battle.bGlobalSignChange)
            {
                // Any number of changes since the last call collapse into one notification.
                BattleIOSvc.OnGlobalSignChange(battle);
                battle.bGlobalSignChange = false;
            }
        }

        // 清理所有印记
        public static void RemoveAllSign(BattleObj battle)
        {
            // The flag is set first so that the UpdateSign call at the end sends the now-empty
            // state.
            battle.bGlobalSignChange = true;
            // The lists are replaced rather than cleared, so any other reference to an old list
            // keeps its contents.
            battle.globalSignList = new List<BattleGlobalSign>();
            // 当创造一个佣兵后，会把所有英雄身上的印记信息clone过去，这儿清理一次，防止鬼异 
            foreach (var hero in battle.creatures)
            {
                if (hero.globalSignList.Count > 0)
                {
                    // After this, OnHeroDie for these heroes subtracts nothing.
                    hero.globalSignList = new List<BattleGlobalSign>();
                }
            }
            UpdateSign(battle);
        }

        // 获取指定的印记节点
        private static BattleGlobalSign GetHeroSign(BattleHero hero, int signId)
        {
            foreach (var sign in hero.globalSignList)
            {
                if (sign.signId == signId)
                {
                    return sign;
                }
            }
            return null;
        }

        // 获取指定的印记节点
        private static BattleGlobalSign GetSign(BattleObj battle, int signId)
        {
            foreach (var sign in battle.globalSignList)
            {
                if (sign.signId == signId)
                {
                    return sign;
                }
            }
            return null;
        }

        // 获取印记的数量
        public static int GetSignCount(BattleObj battle, int signId)
        {
            var sign = GetSign(battle, signId);
            if (sign != null)
            {
                return sign.count;
            }

            return 0;
        }

        // 增加印记
        public static void AddSign(BattleObj battle, BattleHero hero, int signId, int count)
        {
            // Both the hero's own count and the battle total are raised. The hero's count is what
            // OnHeroDie later takes off the total.
            var heroSign = GetHeroSign(hero, signId);
            if (heroSign != null)
            {
                heroSign.count += count;
            }
            else
            {
                heroSign = new BattleGlobalSign()
                {
                    signId = signId,
                    count = count
                };
                hero.globalSignList.Add(heroSign);
            }

            var battleSign = GetSign(battle, signId);
            if (battleSign != null)
            {
                battleSign.count += count;
            }
            else
            {
                battleSign = new BattleGlobalSign()
                {
                    signId = signId,
                    count = count
                };
                battle.globalSignList.Add(battleSign);
            }

            battle.bGlobalSignChange = true;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                hero.Battle.Trace("BattleGlobalSignSvc.AddSign signId {0}, count {1}  hero {2}-{3} herocount {4}",
                    signId, battleSign.count, hero.objId, hero.DescId, heroSign.count);
            }
        }

        // 扣掉印记，这儿指battle中的印记
        private static void SubSign(BattleObj battle, int signId, int count)
        {
            var battleSign = GetSign(battle, signId);
            if (battleSign == null)
            {
                return;
            }

            // An entry that drops to zero or below is removed, so GetSignCount then returns 0.
            battleSign.count -= count;
            if (battleSign.count <= 0)
            {
                battle.globalSignList.Remove(battleSign);
            }

            battle.bGlobalSignChange = true;
        }

        // 英雄被杀死的时候扣除印记
        public static void OnHeroDie(BattleObj battle, BattleHero hero)
        {
            // Only the battle totals change here; the hero's own list is left as is.
            foreach (var heroSign in hero.globalSignList)
            {
                SubSign(battle, heroSign.signId, heroSign.count);
            }
        }
    }
}
