using Sog;

/// <summary>
/// One fetter of a hero, keyed by heroId, then fetterGroup. Each of the three condition slots
/// pairs a conditionType with the propAwardID (a HeroFetterPropAward row) granted when it holds.
/// </summary>
class HeroFetterDesc
{
    public static readonly string _KEY_heroId = "heroId";
    public static readonly string _KEY_fetterGroup = "fetterGroup";
    public static readonly string _KEY_conditionType_3_0 = "conditionType_3_0";
    public static readonly string _KEY_propAwardID_3_0 = "propAwardID_3_0";
    public static readonly string _KEY_conditionType_3_1 = "conditionType_3_1";
    public static readonly string _KEY_propAwardID_3_1 = "propAwardID_3_1";
    public static readonly string _KEY_conditionType_3_2 = "conditionType_3_2";
    public static readonly string _KEY_propAwardID_3_2 = "propAwardID_3_2";

    public int heroId { get; protected set; }
    public int fetterGroup { get; protected set; }
    /// <summary>
    /// conditionType and propAwardID are parallel arrays of the same length; slot i of each comes
    /// from the _3_i columns.
    /// </summary>
    public int[] conditionType { get; protected set; }
    public int[] propAwardID { get; protected set; }

    public HeroFetterDesc()
    {
        conditionType = new int[3];
        propAwardID = new int[3];
    }

    public int GetKey1()
    {
        return heroId;
    }

    public int GetKey2()
    {
        return fetterGroup;
    }

    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        // Both keys are read even in key-only mode, because the manager groups rows by heroId and
        // then fetterGroup.
        heroId = txf.Get<int>(_KEY_heroId);
        fetterGroup = txf.Get<int>(_KEY_fetterGroup);
        if (readKeyOnly)
        {
            return true;
        }
        conditionType[0] = txf.Get<int>(_KEY_conditionType_3_0);
        propAwardID[0] = txf.Get<int>(_KEY_propAwardID_3_0);
        conditionType[1] = txf.Get<int>(_KEY_conditionType_3_1);
        propAwardID[1] = txf.Get<int>(_KEY_propAwardID_3_1);
        conditionType[2] = txf.Get<int>(_KEY_conditionType_3_2);
        propAwardID[2] = txf.Get<int>(_KEY_propAwardID_3_2);
        return true;
    }
}
