using ProtoCSClass;
using Sog;
using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// Per-hero spell modifiers. Each numeric field starts at zero and each list or array is
    /// allocated here, so readers need no null checks.
    /// </summary>
    internal class HeroSpellExt
    {
        // 瘴毒之尾
        public int addRemoteSpellMaxDist  = 0;  // 增加远程技能最大距离
        public int addRemoteSpellMaxDistRate  = 0;  // 增加远程技能最大距离 百分比

        // 暗影钢羽
        public int addPositiveBuffTime  = 0;   // 给自己增益buff的时间
        public int addNegativeBuffTime  = 0;   // 给对方减益buff的时间
        public int beAddPositiveBuffTime  = 0;   // 被加的buff的时间
        public int beAddNegativeBuffTime  = 0;   // 被减的buff的时间

        public int immuneDeadlyHitCount = 0; // 免伤害次数,受到首次致命攻击不死亡，剩余1点生命
        public int immuneDeadlyHitBuffId = 0; // 免伤害buffId

        // 纤魂攫魄
        public int buffIncDmgSpellId = 0;  // 技能id
        public int buffIncSpellDmgRate = 0;  // 技能伤害百分比提升
        public bool isBuffIncSpellDmg = false;  // 纤魂攫魄标识

        public int lightningChainSpellId = 0;  // 电光幻影链式id
        public int lightningChainReviseDmgHealRate = 0;  // 电光幻影链式修正伤害治疗

        /// <summary>
        /// Both arrays always have two slots: index 0 is the conversion rate and index 1 is the cap
        /// on the converted amount.
        /// </summary>
        public int[] extraPhy2MagicDmg = new int[2];    // [0]：物理转魔法伤害比率 [1]: 物理转魔法伤害最大值
        public int[] extraMagic2PhyDmg = new int[2];    // [0]：魔法转物理伤害比率 [1]: 魔法转物理伤害最大值
        public List<SpellCriModify> criModifyList = new List<SpellCriModify>();  // 该英雄暴击修改
        public DmgImmuneEx dmgImmuneEx = new DmgImmuneEx();
    }

    internal class SpellRuneInfo
    {
        public List<IDValue32IL> spellRuneList = new List<IDValue32IL>();
    }

    internal class TDHeroData
    {
        // 派出费用
        public int outCost = 0;

        // 是否在战斗中
        public bool outFight = false;

    }

    /// <summary>
    /// Tracks the largest single hit within one damage event, together with the buff object it came
    /// from.
    /// </summary>
    internal class OneHurtMaxDmg
    {
        public long maxDmg;     // 一次伤害里受到的最大伤害
        public uint buffObjId;  // 最大伤害的来源
    }

    internal class HeroPropChgNode
    {
        // 修改哪个属性
        public int triggerBuffId;
        public long targetPropChgVal;
        public int remainTime;
    }

    internal class HeroPropChgData
    {
        public int createSpellId;
        public int srcPropId;     // 参考属性 
        public int cond;          // 限制启动条件
        public int condParam1;    // 条件值1
        public int condParam2;    // 条件值2
        public int rule;          // 调整规则
        public int ruleParam1;    // 规则值1
        public int ruleParam2;    // 规则值2
        public int targetPropId;  // 目标属性

        public int showBuffId;
        public List<HeroPropChgNode> chgPropList = new List<HeroPropChgNode>();
    }

    internal class PandaHealChain
    {
        public BattleHero friend;   // 友方
        public BattleHero enemy;     // 敌方
        public BattleHero caster;    // buff拥有者
        public int dmgToHealRate;
        public int enemyDieHealFriendRate;
        public int friendDeadlyHitHealRate;
        public int effectBuffId;
        public int effectBuffLevel;
        public int showBuffId;

        // 每秒最大治疗调整量
        public long secHealLimit;
        /// <summary>
        /// curSecStartMs and curSecHealTotal form a one-second window for secHealLimit: when a new
        /// window starts, the total restarts from that start time.
        /// </summary>
        public long curSecStartMs;  // 重置的开始时间
        public long curSecHealTotal;    // 当前时间段的治疗总量
    }

    internal class OverflowStealShield
    {
        public int transRate;
        public int buffId;
        public long maxSheild;
        public BattleBuff srcBuff;
        public BattleBuff shieldBuff;
    }

}
