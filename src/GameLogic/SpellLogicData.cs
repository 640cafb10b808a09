using System.Collections.Generic;
using Sog;
namespace GameLogic
{
    internal class EffectArgs
    {
        public int index; //参数索引
        public int effectType; //封装的效果类型
        public int execCount; //已经处理的次数
        public long arg1; //参数1，可选部分
        public long arg2; //参数2，可选部分
        public long arg3; //参数3，可选部分
        public long arg4; //参数4，可选部分
        public long arg5; //参数5，可选部分
        public long arg6; //参数6，可选部分
        public int damageCalcParamSeq; //伤害信息
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public List<int> argList = new List<int>(); //参数列表，可选部分
        public long dotDamage;
        public int dotCount;
    }

    /// <summary>
    /// The value array always has 21 slots, so an index above 20 throws. Only slots 0 to 3 are
    /// named.
    /// </summary>
    internal class HeroState
    {
        /// <summary>
        /// 0:状态  1:魔法/怒气 2:HP当前 3:HP最大
        /// </summary>
        public int[] value = new int[21];
    }

    internal class ReplaceNormalSpellByHitNum : ISpellAdjustRuleData
    {
        public SpellAdjustType Type { get { return SpellAdjustType.ReplaceNormalSpellByHitNum; } }
        public List<BattleSpell> spellList = new List<BattleSpell>();
        public int validRound;
        /// <summary>
        /// Index into spellList of the next replacement spell. It starts at the first entry.
        /// </summary>
        public int currIdx = 0;
        public int slot;
        public bool keepOld;
    }
}
