using ProtoCSClass;
using Sog;

namespace GameLogic
{
    class ScriptMainlandNewbieSpell : ScriptMainlandBase
    {
        const int specialHeroDesc = 155;
        public ScriptMainlandNewbieSpell()
        {
            _OnBattleInit = OnBattleInit;
            _ReviseSpellDamage = ReviseSpellDamage;
        }
        /// <summary>
        /// 新手教学战斗初始化
        /// </summary>
        /// <param name="battle"></param>
        /// <returns></returns>
        public int OnBattleInit(BattleObj battle)
        {
            return 0;
        }

        /// <summary>
        /// Only spell 155002 cast by desc 155 returns 300 * 10 = 3000. Any other caster or spell,
        /// or a null castParam, returns 0.
        /// </summary>
        public int ReviseSpellDamage(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam)
        {
            if (caster.DescId == specialHeroDesc)
            {
                if (castParam != null)
                {
                    if (castParam.SpellId == 155002)
                    {
                        return 300 * 10;
                    }
                }
            }
            return 0;
        }
    }
}
