//-----------------------------------------------------------------------------
// AUTO GEN BY "TabToCSharp"
//-----------------------------------------------------------------------------
using Sog;

/// <summary>
/// One statistic row for a hero, keyed by HeroId, then idx. The header labels recordID as the table
/// id and param1 to param6 as values.
/// </summary>
internal class BattleSpecialStatisticsDesc
{
    public static readonly string _KEY_HeroId = "HeroId";
    public static readonly string _KEY_idx = "idx";
    public static readonly string _KEY_recordID = "recordID";
    public static readonly string _KEY_type = "type";
    public static readonly string _KEY_param1 = "param1";
    public static readonly string _KEY_param2 = "param2";
    public static readonly string _KEY_param3 = "param3";
    public static readonly string _KEY_param4 = "param4";
    public static readonly string _KEY_param5 = "param5";
    public static readonly string _KEY_param6 = "param6";

    public int HeroId { get; protected set; }
    public int idx { get; protected set; }
    public int recordID { get; protected set; }
    public int type { get; protected set; }
    public int param1 { get; protected set; }
    public int param2 { get; protected set; }
    public int param3 { get; protected set; }
    public int param4 { get; protected set; }
    public int param5 { get; protected set; }
    public int param6 { get; protected set; }

    public int GetKey1()
    {
        return HeroId;
    }
    public int GetKey2()
    {
        return idx;
    }

    // Init内禁止调用TraceLog, ConsistencyChecker
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        // Keys are read first so a key-only read stops here. recordID, type and the params stay 0
        // until a full read.
        HeroId = txf.Get<int>(_KEY_HeroId);
        idx = txf.Get<int>(_KEY_idx);
        if (readKeyOnly) { return true; }
        recordID = txf.Get<int>(_KEY_recordID);
        type = txf.Get<int>(_KEY_type);
        param1 = txf.Get<int>(_KEY_param1);
        param2 = txf.Get<int>(_KEY_param2);
        param3 = txf.Get<int>(_KEY_param3);
        param4 = txf.Get<int>(_KEY_param4);
        param5 = txf.Get<int>(_KEY_param5);
        param6 = txf.Get<int>(_KEY_param6);
        // This method always returns true.
        return true;
    }

    // GEN BY datamgr    , Itemメソッドを追加する場所
}
