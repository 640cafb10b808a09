namespace ProtoCSClass
{
    public enum AchievementType
    {
        None = 0,
        RoleLevel = 1,
        FriendCount = 2,
        TotalRound = 3,
    }

    public enum ActivityPointStartType
    {
        None = 0,
        RealmOpen = 1,
    }

    public enum ActivityPointType
    {
        None = 0,
        CostDiamond = 1,
        CommDraw = 2,
        RaceDraw = 3,
        HeroWeapon = 4,
        FirstPay = 5,
        MonthlyCard1 = 6,
        MonthlyCard2 = 7,
        DailyTask = 8,
        VipExp = 9,
        UpPoolDraw = 10,
        CommanderDraw = 11,
    }

    public enum ActivityType
    {
        None = 0,
        FocusFacebook = 1,
        ContinueLogin = 2,
        ClientFinish = 3,
        DailyStat = 4,
        PayDiamondDaily = 5,
        LatestApk = 6,
        /// <summary>
        /// The numbering skips 7 and 8, so OnlineInTime starts at 9.
        /// </summary>
        OnlineInTime = 9,
        OnlineInTimeEx = 10,
    }

    public enum AddShieldSrc
    {
        ObjMaxHp = 0,
        SrcAtk = 1,
        SrcGrayHp = 2,
        SrcGrayHpAddAtk = 3,
        SpeicalBuffOwenr = 4,
        BuffOwnerAtk = 5,
        SrcInitHpMax = 6,
    }

    public enum AdjustOpType
    {
        None = 0,
        GoInto = 1,
        Leave = 2,
        ChangePos = 3,
    }

    public enum ArenaDetailInfoType
    {
        None = 0,
        RivalList = 1,
        RankList = 2,
        Record = 3,
        Friend = 4,
    }

    public enum ArenaRankType
    {
        /// <summary>
        /// Novice is 0, so a default-initialized value reads as Novice rather than as an empty
        /// rank.
        /// </summary>
        Novice = 0,
        Bronze = 1,
        Silver = 2,
        Golden = 3,
        Platinum = 4,
        Diamond = 5,
        King = 6,
        TopRank = 7,
    }

    public enum ArenaType
    {
        None = 0,
        Common = 1,
        Star = 2,
    }

    public enum ArmorResistance
    {
        None = 0,
        Physical = 1,
        Magic = 2,
    }

    public enum AutoChallengeState
    {
        None = 0,
        AutoChallengeing = 1,
        AutoChallengeStop = 2,
    }

    public enum BaseActivityRewardStatus
    {
        None = 0,
        Base = 1,
        Ex = 2,
        /// <summary>
        /// All is 3, the bitwise OR of Base (1) and Ex (2). The type has no Flags attribute, so
        /// ToString on 3 prints All and not "Base, Ex".
        /// </summary>
        All = 3,
    }

    public enum BaseActivityType
    {
        None = 0,
        Dungeon = 1,
        Dispatch = 2,
        BossNest = 3,
        MemoryCorridor = 4,
    }

    /// <summary>
    /// The values fall in sparse blocks: 1 to 34, then 899 to 1000, then groups from 1001 up to
    /// 1119. Every member has an explicit number, so gaps must stay as they are.
    /// </summary>
    public enum BattleIOType
    {
        None = 0,
        SetAutoFight = 1,
        HeroCastSpell = 2,
        GetPlayerBattleHeros = 3,
        HeroCastSpellSelectTest = 4,
        ResumePauseBattle = 5,
        CalcHeroProp = 6,
        GM = 7,
        CastSpellOnCltReq = 8,
        CastSpellOnSvrPermit = 9,
        PauseBattle = 14,
        HeroMoveInput = 15,
        TDHeroOutInput = 16,
        GetHeroPropInput = 27,
        CalcTeamPowerInput = 28,
        CalcEquipPowerInput = 29,
        SkipBattle = 30,
        PauseFrame = 31,
        GMGetHeroDebugInfo = 32,
        CancelCastSpell = 33,
        EndingMovieFinish = 34,
        /// <summary>
        /// The members ending in Out sit at 899, 998 and 999, below BattleInit at 1000. The number
        /// range alone therefore does not separate the names ending in Out from the rest.
        /// </summary>
        GMGetHeroDebugInfoOut = 899,
        ILRuntimeInitFinish = 900,
        SuperSpellFreezeOtherResume = 995,
        SuperSpellTimeFreeze = 996,
        SuperSpellTimeResume = 997,
        SetAutoFightOut = 998,
        PlayerBattleHerosOut = 999,
        /// <summary>
        /// BattleInit opens the block that starts at 1000. The next free numbers inside each later
        /// group (1007, 1015, 1026, ...) are the ones that keep that group contiguous.
        /// </summary>
        BattleInit = 1000,
        HeroHurt = 1001,
        HeroEnergyChange = 1002,
        HeroDie = 1003,
        HeroEnter = 1004,
        HeroLeave = 1005,
        BattleEnd = 1006,
        AddBuff = 1010,
        RemoveBuff = 1011,
        AddState = 1012,
        RemoveState = 1013,
        ChangeSpellRune = 1014,
        SpellBulletCreate = 1018,
        SpellBulletDestroy = 1019,
        SpellPrepare = 1020,
        SpellAttack = 1021,
        SpellHit = 1022,
        SpellInterrupt = 1023,
        SpellJump = 1024,
        SpellChargeEnd = 1025,
        SpellCDInfo = 1030,
        SpellCommonCDInfo = 1031,
        CastSpellResult = 1032,
        AddSpellOutput = 1033,
        CastSpellSelectTestResult = 1034,
        SpellAreaInfoOutput = 1035,
        ReplaceManualSpellOutput = 1036,
        StartMove = 1040,
        StopMove = 1041,
        TDWaveStart = 1050,
        TDWaveEnd = 1051,
        TDHeroCardInfo = 1052,
        TDHeroOutOutput = 1053,
        HeroProp = 1101,
        GetHeroPropOutput = 1102,
        CalcTeamPowerOutput = 1103,
        CalcEquipPowerOutput = 1104,
        HeroPropChangeOutput = 1105,
        HeroRageChange = 1106,
        HeroHideState = 1107,
        GlobalSignOutput = 1108,
        HeroPropIconList = 1109,
        SubDelayEnterTime = 1110,
        ActorPosSync = 1111,
        HeroStopState = 1112,
        CommanderEnergyChange = 1113,
        DissolveHealChange = 1114,
        BattleStageEnd = 1115,
        StageInitFinish = 1116,
        BattleGetStatisticsInput = 1117,
        BattleGetStatisticsOutput = 1118,
        BuffCdInfoOutput = 1119,
    }

    public enum BattleMatchCancelReason
    {
        /// <summary>
        /// PlayerCancel is the only member and it is 0, so a default-initialized value reads as
        /// PlayerCancel.
        /// </summary>
        PlayerCancel = 0,
    }

    public enum BuffEffectEvent
    {
        /// <summary>
        /// Members run without gaps from 0 to 64, then jump to Interval at 99 and Max at 100.
        /// </summary>
        None = 0,
        Create = 1,
        NormalSpellAttack = 2,
        EnemyAttackFriend = 3,
        EnemyAttackSelf = 4,
        FriendBlessSelf = 5,
        Kill = 6,
        SelfHurtEnemy = 7,
        SelfHealFriend = 8,
        PropChg = 9,
        SelfAttackEnemy = 10,
        FriendDie = 11,
        SelfDie = 12,
        BeNormalSpellAttack = 13,
        OnlySelfAlive = 14,
        StageStart = 15,
        AddAbnormalState = 16,
        BeAddAbnormalState = 17,
        CritHurt = 18,
        BeCritHurt = 19,
        BreakShield = 20,
        BeBreakShield = 21,
        EnemyHurtSelf = 22,
        GetEnergy = 23,
        HpChg = 24,
        LostHp = 25,
        BuffNumChg = 26,
        BuffRemove = 27,
        BeforeBeAttack = 28,
        DeadlyHit = 29,
        Knockback = 30,
        SkillMoveEnd = 31,
        Dodge = 32,
        ImmueControlSpell = 33,
        CastSpell = 34,
        NormalSpellCrit = 35,
        NormalSpellNoCrit = 36,
        ManualSpellKill = 37,
        SheilBuffRemove = 38,
        OneHurtAboveHpRate = 39,
        FriendKill = 40,
        PrepareCastSpell = 41,
        ChangeZhenQi = 42,
        HealCri = 43,
        DmgImmuneEx = 44,
        OnHealed = 45,
        BuffAddProp = 46,
        Block = 47,
        BeBlock = 48,
        AddBuff = 49,
        ReturnBattle = 50,
        BeforeCastSpell = 51,
        CastSpellToFriend = 52,
        SecondaryAttack = 53,
        BeSkillMoveEnd = 54,
        EnterMapEnd = 55,
        AutoSpellCrit = 56,
        SkillMoveBegin = 57,
        BeSkillMoveBegin = 58,
        HurtManyTarget = 59,
        SelfSummonKill = 60,
        ChargeBeBlock = 61,
        SkillBeInterrupt = 62,
        HurtSameTargetManyTimes = 63,
        CastDmgSpellToTarget = 64,
        Interval = 99,
        /// <summary>
        /// Max is 100, above every other member including Interval at 99. A new member numbered
        /// above 100 would exceed Max.
        /// </summary>
        Max = 100,
    }

    public enum BuffPropIconType
    {
        None = 0,
        AtkUp = 1,
        DefUp = 2,
        CriUp = 3,
        /// <summary>
        /// Up icons sit below DownBegin (10) and down icons above it. Each down icon is its up icon
        /// plus 10, e.g. AtkUp 1 and AtkDown 11, DefUp 2 and DefDown 12.
        /// </summary>
        DownBegin = 10,
        AtkDown = 11,
        DefDown = 12,
        CriDown = 13,
    }

    public enum BuffRemoveEvent
    {
        None = 0,
        CasterDead = 1,
        Move = 2,
        CastSpell = 3,
        NoEnergy = 4,
        BeControll = 5,
        OwnerLostHp = 6,
        NorSpellCri = 7,
        LinkHeroDead = 8,
        /// <summary>
        /// The members from 995 to 1000 form a block apart from 1 to 8, so the lower block can grow
        /// to 994 without colliding.
        /// </summary>
        DurationLimit = 995,
        ExecCountLimit = 996,
        GM = 997,
        SpellRemove = 998,
        OwnerDead = 999,
        System = 1000,
    }

    public enum BuffType
    {
        None = 0,
        Positive = 1,
        Negative = 2,
        Damage = 3,
        Control = 4,
        Shield = 5,
        DissolveHeal = 6,
        /// <summary>
        /// ShowCd (98) and Other (99) sit apart from the contiguous 0 to 6.
        /// </summary>
        ShowCd = 98,
        Other = 99,
    }

    public enum BuffType2
    {
        None = 0,
        ReduceDefense = 1,
        Dot = 2,
        Shield = 3,
        AddSpeed = 4,
        AddAttack = 5,
        BeDown = 6,
        ForceMove = 7,
        StrongDisarm = 8,
        NoMove = 9,
        Stun = 10,
        Taunt = 11,
        Silence = 12,
        Sleep = 13,
        HealToDmg = 14,
        NoSelected = 15,
        ImmuneBeControlled = 16,
        NoEnergy = 17,
        ImmuneDamage = 18,
        OnlyCastActive = 19,
        ActiveNoMove = 20,
        ImmuneControllCanMove = 21,
        Disarm = 22,
        SubSpeed = 23,
        SubAttack = 24,
        AddDefense = 25,
        AddBeDmg = 26,
        SubBeDmg = 27,
        AddBePhysicalDmg = 28,
        SubBePhysicalDmg = 29,
        AddBeMagicDmg = 30,
        SubBeMagicDmg = 31,
        AddHit = 32,
        SubHit = 33,
        AddBlockRate = 34,
        SubBlockRate = 35,
        AddBlockPower = 36,
        SubBlockPower = 37,
        AddUncri = 38,
        SubUncri = 39,
        AddCriRate = 40,
        SubCriRate = 41,
        AddCriPower = 42,
        SubCriPower = 43,
        AddStealRate = 44,
        SubStealRate = 45,
        AddHeal = 46,
        SubHeal = 47,
        AddBeHeal = 48,
        SubBeHeal = 49,
        AddGetEnergyRate = 50,
        SubGetEnergyRate = 51,
        /// <summary>
        /// Max is 52, one past the last member SubGetEnergyRate (51). With no gaps, that equals the
        /// count of members 0 to 51. A member added before Max needs Max raised to keep this.
        /// </summary>
        Max = 52,
        /// <summary>
        /// Bounds used by HeroImmuneStateSvc: valid ids lie strictly between TYPE1_NOMAL (None)
        /// and TYPE2_COUNT (Max), which also sizes its counter array.
        /// </summary>
        TYPE1_NOMAL = None,
        TYPE2_COUNT = Max,
    }

    public enum CSBattleResultType
    {
        /// <summary>
        /// None is 0, so a result that was never set reads as None rather than Success or Failed.
        /// </summary>
        None = 0,
        Success = 1,
        Failed = 2,
        FailedTimeout = 3,
    }

    public enum CSBattleType
    {
        None = 0,
        Mainland = 1,
        Arena = 2,
        Simulator = 3,
    }

    public enum CSErrCode
    {
        /// <summary>
        /// Codes are grouped by numeric range, and the largest, 131466, fits easily in the int
        /// underlying type. A new code belongs in the range of its group.
        /// </summary>
        None = 0,
        Fail = 1,
        /// <summary>
        /// These three codes sit at 9997 to 9999, just below FunctionClose at 10000 where the 10000
        /// block begins.
        /// </summary>
        LastAsynOpNotFinish = 9997,
        NeedCostDiamondAsyn = 9998,
        SysFailure = 9999,
        FunctionClose = 10000,
        NeedGoodsNotExist = 10001,
        NameIllegalChar = 10002,
        FreezePlayer = 10016,
        AlreadyReward = 10017,
        TaskNotExist = 10018,
        TaskNotFinish = 10019,
        GetRewardConditionError = 10020,
        TaskAlreadyExist = 10021,
        TaskGroupAlreadyExist = 10022,
        ThisTaskTypeCannotGiveUp = 10023,
        TaskAlreadyHandover = 10024,
        ChipNotCompatible = 10029,
        ServerIsStopping = 10030,
        NotEnoughItem = 10031,
        TimingDrawNotTime = 10032,
        TimingDrawAlreadySuccess = 10033,
        MaxHeroList = 10034,
        NotEnoughSpace = 10035,
        NoThisHero = 10036,
        LvLimitStar = 10037,
        LvLimitSys = 10038,
        StarLimitSys = 10039,
        CostHeroNotExist = 10040,
        CostHeroNotSameStar = 10041,
        CostHeroNotSameID = 10042,
        CostHeroNotEnough = 10043,
        CostChipNotEnough = 10044,
        CostDiamondNotEnough = 10045,
        LevelNotEnough = 10046,
        LoginRepeat = 10047,
        LoginGameDie = 10048,
        HeroTalentMaxSteps = 10049,
        HeroTalentAwakeFail = 10050,
        BuyTimesNotEnough = 10051,
        EnergyMax = 10052,
        EnergyNotEnough = 10053,
        HeroRenownAlreadyUnLock = 10054,
        EquipmentOpTakeOff = 10055,
        ProfessionNotMatch = 10056,
        EquipEnchantNotExist = 10057,
        PosNotMatch = 10058,
        NotEnoughEquipSpace = 10059,
        NotYourTurn = 10060,
        SpellNotAvailable = 10061,
        UnableToReachDest = 10062,
        InvalidCastTarget = 10063,
        NotEnoughAp = 10064,
        NotEnoughApToMoveToDest = 10065,
        TargetIsTooFar = 10066,
        TargetIsNotInView = 10067,
        NoneTargetConfigured = 10068,
        CanNotMove = 10069,
        NotEnoughExpPoll = 10070,
        NotEnoughUpPoolCoin = 10071,
        NotEnoughHighDrawCoin = 10072,
        NotEnoughStarCoin = 10073,
        NotEnoughUnionCoin = 10074,
        InvalidToken = 10075,
        InvalidAccount = 10076,
        ResetGame = 10077,
        NotEnoughOtherCoin = 10078,
        /// <summary>
        /// 11000 starts the item and shop block, running to 11015.
        /// </summary>
        ItemNotExist = 11000,
        ItemDeleteNotExpire = 11001,
        PlayerMailNotSpace = 11002,
        MarketShopNotExist = 11003,
        MarketShopMaxRefreshTimes = 11004,
        NotSameGoodsID = 11005,
        GoodsTypeError = 11006,
        TargetNotExist = 11007,
        NotActivateFail = 11008,
        ConditionNotReach = 11009,
        RenownLvNotReach = 11010,
        NeedSpecifiedHero = 11011,
        InCoolingTime = 11012,
        MaxLimitSys = 11013,
        HeroStarTanlentPreLv = 11014,
        HeroStarTanlentStat = 11015,
        /// <summary>
        /// 11020 starts the friend block, running to 11033.
        /// </summary>
        NotFriend = 11020,
        RefuseAllFriend = 11021,
        TargetFriendListIsFull = 11022,
        InsertFriendOpList = 11023,
        FriendOpListIsFull = 11024,
        SelfFriendListIsFull = 11025,
        AlreadySendGift = 11026,
        SendLimit = 11027,
        RecvLimit = 11028,
        NoGift = 11029,
        TryGetFriendOpLater = 11030,
        InTargetBlacklist = 11031,
        InSelfBlacklist = 11032,
        NotBlacklist = 11033,
        /// <summary>
        /// 11050 to 11058 hold the battle codes, mostly named as mismatches between two results of
        /// one battle.
        /// </summary>
        MainlandNotEnter = 11050,
        BattleTimeout = 11051,
        BattleResultNotEqual = 11052,
        TotalFrameNotEqual = 11053,
        FightHeroNotEqual = 11054,
        HeroPropNotEqual = 11055,
        TotalDamageNotEqual = 11056,
        BattleVersionError = 11057,
        LowBattleVersion = 11058,
        /// <summary>
        /// From here codes have six digits: 1002xx, 1003xx, 1006xx and 1044xx.
        /// </summary>
        PlayerWaitLogin = 100202,
        FunctionNotOpen = 100203,
        AlreadySign = 100300,
        NoSignReward = 100301,
        PayInvalidTime = 100601,
        PayBuyCountLimit = 100602,
        PayConsumeItemLimit = 100603,
        PayVipLimit = 100604,
        PayItemNotValid = 100605,
        PayMainlandLimit = 100606,
        PaySystemIdLimit = 100607,
        PayPlayerLvLimit = 100608,
        PayMoneyNotEqual = 100609,
        PayItemIdNotEqual = 100610,
        PayItemOrderNotFinish = 100611,
        MailNotExist = 104401,
        MailAlreadyGot = 104402,
        MailOpNotFinish = 104403,
        /// <summary>
        /// 120001 starts the Mainland block. 1201xx holds the draw and talent codes.
        /// </summary>
        MainlandNoTimes = 120001,
        MainlandNoLimitPass = 120002,
        MainlandHeroNotExit = 120003,
        MainlandHeroSame = 120004,
        MainlandRaidNoPass = 120005,
        MainlandRaidTypeError = 120006,
        MainlandRaidTimesError = 120007,
        MainlandChapterNotEnough = 120008,
        MainlandChapterHaveReceive = 120009,
        MainlandNoBattleHero = 120010,
        MainlandNoMathBattleHero = 120011,
        MainlandHeroTooMuch = 120012,
        MainlandNoAllowedLeaveHero = 120013,
        MainlandNoAllowedBattleHero = 120014,
        MainlandHeroNotMove = 120015,
        MainlandThePosMustTheHero = 120016,
        MainlandNoNextChapter = 120017,
        MainlandNoPassChapter = 120018,
        MainlandNoOpenTime = 120019,
        DrawOneNotEnougtTimes = 120101,
        DrawTenNotEnougtTimes = 120102,
        LvLimitByPlayerLv = 120103,
        TalentLevelNotEnough = 120104,
        TalentSpellIsCover = 120105,
        TalentLastNeedUnlock = 120106,
        TalentWeightBeyond = 120107,
        TalentSpellsCountEnough = 120108,
        UpPoolChange = 120109,
        DrawTimeLimit = 120110,
        /// <summary>
        /// 130001 starts the arena block. RtpvpIsNotOpen at 130014 lies inside it despite lacking
        /// the Arena prefix.
        /// </summary>
        ArenaRoleNotExist = 130001,
        ArenaGetRoleInfo = 130002,
        ArenaAdjustHeroInfo = 130003,
        ArenaAdjustHeroNum = 130004,
        ArenaFindHeroFailed = 130005,
        ArenaChallengeExceedMaxTime = 130006,
        ArenaFindVideoNull = 130007,
        ArenaChallengeInfoOverTime = 130008,
        ArenaUseChallengeTicket = 130009,
        ArenaGetRankList = 130010,
        ArenaChallengeSubmitSelfArmy = 130011,
        ArenaChallengeSubmitEnemyUnmatch = 130012,
        ArenaPlayerNotOnPvpRankList = 130013,
        RtpvpIsNotOpen = 130014,
        ArenaNotOpen = 130015,
        ArenaBeenReward = 130016,
        ArenaNotEnougtTimes = 130017,
        ArenaRivalNotExist = 130018,
        ArenaCouponCostDiamond = 130019,
        ArenaBattleTypeError = 130020,
        ArenaBattleIDError = 130021,
        ArenaRecordInfoNotExist = 130022,
        ArenaRevenged = 130023,
        ArenaNotDefencer = 130024,
        ArenaIntegralCondition = 130025,
        ArenaIntegralRewarded = 130026,
        /// <summary>
        /// From 130500 each feature takes its own hundred, e.g. task 1305xx, equipment 1306xx and
        /// hangup 1307xx. From 131401 groups step by ten.
        /// </summary>
        TaskTooFarNpcDisance = 130500,
        TaskOutofMissionArea = 130501,
        TaskPreviousQuestNotFinish = 130502,
        TaskNotInTheDesignatedTime = 130503,
        TaskNonexistentAssociations = 130504,
        TaskInvaildTaskID = 130505,
        TaskInvaildTimeBlock = 130506,
        TaskNonsupportCompleteWays = 130507,
        EquipmentHasBeenIntensify = 130601,
        EquipmentHasBeenPutOn = 130602,
        EquipmentNoThisEquipment = 130603,
        EquipmentHeroStartNotEnough = 130604,
        HangupNoQuickTimes = 130701,
        HangupNoFreeQuickTimes = 130702,
        HangupBoxLevelError = 130703,
        HangupBoxLevelUpLimit = 130704,
        HangupBoxMainlandLimit = 130705,
        DungeonNessaryNotComplete = 130801,
        DungeonIsLastLayer = 130802,
        DungeonNotEnoughKeys = 130803,
        DungeonNotUnlock = 130804,
        DungeonEventIsFinished = 130805,
        DungeonEventNoComplete = 130806,
        ChatTargetOffLine = 130901,
        ChatWorldChatCd = 130902,
        RankStopUpdate = 131001,
        RankScoreLimit = 131002,
        RankTypeError = 131003,
        RankLessOld = 131004,
        ArtifactExist = 131101,
        UnionHaveUnion = 131201,
        UnionReName = 131202,
        UnionNoExit = 131203,
        UnionInfoChange = 131204,
        UnionApplyFull = 131205,
        UnionMemberFull = 131206,
        UnionApplyLevelLimit = 131207,
        UnionApplyPowerLimit = 131208,
        UnionImportantPost = 131209,
        UnionApplyHadDeal = 131210,
        UnionLeaderCanNotResign = 131211,
        UnionPermissionDenied = 131212,
        UnionProfessionFull = 131213,
        UnionNoLoad = 131214,
        UnionNameLenthError = 131215,
        UnionNoticeLenthError = 131216,
        UnionJoinCd = 131217,
        UnionTargetJoinCd = 131218,
        UnionActiveNotEnough = 131219,
        UnionHurtIsExist = 131220,
        LeaveUnionBossCd = 131221,
        DispatchUpdateFail = 131301,
        DispatchTaskCountZero = 131302,
        DispatchHeroRepeat = 131303,
        DispatchHeroNoExit = 131304,
        DispatchTaskNoExit = 131305,
        DispatchHeroNotEnough = 131306,
        DispatchHeroOver = 131307,
        DispatchHeroStarDissatisfy = 131308,
        DispatchTaskStateError = 131309,
        DispatchNotFinishTask = 131310,
        DispatchNotCanTakeTask = 131311,
        DispatchNotCanUpdateTask = 131312,
        DispatchHeroRaceDissatisfy = 131313,
        LineupRecommendNotLineup = 131401,
        LineupRecommendAwardStepError = 131402,
        LineupRecommendScoreNotEnough = 131403,
        SysUnlocked = 131411,
        SysCanNotUnlock = 131412,
        SysNotUnlock = 131413,
        BaseActivityNotOpen = 131421,
        BaseActivityNotTask = 131422,
        BaseActivityNotFinish = 131423,
        BaseActivityNotReward = 131424,
        IconFrameNotVaildID = 131431,
        IconFrameNotHad = 131432,
        TreasureNoExistent = 131441,
        TreasurePartNoExistent = 131442,
        TreasurePartNoUnlock = 131443,
        TreasurePartLvLimit = 131444,
        TreasurePartMaxStar = 131445,
        TreasureMaxSkillLv = 131446,
        TreasureMinLv = 131447,
        PassCardTaskNoData = 131451,
        PassCardTaskNoTask = 131452,
        PassCardTaskReceived = 131453,
        PassCardTaskNoNewTask = 131454,
        CommanderNoData = 131461,
        CommanderMaxLv = 131462,
        CommanderCostErr = 131463,
        CommanderLock = 131464,
        TujianAlreadyReward = 131465,
        /// <summary>
        /// AutoChallengeing here is 131466, while AutoChallengeState.AutoChallengeing is 1. The two
        /// are separate types, with no implicit conversion between them.
        /// </summary>
        AutoChallengeing = 131466,
    }
}
