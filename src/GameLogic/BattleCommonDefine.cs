using System.Collections.Concurrent;

namespace GameLogic
{
    /// <summary>
    /// Max is one above the last real type. Keep it last when adding members.
    /// </summary>
    internal enum AddPropType
    {
        None = 0,
        Dmg = 1,
        CriRate = 2,
        CriPower = 3,
        IgnoreDefRate = 4,
        Max = 5,
    }

    public enum ExtraBuffTargetType
    {
        None = 0,
        Friend = 1,
        Enemy = 2,
    }

    internal enum DmgImmuneHpLimitType
    {
        Fixed = 0,
        Rate = 1,
    }

    /// <summary>
    /// AllDmg covers every hit, SpellDmg only spell damage. Max bounds the valid values.
    /// </summary>
    internal enum DmgImmuneType
    {
        AllDmg = 0,
        SpellDmg = 1,
        Max = 2,
    }

    internal enum BaseDamgeCalType
    {
        Common = 0,
        AddCasterZhenQiRate = 1,
        TransParamRecordRate = 2,
        PointBuffLayer = 3,
    }

    internal enum SpecialStatisticsType
    {
        None = 0,
        MaxBuffLayer = 1,
        DmgTargetBuffType = 2,
        DmgCritical = 3,
        Steal = 4,
        OnHurtByOther = 5,
    }

    // 影响伤害计算的类型
    internal enum DamageInfluenceType
    {
        min = 0,
        relativeProp = 1,               // 相对属性
        soulChain = 2,                  // 灵魂锁链(仅沙漠侠士)
        norSpellProp = 3,               // 普攻技能属性差(仅铁匠和燃血)
        spellExtraProp = 4,             // 技能自带属性差(如命运之路)
        shieldGain = 5,                 // 获取护盾加成(命运之路黑磨坊)
        max = 6,
    }

    // 影响伤害计算的条件
    internal enum DamageInfluenceCond
    {
        none = 0,
        targetId = 1,                    // 指定英雄id
        targetHpLessRate = 2,            // 目标生命百分比低于
    }

    // 影响伤害值调整的类型
    internal enum DamageEffectSpellType
    {
        all = 0,                        // 适用所有技能
        normalAtk = 1,                  // 适用普攻技能
    }

    internal enum RelicListenEvent
    {
        None = 0,
        KillHero = 1,           // 击杀英雄（主角不算）
        FriendHeroDead = 2,     // 大陆的副本波次，我方英雄全部死亡 
        RaidWin = 3,            // 固定副本挑战胜利
        Max = 4,
    }

    /// <summary>
    /// All and AllEnemy sit apart from the two sides at 9 and 10. Adding a side below 9 does not
    /// collide with them.
    /// </summary>
    internal enum BattleSide
    {
        None = 0,
        SideA = 1,
        SideB = 2,
        All = 9,
        AllEnemy = 10,
    }

    // 哪些技能触发特效。自动技能也遵循该规则
    internal enum EffectSpellType
    {
        All = 0,                // 全适用
        OnlyNormalSpell = 1,    // 仅普攻
        OnlyManualSpell = 2,    // 仅手动技能（普攻也算手动技能）
        OnlyAutoApell = 3,      // 仅自动
        ManualOrAutoApell = 4,  // 自动技能，手动技能分别记录次数
    }

    internal enum BuffCastTargetType
    {
        None = 0,
        BuffOwner = 1,          // buff的持有者
        BuffCaster = 2,         // buff的释放者
        EventActiveSide = 3,    // buff事件的发起者
        EventPassiveSide = 4,   // buff事件的目标对象
        UseEffectTarget = 5,        // 使用技能的目标，仅AttackBuff有效
    }


    /// <summary>
    /// Same stages as SpellCastStatus, but each value is one higher because of None = 0. Do not
    /// cast one to the other.
    /// </summary>
    internal enum SpellCastStage
    {
        None = 0,
        Prepare = 1,
        Attack = 2,
        Hit = 3,
    }

    internal enum SignCreateType
    {
        Caster = 0,
        Buff = 1,
        Target = 2,
    }

    internal enum SpellCastOrientation
    {
        None = 0,
        Target = 1,                 // 施法目标
    }

    internal enum BattleResultType
    {
        None = 0,
        Success = 1,
        Failed = 2,
        FailedTimeout = 3,
    }

    /// <summary>
    /// Values 1–9 are unused. The update phases start at 10.
    /// </summary>
    internal enum ScriptPerfRecordId
    {
        OneFrame = 0,
        UpdateBegin = 10,
        LogicUpdate = 11,
        UpdateEnd = 12,
        SyncPos = 13,
        SpellEffect = 14,
        BuffEffect = 15,
        CreateBuff = 16,
        BuffEvent = 17,
        UpdateAllHero = 18,
        UpdateMainlandFinish = 19,
        UpdateBuff = 20,
        UpdateAI = 21,
        UpdateSpell = 22,
        UpdateMapActorMove = 23,
        UpdateDeadHero = 24,
        CalcFrame = 25,
        UpdateSpellCD = 26,
        SyncPosFacFromActor = 27,
        PropSet = 28,
        SyncPosHero = 29,
        SyncPosBullet = 30,
        GetManualTarget = 31,
        SP1 = 32,
        SP2 = 33,
        SP3 = 34,
        SP4 = 35,
    }

    /// <summary>
    /// There is no zero member, so default(HeroDieReson) names no reason.
    /// </summary>
    internal enum HeroDieReson
    {
        Kill = 1,
        SurvieTimeLimit = 2,
        SKillRemove = 3,
        CreatorDie = 4,
    }

    internal enum HeroActionType
    {
        EnterMap = 0,
        Idle = 1,
        MoveToTargetPos = 2,
        Attacking = 3,
        Charge = 4, //冲锋,广义
        Jump = 5,   //起跳
        KnockBack = 6, //击退
        Fly = 7,
    }

    // 技能类型
    internal enum SpellCastTargetType
    {
        None = 0,
        Enemy = 1,
        Friend = 2,
        Self = 3,
        FriendExcludeSelf = 4,
        All = 5,
        AllExcludeSelf = 6,
        SpecialSummon = 7,
    }

    internal enum SpellCastPosType
    {
        Target = 0,         // 必须指定单位目标
        TargetPosition = 1, // 可指定单位目标或位置
        AnyPosition = 2,    // 可指定地方坐标
        AnyDirection = 3,   // 朝向
    }

    internal enum HeroColorType
    {
        None = 0,
        Green = 1,
        Blue = 2,
        Purple = 3,
        Gold = 4,
        Red = 5,
        Diamond = 6,
        Black = 7,
    }

    internal enum BuffRelationType
    {
        Refresh = 0,
        AddLayer = 1,
        Unique = 2,
        Replace = 3,
        AddTime = 4,
    }

    /// <summary>
    /// Starts at 1, so 0 matches no rule.
    /// </summary>
    internal enum PosGroupRule
    {
        PointPos = 1,
        ForwardSectorRandom = 2,
        PointPosAndFacing = 3,
        BackSectorRandom = 4,
        RelativeToCasterOffset = 5, // 相对施法者的坐标
    }

    internal enum MagicFieldMoveType
    {
        None = 0,
        MoveToTarget = 1,
        MoveBackAndForth = 2,
        MoveToPosGroup = 3,
        MoveRoundOwner = 4,
        InitRandomPos = 5,
        InitPosGroup = 6,
        NoMoveSetAiTarget = 7,
        MoveToCenterPos = 8,
        CommonMoveRoundOwner = 9,   // 环绕延后，清除物理对象死亡光波
        MoveRoundPos = 10,          // 环绕坐标点旋转
    }

    internal enum MagicFieldDestroyEvent
    {
        None = 0,
        DamageEnemy = 1,
        NoEnemyAround = 2,
        OwnerBeControled = 3,
        ArriveTargetPos = 4,        // 到达目标位置
    }

    internal enum ChooseSpellWay
    {
        All = 0,        // 全部
        PointSpell = 1, // 只选择指定技能
        OnlyAuto = 2,   // 只选自动技能
    }

    internal enum ChooseTypeRange
    {
        All = 0,        // 全部
        OnlySrcHero = 1, // 只选择原始英雄
    }

    internal enum CommanderHeroCardType
    {
        None = 0,
        AddLv = 1,
        AddProp = 2,
    }

    /// <summary>
    /// Starts at 0 with no None member, unlike SpellCastStage.
    /// </summary>
    internal enum SpellCastStatus
    {
        Prepare = 0,        // 前摇
        Attack = 1,         // 出手
        Hit = 2,            // 命中
    }

    // 技能生效改动修改枚举
    public enum CastDealType
    {
        hurtAddBuff = 1,            // 命中增益层数的debuff施加条件
        XLZLEffectA = 2,            // 天赋&命运之路
        XLZLEffectB = 3,            // 天赋
    }

    internal enum BattleProfType
    {
        None = 0,
        Warrior = 1,
        Ronin = 2,
        Priest = 3,
        Max = 4,
    }

    internal enum BuffAttackIdType
    {
        Caster = 0,
        Owner = 1,
        ParamAttack = 2,
    }

    internal enum ChgEnergyReason
    {
        Unknow = 0,
        BeHurt = 1,
        KillEnermy = 2,
        CastSpell = 3,
        EnergyCfg = 4,
        SkillEffect = 5,
    }

    internal enum MainlandCombatType
    {
        Normal = 0,
        TowerDefense = 1,
    }

    /// <summary>
    /// Max is one above the last script id. Keep it last when adding a script.
    /// </summary>
    internal enum MainlandScriptID
    {
        None = 0,
        Hangup = 1,
        NewbieXiuXing = 2,
        NewbieSpell = 3,
        Dungeon = 4,
        SummonFirstHero = 5,
        ManyStageRaid = 6,
        Max = 7,
    }

    /// <summary>
    /// Comparison operator of a spell condition (SpellConditionSvc.CompareValue): the sign of v1
    /// against v2, so -1 asks for less than and 1 for greater than.
    /// </summary>
    internal enum Rop
    {
        LE = -2,
        LT = -1,
        EQ = 0,
        GT = 1,
        GE = 2,
    }

    /// <summary>
    /// Equality operator of a spell condition (SpellConditionSvc.CheckEqual). Like the has-buff
    /// flags, a nonzero value asks for a match.
    /// </summary>
    internal enum Eop
    {
        NE = 0,
        EQ = 1,
    }

    /// <summary>
    /// Shape of an effect's target area (EffectDesc.areaType, SpellDesc.testEffectAreaType). P2P
    /// is the single-target hit; None and NONE both mean no shape.
    /// </summary>
    internal enum EffectAreaType
    {
        None = 0,
        NONE = 0,
        P2P = 1,                // 点对点, 单体
        Circle = 2,             // 圆形
        Rect = 3,               // 矩形
        Sector = 4,             // 扇形
        SectorWithSelect = 5,
        Tricyclic = 6,          // 三个圆
        CircleOffset = 7,
        RectWithSelect = 8,
        TYSWSelect = 9,
        RectWithBuffOwner = 10,
        ZAxlesRange = 11,
        SelectCamp = 12,
    }

    /// <summary>
    /// Centre of a Circle area (EffectDesc.areaParam2). 0 keeps the resolved target point.
    /// </summary>
    internal enum Efft_SPAreaCircle
    {
        CX_Caster = 1,          // 施法开始时施法者所在位置
        CX_CopyTarget = 2,      // 施法者当前位置
    }

    /// <summary>
    /// Direction of a Sector area (EffectDesc.areaParam3). 0 aims at the resolved target point.
    /// </summary>
    internal enum Efft_SPAreaSector
    {
        SX_CasterFacing = 1,    // 施法者朝向
    }

    /// <summary>
    /// The row of a lineup slot pair, also the index into the per-row counts: LineupPos 1-2 is
    /// Front, 3-4 Mid and 5-6 Back ((LineupPos - 1) / 2).
    /// </summary>
    internal enum BattleSceneGridRow
    {
        Front = 0,
        Mid = 1,
        Back = 2,
    }

    /// <summary>
    /// The extra lineup slot three rows behind the centre, where a boss stands.
    /// </summary>
    internal enum BossLinePosIndex
    {
        BossLinePos = 10,
    }

    /// <summary>
    /// MainlandDesc.mainlandType values the battle tells apart.
    /// </summary>
    internal enum MainlandType
    {
        Mainland_hangup = 1,        // 挂机
        Mainland_Dungeon = 2,       // 副本
        Mainland_Endless = 3,       // 无尽
        Mainland_Wilderness = 4,    // 荒野
        Mainland_Abyss = 5,         // 深渊
    }

    /// <summary>
    /// MainlandDesc.scriptId of mainlands whose rules live outside ScriptMgr's battle scripts
    /// (those are MainlandScriptID 1 to 6).
    /// </summary>
    internal enum MainlandTypeScriptId
    {
        ArenaIntegralScript = 7,    // 积分竞技场
    }

    /// <summary>
    /// MainlandDesc.passConditionType / failConditionType. 0 means no condition.
    /// </summary>
    internal enum MainlandFinishCondition
    {
        SpecialHero = 1,        // 指定英雄(descId)全部死亡
        NpcHero = 2,            // 指定NPC英雄死亡
        DescIdHpLess = 3,       // 保护英雄: 血量不低于passConditionParam2, 由技能判定胜利
        SpecialMonsterEx = 4,   // 指定怪物死亡(死亡列表)
    }

    /// <summary>
    /// Monster ids the battle creates by itself.
    /// </summary>
    internal enum MonsterDescID
    {
        Abyss = 90001,          // 深渊事件首领, 怪物与特性同id
    }

    /// <summary>
    /// The view action reported for a hero (BattleHeroExt.GetViewAction).
    /// </summary>
    internal enum ViewAction
    {
        Units_Idle = 0,
        Units_Move = 1,
        Units_Skill = 2,
    }

    /// <summary>
    /// How SpellEffectChangeSurvie changes a summon's lifetime (param1).
    /// </summary>
    internal enum SurvieOperateType
    {
        Increase = 1,           // 增加 param2
        Set = 2,                // 设为 param2
    }

    /// <summary>
    /// HurtDataOne.specialState: 0 for a plain record.
    /// </summary>
    internal enum SpecialState
    {
        Immuned = 1,            // 免疫, 未掉血
    }

    /// <summary>
    /// HurtDataOne.type of records that only show new values: MaxPropChange carries the new Hp and
    /// HpMax without a hit, under the hero prop IO type.
    /// </summary>
    internal enum HurtShowType
    {
        MaxPropChange = 1101,   // BattleIOType.HeroProp
    }

    /// <summary>
    /// How a buff added by an effect updates a copy already on the target. None, the only mode,
    /// leaves it to the relation in the buff's own desc.
    /// </summary>
    internal enum E_BuffUpdateMode
    {
        None = 0,
    }

    /// <summary>
    /// AbsorbDmgInfo.absorbDmgType: which hits a damage-to-save buff takes in.
    /// </summary>
    internal static class DmgToSaveType
    {
        public const int None = 0;              // 全部
        public const int CanAbsorbSpellId = 1;  // 仅指定技能(absorbDmgParam1)
    }

    /// <summary>
    /// BattleSpell.isInstant and other yes/no config columns.
    /// </summary>
    internal static class YesOrNoEnum
    {
        public const int No = 0;
    }

    /// <summary>
    /// ISpellObj.IsDirectional: Attack marks a spell that hits along a direction.
    /// </summary>
    internal static class SpellDirectionalAttack
    {
        public const int Attack = 1;
    }

    /// <summary>
    /// Result of the cast checks such as BattleSpellSvc.CheckSpellCastTarget: 0 passes, any other
    /// value fails.
    /// </summary>
    internal static class FormulaResult
    {
        public const int Success = 0;
    }

}
