using System;
using Sog;
using ProtoCSClass;
using System.Collections.Generic;
using LitJson;
namespace GameLogic
{
    /// <summary>
    /// A buff is passed around both as a spell object and as a cost descriptor. The fixed-value
    /// members below are what a buff reports in those roles.
    /// </summary>
    internal class BattleBuff : ISpellObj, IConsumeDesc
    {
        public uint objId = 0;
        public bool needRemove = false; //buff持续时间耗尽以后才需要移除
        public BuffType buffType;
        public int notDispelling = 0; //不可被驱散 0可以 1只对方可驱散
        public int removeTriggerSpellCd = 0; //如果被驱散， 触发此技能CD
        public int notActive = 0; // 1为受圣域影响不生效， 0为不受其影响
        //主动触发事件
        public int totalActiveEvent = 0;
        public int totalActiveParam1 = 0;
        public int totalActiveParam2 = 0;
        //圣域炸毁时的buff判定
        public int  sceneItemNotActive = 0;//0为不受影响。1为不生效，但多个圣域buff仍叠加； 2为不生效且多个圣域的buff只生效1个; 3为消耗层数一致;  4为消耗层数仍然为1层
        public int remainTime = 0;
        public int activeEventCdConfig = 0;
        public int activeEventCd = 0;
        public bool activeOnBuffRemove = false;
        public BuffCastTargetType targetType;
        public int activeCond = 0;              //被动buff生效条件
        public int activeCondParam1 = 0;
        public int activeCondParam2 = 0;
        public int intervalLeftTime = 0;        //剩余的响应间隔时间
        public BattleHero caster = null;        //是buff的拥有者
        public BattleHero owner = null;         //是buff的作用者
        public int durationCfg = 0;            //buff原始配置持续时间, 用于时间在战斗中途刷新的buff
        public int intervalConfig = 0;         //buff原始配置间隔时间
        public bool doneCreateInterval = false; //创建interval 的事件是否已经执行过
        public int execCount = 0;              //针对哪些只给自己加一次的buff (初始设计是只能执行限制次数)
        public int execLimit = 0;              //本身执行次数会受攻速的影响，只能用limit限制总执行次数执行次数
        public int totalDamage = 0;                //记录本次持续效果产生的总伤害， 供战报统计单次BUFF带来的伤害
        public long ownerLostHpOnBuffAdd = 0;   //建buff时候被作用者已损失血量， 生成buff伤害时会产生增伤
        public long ownerImmuneDamageOnBuffAdd = 0; //生成buff时被作用者进入的免伤
        public BattleHero attacker = null;     //buff产生的攻击来源 在 owner的switchside里面产生的
        public DamageCalcParam casterPropCache = null;      //buff效果要带上施法者属性时,使用对应的属性时计算出来, 不在buff实际生效时刻计算
        public int shieldType = 0;
        public long shieldRemain = 0;      //剩余护盾有多少
        public long shieldMax = 0;
        public long shieldLayerMax = 0;
        public long dissolveHealRemain = 0;   //可以被驱散的治疗量
        public long dissolveHealMax = 0;
        public int convertDmgToShieldBuffId = 0;
        public int convertDmgToShieldRate = 0;
        public int causeDmgAddShieldBuffId = 0; //当前buff指的是持盾者添加的 当前盾的量
        public int causeDmgAddShieldRate = 0;
        public int needNotifyView = 0; //buff属性改变时, 需要通知view
        //联动伤害相关字段
        public bool isLinkBuff = false;
        public BuffAttackIdType attackIdType;     //联动伤害的时候复制发source 逻辑方便
        //没有区分输出(方便快速实现，快速迭代)
        public BuffType2[] buffType2= new BuffType2[3];
        /// <summary>
        /// remove_event, remove_param1 and remove_layer are parallel arrays with two entries each;
        /// active_event, active_param1 and active_param2 likewise hold five.
        /// </summary>
        public int[] remove_event = new int[2] {0, 0};
        public int[] remove_param1 = new int[2] {0, 0};
        public int[] remove_layer = new int[2] {0, 0};
        public int[] active_event = new int[5] {0, 0, 0, 0, 0};
        public int[] active_param1 = new int[5] {0, 0, 0, 0, 0};
        public int[] active_param2 = new int[5] {0, 0, 0, 0, 0};
        public long createEventParam = 0;      //create事件对应的事件参数 buff续时，可能动态变化
        public uint dmgTransferHeroId = 0;      //伤害信息需要传递，去掉灵力护盾
        public BattleBuff()
        {
            this.EffectArgs = new List<EffectArgs>();
        }

        #region ISpellObj interface implement

        public SpellObjType Type { get { return SpellObjType.Buff; } }

        public int DescId { get; set; }

        /// <summary>
        /// A buff's spell id is its DescId.
        /// </summary>
        public int SpellId { get { return this.DescId; } }

        public int Index { get { return 0; } }

        public int Layer { get; set; }

        public int Level { get; set; }

        public int ArmorDmgRate { get { return 0; } }

        public int IgnoreDefRate { get; set; }
        public SpellRangeType RangeType { get { return SpellRangeType.None; } }

        public int IsDirectional { get { return 0; } }

        public int CriRateAdd { get;set; }

        public long TotalValidDamage { get;set; }

        /// <summary>
        /// Created once in the constructor and never replaced, so it is never null; Clear only
        /// empties it.
        /// </summary>
        public List<EffectArgs> EffectArgs { get; }

        public int DmgHealReviseRate { get;set; }

        public uint ReboundSrcHero { get; set; }

        public SpellTransParam TransParam { get; set; }
        #endregion

        /// <summary>
        /// Buffs track no effect targets: the count is always 0 and AddEffectTarget ignores its
        /// argument.
        /// </summary>
        public int GetTotalEffectTargetNum()
        {
            return 0;
        }

        public void AddEffectTarget(BattleHero target)
        {
            
        }

        /// <summary>
        /// Resets only per-application state. DescId, Layer, Level and the cost and life-steal
        /// properties are kept.
        /// </summary>
        public void Clear()
        {
            this.TotalValidDamage = 0;
            this.DmgHealReviseRate = 0;
            this.EffectArgs.Clear();
            this.TransParam = null;
        }

        /// <summary>
        /// True only for a configured interval from 1 to 80 inclusive; 0 or below means no
        /// interval.
        /// </summary>
        public bool IsHighFreqTickBuff()
        {
            return (intervalConfig > 0 && intervalConfig <= 80);
        }

        //IConsumeDesc
        public int Cost1Type { get; set; }
        public int Cost1Param1 { get; set; }
        public int Cost1Param2 { get; set; }

        public int Cost2Type { get; set; }
        public int Cost2Param1 { get; set; }
        public int Cost2Param2 { get; set; }

        public int CostEnergy { get; set; }

        //是否享受吸血
        public int CanLifeSteal
        {
            get;
            set;
        }

        public int LifeStealRate
        {
            get;
            set;
        }

        public int LifeStealRateOnCri { get { return 0; } }
        public SpellEffectDesc spellEffectDesc { get; set; }
    }
}
