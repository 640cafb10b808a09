/// <summary>
/// Spawn setup for one mainland, keyed by mainlandId. The manager keeps only the first row for each
/// mainlandId, so each mainland has at most one spawn row.
/// </summary>
class MainlandSpawnDesc
{
    public int mainlandId { get; protected set; }

    public string _name { get; protected set; }

    public int[] monster_id { get; protected set; }

    public int[] monsterFeatureId { get; protected set; }

    public int[] monsterPropId { get; protected set; }

    public int[] posId { get; protected set; }

    public int groupId { get; protected set; }

    public MainlandSpawnDesc()
    {
        monster_id = new int[6];
        monsterFeatureId = new int[6];
        monsterPropId = new int[6];
        posId = new int[6];
    }

    public int GetKey1()
    {
        return mainlandId;
    }

    /// <summary>
    /// Each constant must equal a column header of the tab file. They are listed slot by slot, in
    /// the order ReadItem uses them.
    /// </summary>
    public static readonly string _KEY_mainlandId = "mainlandId";
    public static readonly string _KEY__name = "_name";
    public static readonly string _KEY_monster_id_6_0 = "monster_id_6_0";
    public static readonly string _KEY_monsterFeatureId_6_0 = "monsterFeatureId_6_0";
    public static readonly string _KEY_monsterPropId_6_0 = "monsterPropId_6_0";
    public static readonly string _KEY_posId_6_0 = "posId_6_0";
    public static readonly string _KEY_monster_id_6_1 = "monster_id_6_1";
    public static readonly string _KEY_monsterFeatureId_6_1 = "monsterFeatureId_6_1";
    public static readonly string _KEY_monsterPropId_6_1 = "monsterPropId_6_1";
    public static readonly string _KEY_posId_6_1 = "posId_6_1";
    public static readonly string _KEY_monster_id_6_2 = "monster_id_6_2";
    public static readonly string _KEY_monsterFeatureId_6_2 = "monsterFeatureId_6_2";
    public static readonly string _KEY_monsterPropId_6_2 = "monsterPropId_6_2";
    public static readonly string _KEY_posId_6_2 = "posId_6_2";
    public static readonly string _KEY_monster_id_6_3 = "monster_id_6_3";
    public static readonly string _KEY_monsterFeatureId_6_3 = "monsterFeatureId_6_3";
    public static readonly string _KEY_monsterPropId_6_3 = "monsterPropId_6_3";
    public static readonly string _KEY_posId_6_3 = "posId_6_3";
    public static readonly string _KEY_monster_id_6_4 = "monster_id_6_4";
    public static readonly string _KEY_monsterFeatureId_6_4 = "monsterFeatureId_6_4";
    public static readonly string _KEY_monsterPropId_6_4 = "monsterPropId_6_4";
    public static readonly string _KEY_posId_6_4 = "posId_6_4";
    public static readonly string _KEY_monster_id_6_5 = "monster_id_6_5";
    public static readonly string _KEY_monsterFeatureId_6_5 = "monsterFeatureId_6_5";
    public static readonly string _KEY_monsterPropId_6_5 = "monsterPropId_6_5";
    public static readonly string _KEY_posId_6_5 = "posId_6_5";
    public static readonly string _KEY_groupId = "groupId";

    public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
    {
        mainlandId = txf.Get<int>(_KEY_mainlandId);
        // A key-only load reads only mainlandId. _name stays null, and the arrays and groupId stay
        // 0 until the manager reads the full row.
        if (readKeyOnly)
        {
            return true;
        }

        _name = txf.Get<string>(_KEY__name);

        // The row is read slot by slot, so monster_id[i], monsterFeatureId[i], monsterPropId[i]
        // and posId[i] come from one column group and share index i.
        monster_id[0] = txf.Get<int>(_KEY_monster_id_6_0);
        monsterFeatureId[0] = txf.Get<int>(_KEY_monsterFeatureId_6_0);
        monsterPropId[0] = txf.Get<int>(_KEY_monsterPropId_6_0);
        posId[0] = txf.Get<int>(_KEY_posId_6_0);
        monster_id[1] = txf.Get<int>(_KEY_monster_id_6_1);
        monsterFeatureId[1] = txf.Get<int>(_KEY_monsterFeatureId_6_1);
        monsterPropId[1] = txf.Get<int>(_KEY_monsterPropId_6_1);
        posId[1] = txf.Get<int>(_KEY_posId_6_1);
        monster_id[2] = txf.Get<int>(_KEY_monster_id_6_2);
        monsterFeatureId[2] = txf.Get<int>(_KEY_monsterFeatureId_6_2);
        monsterPropId[2] = txf.Get<int>(_KEY_monsterPropId_6_2);
        posId[2] = txf.Get<int>(_KEY_posId_6_2);
        monster_id[3] = txf.Get<int>(_KEY_monster_id_6_3);
        monsterFeatureId[3] = txf.Get<int>(_KEY_monsterFeatureId_6_3);
        monsterPropId[3] = txf.Get<int>(_KEY_monsterPropId_6_3);
        posId[3] = txf.Get<int>(_KEY_posId_6_3);
        monster_id[4] = txf.Get<int>(_KEY_monster_id_6_4);
        monsterFeatureId[4] = txf.Get<int>(_KEY_monsterFeatureId_6_4);
        monsterPropId[4] = txf.Get<int>(_KEY_monsterPropId_6_4);
        posId[4] = txf.Get<int>(_KEY_posId_6_4);
        monster_id[5] = txf.Get<int>(_KEY_monster_id_6_5);
        monsterFeatureId[5] = txf.Get<int>(_KEY_monsterFeatureId_6_5);
        monsterPropId[5] = txf.Get<int>(_KEY_monsterPropId_6_5);
        posId[5] = txf.Get<int>(_KEY_posId_6_5);

        groupId = txf.Get<int>(_KEY_groupId);
        return true;
    }
}
