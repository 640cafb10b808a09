using SkillSystem;
using ProtoCSClass;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameLogic
{
    // 战斗中的技能
    internal class BattleSpell : ISpellObj, IConsumeDesc
    {
        public int AddEnergy;    // 增加的能量

        public int fatherSpell;  // 父技能

        public ProtoCSClass.SpellCategory category;   // 技能类型
        public int categoryParam;     // 技能类型参数
        /// <summary>
        /// cdConfig is the configured cooldown and cd is a separate field, so changing cd leaves
        /// the configured value intact.
        /// </summary>
        public int cdConfig;    // 技能配置cd
        public int cd;    // 技能cd
        public int priority;  // 优先级 越大越高
        public SpellType spellType;     // 技能类型

        public SpellTag spellTag;       // 技能标记

        public int isInstant;   // 是否立即
        public int forbiddenOtherBattle;  // 是否禁止其他战斗(除了挂机)
        public int forbiddenHangupBattle;  // 挂机是否禁止

        public int freezeOtherTime;   // 释放时凝固时间

        public int prepareTime;       // 施法前摇时间
        public int attackTime;  // 施法时间
        public int hitTime;   // 施法命中时间
        public int hitCount;  // 施法命中次数

        // 子弹数据
        public int hasBulletEffect; // 是否有子弹效果
        public SpellBulletType bulletType;   // 子弹类型
        public int bulletSpeed;     // 子弹速度
        public int bulletCreateDis;      // 子弹创建距离
        public int bulletCreateAngle;  // 子弹创建角度
        public bool hitDeadCanCreateBullet;

        // 闪避数据
        public int canDodge;            // 能闪避

        public int castCanAddDmg;   // 释放技能时，释放者能加伤害

        public int castCond;    // 释放条件
        public int castCondParam1;    // 释放条件参数
        public int castCondParam2;    // 释放条件参数2

        public int castCondAI;     // AI释放条件  主要用在普通攻击是否能释放上
        public int castCondAIParam1;     // AI释放条件参数    主要用在普通攻击是否能释放上
        public int castCondAIParam2;     // AI释放条件AI参数2

        public int minDist;   // 最小距离
        public int maxDist;   // 最大距离

        public int castIgnoreInputPos;   // 当正常输入播放点为0时是否屏蔽释放

        // 释放指向性
        //  0 角色指向
        //  1 单位方向指向
        //  2 转换随机

        public SpellCastOrientation castOrientation;   // 技能指向

        // 释放目标类型
        //    释放目标类型，是指 spell 选择单位的方式
        //    释放中心的选取，仅仅是为了显示正确而已
        //    目前支持 单个单位、矩形、扇形、圆形、范围内随机、线上随机 六种
        public SpellCastTargetType castTargetType;

        // 释放中心类型，是指，如果释放目标是一片区域，该区域的检查方式
        //    释放点和释放范围是与目标类型对应的
        //    目标是单位时，释放点{自身，目标中心}，释放范围是单个距离
        //    目标是区域时，释放点{锁定方向，锁定目标}，释放范围{矩形，扇形，圆形}
        //    目前只有{自身中心|方向，目标中心}
        public SpellCastPosType castPosType;
        public int targetLinePos;

        // 筛选类型
        public TargetFliterType targetFilter;

        // 目标位置类型参数
        public int targetFilterParam1;

        // 攻击数量上限
        public int targetNumMax;

        // 技能命中类型
        public int targetCond;
        public int targetCondParam1;      // 技能命中类型参数
        public int targetCondParam2;      // 技能命中类型参数2

        public int changeAITarget;   // 技能改变目标

        public EffectDesc attackTargetDesc;

        public int selectTargetSeparately;  // 单独选择技能目标，一次攻击就一个技能目标
        public EffectDesc testEffectTargetDesc;    // 当用于测试技能时的目标描述

        public int targetLossHpIncDmgRate;        // 目标丢失生命值增加伤害百分比
        public int defConvDmgRate;      // 目标物理防御转伤害吸收百分比
        public int magicDefConvDmgRate;      // 目标魔法防御转伤害吸收百分比
        public DmgRevise[] dmgRevises;   // 伤害修正

        public int sameCdSpellId;   // 相同cd的技能id  一个技能放了，cd是相同的
        public bool isContinuous; // 持续施放

        public bool noInterrupt; // 能否打断，不是只技能能否释放，而是是否会施法会被打断
        public bool interruptBeDamage;  // 被伤害打断

        public bool deadEffect; // 被击杀后是否生效

        public int[] interruptEvent;      // 占4个参数 小于等于0的位置会当作非法位置

        public int castAddBuff;   // 释放技能增加buff
        public int castAddBuffLv;       // 释放技能增加buff
        public int castAddBuffTime;         // 释放技能增加buff

        public int replaceSpellId;     // 替换技能id
        public int replaceSpellLv;     // 替换技能等级

        public ReplaceSpellCond[] replaceSpellCond;

        // 统计数据
        public int statThisCastSeq;     // 上次释放的seq
        public int statCastTimes;       // 释放次数
        public int statTotoalEffectTargets;   // 总计影响目标
        public long statTotoalDamage;     // 总计伤害

        /// <summary>
        /// Fixed at four entries, one interval per hit segment. A fifth segment has no slot.
        /// </summary>
        public int[] everyHitInterval = new int[4];    // 每段攻击间隔

        public List<int> statThisCastTargetsList = new List<int>();     // 本次技能施放的目标列表

        // 影响的目标列表
        public List<BattleHero> totalEffectTargets = new List<BattleHero>();

        // statbattle 统计的目标dmg，技能id统一
        public Dictionary<uint, SpellHurtTarget> totalDmgTargets = new Dictionary<uint, SpellHurtTarget>();

        /// <summary>
        /// EffectArgs has only a getter, so its list must be created here. Clear empties that list
        /// but never replaces it.
        /// </summary>
        public BattleSpell()
        {
            this.EffectArgs = new List<EffectArgs>();
        }

        public SpellObjType Type { get { return SpellObjType.Spell; } }
        public int DescId { get; set; }
        /// <summary>
        /// An alias for DescId; both always return the same id.
        /// </summary>
        public int SpellId { get { return DescId; } }
        /// <summary>
        /// Through ISpellObj, spells always report index 0 and layer 1.
        /// </summary>
        public int Index => 0;
        public int Layer => 1;    // 层级

        public int Level
        {
            get; set;
        }

        public long TotalValidDamage { get; set; }

        public List<EffectArgs> EffectArgs { get; }    // 效果参数

        public int DmgHealReviseRate { get; set; }       // 伤害治疗修正


        public uint ReboundSrcHero { get; set; }     // 记录反弹源英雄
        public SpellEffectDesc spellEffectDesc { get; set; }    // 需要缓存，减少读取时间

        /// <summary>
        /// Counts distinct heroes, because AddEffectTarget never stores the same objId twice.
        /// </summary>
        public int GetTotalEffectTargetNum()
        {
            return totalEffectTargets.Count;
        }

        public void AddEffectTarget(BattleHero hero)
        {
            // A linear search by objId keeps the list free of duplicates. A hero already present
            // is not added again, and the list keeps first-seen order.
            var tmp = totalEffectTargets.FirstOrDefault(h => h.objId == hero.objId);
            if (tmp == null)
            {
                totalEffectTargets.Add(hero);
            }
        }

        // 清空执行数据
        public void Clear()
        {
            // Resets per-cast results but leaves totalDmgTargets and the stat fields untouched.
            // CastInit clears totalDmgTargets.
            TotalValidDamage = 0;
            DmgHealReviseRate = 0;
            EffectArgs.Clear();
            totalEffectTargets.Clear();
        }

        // PVC数据统计用：全局统计目标dmg
        public void CastInit()
        {
            // Clears only totalDmgTargets, so per-target damage sums restart whenever this is
            // called. The results reset by Clear are left as they are.
            totalDmgTargets.Clear();
        }

        // 伤害吸血角度
        public int CanLifeSteal { get; set; }    // 是否能伤害吸血

        public int LifeStealRate { get; set; }    // 吸血比例

        public int LifeStealRateOnCri { get; set; }     // 暴击时的吸血比例

        public int ArmorDmgRate { get; set; }  // 穿甲伤害比

        public int IgnoreDefRate { get; set; }    // 无视防御比

        // 伤害技能范围类型
        public ProtoCSClass.SpellRangeType RangeType { get; set; }

        // 0 伤害范围取中心 1 伤害范围取方位
        public int IsDirectional { get; set; }

        public int CriRateAdd { get; set; }

        public int Cost1Type { get; set; }
        public int Cost1Param1 { get; set; }
        public int Cost1Param2 { get; set; }
        public int Cost2Type { get; set; }
        public int Cost2Param1 { get; set; }
        public int Cost2Param2 { get; set; }

        public int CostEnergy { get; set; }
    }
}
