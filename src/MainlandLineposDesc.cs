/// <summary>
/// Battle line positions for one id. Each _KEY_ constant must match a column header of the tab file
/// exactly, so renaming either one breaks the lookup.
/// </summary>
class MainlandLineposDesc
{
    public int id { get; protected set; }

    public int battleAreaX { get; protected set; }

    public int battleAreaZ { get; protected set; }

    public int InitACenterX { get; protected set; }

    public int InitACenterZ { get; protected set; }

    public int spaceX { get; protected set; }

    public int spaceZ { get; protected set; }

    public int enterMapOffset { get; protected set; }

    public int sideBCenterDistance { get; protected set; }

    public int enterMapStopDistance { get; protected set; }

    public int enterMapStopDistanceB { get; protected set; }

    public string gridMap { get; protected set; }

    public int randOffsetX { get; protected set; }

    public int randOffsetZ { get; protected set; }

    public MainlandLineposDesc()
    {
    }

    public int GetKey1()
    {
        return id;
    }

    public static readonly string _KEY_id = "id";
    public static readonly string _KEY_battleAreaX = "battleAreaX";
    public static readonly string _KEY_battleAreaZ = "battleAreaZ";
    public static readonly string _KEY_InitACenterX = "InitACenterX";
    public static readonly string _KEY_InitACenterZ = "InitACenterZ";
    public static readonly string _KEY_spaceX = "spaceX";
    public static readonly string _KEY_spaceZ = "spaceZ";
    public static readonly string _KEY_enterMapOffset = "enterMapOffset";
    public static readonly string _KEY_sideBCenterDistance = "sideBCenterDistance";
    public static readonly string _KEY_enterMapStopDistance = "enterMapStopDistance";
    public static readonly string _KEY_enterMapStopDistanceB = "enterMapStopDistanceB";
    public static readonly string _KEY_gridMap = "gridMap";
    public static readonly string _KEY_randOffsetX = "randOffsetX";
    public static readonly string _KEY_randOffsetZ = "randOffsetZ";

    public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
    {
        id = txf.Get<int>(_KEY_id);
        // A key-only load stops after id. Every other property keeps its default (0, or null for
        // gridMap) until the manager reads the full row.
        if (readKeyOnly)
        {
            return true;
        }

        battleAreaX = txf.Get<int>(_KEY_battleAreaX);

        battleAreaZ = txf.Get<int>(_KEY_battleAreaZ);

        InitACenterX = txf.Get<int>(_KEY_InitACenterX);

        InitACenterZ = txf.Get<int>(_KEY_InitACenterZ);

        spaceX = txf.Get<int>(_KEY_spaceX);

        spaceZ = txf.Get<int>(_KEY_spaceZ);

        enterMapOffset = txf.Get<int>(_KEY_enterMapOffset);

        sideBCenterDistance = txf.Get<int>(_KEY_sideBCenterDistance);

        enterMapStopDistance = txf.Get<int>(_KEY_enterMapStopDistance);

        enterMapStopDistanceB = txf.Get<int>(_KEY_enterMapStopDistanceB);

        // gridMap is the only text column in this row.
        gridMap = txf.Get<string>(_KEY_gridMap);

        randOffsetX = txf.Get<int>(_KEY_randOffsetX);

        randOffsetZ = txf.Get<int>(_KEY_randOffsetZ);

        return true;
    }
}
