using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// A common view of a spell, effect, buff or special action, told apart by Type.
    /// </summary>
    internal interface ISpellObj
    {
        SpellObjType Type
        {
            get;
        }

        int DescId
        {
            get;
        }

        int SpellId
        {
            get;
        }

        int Index
        {
            get;
        }

        int Layer
        {
            get;
        }

        int Level
        {
            get;
        }

        ProtoCSClass.SpellRangeType RangeType
        {
            get;
        }

        SpellEffectDesc spellEffectDesc
        {
            get;
        }

        int IsDirectional
        {
            get;
        }

        int CanLifeSteal
        {
            get;
        }

        int LifeStealRate
        {
            get;
        }

        int LifeStealRateOnCri
        {
            get;
        }

        int ArmorDmgRate
        {
            get;
        }

        /// <summary>
        /// IgnoreDefRate, TotalValidDamage, DmgHealReviseRate and ReboundSrcHero are the only
        /// settable members, so damage handling can adjust them on the object itself.
        /// </summary>
        int IgnoreDefRate
        {
            get;
            set;
        }

        int CriRateAdd
        {
            get;
        }

        // 法术的总有效伤害，数值类型应与技能所在英雄对象的TotalValidDamage一致
        long TotalValidDamage
        {
            get;
            set;
        }

        List<EffectArgs> EffectArgs
        {
            get;
        }
        
        int DmgHealReviseRate
        {
            get;
            set;
        }

        uint ReboundSrcHero
        {
            get;
            set;
        }

        /// <summary>
        /// Target count and the target list are kept per object. Clear resets them.
        /// </summary>
        int GetTotalEffectTargetNum();
        void AddEffectTarget(BattleHero target);
        void Clear();
    }

}
