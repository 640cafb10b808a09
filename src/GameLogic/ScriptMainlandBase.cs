using ProtoCSClass;
using Sog;
namespace GameLogic
{
    /// <summary>
    /// Each script assigns only the hooks it uses in its constructor. Every other delegate field
    /// stays null.
    /// </summary>
    abstract class ScriptMainlandBase
    {
        /// <summary>
        /// special data for each battle
        /// </summary>
        public delCreateScriptData _CreateScriptData;
        /// <summary>
        /// No script shown here assigns this hook.
        /// </summary>
        public delegate IScriptData delCreateScriptData();

        /// <summary>
        /// battle init, return -1 if battle start fail
        /// </summary>

        public delOnBattleInit _OnBattleInit;
        public delegate int delOnBattleInit(BattleObj battle);

        /// <summary>
        /// return -1 for error;
        /// </summary>
        public delOnMonsterInit _OnMonsterInit;
        /// <summary>
        /// ScriptMainlandSmall returns a branch number from this hook, not only 0 or -1.
        /// </summary>
        public delegate int delOnMonsterInit(BattleObj battle, int monsterId, Sog.Vector3IntFloat pos);

        public delOnHeroDie _OnHeroDie;
        public delegate int delOnHeroDie(BattleObj battle, BattleHero hero, BattleHero caster, SpellCastParam castParam, int hitIdx);

        /// <summary>
        /// do hurt to hero
        /// </summary>
        public delOnHurt _OnDoHurt;
        /// <summary>
        /// hero recive hurt
        /// </summary>
        public delOnHurt _OnHurt;
        public delegate int delOnHurt(BattleObj battle, BattleHero caster, BattleHero target, HurtDataOne hurt);
        /// <summary>
        /// -1 for delete buff
        /// </summary>
        public delCreateBuff _CreateBuff;
        public delegate int delCreateBuff(BattleObj battle, BattleBuff buff);

        public delRemoveBuff _RemoveBuff;
        public delegate int delRemoveBuff(BattleObj battle, BattleBuff buff);
        public delReviseSpellDamage _ReviseSpellDamage;
        /// <summary>
        /// ScriptMainlandNewbieSpell returns 0 for any caster or spell it does not single out.
        /// </summary>
        public delegate int delReviseSpellDamage(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam);

        public delGetBattleFinishType _GetBattleFinishType;
        /// <summary>
        /// The scripts here return None while the fight has no outcome yet.
        /// </summary>
        public delegate BattleResultType delGetBattleFinishType(BattleObj battle);

        /// <summary>
        /// 英雄释放了技能
        /// </summary>
        public delOnCastSpell _OnCastSpell;
        public delegate int delOnCastSpell(BattleHero hero, BattleSpell spell);

        /// <summary>
        /// 阶段结束，多阶段战斗中用
        /// </summary>
        public battleStageFinish _OnBattleStageFinish;
        /// <summary>
        /// Only ScriptManyStageRaid assigns this hook.
        /// </summary>
        public delegate void battleStageFinish(BattleObj battle);
    }
}
