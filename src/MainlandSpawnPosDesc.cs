using Sog;

/// <summary>
/// One spawn-position row keyed by posId. posX, posZ and facing stay 0 until the row is read in
/// full.
/// </summary>
internal class MainlandSpawnPosDesc
{
    public static readonly string _KEY_posId = "posId";
    public static readonly string _KEY_posX = "posX";
    public static readonly string _KEY_posZ = "posZ";
    public static readonly string _KEY_facing = "facing";
    public int posId { get; protected set; }
    public int posX { get; protected set; }
    public int posZ { get; protected set; }
    public int facing { get; protected set; }

    public MainlandSpawnPosDesc()
    {
    }
    public int GetKey1()
    {
        return posId;
    }

    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        posId = txf.Get<int>(_KEY_posId);
        if (readKeyOnly)
        {
            return true;
        }
        posX = txf.Get<int>(_KEY_posX);
        posZ = txf.Get<int>(_KEY_posZ);
        facing = txf.Get<int>(_KEY_facing);
        return true;
    }
}
