using ProtoCSClass;
using Sog;

namespace GameLogic
{
    class ScriptMainlandNewbieXiuXing : ScriptMainlandBase
    {
        /// <summary>
        /// Fixed ids and coordinates for the tutorial helper. They are not read from config.
        /// </summary>
        int npcId = 20000;
        int featureId = 200000;
        int propId = 10026;
        int posX = 6000;
        int posZ = 9000;
        public ScriptMainlandNewbieXiuXing()
        {
            _OnBattleInit = OnBattleInit;
        }
        /// <summary>
        /// 新手教学战斗初始化
        /// </summary>
        /// <param name="battle"></param>
        /// <returns></returns>
        public int OnBattleInit(BattleObj battle)
        {
            CreateNpc(battle);
            return 0;
        }

        private void CreateNpc(BattleObj battle)
        {
            // The helper is created on side 1, the same side as the player. If creation fails, an
            // error is logged, but OnBattleInit still returns 0 and the battle goes on without the
            // helper.
            BattleHero hero = BattleInitSvc.CreateMonster(battle, npcId, featureId, propId, 1, posX, posZ, 0, null);
            if (hero == null)
            {
                battle.Error("ScriptMainlandNewbieXiuXing.CreateNpc battle {0} mainland {1} create monster {2} fail",
                    battle.BattleId, battle.MainlandId, npcId);
                return;
            }
            hero.heroInfo.LineupPos = 1;
            // Holds the helper in place for 2000 before its AI may move it.
            AIHeroMoveSvc.SetForceNoMoveTime(hero, 2000);
            BattleControl.HeroEnterMap(battle, hero);
        }
    }
}
