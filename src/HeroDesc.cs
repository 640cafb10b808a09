/*
 * Reads one hero table row from a TabTextFile by column name into properties that only this class
 * and subclasses can set. Each property has a _KEY_ constant holding its column header, and
 * ReadItem reads every column through Get with that constant. GetKey1 exposes id as the row's key.
 * In key-only mode, id is the only value filled; every other property keeps 0 or null until a full
 * read.
 */
using Sog;

/// <summary>
/// One row of the hero table, keyed by id: the hero's kind, its spells, the codes of its growth
/// tables and its base props. All values but name are plain ints.
/// </summary>
class HeroDesc
{
    /// <summary>
    /// The row key. It is valid after either read mode, because ReadItem reads it before the
    /// key-only check.
    /// </summary>
    public int id { get; protected set; }
    /// <summary>
    /// The only string column. It stays null after a key-only read.
    /// </summary>
    public string name { get; protected set; }
    public int heroType { get; protected set; }
    public int race { get; protected set; }
    public int prof { get; protected set; }
    public int profType { get; protected set; }
    public int rangeType { get; protected set; }
    public int defaultQuality { get; protected set; }
    public int defaultStar { get; protected set; }
    public int modelRadius { get; protected set; }
    public int moveSpeed { get; protected set; }
    public int normalAttackCd { get; protected set; }
    /// <summary>
    /// The common spell, then the talent spell and six more spell slots; 0 leaves a slot empty.
    /// </summary>
    public int commSpellID { get; protected set; }
    public int talentSpellID { get; protected set; }
    public int spellID1 { get; protected set; }
    public int spellID2 { get; protected set; }
    public int spellID3 { get; protected set; }
    public int spellID4 { get; protected set; }
    public int spellID5 { get; protected set; }
    public int spellID6 { get; protected set; }
    /// <summary>
    /// talentCode, resonanceCode and renownCode are the hero's keys into the talent step,
    /// resonance and renown tables.
    /// </summary>
    public int talentCode { get; protected set; }
    public int resonanceCode { get; protected set; }
    public int renownCode { get; protected set; }
    /// <summary>
    /// Artifact id of the hero's exclusive weapon; 0 means none.
    /// </summary>
    public int exclusiveArtifact { get; protected set; }
    /// <summary>
    /// Read as a plain int like the other columns; nothing here gives it a range.
    /// </summary>
    public int tdOutFightCost { get; protected set; }
    /// <summary>
    /// Base props. Each growthX scales with the star growth and is added on top of baseX.
    /// </summary>
    public int baseHP { get; protected set; }
    public int growthHP { get; protected set; }
    public int baseAtk { get; protected set; }
    public int growthAtk { get; protected set; }
    public int basePhyDef { get; protected set; }
    public int growthPhyDef { get; protected set; }
    public int baseMagDef { get; protected set; }
    public int growthMagDef { get; protected set; }
    /// <summary>
    /// From here on, props have no growth column. Only HP, Atk, PhyDef and MagDef have a
    /// baseX/growthX pair.
    /// </summary>
    public int baseCriRate { get; protected set; }
    public int baseCriPower { get; protected set; }
    public int baseBlockRate { get; protected set; }
    public int baseBlockPower { get; protected set; }
    public int baseUnCri { get; protected set; }
    public int baseHit { get; protected set; }
    public int baseDodge { get; protected set; }
    public int baseDmgRate { get; protected set; }
    public int baseUnDmgRate { get; protected set; }
    public int baseSteal { get; protected set; }
    /// <summary>
    /// The uppercase first letter matches its column string "DmgConvRate" exactly, unlike the other
    /// names.
    /// </summary>
    public int DmgConvRate { get; protected set; }
    public int magicRateAdd { get; protected set; }
    public int magicRateRdu { get; protected set; }
    public int physicalRateAdd { get; protected set; }
    public int physicalRateRdu { get; protected set; }
    public int profAddDmgRate { get; protected set; }
    public int profRduDmgRate { get; protected set; }

    /// <summary>
    /// These strings are the headers that ReadItem passes to Get, and they match the property
    /// names. Changing a string changes which column is read, so a property can be renamed only if
    /// its constant's text stays the same.
    /// </summary>
    public static readonly string _KEY_id = "id";
    public static readonly string _KEY_name = "name";
    public static readonly string _KEY_heroType = "heroType";
    public static readonly string _KEY_race = "race";
    public static readonly string _KEY_prof = "prof";
    public static readonly string _KEY_profType = "profType";
    public static readonly string _KEY_rangeType = "rangeType";
    public static readonly string _KEY_defaultQuality = "defaultQuality";
    public static readonly string _KEY_defaultStar = "defaultStar";
    public static readonly string _KEY_modelRadius = "modelRadius";
    public static readonly string _KEY_moveSpeed = "moveSpeed";
    public static readonly string _KEY_normalAttackCd = "normalAttackCd";
    public static readonly string _KEY_commSpellID = "commSpellID";
    public static readonly string _KEY_talentSpellID = "talentSpellID";
    public static readonly string _KEY_spellID1 = "spellID1";
    public static readonly string _KEY_spellID2 = "spellID2";
    public static readonly string _KEY_spellID3 = "spellID3";
    public static readonly string _KEY_spellID4 = "spellID4";
    public static readonly string _KEY_spellID5 = "spellID5";
    public static readonly string _KEY_spellID6 = "spellID6";
    public static readonly string _KEY_talentCode = "talentCode";
    public static readonly string _KEY_resonanceCode = "resonanceCode";
    public static readonly string _KEY_renownCode = "renownCode";
    public static readonly string _KEY_exclusiveArtifact = "exclusiveArtifact";
    public static readonly string _KEY_tdOutFightCost = "tdOutFightCost";
    public static readonly string _KEY_baseHP = "baseHP";
    public static readonly string _KEY_growthHP = "growthHP";
    public static readonly string _KEY_baseAtk = "baseAtk";
    public static readonly string _KEY_growthAtk = "growthAtk";
    public static readonly string _KEY_basePhyDef = "basePhyDef";
    public static readonly string _KEY_growthPhyDef = "growthPhyDef";
    public static readonly string _KEY_baseMagDef = "baseMagDef";
    public static readonly string _KEY_growthMagDef = "growthMagDef";
    public static readonly string _KEY_baseCriRate = "baseCriRate";
    public static readonly string _KEY_baseCriPower = "baseCriPower";
    public static readonly string _KEY_baseBlockRate = "baseBlockRate";
    public static readonly string _KEY_baseBlockPower = "baseBlockPower";
    public static readonly string _KEY_baseUnCri = "baseUnCri";
    public static readonly string _KEY_baseHit = "baseHit";
    public static readonly string _KEY_baseDodge = "baseDodge";
    public static readonly string _KEY_baseDmgRate = "baseDmgRate";
    public static readonly string _KEY_baseUnDmgRate = "baseUnDmgRate";
    public static readonly string _KEY_baseSteal = "baseSteal";
    public static readonly string _KEY_DmgConvRate = "DmgConvRate";
    public static readonly string _KEY_magicRateAdd = "magicRateAdd";
    public static readonly string _KEY_magicRateRdu = "magicRateRdu";
    public static readonly string _KEY_physicalRateAdd = "physicalRateAdd";
    public static readonly string _KEY_physicalRateRdu = "physicalRateRdu";
    public static readonly string _KEY_profAddDmgRate = "profAddDmgRate";
    public static readonly string _KEY_profRduDmgRate = "profRduDmgRate";

    /// <summary>
    /// Returns id, which ReadItem sets in both modes, so the key is available even for rows read
    /// key-only.
    /// </summary>
    public int GetKey1()
    {
        return id;
    }

    /// <summary>
    /// Returns true on both paths; this method itself never reports a failed read. A full read
    /// fills the properties in declaration order, one Get per column.
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        // Only id is read in key-only mode; the manager reads the rest of the row on first use.
        id = txf.Get<int>(_KEY_id);
        if (readKeyOnly)
        {
            return true;
        }
        // Adding a column means adding a property, its _KEY_ constant and a Get line here, or the
        // new property stays at its default.
        name = txf.Get<string>(_KEY_name);
        heroType = txf.Get<int>(_KEY_heroType);
        race = txf.Get<int>(_KEY_race);
        prof = txf.Get<int>(_KEY_prof);
        profType = txf.Get<int>(_KEY_profType);
        rangeType = txf.Get<int>(_KEY_rangeType);
        defaultQuality = txf.Get<int>(_KEY_defaultQuality);
        defaultStar = txf.Get<int>(_KEY_defaultStar);
        modelRadius = txf.Get<int>(_KEY_modelRadius);
        moveSpeed = txf.Get<int>(_KEY_moveSpeed);
        normalAttackCd = txf.Get<int>(_KEY_normalAttackCd);
        // Spell slots are read as ints, and a 0 stays in place as an empty slot.
        commSpellID = txf.Get<int>(_KEY_commSpellID);
        talentSpellID = txf.Get<int>(_KEY_talentSpellID);
        spellID1 = txf.Get<int>(_KEY_spellID1);
        spellID2 = txf.Get<int>(_KEY_spellID2);
        spellID3 = txf.Get<int>(_KEY_spellID3);
        spellID4 = txf.Get<int>(_KEY_spellID4);
        spellID5 = txf.Get<int>(_KEY_spellID5);
        spellID6 = txf.Get<int>(_KEY_spellID6);
        talentCode = txf.Get<int>(_KEY_talentCode);
        resonanceCode = txf.Get<int>(_KEY_resonanceCode);
        renownCode = txf.Get<int>(_KEY_renownCode);
        exclusiveArtifact = txf.Get<int>(_KEY_exclusiveArtifact);
        tdOutFightCost = txf.Get<int>(_KEY_tdOutFightCost);
        // Each base value is read just before its growth value, for the four props that have both.
        baseHP = txf.Get<int>(_KEY_baseHP);
        growthHP = txf.Get<int>(_KEY_growthHP);
        baseAtk = txf.Get<int>(_KEY_baseAtk);
        growthAtk = txf.Get<int>(_KEY_growthAtk);
        basePhyDef = txf.Get<int>(_KEY_basePhyDef);
        growthPhyDef = txf.Get<int>(_KEY_growthPhyDef);
        baseMagDef = txf.Get<int>(_KEY_baseMagDef);
        growthMagDef = txf.Get<int>(_KEY_growthMagDef);
        baseCriRate = txf.Get<int>(_KEY_baseCriRate);
        baseCriPower = txf.Get<int>(_KEY_baseCriPower);
        baseBlockRate = txf.Get<int>(_KEY_baseBlockRate);
        baseBlockPower = txf.Get<int>(_KEY_baseBlockPower);
        baseUnCri = txf.Get<int>(_KEY_baseUnCri);
        baseHit = txf.Get<int>(_KEY_baseHit);
        baseDodge = txf.Get<int>(_KEY_baseDodge);
        baseDmgRate = txf.Get<int>(_KEY_baseDmgRate);
        baseUnDmgRate = txf.Get<int>(_KEY_baseUnDmgRate);
        baseSteal = txf.Get<int>(_KEY_baseSteal);
        DmgConvRate = txf.Get<int>(_KEY_DmgConvRate);
        magicRateAdd = txf.Get<int>(_KEY_magicRateAdd);
        magicRateRdu = txf.Get<int>(_KEY_magicRateRdu);
        physicalRateAdd = txf.Get<int>(_KEY_physicalRateAdd);
        physicalRateRdu = txf.Get<int>(_KEY_physicalRateRdu);
        profAddDmgRate = txf.Get<int>(_KEY_profAddDmgRate);
        profRduDmgRate = txf.Get<int>(_KEY_profRduDmgRate);
        return true;
    }
}
