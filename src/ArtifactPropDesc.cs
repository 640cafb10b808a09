//-----------------------------------------------------------------------------
// AUTO GEN BY "TabToCSharp"
//-----------------------------------------------------------------------------
using Sog;

/// <summary>
/// One row of the artifact table, keyed by artifactId, then level.
/// </summary>
internal class ArtifactPropDesc
{
    /// <summary>
    /// Each string must match the header column name exactly, because fields are looked up by name.
    /// </summary>
    public static readonly string _KEY_artifactId = "artifactId";
    public static readonly string _KEY_level = "level";
    public static readonly string _KEY_position = "position";
    public static readonly string _KEY_quality = "quality";
    public static readonly string _KEY_maxheros = "maxheros";
    public static readonly string _KEY_limitHero = "limitHero";
    public static readonly string _KEY_raceIconLevel = "raceIconLevel";
    public static readonly string _KEY_fightPower = "fightPower";
    public static readonly string _KEY_activeSkill = "activeSkill";
    public static readonly string _KEY_activeSkillLevel = "activeSkillLevel";
    public static readonly string _KEY_beReplace = "beReplace";
    public static readonly string _KEY_replaceSkill = "replaceSkill";
    public static readonly string _KEY_propType_3_0 = "propType_3_0";
    public static readonly string _KEY_propValue_3_0 = "propValue_3_0";
    public static readonly string _KEY_propType_3_1 = "propType_3_1";
    public static readonly string _KEY_propValue_3_1 = "propValue_3_1";
    public static readonly string _KEY_propType_3_2 = "propType_3_2";
    public static readonly string _KEY_propValue_3_2 = "propValue_3_2";
    public static readonly string _KEY_upUseType_3_0 = "upUseType_3_0";
    public static readonly string _KEY_upUseId_3_0 = "upUseId_3_0";
    public static readonly string _KEY_upUseValue_3_0 = "upUseValue_3_0";
    public static readonly string _KEY_upUseType_3_1 = "upUseType_3_1";
    public static readonly string _KEY_upUseId_3_1 = "upUseId_3_1";
    public static readonly string _KEY_upUseValue_3_1 = "upUseValue_3_1";
    public static readonly string _KEY_upUseType_3_2 = "upUseType_3_2";
    public static readonly string _KEY_upUseId_3_2 = "upUseId_3_2";
    public static readonly string _KEY_upUseValue_3_2 = "upUseValue_3_2";

    public int artifactId { get; protected set; }
    public int level { get; protected set; }
    public int position { get; protected set; }
    public int quality { get; protected set; }
    public int maxheros { get; protected set; }
    public int limitHero { get; protected set; }
    public int raceIconLevel { get; protected set; }
    public int fightPower { get; protected set; }
    public int activeSkill { get; protected set; }
    public int activeSkillLevel { get; protected set; }
    public int beReplace { get; protected set; }
    public int replaceSkill { get; protected set; }
    /// <summary>
    /// Each array has three slots. The suffix _3_0, _3_1 or _3_2 in a column name maps to index 0,
    /// 1 or 2.
    /// </summary>
    public int[] propType { get; protected set; }
    public int[] propValue { get; protected set; }
    public int[] upUseType { get; protected set; }
    public int[] upUseId { get; protected set; }
    public int[] upUseValue { get; protected set; }

    public ArtifactPropDesc()
    {
        // Lengths must stay 3 to match the fixed indexes in ReadItem. ReadItem only writes
        // elements, so a key-only item can later be read in full into the same arrays.
        propType = new int[3];
        propValue = new int[3];
        upUseType = new int[3];
        upUseId = new int[3];
        upUseValue = new int[3];
    }

    public int GetKey1()
    {
        return artifactId;
    }
    public int GetKey2()
    {
        return level;
    }

    // Init内禁止调用TraceLog, ConsistencyChecker
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        // Keys are read first so a key-only read can stop right after them. Every other field and
        // every array slot stays 0 until a full read.
        artifactId = txf.Get<int>(_KEY_artifactId);
        level = txf.Get<int>(_KEY_level);
        if (readKeyOnly) { return true; }
        position = txf.Get<int>(_KEY_position);
        quality = txf.Get<int>(_KEY_quality);
        maxheros = txf.Get<int>(_KEY_maxheros);
        limitHero = txf.Get<int>(_KEY_limitHero);
        raceIconLevel = txf.Get<int>(_KEY_raceIconLevel);
        fightPower = txf.Get<int>(_KEY_fightPower);
        activeSkill = txf.Get<int>(_KEY_activeSkill);
        activeSkillLevel = txf.Get<int>(_KEY_activeSkillLevel);
        beReplace = txf.Get<int>(_KEY_beReplace);
        replaceSkill = txf.Get<int>(_KEY_replaceSkill);
        propType[0] = txf.Get<int>(_KEY_propType_3_0);
        propValue[0] = txf.Get<int>(_KEY_propValue_3_0);
        propType[1] = txf.Get<int>(_KEY_propType_3_1);
        propValue[1] = txf.Get<int>(_KEY_propValue_3_1);
        propType[2] = txf.Get<int>(_KEY_propType_3_2);
        propValue[2] = txf.Get<int>(_KEY_propValue_3_2);
        upUseType[0] = txf.Get<int>(_KEY_upUseType_3_0);
        upUseId[0] = txf.Get<int>(_KEY_upUseId_3_0);
        upUseValue[0] = txf.Get<int>(_KEY_upUseValue_3_0);
        upUseType[1] = txf.Get<int>(_KEY_upUseType_3_1);
        upUseId[1] = txf.Get<int>(_KEY_upUseId_3_1);
        upUseValue[1] = txf.Get<int>(_KEY_upUseValue_3_1);
        upUseType[2] = txf.Get<int>(_KEY_upUseType_3_2);
        upUseId[2] = txf.Get<int>(_KEY_upUseId_3_2);
        upUseValue[2] = txf.Get<int>(_KEY_upUseValue_3_2);
        // This method always returns true.
        return true;
    }

    // GEN BY datamgr    , Itemメソッドを追加する場所
}
