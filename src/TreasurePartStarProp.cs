using Sog;

/// <summary>
/// One row of the treasure part star table, keyed by starCode, then star. exPropRate is the
/// per-mille share of a part's extra props that applies at that star.
/// </summary>
class TreasurePartStarProp
{
    public static readonly string _KEY_starCode = "starCode";
    public static readonly string _KEY_star = "star";
    public static readonly string _KEY_exPropRate = "exPropRate";

    public int starCode { get; protected set; }
    public int star { get; protected set; }
    public int exPropRate { get; protected set; }

    public int GetKey1()
    {
        return starCode;
    }

    public int GetKey2()
    {
        return star;
    }

    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        // Both keys are read even in key-only mode, because the manager groups rows by starCode
        // and then star.
        starCode = txf.Get<int>(_KEY_starCode);
        star = txf.Get<int>(_KEY_star);
        if (readKeyOnly)
        {
            return true;
        }
        exPropRate = txf.Get<int>(_KEY_exPropRate);
        return true;
    }
}
