/*
 * Holds one spell-table row as int properties and fills it from the current line of a tab text
 * file through ReadItem, which pulls each column by the name stored in the matching _KEY_ string.
 * The constructor allocates the four fixed-size groups (hit intervals, interrupt events, replace
 * conditions and damage revisions), so ReadItem only assigns into them. GetKey1 and GetKey2 give
 * the id and level the row is filed under. In key-only mode ReadItem fills just those two keys,
 * and every other value stays zero until a full read of the same object.
 */
using Sog;
using SkillSystem;

/// <summary>
/// One row of the spell table, keyed by id, then level. BattleSpellInitSvc.CreateSpell copies a
/// row into a BattleSpell; every value is a plain int that the battle casts to its own enums.
/// </summary>
class SpellDesc
{
    /// <summary>
    /// Every property has a protected setter, so only this class or a subclass can write it, and
    /// ReadItem is the only writer here. The id and level pair is what GetKey1 and GetKey2 return.
    /// </summary>
    public int id { get; protected set; }
    public int level { get; protected set; }
    /// <summary>
    /// From here on, each property is read by ReadItem from the column whose name its _KEY_ string
    /// holds. It stays 0 for a row read key-only.
    /// </summary>
    public int category { get; protected set; }
    public int categoryParam { get; protected set; }
    public int spellType { get; protected set; }
    public int tag { get; protected set; }
    public int priority { get; protected set; }
    /// <summary>
    /// cd and enterCD are stored as the raw table ints, with no unit change or clamping in this
    /// class.
    /// </summary>
    public int cd { get; protected set; }
    public int enterCD { get; protected set; }
    public int isInstant { get; protected set; }
    public int forbiddenOtherBattle { get; protected set; }
    public int forbiddenHangupBattle { get; protected set; }
    /// <summary>
    /// 1 makes the hero also learn the sub spells named by this spell's add-spell effects.
    /// </summary>
    public int hasSubSpell { get; protected set; }
    public int fatherSpell { get; protected set; }
    public int freezeOtherTime { get; protected set; }
    /// <summary>
    /// prepareTime, attackTime and hitTime are kept as read. Nothing here checks any order between
    /// them.
    /// </summary>
    public int prepareTime { get; protected set; }
    public int attackTime { get; protected set; }
    public int hitTime { get; protected set; }
    /// <summary>
    /// hitCount is not compared with the four everyHitInterval slots, so a count above four is
    /// stored unchanged.
    /// </summary>
    public int hitCount { get; protected set; }
    /// <summary>
    /// A positive hitInterval replaces every everyHitInterval entry when a spell is created.
    /// </summary>
    public int hitInterval { get; protected set; }
    /// <summary>
    /// Interval before each of four hit segments, from everyHitInterval_4_0 to _4_3.
    /// </summary>
    public int[] everyHitInterval { get; protected set; }
    /// <summary>
    /// The bullet columns are read whether or not hasBulletEffect is set, so they can hold values
    /// for a spell that fires no bullet.
    /// </summary>
    public int hasBulletEffect { get; protected set; }
    public int bulletType { get; protected set; }
    public int bulletSpeed { get; protected set; }
    public int bulletCreateDis { get; protected set; }
    public int bulletCreateAngle { get; protected set; }
    public int hitDeadCanCreate { get; protected set; }
    public int addEnergy { get; protected set; }
    public int canDodge { get; protected set; }
    public int castCanAddDmg { get; protected set; }
    /// <summary>
    /// Two condition sets share one shape, a type plus two params: castCond* for the cast, and
    /// castCondTypeAI with castCondAIParam1 and castCondAIParam2 for the AI. ReadItem reads each
    /// from its own columns, so the two never fall back on one another.
    /// </summary>
    public int castCondType { get; protected set; }
    public int castCondParam1 { get; protected set; }
    public int castCondParam2 { get; protected set; }
    public int castCondTypeAI { get; protected set; }
    public int castCondAIParam1 { get; protected set; }
    public int castCondAIParam2 { get; protected set; }
    public int castOrientation { get; protected set; }
    /// <summary>
    /// castTargetType through targetCondParam2 are separate columns from the attackTarget* group
    /// further down, even where the field names overlap.
    /// </summary>
    public int castTargetType { get; protected set; }
    public int castPosType { get; protected set; }
    public int targetLinePos { get; protected set; }
    public int targetFilter { get; protected set; }
    public int targetFilterParam1 { get; protected set; }
    public int targetCond { get; protected set; }
    public int targetCondParam1 { get; protected set; }
    public int targetCondParam2 { get; protected set; }
    public int changeAITarget { get; protected set; }
    public int castIgnoreInputPos { get; protected set; }
    public int selectTargetSeparately { get; protected set; }
    /// <summary>
    /// minDist and maxDist are independent columns. Nothing here requires minDist to be at most
    /// maxDist.
    /// </summary>
    public int minDist { get; protected set; }
    public int maxDist { get; protected set; }
    public int spellRangeType { get; protected set; }
    public int canLifeSteal { get; protected set; }
    /// <summary>
    /// The life-steal and damage-rate columns below are stored exactly as the table gives them,
    /// with no scaling or range check in this class.
    /// </summary>
    public int lifeStealRate { get; protected set; }
    public int lifeStealRateOnCri { get; protected set; }
    public int armorDmgRate { get; protected set; }
    public int targetLossHpIncDmgRate { get; protected set; }
    public int defConvDmgRate { get; protected set; }
    public int ignoreDefRate { get; protected set; }
    public int magicDefConvDmgRate { get; protected set; }
    public int isDirectional { get; protected set; }
    public int criRateAdd { get; protected set; }
    public int costEnergy { get; protected set; }
    /// <summary>
    /// Cost1 and Cost2 each take a type and two params, read in column order. costEnergy is a
    /// separate column that is read on its own.
    /// </summary>
    public int Cost1Type { get; protected set; }
    public int Cost1Param1 { get; protected set; }
    public int Cost1Param2 { get; protected set; }
    public int Cost2Type { get; protected set; }
    public int Cost2Param1 { get; protected set; }
    public int Cost2Param2 { get; protected set; }
    public int replaceSpellId { get; protected set; }
    public int replaceSpellLv { get; protected set; }
    /// <summary>
    /// castAddBuff, castAddBuffLv and castAddBuffTime have the same buff, level and time shape as
    /// EffectDesc's addBuff, addBuffLv and addBuffTime.
    /// </summary>
    public int castAddBuff { get; protected set; }
    public int castAddBuffLv { get; protected set; }
    public int castAddBuffTime { get; protected set; }
    public int isContinuous { get; protected set; }
    public int noInterrupt { get; protected set; }
    public int deadEffect { get; protected set; }
    /// <summary>
    /// Four events that interrupt the cast, from interruptEvent_4_0 to _4_3; 0 or below is an
    /// empty slot.
    /// </summary>
    public int[] interruptEvent { get; protected set; }
    /// <summary>
    /// Three conditions for using replaceSpellId, from replaceSpellCond_k_Type/Param1/Param2;
    /// Type 0 is an empty slot.
    /// </summary>
    public ReplaceSpellCond[] replaceSpellCond { get; protected set; }
    /// <summary>
    /// The attackTarget* columns describe how the spell picks its attack targets, and the
    /// testEffect* columns the area shown when the spell is tested; CreateSpell turns each set
    /// into an EffectDesc.
    /// </summary>
    public int attackTargetType { get; protected set; }
    /// <summary>
    /// attackTargetType and the ten columns after it match EffectDesc's fields one for one, from
    /// targetType through targetCondParam2. The set has no effectType column.
    /// </summary>
    public int attackAreaType { get; protected set; }
    public int attackAreaParam1 { get; protected set; }
    public int attackAreaParam2 { get; protected set; }
    public int attackAreaParam3 { get; protected set; }
    public int attackTargetFilter { get; protected set; }
    public int attackTargetFilterParam1 { get; protected set; }
    public int attackTargetNumMax { get; protected set; }
    public int attackTargetCond { get; protected set; }
    public int attackTargetCondParam1 { get; protected set; }
    public int attackTargetCondParam2 { get; protected set; }
    /// <summary>
    /// The testEffect* set has the same eleven-column shape as the attack set, with its fields in
    /// the same order.
    /// </summary>
    public int testEffectTargetType { get; protected set; }
    public int testEffectAreaType { get; protected set; }
    public int testEffectAreaParam1 { get; protected set; }
    public int testEffectAreaParam2 { get; protected set; }
    public int testEffectAreaParam3 { get; protected set; }
    public int testEffectTargetFilter { get; protected set; }
    public int testEffectTargetFilterParam1 { get; protected set; }
    public int testEffectTargetNumMax { get; protected set; }
    public int testEffectTargetCond { get; protected set; }
    public int testEffectTargetCondParam1 { get; protected set; }
    public int testEffectTargetCondParam2 { get; protected set; }
    /// <summary>
    /// Three damage revisions, from dmgRevise_k_condType/param1/param2/dmgRate; condType 0 or
    /// below is an empty slot. BattleSpell shares these objects, so they are never changed.
    /// </summary>
    public DmgRevise[] dmgRevise { get; protected set; }

    /// <summary>
    /// Column names that ReadItem passes to txf.Get, one for each value. Each string equals its
    /// property name apart from the group suffixes: _4_i picks array slot i and _k_ picks element
    /// k. For example, _KEY_dmgRevise_1_dmgRate feeds dmgRevise[1].dmgRate. Renaming a table column
    /// only needs the string changed here.
    /// </summary>
    public static readonly string _KEY_id = "id";
    public static readonly string _KEY_level = "level";
    public static readonly string _KEY_category = "category";
    public static readonly string _KEY_categoryParam = "categoryParam";
    public static readonly string _KEY_spellType = "spellType";
    public static readonly string _KEY_tag = "tag";
    public static readonly string _KEY_priority = "priority";
    public static readonly string _KEY_cd = "cd";
    public static readonly string _KEY_enterCD = "enterCD";
    public static readonly string _KEY_isInstant = "isInstant";
    public static readonly string _KEY_forbiddenOtherBattle = "forbiddenOtherBattle";
    public static readonly string _KEY_forbiddenHangupBattle = "forbiddenHangupBattle";
    public static readonly string _KEY_hasSubSpell = "hasSubSpell";
    public static readonly string _KEY_fatherSpell = "fatherSpell";
    public static readonly string _KEY_freezeOtherTime = "freezeOtherTime";
    public static readonly string _KEY_prepareTime = "prepareTime";
    public static readonly string _KEY_attackTime = "attackTime";
    public static readonly string _KEY_hitTime = "hitTime";
    public static readonly string _KEY_hitCount = "hitCount";
    public static readonly string _KEY_hitInterval = "hitInterval";
    /// <summary>
    /// In these names the 4 is the slot count, not an index, and the final digit picks the slot
    /// from 0 to 3.
    /// </summary>
    public static readonly string _KEY_everyHitInterval_4_0 = "everyHitInterval_4_0";
    public static readonly string _KEY_everyHitInterval_4_1 = "everyHitInterval_4_1";
    public static readonly string _KEY_everyHitInterval_4_2 = "everyHitInterval_4_2";
    public static readonly string _KEY_everyHitInterval_4_3 = "everyHitInterval_4_3";
    public static readonly string _KEY_hasBulletEffect = "hasBulletEffect";
    public static readonly string _KEY_bulletType = "bulletType";
    public static readonly string _KEY_bulletSpeed = "bulletSpeed";
    public static readonly string _KEY_bulletCreateDis = "bulletCreateDis";
    public static readonly string _KEY_bulletCreateAngle = "bulletCreateAngle";
    public static readonly string _KEY_hitDeadCanCreate = "hitDeadCanCreate";
    public static readonly string _KEY_addEnergy = "addEnergy";
    public static readonly string _KEY_canDodge = "canDodge";
    public static readonly string _KEY_castCanAddDmg = "castCanAddDmg";
    public static readonly string _KEY_castCondType = "castCondType";
    public static readonly string _KEY_castCondParam1 = "castCondParam1";
    public static readonly string _KEY_castCondParam2 = "castCondParam2";
    public static readonly string _KEY_castCondTypeAI = "castCondTypeAI";
    public static readonly string _KEY_castCondAIParam1 = "castCondAIParam1";
    public static readonly string _KEY_castCondAIParam2 = "castCondAIParam2";
    public static readonly string _KEY_castOrientation = "castOrientation";
    public static readonly string _KEY_castTargetType = "castTargetType";
    public static readonly string _KEY_castPosType = "castPosType";
    public static readonly string _KEY_targetLinePos = "targetLinePos";
    public static readonly string _KEY_targetFilter = "targetFilter";
    public static readonly string _KEY_targetFilterParam1 = "targetFilterParam1";
    public static readonly string _KEY_targetCond = "targetCond";
    public static readonly string _KEY_targetCondParam1 = "targetCondParam1";
    public static readonly string _KEY_targetCondParam2 = "targetCondParam2";
    public static readonly string _KEY_changeAITarget = "changeAITarget";
    public static readonly string _KEY_castIgnoreInputPos = "castIgnoreInputPos";
    public static readonly string _KEY_selectTargetSeparately = "selectTargetSeparately";
    public static readonly string _KEY_minDist = "minDist";
    public static readonly string _KEY_maxDist = "maxDist";
    public static readonly string _KEY_spellRangeType = "spellRangeType";
    public static readonly string _KEY_canLifeSteal = "canLifeSteal";
    public static readonly string _KEY_lifeStealRate = "lifeStealRate";
    public static readonly string _KEY_lifeStealRateOnCri = "lifeStealRateOnCri";
    public static readonly string _KEY_armorDmgRate = "armorDmgRate";
    public static readonly string _KEY_targetLossHpIncDmgRate = "targetLossHpIncDmgRate";
    public static readonly string _KEY_defConvDmgRate = "defConvDmgRate";
    public static readonly string _KEY_ignoreDefRate = "ignoreDefRate";
    public static readonly string _KEY_magicDefConvDmgRate = "magicDefConvDmgRate";
    public static readonly string _KEY_isDirectional = "isDirectional";
    public static readonly string _KEY_criRateAdd = "criRateAdd";
    public static readonly string _KEY_costEnergy = "costEnergy";
    public static readonly string _KEY_Cost1Type = "Cost1Type";
    public static readonly string _KEY_Cost1Param1 = "Cost1Param1";
    public static readonly string _KEY_Cost1Param2 = "Cost1Param2";
    public static readonly string _KEY_Cost2Type = "Cost2Type";
    public static readonly string _KEY_Cost2Param1 = "Cost2Param1";
    public static readonly string _KEY_Cost2Param2 = "Cost2Param2";
    public static readonly string _KEY_replaceSpellId = "replaceSpellId";
    public static readonly string _KEY_replaceSpellLv = "replaceSpellLv";
    public static readonly string _KEY_castAddBuff = "castAddBuff";
    public static readonly string _KEY_castAddBuffLv = "castAddBuffLv";
    public static readonly string _KEY_castAddBuffTime = "castAddBuffTime";
    public static readonly string _KEY_isContinuous = "isContinuous";
    public static readonly string _KEY_noInterrupt = "noInterrupt";
    public static readonly string _KEY_deadEffect = "deadEffect";
    /// <summary>
    /// interruptEvent uses the same _4_i slot suffix as everyHitInterval, and each name fills one
    /// of its four array entries.
    /// </summary>
    public static readonly string _KEY_interruptEvent_4_0 = "interruptEvent_4_0";
    public static readonly string _KEY_interruptEvent_4_1 = "interruptEvent_4_1";
    public static readonly string _KEY_interruptEvent_4_2 = "interruptEvent_4_2";
    public static readonly string _KEY_interruptEvent_4_3 = "interruptEvent_4_3";
    /// <summary>
    /// Three condition groups of three columns each, nine keys in all, which ReadItem writes into
    /// replaceSpellCond[0] through [2].
    /// </summary>
    public static readonly string _KEY_replaceSpellCond_0_Type = "replaceSpellCond_0_Type";
    public static readonly string _KEY_replaceSpellCond_0_Param1 = "replaceSpellCond_0_Param1";
    public static readonly string _KEY_replaceSpellCond_0_Param2 = "replaceSpellCond_0_Param2";
    public static readonly string _KEY_replaceSpellCond_1_Type = "replaceSpellCond_1_Type";
    public static readonly string _KEY_replaceSpellCond_1_Param1 = "replaceSpellCond_1_Param1";
    public static readonly string _KEY_replaceSpellCond_1_Param2 = "replaceSpellCond_1_Param2";
    public static readonly string _KEY_replaceSpellCond_2_Type = "replaceSpellCond_2_Type";
    public static readonly string _KEY_replaceSpellCond_2_Param1 = "replaceSpellCond_2_Param1";
    public static readonly string _KEY_replaceSpellCond_2_Param2 = "replaceSpellCond_2_Param2";
    public static readonly string _KEY_attackTargetType = "attackTargetType";
    public static readonly string _KEY_attackAreaType = "attackAreaType";
    public static readonly string _KEY_attackAreaParam1 = "attackAreaParam1";
    public static readonly string _KEY_attackAreaParam2 = "attackAreaParam2";
    public static readonly string _KEY_attackAreaParam3 = "attackAreaParam3";
    public static readonly string _KEY_attackTargetFilter = "attackTargetFilter";
    public static readonly string _KEY_attackTargetFilterParam1 = "attackTargetFilterParam1";
    public static readonly string _KEY_attackTargetNumMax = "attackTargetNumMax";
    public static readonly string _KEY_attackTargetCond = "attackTargetCond";
    public static readonly string _KEY_attackTargetCondParam1 = "attackTargetCondParam1";
    public static readonly string _KEY_attackTargetCondParam2 = "attackTargetCondParam2";
    public static readonly string _KEY_testEffectTargetType = "testEffectTargetType";
    public static readonly string _KEY_testEffectAreaType = "testEffectAreaType";
    public static readonly string _KEY_testEffectAreaParam1 = "testEffectAreaParam1";
    public static readonly string _KEY_testEffectAreaParam2 = "testEffectAreaParam2";
    public static readonly string _KEY_testEffectAreaParam3 = "testEffectAreaParam3";
    public static readonly string _KEY_testEffectTargetFilter = "testEffectTargetFilter";
    public static readonly string _KEY_testEffectTargetFilterParam1 = "testEffectTargetFilterParam1";
    public static readonly string _KEY_testEffectTargetNumMax = "testEffectTargetNumMax";
    public static readonly string _KEY_testEffectTargetCond = "testEffectTargetCond";
    public static readonly string _KEY_testEffectTargetCondParam1 = "testEffectTargetCondParam1";
    public static readonly string _KEY_testEffectTargetCondParam2 = "testEffectTargetCondParam2";
    /// <summary>
    /// Four columns per revision times three slots gives these twelve keys. Each group of four
    /// fills one DmgRevise.
    /// </summary>
    public static readonly string _KEY_dmgRevise_0_condType = "dmgRevise_0_condType";
    public static readonly string _KEY_dmgRevise_0_param1 = "dmgRevise_0_param1";
    public static readonly string _KEY_dmgRevise_0_param2 = "dmgRevise_0_param2";
    public static readonly string _KEY_dmgRevise_0_dmgRate = "dmgRevise_0_dmgRate";
    public static readonly string _KEY_dmgRevise_1_condType = "dmgRevise_1_condType";
    public static readonly string _KEY_dmgRevise_1_param1 = "dmgRevise_1_param1";
    public static readonly string _KEY_dmgRevise_1_param2 = "dmgRevise_1_param2";
    public static readonly string _KEY_dmgRevise_1_dmgRate = "dmgRevise_1_dmgRate";
    public static readonly string _KEY_dmgRevise_2_condType = "dmgRevise_2_condType";
    public static readonly string _KEY_dmgRevise_2_param1 = "dmgRevise_2_param1";
    public static readonly string _KEY_dmgRevise_2_param2 = "dmgRevise_2_param2";
    public static readonly string _KEY_dmgRevise_2_dmgRate = "dmgRevise_2_dmgRate";

    /// <summary>
    /// Arrays and their elements are allocated once here, so ReadItem only assigns and a row read
    /// key-only still has empty, non-null arrays.
    /// </summary>
    public SpellDesc()
    {
        // Length 4 matches the four everyHitInterval_4_i columns. ReadItem writes indexes 0 to 3
        // and no others.
        everyHitInterval = new int[4];
        // Also four slots, one for each of the interruptEvent_4_0 to _4_3 columns.
        interruptEvent = new int[4];
        replaceSpellCond = new ReplaceSpellCond[3];
        // ReadItem writes Type, Param1 and Param2 into these existing elements rather than
        // creating new ones, so each slot is given its own value here before the first read.
        replaceSpellCond[0] = new ReplaceSpellCond();
        replaceSpellCond[1] = new ReplaceSpellCond();
        replaceSpellCond[2] = new ReplaceSpellCond();
        dmgRevise = new DmgRevise[3];
        // The DmgRevise instances made here are the ones ReadItem fills and that spells later
        // share. ReadItem writes into them and never replaces them.
        dmgRevise[0] = new DmgRevise();
        dmgRevise[1] = new DmgRevise();
        dmgRevise[2] = new DmgRevise();
    }

    public int GetKey1()
    {
        // Returns id, the outer key. All levels of one spell give the same GetKey1 and differ only
        // in GetKey2.
        return id;
    }

    public int GetKey2()
    {
        // Returns level, the inner key. For a row with id 1001 and level 3, GetKey1 gives 1001 and
        // GetKey2 gives 3.
        return level;
    }

    /// <summary>
    /// Every path returns true, so a spell row is never refused by this method. With readKeyOnly
    /// true it stops after the two keys; with false it reads every column in declaration order.
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        // Both keys are read even in key-only mode, because the manager groups rows by id and
        // then level.
        id = txf.Get<int>(_KEY_id);
        level = txf.Get<int>(_KEY_level);
        if (readKeyOnly)
        {
            // A key-only row keeps every other property at 0 and the constructor's arrays at their
            // zeroed elements until a full read of the same object.
            return true;
        }
        // Plain columns go straight into their properties. No value depends on another, so the
        // read order has no effect on the result.
        category = txf.Get<int>(_KEY_category);
        categoryParam = txf.Get<int>(_KEY_categoryParam);
        spellType = txf.Get<int>(_KEY_spellType);
        tag = txf.Get<int>(_KEY_tag);
        priority = txf.Get<int>(_KEY_priority);
        cd = txf.Get<int>(_KEY_cd);
        enterCD = txf.Get<int>(_KEY_enterCD);
        isInstant = txf.Get<int>(_KEY_isInstant);
        forbiddenOtherBattle = txf.Get<int>(_KEY_forbiddenOtherBattle);
        forbiddenHangupBattle = txf.Get<int>(_KEY_forbiddenHangupBattle);
        hasSubSpell = txf.Get<int>(_KEY_hasSubSpell);
        fatherSpell = txf.Get<int>(_KEY_fatherSpell);
        freezeOtherTime = txf.Get<int>(_KEY_freezeOtherTime);
        prepareTime = txf.Get<int>(_KEY_prepareTime);
        attackTime = txf.Get<int>(_KEY_attackTime);
        hitTime = txf.Get<int>(_KEY_hitTime);
        hitCount = txf.Get<int>(_KEY_hitCount);
        hitInterval = txf.Get<int>(_KEY_hitInterval);
        // Slot i comes from column everyHitInterval_4_i and is stored unchanged, whatever
        // hitInterval holds.
        everyHitInterval[0] = txf.Get<int>(_KEY_everyHitInterval_4_0);
        everyHitInterval[1] = txf.Get<int>(_KEY_everyHitInterval_4_1);
        everyHitInterval[2] = txf.Get<int>(_KEY_everyHitInterval_4_2);
        everyHitInterval[3] = txf.Get<int>(_KEY_everyHitInterval_4_3);
        hasBulletEffect = txf.Get<int>(_KEY_hasBulletEffect);
        bulletType = txf.Get<int>(_KEY_bulletType);
        bulletSpeed = txf.Get<int>(_KEY_bulletSpeed);
        bulletCreateDis = txf.Get<int>(_KEY_bulletCreateDis);
        bulletCreateAngle = txf.Get<int>(_KEY_bulletCreateAngle);
        hitDeadCanCreate = txf.Get<int>(_KEY_hitDeadCanCreate);
        addEnergy = txf.Get<int>(_KEY_addEnergy);
        canDodge = txf.Get<int>(_KEY_canDodge);
        castCanAddDmg = txf.Get<int>(_KEY_castCanAddDmg);
        castCondType = txf.Get<int>(_KEY_castCondType);
        castCondParam1 = txf.Get<int>(_KEY_castCondParam1);
        castCondParam2 = txf.Get<int>(_KEY_castCondParam2);
        castCondTypeAI = txf.Get<int>(_KEY_castCondTypeAI);
        castCondAIParam1 = txf.Get<int>(_KEY_castCondAIParam1);
        castCondAIParam2 = txf.Get<int>(_KEY_castCondAIParam2);
        castOrientation = txf.Get<int>(_KEY_castOrientation);
        castTargetType = txf.Get<int>(_KEY_castTargetType);
        castPosType = txf.Get<int>(_KEY_castPosType);
        targetLinePos = txf.Get<int>(_KEY_targetLinePos);
        targetFilter = txf.Get<int>(_KEY_targetFilter);
        targetFilterParam1 = txf.Get<int>(_KEY_targetFilterParam1);
        targetCond = txf.Get<int>(_KEY_targetCond);
        targetCondParam1 = txf.Get<int>(_KEY_targetCondParam1);
        targetCondParam2 = txf.Get<int>(_KEY_targetCondParam2);
        changeAITarget = txf.Get<int>(_KEY_changeAITarget);
        castIgnoreInputPos = txf.Get<int>(_KEY_castIgnoreInputPos);
        selectTargetSeparately = txf.Get<int>(_KEY_selectTargetSeparately);
        minDist = txf.Get<int>(_KEY_minDist);
        maxDist = txf.Get<int>(_KEY_maxDist);
        spellRangeType = txf.Get<int>(_KEY_spellRangeType);
        canLifeSteal = txf.Get<int>(_KEY_canLifeSteal);
        lifeStealRate = txf.Get<int>(_KEY_lifeStealRate);
        lifeStealRateOnCri = txf.Get<int>(_KEY_lifeStealRateOnCri);
        armorDmgRate = txf.Get<int>(_KEY_armorDmgRate);
        targetLossHpIncDmgRate = txf.Get<int>(_KEY_targetLossHpIncDmgRate);
        defConvDmgRate = txf.Get<int>(_KEY_defConvDmgRate);
        ignoreDefRate = txf.Get<int>(_KEY_ignoreDefRate);
        magicDefConvDmgRate = txf.Get<int>(_KEY_magicDefConvDmgRate);
        isDirectional = txf.Get<int>(_KEY_isDirectional);
        criRateAdd = txf.Get<int>(_KEY_criRateAdd);
        costEnergy = txf.Get<int>(_KEY_costEnergy);
        Cost1Type = txf.Get<int>(_KEY_Cost1Type);
        Cost1Param1 = txf.Get<int>(_KEY_Cost1Param1);
        Cost1Param2 = txf.Get<int>(_KEY_Cost1Param2);
        Cost2Type = txf.Get<int>(_KEY_Cost2Type);
        Cost2Param1 = txf.Get<int>(_KEY_Cost2Param1);
        Cost2Param2 = txf.Get<int>(_KEY_Cost2Param2);
        // The two are read as independent ints. Nothing here checks that replaceSpellId and
        // replaceSpellLv name an existing row.
        replaceSpellId = txf.Get<int>(_KEY_replaceSpellId);
        replaceSpellLv = txf.Get<int>(_KEY_replaceSpellLv);
        castAddBuff = txf.Get<int>(_KEY_castAddBuff);
        castAddBuffLv = txf.Get<int>(_KEY_castAddBuffLv);
        castAddBuffTime = txf.Get<int>(_KEY_castAddBuffTime);
        isContinuous = txf.Get<int>(_KEY_isContinuous);
        noInterrupt = txf.Get<int>(_KEY_noInterrupt);
        deadEffect = txf.Get<int>(_KEY_deadEffect);
        // Each slot is filled from its own column, so an empty slot between two used ones stays
        // where it is and is not packed out.
        interruptEvent[0] = txf.Get<int>(_KEY_interruptEvent_4_0);
        interruptEvent[1] = txf.Get<int>(_KEY_interruptEvent_4_1);
        interruptEvent[2] = txf.Get<int>(_KEY_interruptEvent_4_2);
        interruptEvent[3] = txf.Get<int>(_KEY_interruptEvent_4_3);
        // Conditions are written field by field into the instances made by the constructor. Slot
        // k's Type, Param1 and Param2 therefore always come from the k columns.
        replaceSpellCond[0].Type = txf.Get<int>(_KEY_replaceSpellCond_0_Type);
        replaceSpellCond[0].Param1 = txf.Get<int>(_KEY_replaceSpellCond_0_Param1);
        replaceSpellCond[0].Param2 = txf.Get<int>(_KEY_replaceSpellCond_0_Param2);
        replaceSpellCond[1].Type = txf.Get<int>(_KEY_replaceSpellCond_1_Type);
        replaceSpellCond[1].Param1 = txf.Get<int>(_KEY_replaceSpellCond_1_Param1);
        replaceSpellCond[1].Param2 = txf.Get<int>(_KEY_replaceSpellCond_1_Param2);
        replaceSpellCond[2].Type = txf.Get<int>(_KEY_replaceSpellCond_2_Type);
        replaceSpellCond[2].Param1 = txf.Get<int>(_KEY_replaceSpellCond_2_Param1);
        replaceSpellCond[2].Param2 = txf.Get<int>(_KEY_replaceSpellCond_2_Param2);
        // The attack set is read here as eleven plain ints. Turning them into an EffectDesc
        // happens later, not during this read.
        attackTargetType = txf.Get<int>(_KEY_attackTargetType);
        attackAreaType = txf.Get<int>(_KEY_attackAreaType);
        attackAreaParam1 = txf.Get<int>(_KEY_attackAreaParam1);
        attackAreaParam2 = txf.Get<int>(_KEY_attackAreaParam2);
        attackAreaParam3 = txf.Get<int>(_KEY_attackAreaParam3);
        attackTargetFilter = txf.Get<int>(_KEY_attackTargetFilter);
        attackTargetFilterParam1 = txf.Get<int>(_KEY_attackTargetFilterParam1);
        attackTargetNumMax = txf.Get<int>(_KEY_attackTargetNumMax);
        attackTargetCond = txf.Get<int>(_KEY_attackTargetCond);
        attackTargetCondParam1 = txf.Get<int>(_KEY_attackTargetCondParam1);
        attackTargetCondParam2 = txf.Get<int>(_KEY_attackTargetCondParam2);
        // The same eleven fields in the same order as the attack set, taken from the testEffect
        // columns.
        testEffectTargetType = txf.Get<int>(_KEY_testEffectTargetType);
        testEffectAreaType = txf.Get<int>(_KEY_testEffectAreaType);
        testEffectAreaParam1 = txf.Get<int>(_KEY_testEffectAreaParam1);
        testEffectAreaParam2 = txf.Get<int>(_KEY_testEffectAreaParam2);
        testEffectAreaParam3 = txf.Get<int>(_KEY_testEffectAreaParam3);
        testEffectTargetFilter = txf.Get<int>(_KEY_testEffectTargetFilter);
        testEffectTargetFilterParam1 = txf.Get<int>(_KEY_testEffectTargetFilterParam1);
        testEffectTargetNumMax = txf.Get<int>(_KEY_testEffectTargetNumMax);
        testEffectTargetCond = txf.Get<int>(_KEY_testEffectTargetCond);
        testEffectTargetCondParam1 = txf.Get<int>(_KEY_testEffectTargetCondParam1);
        testEffectTargetCondParam2 = txf.Get<int>(_KEY_testEffectTargetCondParam2);
        // Values go into the existing DmgRevise objects. Spells share these objects, so a second
        // ReadItem on this row after spells are built would change the values those spells see.
        dmgRevise[0].condType = txf.Get<int>(_KEY_dmgRevise_0_condType);
        dmgRevise[0].param1 = txf.Get<int>(_KEY_dmgRevise_0_param1);
        dmgRevise[0].param2 = txf.Get<int>(_KEY_dmgRevise_0_param2);
        dmgRevise[0].dmgRate = txf.Get<int>(_KEY_dmgRevise_0_dmgRate);
        dmgRevise[1].condType = txf.Get<int>(_KEY_dmgRevise_1_condType);
        dmgRevise[1].param1 = txf.Get<int>(_KEY_dmgRevise_1_param1);
        dmgRevise[1].param2 = txf.Get<int>(_KEY_dmgRevise_1_param2);
        dmgRevise[1].dmgRate = txf.Get<int>(_KEY_dmgRevise_1_dmgRate);
        dmgRevise[2].condType = txf.Get<int>(_KEY_dmgRevise_2_condType);
        dmgRevise[2].param1 = txf.Get<int>(_KEY_dmgRevise_2_param1);
        dmgRevise[2].param2 = txf.Get<int>(_KEY_dmgRevise_2_param2);
        dmgRevise[2].dmgRate = txf.Get<int>(_KEY_dmgRevise_2_dmgRate);
        // Unlike the effect-table reader, nothing in this method range-checks a value before it
        // returns.
        return true;
    }
}
