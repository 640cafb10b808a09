namespace GameLogic
{
    /// <summary>
    /// Members carry explicit numbers, so reordering or inserting names does not shift existing
    /// values. Changing a number changes the meaning of any value already stored or exchanged. 52
    /// is not assigned between 51 and 53.
    /// </summary>
    internal enum SpellConditionType
    {
        /// <summary>
        /// None is 0, which is also default(SpellConditionType), so an unset field reads as None.
        /// </summary>
        None = 0
       ,CasterTargetPropCmp = 1
       ,TargetDebuffNum = 2
       ,TargetHpRate = 3
       ,TargetObjId = 4
       ,TargetProf = 5
       ,CasterBuffId = 6
       ,TargetBuffId = 7
       ,TargetNotCaster = 8
       ,TargetNotCastTarget = 9
       ,NoFriendAround = 10
       ,CasterTargetHpRateCmp = 11
       ,TargetDescId = 12
       ,TargetHeroType = 13
       ,CasterHpRate = 14
       ,DescIdHeroCountLess = 15
       ,DescIdHeroCountEQ = 16
       ,DescIdHeroCountMore = 17
       ,TargetHeroSide = 18
       ,CastSpellId = 19
       ,TargetRace = 20
       ,EnemyAroundGE = 21
       ,OwnerBuffId = 22
       ,TargetPropMore = 23
       ,TargetPropLess = 24
       ,BuffIdEnemyNumLess = 25
       ,SummonCount = 26
       ,CasterBuffType2 = 27
       ,TargetBuffType2 = 28
       ,EnemyAroundLE = 29
       ,SummonId = 30
       ,TargetHasSign = 31
       ,TargetNoSign = 32
       ,OddsDoubleByHpRate = 33
       ,LeastHp = 34
       ,SameLineHeroNum = 35
       ,CasterHasBuffAttack = 36
       ,TargetHasShieldBuff = 37
       ,TargetBuffLayer = 38
       ,InTargetAtkRange = 39
       ,CasterAtkRate = 40
       ,TargetBeControl = 41
       ,TargetIsCreatorEnemy = 42
       ,CasterBuff1OrTargetBuff2 = 43
       ,CasterBuff1AndTargetBuff2 = 44
       ,TargetReboundStartHero = 45
       ,CasterEnergy = 46
       ,TargetEnergy = 47
       ,LatelyStun = 48
       ,XXFThrowCondition = 49
       ,IsPointLine = 50
       ,OwmerLostHpRateDuration = 51
       ,TargetInState = 53
       ,IsSameLine = 54
       ,CasterActiveSpell = 55
       ,CasterBuffType = 56
       ,TargetBuffType = 57
       ,TargetCastingSpell = 58
       ,TargetISAiTarget = 59
       ,CasterFacingNoAliveEnemy = 60
       ,CasterEnemyNotBuffGroup = 61
       ,CasterFriendNotBuffGroup = 62
       ,TargetRangeType = 63
       ,EventCasterNotBuffCaster = 64
       ,HaveBuffGroupAnyone = 65
       ,TriggerEgg = 66
       ,DistTargetToHisAi = 67
       ,TargetRadiusHasBuffFriend = 68
       ,CasterHasTargetSign = 69
       ,InSide = 70
       ,TatgetNoBuffGroupAnyone = 71
       ,TargetInFrontOfCaster = 72
       ,TargetToCasterDist = 73
       ,TargetAroundHaveEnemy = 74
       ,CasterRuneAbove = 75
       ,CasterRuneLess = 76
       ,CasterBuffLayer = 77
       ,OnlyTargetAlive = 78
       ,CasterNoBuffGroupAnyone = 79
       ,TargetImmuneControl = 80
       ,InSpecifiedMainland = 81
       ,SpecifiedDescIdGroup = 82
       ,CastingSpellDmgHeroCount = 83
       ,TargetProfType = 84
       ,CasterHasEventTargetSign = 85
       ,CasterWithTargetFacingOffsetAngle = 86
       ,PointSpellAndTargetDead = 87
       ,NormalSpellRangeHaveEnemy = 88
    }

    /// <summary>
    /// Cost type of a spell's cost slot (IConsumeDesc.Cost1Type / Cost2Type). Hp only needs the
    /// caster alive and then takes a per-mille share of max health like HpRate, never below 1 hp.
    /// </summary>
    internal enum ConsumeType
    {
        None = 0
       ,Hp = 1
       ,HpRate = 2
       ,HpRateRand = 3
       ,Rune = 4
       ,CurrentHpRate = 5
       ,CommanderEnergy = 6
    }

    /// <summary>
    /// Effect_paramN has the value N for N from 1 to 6. Effect_areaParamN is 6 + N, so
    /// Effect_areaParam1 = 7 and Effect_areaParam2 = 8.
    /// </summary>
    internal enum SpellEffectDescModifyType
    {
        None = 0
       ,Effect_param1 = 1
       ,Effect_param2 = 2
       ,Effect_param3 = 3
       ,Effect_param4 = 4
       ,Effect_param5 = 5
       ,Effect_param6 = 6
       ,Effect_areaParam1 = 7
       ,Effect_areaParam2 = 8
    }

    internal enum SpellExtraEffectType
    {
        None = 0
       ,TargetMaxHpRate = 1
       ,CasterPropAboveRate = 2
       ,CasterTotalDamgRate = 3
       ,TargetLoseHpMaxRate = 4
       ,TargetLoseDefRate = 5
       ,TargetLoseHpRate = 6
       ,RecordValue = 7
       ,CasterTargetSignCount = 8
       ,CasterBuffLayer = 9
       ,TargetBuffLayer = 10
    }

    /// <summary>
    /// BeDamage is 1, and the remaining members sit in a separate block from 90 to 93. A new member
    /// can go between them without colliding.
    /// </summary>
    internal enum SpellInterruptEvent
    {
        None = 0
       ,BeDamage = 1
       ,BeStunState = 90
       ,BeSilenceState = 91
       ,CastSuperSpell = 92
       ,SystemInterrup = 93
    }

    internal enum SpellListType
    {
        /// <summary>
        /// There is no None member and Active is 0, so a default-initialized value reads as Active.
        /// </summary>
        Active = 0
       ,Passive = 1
       ,Buff = 2
        /// <summary>
        /// The normal attack, kept apart from the other active spells by effects that treat it on
        /// its own (next-attack bonuses, spell-level lookups).
        /// </summary>
       ,NormalAttack = 3
    }

    internal enum SpellObjType
    {
        Null = 0
       ,Spell = 1
       ,Buff = 2
    }

    internal enum SpellReplaceCondType
    {
        None = 0
       ,ConsumeRune = 1
       ,BuffExist = 2
       ,DescIdGE = 3
       ,SummonCount = 4
    }

    internal enum SpellTag
    {
        None = 0
       ,SingleDamage = 1
    }

    /// <summary>
    /// The numbering skips 6, 7, 10 and 11, and Other sits apart at 99.
    /// </summary>
    internal enum SpellType
    {
        None = 0
       ,Damage = 1
       ,Heal = 2
       ,Control = 3
       ,Buff = 4
       ,Transf = 5
       ,DBuff = 8
       ,DamageControl = 9
       ,RangeHeal = 12
       ,RangeBuff = 13
       ,AreaDamage = 14
       ,Displacement = 15
       ,Other = 99
    }

    internal enum SrcHeroType
    {
        /// <summary>
        /// Caster is 0, so a default-initialized value reads as Caster.
        /// </summary>
        Caster = 0
       ,Target = 1
       ,Castercreator = 2
    }

    /// <summary>
    /// No member is 0, so default(TanlentChangeType) is an unnamed value, and Enum.IsDefined
    /// returns false for it.
    /// </summary>
    internal enum TanlentChangeType
    {
        Replace_Spell = 1
       ,Add_Prop = 2
       ,Add_MaxLevel = 3
       ,Unlock_Weapon = 4
       ,Add_ProfSpell = 5
    }

    internal enum TargetFliterType
    {
        None = 0
       ,DistanceNear = 1
       ,DistanceFar = 2
       ,HpLess = 3
       ,HpMore = 4
       ,HpRateLess = 5
       ,HpRateMore = 6
       ,PropHigh = 7
       ,PropLow = 8
       ,EnemyNumAroundMore = 9
       ,BackLineHero = 10
       ,TopPosition = 11
       ,DebuffNumMore = 12
       ,Random = 13
       ,NoBuff = 14
       ,HasBuff = 15
       ,TestAreaTargetMore = 16
       ,MeleePropHigh = 17
       ,CreateTime = 18
       ,NotEnemyPointSummon = 19
       ,MidLineHero = 20
       ,FrontLineHero = 21
       ,SameLineHero = 22
       ,BeControl = 23
       ,DistanceFarWhenHavEnemy = 24
       ,HasBuffAndCaster = 25
       ,PositionByCaster = 26
       ,SpecialRNBManual = 27
       ,SpecialBoomTZB = 28
       ,NoGroupBuffAtkHight = 29
       ,HasBuffNoneRandom = 30
       ,HasGroupsAnyBuff = 31
       ,HasGroupsBuffHighAtk = 32
       ,CreatorAiTarget = 33
       ,DirectionByCaster = 34
       ,BuffLayerLow = 35
    }

    /// <summary>
    /// No member is 0, so default(TargetSelectType) is an unnamed value, and Enum.IsDefined returns
    /// false for it.
    /// </summary>
    internal enum TargetSelectType
    {
        CastetSummon = 1
       ,BuffOwner = 2
       ,BuffAttacker = 3
       ,PointDescId = 4
    }

    internal enum TreasureConditionType
    {
        None = 0
       ,Pos = 1
       ,Race = 2
       ,Prof = 3
       ,ProgType = 4
       ,Hero = 5
       ,RangeType = 6
    }

    internal enum ValueSrcType
    {
        /// <summary>
        /// TargetMaxHp is 0, so a default-initialized value reads as TargetMaxHp.
        /// </summary>
        TargetMaxHp = 0
       ,TargetLossHp = 1
       ,TargetDef = 2
       ,CasterDef = 3
       ,CasterMaxHp = 4
       ,EventValue = 5
       ,BulletCreateValue = 6
       ,EventTargetMaxHp = 7
       ,TargetAtk = 8
       ,SpellRecordValue = 9
    }
}
