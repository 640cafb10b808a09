//-----------------------------------------------------------------------------
// AUTO GEN BY "TabToCSharpOneKey"
//-----------------------------------------------------------------------------
using Sog;

/// <summary>
/// A first-battle summoned hero, keyed by firstHeroId. Per the header, monsterId is a character id
/// in CampaignGameLogic.txt, posX is depth and posZ is width, both on the server side.
/// </summary>
internal class BattleSummonFirstHero
{
    public static readonly string _KEY_firstHeroId = "firstHeroId";
    public static readonly string _KEY_monsterId = "monsterId";
    public static readonly string _KEY_featureId = "featureId";
    public static readonly string _KEY_propId = "propId";
    public static readonly string _KEY_posX = "posX";
    public static readonly string _KEY_posZ = "posZ";

    public int firstHeroId { get; protected set; }
    public int monsterId { get; protected set; }
    public int featureId { get; protected set; }
    public int propId { get; protected set; }
    public int posX { get; protected set; }
    public int posZ { get; protected set; }

    public int GetKey1()
    {
        return firstHeroId;
    }

    // Init内禁止调用TraceLog, ConsistencyChecker
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        firstHeroId = txf.Get<int>(_KEY_firstHeroId);
        // In key-only mode only the key is read, and the other fields stay 0 until a full read.
        if (readKeyOnly) { return true; }
        monsterId = txf.Get<int>(_KEY_monsterId);
        featureId = txf.Get<int>(_KEY_featureId);
        propId = txf.Get<int>(_KEY_propId);
        posX = txf.Get<int>(_KEY_posX);
        posZ = txf.Get<int>(_KEY_posZ);
        return true;
    }

    // GEN BY datamgr    , Itemメソッドを追加する場所
}
