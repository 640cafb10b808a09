using Sog;

/// <summary>
/// One spawn-group row: keys groupId and index, delayTime and num, then eight slots. Each slot has
/// monster, feature, prop, position and facing columns.
/// </summary>
internal class MainlandSpawnGroupDesc
{
    /// <summary>
    /// Column names as they appear in the table header. Get looks values up by these strings, so
    /// changing one makes it read a different column.
    /// </summary>
    public static readonly string _KEY_groupId = "groupId";
    public static readonly string _KEY_index = "index";
    public static readonly string _KEY_delayTime = "delayTime";
    public static readonly string _KEY_num = "num";
    /// <summary>
    /// The suffix _8_i names slot i of the 8 slots. Slot i goes into element i of each array.
    /// </summary>
    public static readonly string _KEY_monsterId_8_0 = "monsterId_8_0";
    public static readonly string _KEY_featureId_8_0 = "featureId_8_0";
    public static readonly string _KEY_propId_8_0 = "propId_8_0";
    public static readonly string _KEY_posX_8_0 = "posX_8_0";
    public static readonly string _KEY_posZ_8_0 = "posZ_8_0";
    public static readonly string _KEY_facing_8_0 = "facing_8_0";
    public static readonly string _KEY_monsterId_8_1 = "monsterId_8_1";
    public static readonly string _KEY_featureId_8_1 = "featureId_8_1";
    public static readonly string _KEY_propId_8_1 = "propId_8_1";
    public static readonly string _KEY_posX_8_1 = "posX_8_1";
    public static readonly string _KEY_posZ_8_1 = "posZ_8_1";
    public static readonly string _KEY_facing_8_1 = "facing_8_1";
    public static readonly string _KEY_monsterId_8_2 = "monsterId_8_2";
    public static readonly string _KEY_featureId_8_2 = "featureId_8_2";
    public static readonly string _KEY_propId_8_2 = "propId_8_2";
    public static readonly string _KEY_posX_8_2 = "posX_8_2";
    public static readonly string _KEY_posZ_8_2 = "posZ_8_2";
    public static readonly string _KEY_facing_8_2 = "facing_8_2";
    public static readonly string _KEY_monsterId_8_3 = "monsterId_8_3";
    public static readonly string _KEY_featureId_8_3 = "featureId_8_3";
    public static readonly string _KEY_propId_8_3 = "propId_8_3";
    public static readonly string _KEY_posX_8_3 = "posX_8_3";
    public static readonly string _KEY_posZ_8_3 = "posZ_8_3";
    public static readonly string _KEY_facing_8_3 = "facing_8_3";
    public static readonly string _KEY_monsterId_8_4 = "monsterId_8_4";
    public static readonly string _KEY_featureId_8_4 = "featureId_8_4";
    public static readonly string _KEY_propId_8_4 = "propId_8_4";
    public static readonly string _KEY_posX_8_4 = "posX_8_4";
    public static readonly string _KEY_posZ_8_4 = "posZ_8_4";
    public static readonly string _KEY_facing_8_4 = "facing_8_4";
    public static readonly string _KEY_monsterId_8_5 = "monsterId_8_5";
    public static readonly string _KEY_featureId_8_5 = "featureId_8_5";
    public static readonly string _KEY_propId_8_5 = "propId_8_5";
    public static readonly string _KEY_posX_8_5 = "posX_8_5";
    public static readonly string _KEY_posZ_8_5 = "posZ_8_5";
    public static readonly string _KEY_facing_8_5 = "facing_8_5";
    public static readonly string _KEY_monsterId_8_6 = "monsterId_8_6";
    public static readonly string _KEY_featureId_8_6 = "featureId_8_6";
    public static readonly string _KEY_propId_8_6 = "propId_8_6";
    public static readonly string _KEY_posX_8_6 = "posX_8_6";
    public static readonly string _KEY_posZ_8_6 = "posZ_8_6";
    public static readonly string _KEY_facing_8_6 = "facing_8_6";
    public static readonly string _KEY_monsterId_8_7 = "monsterId_8_7";
    public static readonly string _KEY_featureId_8_7 = "featureId_8_7";
    public static readonly string _KEY_propId_8_7 = "propId_8_7";
    public static readonly string _KEY_posX_8_7 = "posX_8_7";
    public static readonly string _KEY_posZ_8_7 = "posZ_8_7";
    public static readonly string _KEY_facing_8_7 = "facing_8_7";
    /// <summary>
    /// Outer key in MainlandSpawnGroupDescMgr.
    /// </summary>
    public int groupId { get; protected set; }
    public int index { get; protected set; }
    public int delayTime { get; protected set; }
    public int num { get; protected set; }
    /// <summary>
    /// Parallel arrays: element i of every array belongs to the same slot.
    /// </summary>
    public int[] monsterId { get; protected set; }
    public int[] featureId { get; protected set; }
    public int[] propId { get; protected set; }
    public int[] posX { get; protected set; }
    public int[] posZ { get; protected set; }
    public int[] facing { get; protected set; }

    /// <summary>
    /// The arrays are sized before any read so that ReadItem can assign by index. For a row loaded
    /// key-only, every slot stays 0 until the full read.
    /// </summary>
    public MainlandSpawnGroupDesc()
    {
        monsterId = new int[8];
        featureId = new int[8];
        propId = new int[8];
        posX = new int[8];
        posZ = new int[8];
        facing = new int[8];
    }
    /// <summary>
    /// Must agree with the key the manager groups by.
    /// </summary>
    public int GetKey1()
    {
        return groupId;
    }
    /// <summary>
    /// Inner key. It must be unique within one groupId, or loading stops.
    /// </summary>
    public int GetKey2()
    {
        return index;
    }

    /// <summary>
    /// The keys are read first so that key-only loading can stop right after them. Every path shown
    /// returns true.
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        groupId = txf.Get<int>(_KEY_groupId);
        index = txf.Get<int>(_KEY_index);
        // In key-only mode, every other field keeps its default until the manager rereads the line
        // with readKeyOnly false.
        if (readKeyOnly)
        {
            return true;
        }
        delayTime = txf.Get<int>(_KEY_delayTime);
        num = txf.Get<int>(_KEY_num);
        // Slots 0 to 7 each follow the same order of six columns. Adding a column per slot takes a
        // constant, an array and one line for each of the eight slots.
        monsterId[0] = txf.Get<int>(_KEY_monsterId_8_0);
        featureId[0] = txf.Get<int>(_KEY_featureId_8_0);
        propId[0] = txf.Get<int>(_KEY_propId_8_0);
        posX[0] = txf.Get<int>(_KEY_posX_8_0);
        posZ[0] = txf.Get<int>(_KEY_posZ_8_0);
        facing[0] = txf.Get<int>(_KEY_facing_8_0);
        monsterId[1] = txf.Get<int>(_KEY_monsterId_8_1);
        featureId[1] = txf.Get<int>(_KEY_featureId_8_1);
        propId[1] = txf.Get<int>(_KEY_propId_8_1);
        posX[1] = txf.Get<int>(_KEY_posX_8_1);
        posZ[1] = txf.Get<int>(_KEY_posZ_8_1);
        facing[1] = txf.Get<int>(_KEY_facing_8_1);
        monsterId[2] = txf.Get<int>(_KEY_monsterId_8_2);
        featureId[2] = txf.Get<int>(_KEY_featureId_8_2);
        propId[2] = txf.Get<int>(_KEY_propId_8_2);
        posX[2] = txf.Get<int>(_KEY_posX_8_2);
        posZ[2] = txf.Get<int>(_KEY_posZ_8_2);
        facing[2] = txf.Get<int>(_KEY_facing_8_2);
        monsterId[3] = txf.Get<int>(_KEY_monsterId_8_3);
        featureId[3] = txf.Get<int>(_KEY_featureId_8_3);
        propId[3] = txf.Get<int>(_KEY_propId_8_3);
        posX[3] = txf.Get<int>(_KEY_posX_8_3);
        posZ[3] = txf.Get<int>(_KEY_posZ_8_3);
        facing[3] = txf.Get<int>(_KEY_facing_8_3);
        monsterId[4] = txf.Get<int>(_KEY_monsterId_8_4);
        featureId[4] = txf.Get<int>(_KEY_featureId_8_4);
        propId[4] = txf.Get<int>(_KEY_propId_8_4);
        posX[4] = txf.Get<int>(_KEY_posX_8_4);
        posZ[4] = txf.Get<int>(_KEY_posZ_8_4);
        facing[4] = txf.Get<int>(_KEY_facing_8_4);
        monsterId[5] = txf.Get<int>(_KEY_monsterId_8_5);
        featureId[5] = txf.Get<int>(_KEY_featureId_8_5);
        propId[5] = txf.Get<int>(_KEY_propId_8_5);
        posX[5] = txf.Get<int>(_KEY_posX_8_5);
        posZ[5] = txf.Get<int>(_KEY_posZ_8_5);
        facing[5] = txf.Get<int>(_KEY_facing_8_5);
        monsterId[6] = txf.Get<int>(_KEY_monsterId_8_6);
        featureId[6] = txf.Get<int>(_KEY_featureId_8_6);
        propId[6] = txf.Get<int>(_KEY_propId_8_6);
        posX[6] = txf.Get<int>(_KEY_posX_8_6);
        posZ[6] = txf.Get<int>(_KEY_posZ_8_6);
        facing[6] = txf.Get<int>(_KEY_facing_8_6);
        monsterId[7] = txf.Get<int>(_KEY_monsterId_8_7);
        featureId[7] = txf.Get<int>(_KEY_featureId_8_7);
        propId[7] = txf.Get<int>(_KEY_propId_8_7);
        posX[7] = txf.Get<int>(_KEY_posX_8_7);
        posZ[7] = txf.Get<int>(_KEY_posZ_8_7);
        facing[7] = txf.Get<int>(_KEY_facing_8_7);
        return true;
    }
}
