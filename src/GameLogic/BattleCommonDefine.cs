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

}
