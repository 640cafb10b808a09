namespace ProtoCSClass
{
    /// <summary>
    /// Prop ids, one slot each in HeroProp's flat array. The values run from 1 to 265 with no
    /// gaps, below HeroProp's array size of 267, and every id is also a prop id in the config
    /// tables (buff AddProp params, commander and relic props), so a value must not change.
    /// </summary>
    public enum CSPropIDType
    {
        /// <summary>
        /// None is 0. HeroProp's relation table points unused terms at this slot, and the checked
        /// setters never write it, so it always reads 0.
        /// </summary>
        None = 0,
        // Current values. Hp is 1, the id the GM prop command treats as the hit-point id.
        Hp = 1,
        // Final stats. HpMax to BeHeal must stay contiguous: HeroProp.GetIDListForView walks them numerically.
        HpMax = 2,
        Atk = 3,
        Def = 4,
        MagicDef = 5,
        Speed = 6,
        CriRate = 7,
        CriPower = 8,
        Uncri = 9,
        Hit = 10,
        Dodge = 11,
        DmgRate = 12,
        UndmgRate = 13,
        BlockRate = 14,
        BlockPower = 15,
        Steal = 16,
        Heal = 17,
        BeHeal = 18,
        AtkSpeedValue = 19,
        AtkSpeedRate = 20,
        // Combat resources and derived values.
        AttackSpeed = 21,
        AtkInterval = 22,
        Energy = 23,
        EnergyMax = 24,
        Shield = 25,
        GrepHp = 26,
        InitHpMax = 27,
        HpLimit = 28,
        Power = 29,
        ExtraPower = 30,
        ZhenQi = 31,
        ZhenQiMax = 32,
        ZhenQiEffectValue = 33,
        // Base inputs from the hero's level and star.
        BaseHpMax = 34,
        BaseAtk = 35,
        BaseDef = 36,
        BaseMagicDef = 37,
        BaseSpeed = 38,
        BaseCriRate = 39,
        BaseCriPower = 40,
        BaseUncri = 41,
        BaseHit = 42,
        BaseDodge = 43,
        BaseDmgRate = 44,
        BaseUndmgRate = 45,
        BaseBlockRate = 46,
        BaseBlockPower = 47,
        BaseSteal = 48,
        BaseHeal = 49,
        BaseBeHeal = 50,
        BaseAtkSpeedValue = 51,
        BaseAtkSpeedRate = 52,
        BaseRateHpMax = 53,
        BaseRateAtk = 54,
        BaseRateDef = 55,
        BaseRateMagicDef = 56,
        BaseRateSpeed = 57,
        BaseQuality = 58,
        BaseStar = 59,
        // Equipment inputs.
        EquipHpMax = 60,
        EquipAtk = 61,
        EquipDef = 62,
        EquipMagicDef = 63,
        EquipSpeed = 64,
        EquipCriRate = 65,
        EquipCriPower = 66,
        EquipUncri = 67,
        EquipHit = 68,
        EquipDodge = 69,
        EquipDmgRate = 70,
        EquipUndmgRate = 71,
        EquipBlockRate = 72,
        EquipBlockPower = 73,
        EquipSteal = 74,
        EquipHeal = 75,
        EquipBeHeal = 76,
        EquipAtkSpeedValue = 77,
        EquipAtkSpeedRate = 78,
        EquipRateHpMax = 79,
        EquipRateAtk = 80,
        EquipRateDef = 81,
        EquipRateMagicDef = 82,
        EquipRateSpeed = 83,
        // Flat totals added after base and equipment.
        TotalHpMax = 84,
        TotalAtk = 85,
        TotalDef = 86,
        TotalMagicDef = 87,
        TotalSpeed = 88,
        TotalCriRate = 89,
        TotalCriPower = 90,
        TotalUncri = 91,
        TotalHit = 92,
        TotalDodge = 93,
        TotalDmgRate = 94,
        TotalUndmgRate = 95,
        TotalBlockRate = 96,
        TotalBlockPower = 97,
        TotalSteal = 98,
        TotalHeal = 99,
        TotalBeHeal = 100,
        TotalAtkSpeedValue = 101,
        TotalAtkSpeedRate = 102,
        TotalRateHpMax = 103,
        TotalRateAtk = 104,
        TotalRateDef = 105,
        TotalRateMagicDef = 106,
        TotalRateSpeed = 107,
        // Extra amounts and rates applied after the total rate.
        ExtraAtk = 108,
        ExtraAtkRate = 109,
        ExtraDef = 110,
        ExtraDefRate = 111,
        ExtraMagicDef = 112,
        ExtraMagicDefRate = 113,
        // Per-source contributions. Each one shares its final stat's relation in HeroProp.
        SuitHpMax = 114,
        SuitAtk = 115,
        SuitDef = 116,
        SuitMagicDef = 117,
        SuitSpeed = 118,
        TecHpMax = 119,
        TecAtk = 120,
        TecDef = 121,
        TecMagicDef = 122,
        TecSpeed = 123,
        TecCriRate = 124,
        TecCriPower = 125,
        TecUncri = 126,
        TecHit = 127,
        TecDodge = 128,
        TecDmgRate = 129,
        TecUndmgRate = 130,
        TecBlockRate = 131,
        TecBlockPower = 132,
        TecSteal = 133,
        TecHeal = 134,
        TecBeHeal = 135,
        TecAtkSpeedValue = 136,
        TecAtkSpeedRate = 137,
        TalentHpMax = 138,
        TalentAtk = 139,
        TalentDef = 140,
        TalentMagicDef = 141,
        TalentSpeed = 142,
        TalentCriRate = 143,
        TalentCriPower = 144,
        TalentUncri = 145,
        TalentHit = 146,
        TalentDodge = 147,
        TalentDmgRate = 148,
        TalentUndmgRate = 149,
        TalentBlockRate = 150,
        TalentBlockPower = 151,
        TalentSteal = 152,
        TalentHeal = 153,
        TalentBeHeal = 154,
        TalentAtkSpeedValue = 155,
        TalentAtkSpeedRate = 156,
        RenownHpMax = 157,
        RenownAtk = 158,
        RenownDef = 159,
        RenownMagicDef = 160,
        RenownSpeed = 161,
        TacticHpMax = 162,
        TacticAtk = 163,
        TacticDef = 164,
        TacticMagicDef = 165,
        TacticSpeed = 166,
        AssistHpMax = 167,
        AssistAtk = 168,
        AssistDef = 169,
        AssistMagicDef = 170,
        AssistSpeed = 171,
        AssistCriRate = 172,
        AssistCriPower = 173,
        AssistUncri = 174,
        AssistHit = 175,
        AssistDodge = 176,
        AssistDmgRate = 177,
        AssistUndmgRate = 178,
        AssistBlockRate = 179,
        AssistBlockPower = 180,
        AssistSteal = 181,
        AssistHeal = 182,
        AssistBeHeal = 183,
        AssistAtkSpeedValue = 184,
        AssistAtkSpeedRate = 185,
        SoulAtk = 186,
        SoulDef = 187,
        SoulMagicDef = 188,
        SoulHeroAtk = 189,
        SoulHeroDef = 190,
        SoulHeroMagicDef = 191,
        // Damage modifiers.
        Cure = 192,
        Dmg = 193,
        PhysicalRateAdd = 194,
        PhysicalRateRdu = 195,
        MagicDmgAddRate = 196,
        MagicDmgReduceRate = 197,
        RemoteMagicDmgReduceRateByDist = 198,
        IgnoreDefRate = 199,
        AllDmgIsReal = 200,
        ManualSpellDmgRate = 201,
        ProfAddDmgRate = 202,
        ProfRduDmgRate = 203,
        EasyHurtRate = 204,
        BackDmg = 205,
        ReboundRate = 206,
        DmgConvRate = 207,
        CriDmgDerateRate = 208,
        NoCriDmgDerateRate = 209,
        AddDmgRateByTargetDebuffNum = 210,
        AddDmgRateByTargetDebuffNumMax = 211,
        SplitAtcExtraNum = 212,
        SplitAtcSubRate = 213,
        // Counter and reduction rates by attack range.
        CounterMeleeRate = 214,
        CounterMeleeHit = 215,
        CounterMeleeCriRate = 216,
        CounterMeleeCriPower = 217,
        CounterMeleeBlockRate = 218,
        CounterMeleeBlockPower = 219,
        CounterRemoteRate = 220,
        CounterRemoteHit = 221,
        CounterRemoteCriRate = 222,
        CounterRemoteCriPower = 223,
        CounterRemoteBlockRate = 224,
        CounterRemoteBlockPower = 225,
        CounterTankRate = 226,
        DoProCounterRate = 227,
        BeProCounterRate = 228,
        ReductionMeleeDmgRate = 229,
        ReductionMeleeCriRate = 230,
        ReductionMeleeCriPower = 231,
        ReductionRemoteDmgRate = 232,
        ReductionRemoteCriRate = 233,
        ReductionRemoteCriPower = 234,
        // Normal attack modifiers.
        NorAtkExtraCriRate = 235,
        NorAtkExtraCriPower = 236,
        NorAtkExtraUndmg = 237,
        NorAtkStealRate = 238,
        NorAtkGetEnergyRate = 239,
        NorSpellDistRate = 240,
        // Energy, cooldown and control modifiers.
        GetEnergyRate = 241,
        HurtGetEnergyRate = 242,
        KillGetEnergyRate = 243,
        DoubleKillGetEnergy = 244,
        HurtAddGrepHpRate = 245,
        SkillCdCutRate = 246,
        SkillCutByEnergyRate = 247,
        DoControlTime = 248,
        DoPositiveAddRate = 249,
        DoPositiveAddTime = 250,
        ForBitMove = 251,
        // Relative-prop bounds used by BuffEffectRelativeProp.
        BonusMin = 252,
        BonusMax = 253,
        ArmorMin = 254,
        ArmorMax = 255,
        // Prop enhancement pairs: each id slot names a prop and the rate slot scales it.
        EnhancePropId1 = 256,
        EnhancePropId2 = 257,
        EnhancePropId3 = 258,
        EnhancePropId4 = 259,
        EnhancePropId5 = 260,
        EnhancePropRate1 = 261,
        EnhancePropRate2 = 262,
        EnhancePropRate3 = 263,
        EnhancePropRate4 = 264,
        EnhancePropRate5 = 265,
    }

    /// <summary>
    /// Rage-like resources. Each type maps to a value prop and a max prop in BattleRageSvc.
    /// </summary>
    public enum RageType
    {
        None = 0,
        ZhenQi = 1,
    }

    /// <summary>
    /// Attack range of a spell or trigger. SpellRangeNone is the "any range" filter: a range type
    /// above it restricts to spells of that range.
    /// </summary>
    public enum SpellRangeType
    {
        None = 0,
        SpellRangeNone = 0,
        Melee = 1,
        Remote = 2,
    }

    /// <summary>
    /// Hero race from HeroDesc.race. The newbie spawn tables pick by Shen and Yao.
    /// </summary>
    public enum RaceType
    {
        None = 0,
        Shen = 1,
        Yao = 2,
    }

    /// <summary>
    /// Row of a lineup position: 0 is None, 1 to 3 Front, 4 to 6 Middle and 7 or above Back.
    /// </summary>
    public enum HeroLineType
    {
        None = 0,
        Front = 1,
        Middle = 2,
        Back = 3,
    }

    /// <summary>
    /// Profession role from HeroDesc.profType.
    /// </summary>
    public enum ProfType
    {
        None = 0,
        Warrior = 1,
        Guard = 2,
    }

    /// <summary>
    /// Target type of an effect-table row (EffectDesc.targetType).
    /// </summary>
    public enum EffectTargetType
    {
        None = 0,
        All = 1,
        Enemy = 2,
        Friend = 3,
        Self = 4,
        Caster = 5,
        BuffOwner = 6,
        FriendDescId = 7,
        EnemyDescId = 8,
        Summon = 9,
        Position = 10,
        HeroArray = 11,
        Share = 12,
        FirstEnemy = 13,
        BuffAttacker = 14,
        BuffOwnerEnemy = 15,
        DescIdNotSelf = 16,
        FriendExcludeSelf = 17,
        PassiveSelf = 18,
        CreatureCaster = 19,
        SpecialSummon = 20,
        DecideByEffectLua = 21,
        Commander = 22,
        CommanderCharacters = 23,
    }

    /// <summary>
    /// The categoryParam of an Active or Replace spell: 1 normal, 2 auto and 3 manual. The same
    /// numbers key the hero's extra-buff map.
    /// </summary>
    public enum SpellActiveParam
    {
        None = 0,
        Normal = 1,
        Auto = 2,
        Manual = 3,
    }

    /// <summary>
    /// Kind of battle unit. Config tables store the number (MonsterBaseDesc.heroType).
    /// </summary>
    public enum HeroType
    {
        Normal = 0,
        Hero = 1,
        Monster = 2,
        Boss = 3,
        Summon = 4,
        MagicField = 5,
        Commander = 6,
        Player = 7,
        Base = 8,
    }

    /// <summary>
    /// Hero state counters, one slot each in HeroState.value (size 21). SystemStateStart is
    /// inclusive and SystemStateEnd exclusive, so valid states are 1 to 18.
    /// </summary>
    public enum HeroStateID
    {
        SystemStateStart = 1,
        Stun = 1,
        Silence = 2,
        NoMove = 3,
        Sleep = 4,
        Frozen = 5,
        HealToDmg = 6,
        NoSelected = 7,
        ImmuneBeControlled = 8,
        NoEnergy = 9,
        ImmuneDamage = 10,
        OnlyCastActive = 11,
        ImmuneControllCanMove = 12,
        Disarm = 13,
        NoMoveAndAttack = 14,
        HideShow = 15,
        StaticAtkSpeed = 16,
        NoChangeFacing = 17,
        SystemNoAction = 18,
        SystemStateEnd = 19,
    }

    /// <summary>
    /// Attack range of a hero, from HeroDesc.rangeType.
    /// </summary>
    public enum HeroRangeType
    {
        None = 0,
        Melee = 1,
        Remote = 2,
    }

    /// <summary>
    /// How a unit enters the battle. DelayEnter units wait out a delay before they appear.
    /// </summary>
    public enum EnterBattleType
    {
        Normal = 0,
        DelayEnter = 1,
    }

    /// <summary>
    /// Why the commander energy changed, sent with CommanderEnergyOutput.
    /// </summary>
    public enum CommanderEnergyChangeReason
    {
        None = 0,
        SpellConsume = 1,
        EffectChange = 2,
    }

    /// <summary>
    /// Spell category from SpellDesc.category. Passive spells with categoryParam 0 are plain
    /// passives; Replace spells stand in for another spell during an adventure.
    /// </summary>
    public enum SpellCategory
    {
        None = 0,
        Active = 1,
        Passive = 2,
        Replace = 3,
    }

    /// <summary>
    /// Field selector for EntityItemOperate's DBHero getters and setters. Only values strictly
    /// between None and Max are accepted.
    /// </summary>
    public enum DBHeroItem
    {
        None = 0,
        Level = 1,
        Star = 2,
        Exp = 3,
        HeroTalent = 4,
        TalentSteps = 5,
        IsJoinBattle = 6,
        Equipment = 7,
        Artifact = 8,
        IconLevel = 9,
        StarTalentLevel = 10,
        WeaponId = 11,
        WeaponLevel = 12,
        ResonanceIndex = 13,
        GmTalentSteps = 14,
        Max = 15,
    }

    /// <summary>
    /// Damage kind of a damage effect (EffectDesc.param2) and of HurtDataOne.damageType.
    /// </summary>
    public enum DamageType
    {
        Normal = 0,
        Phy = 1,
        Magic = 2,
        Real = 3,
        GenDamage = 4,
    }

    /// <summary>
    /// Bullet type of the spell table. The battle keeps the value as GameLogic.SpellBulletType;
    /// None is the constant 0, which compares directly with any enum value.
    /// </summary>
    public static class BulletType
    {
        public const int None = 0;
    }

    public enum CSBoolean
    {
        false_ = 0,
        true_ = 1,
    }

    /// <summary>
    /// Target range of a dungeon relic (DungeonRelicEffectDesc.heroRange).
    /// </summary>
    public enum CSDReliceRangType
    {
        None = 0,
        Self = 1,
        All = 2,
    }

    /// <summary>
    /// Trigger of a dungeon relic (DungeonRelicEffectDesc.ListenParam).
    /// </summary>
    public enum CSDReliceTriggerType
    {
        None = 0,
        Dead = 1,
        Tg_Dead = 2,
        Win = 3,
    }

    /// <summary>
    /// Equipment slot. The slots from Armor to Helmet are contiguous.
    /// </summary>
    public enum CSEquipmentPositionType
    {
        None = 0,
        Armor = 1,
        Weapon = 2,
        Shoes = 3,
        Helmet = 4,
    }

    /// <summary>
    /// Jump-tip kind of a HurtDataOne.type entry.
    /// </summary>
    public enum CSEventType
    {
        None = 0,
        HuRtRs = 1,
    }

    public enum CSHeroHideState
    {
        Show = 0,
        Hide = 1,
        ActiveDisable = 2,
    }

    /// <summary>
    /// HurtDataOne.hurtType: 0 damage, 1 heal, 2 life steal; HurtBomb marks relic explosions.
    /// </summary>
    public enum CSHurtType
    {
        Hurt = 0,
        Heal = 1,
        Steal = 2,
        HurtBomb = 3,
    }

    /// <summary>
    /// Operation tag of a HurtDataOne.type entry. Hurt matches BattleIOType.HeroHurt (1001).
    /// </summary>
    public enum CSOpType
    {
        None = 0,
        Hurt = 1001,
    }

    /// <summary>
    /// Side relative to the caster: Same keeps the caster's side, Opposite takes the other one.
    /// </summary>
    public enum CSPosSide
    {
        None = 0,
        Same = 1,
        Opposite = 2,
    }

    /// <summary>
    /// CommanderPropDesc.type: CommanderAdd adds props to the card's hero, CommanderAddLvSkill
    /// raises its spell levels.
    /// </summary>
    public enum CSPropModifyType
    {
        None = 0,
        CommanderAdd = 1,
        CommanderAddLvSkill = 2,
    }

    /// <summary>
    /// HurtDataOne.damageType for entries that carry no damage kind.
    /// </summary>
    public enum CSSpellDamageType
    {
        DamageNone = 0,
        DamagePhy = 1,
        DamageMagic = 2,
    }

    /// <summary>
    /// What a HurtDataOne.type entry points at: a unit or a map point.
    /// </summary>
    public enum CSSpellTargetState
    {
        CSSTS_NONE = 0,
        CSSTS_HERO = 1,
        CSSTS_POINT = 2,
    }

    /// <summary>
    /// Config-table value sets that have no enum of their own.
    /// </summary>
    public static class CSTable
    {
        /// <summary>
        /// The categoryParam of an active spell: Random is the auto spell cast at random times.
        /// </summary>
        public enum SpellCategoryEvent
        {
            None = 0,
            Normal = 1,
            Random = 2,
            Manual = 3,
        }
    }
}
