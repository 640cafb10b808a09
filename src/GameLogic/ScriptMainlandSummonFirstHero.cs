using Sog;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 招出第一个玩家英雄，脚本
    /// </summary>
    class ScriptMainlandSummonFirstHero : ScriptMainlandBase
    {
        int conditionSpellId = 3000009;
        public ScriptMainlandSummonFirstHero()
        {
            _OnCastSpell = OnCastSpell;
        }

        /// <summary>
        /// Only spell desc 3000009 triggers the summon. Each cast of it creates another hero.
        /// </summary>
        public int OnCastSpell(BattleHero hero, BattleSpell spell)
        {
            if (conditionSpellId != spell.DescId)
            {
                return 0;
            }
            CreateNpc(hero.Battle);
            return 0;
        }

        private void CreateNpc(BattleObj battle)
        {
            int heroDescId = battle.initBattleData.FirstDescID;
            // A FirstDescID of 0 or less falls back to desc 160.
            if (heroDescId <= 0)
            {
                heroDescId = 160;
            }
            BattleSummonFirstHero descConfig = BattleSummonFirstHeroMgr.Instance.GetConfig(heroDescId);
            // A desc with no config quietly summons nothing.
            if (descConfig == null)
            {
                return;
            }
            int posX =descConfig.posX;
            int posZ = descConfig.posZ;
            // Spawn position and ids come from config. The summoned hero joins side 1.
            BattleHero newHero = BattleInitSvc.CreateMonster(battle, descConfig.monsterId, descConfig.featureId, descConfig.propId, 1, posX, posZ, 0, null);
            if (newHero == null)
            {
                battle.Error("ScriptMainlandSummonFirstHero.CreateNpc battle {0} mainland {1} create monster {2} fail",
                    battle.BattleId, battle.MainlandId, descConfig.monsterId);
                return;
            }
            newHero.heroInfo.LineupPos = 1;
            // Holds the summoned hero in place for 500 before its AI may move it.
            AIHeroMoveSvc.SetForceNoMoveTime(newHero, 500);
            BattleControl.HeroEnterMap(battle, newHero);
            BattleIOSvc.OnHeroEnterOne(battle, newHero);
        }
    }
}
