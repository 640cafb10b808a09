using ProtoCSClass;
using Sog;
using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// One unit on the field. Battle is set in the constructor and must not be null, because
    /// SetDead writes into its dead list.
    /// </summary>
    internal class BattleHero
    {
        internal BattleObj Battle;      // 所属battle
        internal int ModelRadius;   // 碰撞半径(模型半径)

        internal bool stopCharge;       // 暂时停止冲锋
        internal bool noBlock;          // 无障碍

        // 实体数据
        internal Sog.AIMapActor MapActor;

        // 关联的主角desc id, 0表示没有
        internal int RelatedHeroDescId;         // -1是召唤生物，>0 是玩家自己的

        // 静态数据
        internal uint objId;            // 对象编号
        internal int DescId;            // 角色索引
        internal string name;           // 角色昵称

        /// <summary>
        /// Side 0 is A and 1 is B. initSide keeps the side the unit was created on, while fightSide
        /// can differ after a reverse, so fightSide is the one that reflects the current side.
        /// </summary>
        internal int initSide;          // 初始化时，在哪边,0是A, 1是B
        internal int fightSide;         // 当前应该在哪一边，因为reverse时，要变
        internal RaceType race;         // 种族
        internal ProfProp profProp;     // 战斗属性

        internal ProfType profType;     // 职业定位

        internal int level;             // 等级，用于决定当古拉丁时的灵魂状态
        internal HeroType heroType;     // 角色类型
        internal HeroRangeType rangeType;   // 角色 攻击距离类型

        internal HeroSpecialType specialType;   // 特殊英雄类型

        // 移动数据
        internal int posX;        // 目前位置
        internal int posZ;        // 目前位置
        internal int facing;      // 当前朝向, 角度

        // 战斗中使用的数据
        internal HeroProp prop = new HeroProp();    // 当前属性(随属性会变化)
        /// <summary>
        /// Captured as the starting defence. It is kept separate from prop, which changes during
        /// the fight.
        /// </summary>
        internal long startPropDef;      // 物理防御，最开始的防御，用于计算减免血量

        // buff数据
        internal List<BattleBuff> buffList = new List<BattleBuff>();    // 目前buff列表
        internal List<BattleBuff> highFreqBuffList = new List<BattleBuff>();
        internal int buffUpdateTimePass; // BuffUpdate之间的流逝时间 ms
        internal List<BattleBuff> addOthersBuff = new List<BattleBuff>();

        internal uint successTestTargetObjId;   // 测试技能 目标成功, 记录几次成功，来更新指示

        internal List<BattleBuff> shieldBuff = new List<BattleBuff>();    // 有护盾的buffid列表
        internal List<BattleBuff> dissolveHealBuff = new List<BattleBuff>();  // 混乱治疗

        // 技能数据
        internal List<BattleSpell> spellList = new List<BattleSpell>();              // 主动技能列表
        internal List<BattleSpell> passiveSpellList = new List<BattleSpell>();       // 被动技能列表
        internal Dictionary<int, BattleSpell> allSpellMap = new Dictionary<int, BattleSpell>();    // 全部技能索引

        internal HeroSpellExt spellExt = new HeroSpellExt();

        // 符文
        internal SpellRuneInfo spellRuneInfo = new SpellRuneInfo();

        // 伤害影响
        internal BattleDamageInfluence dmgInfluence = new BattleDamageInfluence();

        // 标记
        internal List<BattleSign> signList = new List<BattleSign>();
        internal List<BattleGlobalSign> globalSignList = new List<BattleGlobalSign>();

        // 是否需要移除buff，有些buff不好直接移除，比如在遍历时
        internal bool needRemoveBuff;
        // 需要移除给别人增加的buff
        internal bool needRemoveAddOtherBuff;

        internal Dictionary<SpellActiveParam, List<ExtraBuffParam>> spellExtraBuffMap;     // 技能额外增加的buff

        internal Dictionary<uint, DmgSpellCastDealInfo> dmgSpellCastDealInfos;

        /// <summary>
        /// Set only for sub creatures. It stays null on other heroes, so callers must check for
        /// null.
        /// </summary>
        internal BattleHero creator;        // 创建者 ，仅对sub生物有效  OnHeroAddEhp时赋值
        internal bool alreadyTriggerDieEvent;
        /// <summary>
        /// Set while a revive is in progress, so a second killing blow on the same target is not
        /// counted twice.
        /// </summary>
        internal bool reviving;     // 正在复活中，防止打死同一个目标两次

        internal long hurtAddEnergyTotal;     // 受到伤害，能增加的治疗总量（方便一次爆发超过上限的部分不会溢出）
        internal long totalHurt;
        internal long lostHp;           // 总数点伤害 已扣血量

        internal long getEnergy;        // 技能能量获取

        internal long totalImmuneDamage;        // 技能免疫伤害量

        internal ISpellAdjustRuleData spellAdjustRuleData;  // 伤害修改规则数据

        internal int hurtSeq;       // 英雄本身的攻击序号，可以作为唯一id使用

        internal BattleHero forceAttackTarget;  // 强制目标，反复横跳时用
        internal bool forceAttackOnlyNormalSpell;   // 强制只放普攻
        internal uint forceAttackBuffObjId;

        internal BattleHero cooperativePartner;    // 协同攻击伙伴
        internal BattleHero cooperativeAttackTarget;    // 协同需要的目标


        internal HeroInfo heroInfo;

        /// <summary>
        /// Only SetDead sets this, and nothing shown clears it.
        /// </summary>
        internal bool isDead { get; private set; } // 是否死亡
        internal void SetDead()
        {
            // This guard means repeated deaths add the hero to Battle.deadHeros only once.
            if (isDead) return;
            isDead = true;
            Battle.deadHeros.Add(this);
        }

        internal BattleSpellCastingInst spellCastingInst;   // 当前正在释放的技能

        internal BattleHeroAIData aiData;

        /// <summary>
        /// Reads and writes go through heroInfo.Dbhero, so heroInfo must be assigned before star is
        /// used.
        /// </summary>
        internal int star { get { return heroInfo.Dbhero.Star; } set { heroInfo.Dbhero.Star = value; } }

        // 是否有生存时间，强制引用野外生物dest id
        internal bool isHaveSurvieTime;    // 如果是，需要设置杀雾时间
        internal int survieTime;

        // 灵魂链数量
        internal int soulChainCount;

        // 伤害承担参数
        internal DmgBearParam dmgBear;

        internal List<LoseHpMaxData> loseHpMaxDatas;    // 对方可使用单次损失最大生命 


        internal int normalAttackCd;        // 普攻的cd
        internal long updateLogicTime;      // 当前角色逻辑更新的时间ms
        internal int castSuperSpellFreezeOther;    // 释放大招凝固他人技能的次数
        internal int _castSpellfreezeOtherTimeResumeTime;    // 释放技能凝固他人的恢复时间

        internal AbsorbDmgInfo absorbDmgInfo;

        internal BattleSpell normalSpell;       // 普攻技能
        internal BattleSpell manualActiveSpell; // 手动释放的技能


        internal Vector3IntFloat lastManualPos;      // 上次手动技能的释放地点，供AI使用
        internal uint lastDmgSpellTarget;    // 上个释放的技能的目标

        internal int minHpRateWin;        // 低血量胜率应该触发的最低血量
        internal int lastAddStunTimeMs;   // 上次增加击晕buff的时间，避免出现第一次没有造成击晕

        internal PandaHealChain pandaHealChain;     // 治疗熊治疗链

        internal bool isLeave;  // 是否脱离战斗，模拟挂机
        internal LeaveBattleData leaveBattleData;   // 脱离战斗数据

        internal int enterStopTime;     // 刚进战斗的不动时间

        internal Fixed64Vector3 enterMapStopPos = new Fixed64Vector3();    // 进战场的不动的坐标，离开战斗时使用，镜像战斗需要用其来替代原本的enterMapStopPos

        /// <summary>
        /// Example key: spell 1234 with buff 5 gives 1234*100+5 = 123405. Both maps use the same
        /// key scheme.
        /// </summary>
        internal Dictionary<long, CutSpellParam> cutSpellCdRateMap = new Dictionary<long, CutSpellParam>();        // 压缩时间值, key是：spellid*100+buffid
        internal Dictionary<long, CutSpellParam> cutSpellCdTimeMap = new Dictionary<long, CutSpellParam>();        // 压缩时间值, key是：spellid*100+buffid

        internal int featureConfigId; // 特征id
        internal int propConfigId;    // 属性配置id

        internal long hurtMaxDmg;        // 单次受到的最大伤害
        internal Dictionary<uint, OneHurtMaxDmg> hurtMaxDmgMap;

        /// <summary>
        /// Re-entry guard. While damage is being turned into shield, a nested conversion is skipped
        /// so the two cannot loop forever.
        /// </summary>
        internal bool doDmgToShield;    // 转护盾处理中，避免死循环

        internal bool samePriorityRandSpell;    // 相同优先级的技能随机选择

        /// <summary>
        /// Fixed at 100 slots, and each slot is null until a list is stored in it. An index outside
        /// 0..99 throws IndexOutOfRangeException.
        /// </summary>
        internal List<BattleBuff>[] buffEventMap = new List<BattleBuff>[100];

        internal Dictionary<BuffRemoveEvent, List<BattleBuff>> removeBuffEventMap = new Dictionary<BuffRemoveEvent, List<BattleBuff>>();

        internal List<HeroPropChgData> heroPropChgList = new List<HeroPropChgData>();   // 英雄属性变化
        internal PropIconData propIconData = new PropIconData();                             // 属性变化图标

        //* 属性统计
        internal Dictionary<int, List<IDValue64IL>> statisticsDict = new Dictionary<int, List<IDValue64IL>>();
        internal OneFightInfo fightInfo;

        // 属性加成
        internal Dictionary<CSPropIDType, ExtraPropMulObj> mulPropNodeMap = new Dictionary<CSPropIDType, ExtraPropMulObj>();    // 额外的属性乘数
        internal Dictionary<CSPropIDType, ExtraPropAddObj> addPropNodeMap = new Dictionary<CSPropIDType, ExtraPropAddObj>();    // 额外的属性增益
        internal int AtkSpeedModifyRate;        // 攻速修正
        internal long OneFrameAddTime;         // 一帧额外增加的时间

        internal EnterBattleType enterBattleType;     // 进场类型


        // 战斗记录
        internal Dictionary<uint, int> hurtTimeMap = new Dictionary<uint, int>();     // 对象编号 -> 打击次数

        /// <summary>
        /// A set, so repeated hits from the same object are recorded once. hurtTimeMap holds the
        /// actual counts.
        /// </summary>
        internal HashSet<uint> beHurtHeros = new HashSet<uint>();       // 被谁打击过

        /// <summary>
        /// Stored so a restore can reproduce the same starting normal-attack cooldown instead of
        /// drawing a new random value.
        /// </summary>
        internal int enterRandomNormalCd;     // 进场的随机普攻cd， 记录后方便无差异还原

        internal bool skipEnter; // 跳过进场逻辑

        internal OverflowStealShield overflowStealShield;       // 溢出护盾驱散 数据

        internal List<NextSpellExtraObj> nextNorAtkAddProp = new List<NextSpellExtraObj>();         // 下次普通攻击额外增加的属性
        internal List<NextSpellExtraObj> nextSpellAddProp = new List<NextSpellExtraObj>();          // 下次释放技能额外增加的属性

        /// <summary>
        /// Sets defaults before anything reads them: hurtSeq starts at 1, the collision radius
        /// defaults to 500, and the casting and AI helpers are built with this hero as their owner.
        /// </summary>
        internal BattleHero(BattleObj battle)
        {
            this.Battle = battle;
            this.hurtSeq = 1;
            ModelRadius = 500;
            noBlock = false;
            spellCastingInst = new BattleSpellCastingInst(this);
            aiData = new BattleHeroAIData(this);
            isHaveSurvieTime = false;
        }

        // 状态数据
        internal HeroState state = new HeroState();

        // 免疫状态
        internal HeroImmuneState immuneState = new HeroImmuneState();

        // 召唤单位列表
        internal List<BattleHero> summons = new List<BattleHero>();

        // 伤害转移列表
        internal List<IDValue32IL> dmgTransferList = new List<IDValue32IL>();

        internal TDHeroData tdHero = new TDHeroData();
    }

    internal class MagicFieldParam
    {
        public int survieTime;
    }

    /// <summary>
    /// Per-hero AI and movement state. It is created once in the BattleHero constructor and stays
    /// tied to that owner.
    /// </summary>
    internal class BattleHeroAIData
    {
        internal BattleHero _owner;

        internal HeroActionType _action;         // 当前动作

        internal int _destoryOnOwnerDie;    // 出现在魔法阵上的单位，死后自己魔法阵也销毁
        internal MagicFieldMoveType _magicFieldMoveType;    // 移动追踪类型
        internal MagicFieldDestroyEvent _magicFieldDestroyEvent; // 是否销毁触发事件
        internal int _magicFieldDestroyEventParam1;  // 是否销毁参数1 

        internal BattleHero _destination;    // 当前目的地
        internal BattleHero _targetInView;   // 攻击视野中的当前攻击目标
        internal BattleHero _nearestEnemyTarget;   // 最近的敌人（好像只有npc计算用到了->ScriptBase.GetObjIdByRange())

        internal List<BattleHero> _herosNeedSyncAttackTarget;   // 自己是召唤生物且追踪主角，如果有单体攻击需要强制同步目标

        // 移动规则相关
        internal Fixed64Vector3 _targetMovePos;      // 目标移动坐标   --> 如果需要对目标施放单体技能，需要移动过去攻击
        internal Fixed64Vector3 _targetInViewOldPos;     // _targetInView 目前位置
        internal bool _moving;                // 是否在移动中
        internal long _lastStartMoveTargetPosTime;   // 上次开始移动到目的地的时间

        // 绕圈规则
        internal int _moveDirType;         // 绕圈方向，1 逆时针，-1 顺时针
        internal int _moveRoundRadius;     // 实际绕圈数据
        internal int _moveRoundSpeed;      // 绕圈速度
        /// <summary>
        /// Working radius while an adjustment is in progress. _moveRoundRadius holds the value in
        /// use.
        /// </summary>
        internal int _newmoveRoundRadius;  // 调整过程中使用的
        internal int _moveRoundRadiusCheckTimeLeft;    // 调整绕圈半径时间

        internal int _selectTargetTimeLeft;     // 选择目标计时器
        internal int _forceNoMoveTimeLeft;      // 强制不移动计时
        internal int _moveTargetRecalcTimeLeft;     // 移动到目标时间刷新
        internal int _tryCalcSelectSpellTimeLeft;   // 尝试计算自动释放技能

        // 冲锋相关
        internal ChargeInfo _chargeInfo;
        internal List<BattleHero> _chargetEffectedTargets;

        internal int _skillMoveStartFrame;      // 因为技能效果移动的开始frame
        internal int _skillMoveTimeLeft;        // 因为技能效果移动的剩余时间
        internal Fixed64Vector3 _skillMoveVelocity;     // 因为技能效果移动的速度
        internal int _skillMoveSpellId;         // 类型为skill_move时，移动的spellId
        internal int _skillMoveSpellLv;
        internal uint _skillMoveCasterObjid;    // 类型为skill_move时，释放的角色id
        internal bool _skillMoveEndChangeFacing;    // 技能移动结束朝向改变 

        //子弹数据 ， 目标未死亡，让其跟踪目标，就有可能需要比较复杂的飞行路线了
        internal FlyAction _flyActionInfo;

        internal BattleHeroAIData(BattleHero owner)
        {
            this._owner = owner;
        }
    }

    /// <summary>
    /// One soul chain: the caster id and the buff that created it, plus the heroes it links.
    /// </summary>
    internal class SoulChainData
    {
        // 灵魂链数据
        public uint casterId;
        public int buffId;
        public int buffLevel;
        public List<BattleHero> heroList = new List<BattleHero>();
    }

    // 灵魂链上下文
    internal class SoulChainContext
    {
        public BattleObj battle;
        public BattleHero caster;
        public BattleHero target;
        public SpellCastParam castParam;
        public int hitIdx;
        public HurtDataOne hurt;
    }


    internal class TDMonsterSpawn
    {
        public int time;
        public int monsterId;
        /// <summary>
        /// A value of -1 in featureId or propId selects the default configuration instead of a
        /// specific id.
        /// </summary>
        public int featureId;   // 没有填-1， 表示用默认
        public int propId;      // 没有填-1， 表示用默认
        public int posX;
        public int posZ;
    }

    internal class TDMonsterWave
    {
        public TDMonsterSpawn[] spawns;
        public int spawnIndex;  // 当前刷新索引
    }

    internal class TDData
    {
        public int costValue;             // 金币值
        public TDMonsterWave[] waves;     // 怪物波次列表
        public int waveEndWaitTimeCfg;    // 波次结束等待时间
        /// <summary>
        /// Zero-based, so the first wave is waves[0]. endedWaveIndex records the finished wave
        /// separately.
        /// </summary>
        public int waveIndex;             // 当前波次 0开始
        public int waveStartTime;         // 波次开始时间
        public int waveEndStartTime;      // 开始等待结束时间
        public int endedWaveIndex;        // 结束的波次
    }

}
