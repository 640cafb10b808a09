using ProtoCSClass;
using System;

namespace GameLogic
{
    // 效果触发点事件
    internal class EffectTrigger
    {
        // 触发的施法者
        public BattleHero triggerCaster;

        // 触发的目标
        // 如果有作用目标，它就是作用目标
        public BattleHero triggerTarget;

        // 释放时的目标
        public BattleHero triggerCastTarget;

        public int triggerSpellId;     // 释放技能id
        public int triggerSpellLevel;  // 技能等级
        public SpellObjType triggerSpellType; // 技能对象类型
        public SpellRangeType triggerSpellRangeType;

        public SpellCastParam triggerSpellCastParam;
        public int triggerSpellCastSeq;

        public int triggerHitIdx;  // 第几击命中

        public BattleHero triggerAttacker;   // 攻击者 -> 修改血量

        public long eventValue;      // 触发事件效果参数
        public long eventValue2;     // 触发事件效果参数2
        public bool notTriggerEvent;   // 没有触发效果

        public bool isDeathTrigger;

        // 额外的参数数据，主要用于挂载buff时候的持续时间
        public int extraParam1;
        public int extraParam2;

        // 设置技能数据
        public void SetTriggerSpellObj(ISpellObj spellObj)
        {
            // spellObj must not be null. The id, level, type and range type are copied as values,
            // so the trigger keeps them even if the spell object changes later.
            this.triggerSpellId = spellObj.SpellId;
            this.triggerSpellLevel = spellObj.Level;
            this.triggerSpellType = spellObj.Type;
            this.triggerSpellRangeType = spellObj.RangeType;
        }

        /// <summary>
        /// Both ids return 0 when the hero is missing, so 0 means no caster or no target.
        /// </summary>
        public uint TriggerCasterId { get { if (triggerCaster == null) return 0; else return triggerCaster.objId; } }
        public uint TriggerTargetId { get { if (triggerTarget == null) return 0; else return triggerTarget.objId; } }
    }
}
