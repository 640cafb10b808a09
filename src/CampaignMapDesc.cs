//-----------------------------------------------------------------------------
// AUTO GEN BY "TabToCSharpOneKey"
//-----------------------------------------------------------------------------
using Sog;

/// <summary>
/// One campaign map row keyed by id. The header labels id as the unique map id and factionalAdv as
/// the faction advantage.
/// </summary>
internal class CampaignMapDesc
{
    public static readonly string _KEY_id = "id";
    public static readonly string _KEY_layerId = "layerId";
    public static readonly string _KEY_factionalAdv = "factionalAdv";

    public int id { get; protected set; }
    public int layerId { get; protected set; }
    public int factionalAdv { get; protected set; }

    public int GetKey1()
    {
        return id;
    }

    // Init内禁止调用TraceLog, ConsistencyChecker
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        id = txf.Get<int>(_KEY_id);
        // Key-only reads stop here, and layerId and factionalAdv stay 0.
        if (readKeyOnly) { return true; }
        layerId = txf.Get<int>(_KEY_layerId);
        factionalAdv = txf.Get<int>(_KEY_factionalAdv);
        return true;
    }

    // GEN BY datamgr    , Itemメソッドを追加する場所
}
