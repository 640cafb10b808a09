/*
 * Reads one row of five prop id/rate pairs into two parallel arrays, keyed by id. The constructor
 * allocates both arrays, so ReadItem fills them by index, and a key-only read leaves every slot 0.
 */
using Sog;

/// <summary>
/// One row of the equipment prop enhance table, keyed by id. The five slots match the hero's
/// EnhancePropId1..5 / EnhancePropRate1..5 props: slot i raises prop enhancePropId[i] by
/// enhancePropRate[i] per mille. A rate of 0 leaves a slot empty.
/// </summary>
class HeroEquipPropEnhance
{
    public static readonly string _KEY_id = "id";
    /// <summary>
    /// Column names end in _5_i, and array index i is read from the column with suffix i.
    /// </summary>
    public static readonly string _KEY_enhancePropId_5_0 = "enhancePropId_5_0";
    public static readonly string _KEY_enhancePropRate_5_0 = "enhancePropRate_5_0";
    public static readonly string _KEY_enhancePropId_5_1 = "enhancePropId_5_1";
    public static readonly string _KEY_enhancePropRate_5_1 = "enhancePropRate_5_1";
    public static readonly string _KEY_enhancePropId_5_2 = "enhancePropId_5_2";
    public static readonly string _KEY_enhancePropRate_5_2 = "enhancePropRate_5_2";
    public static readonly string _KEY_enhancePropId_5_3 = "enhancePropId_5_3";
    public static readonly string _KEY_enhancePropRate_5_3 = "enhancePropRate_5_3";
    public static readonly string _KEY_enhancePropId_5_4 = "enhancePropId_5_4";
    public static readonly string _KEY_enhancePropRate_5_4 = "enhancePropRate_5_4";

    public int id { get; protected set; }
    public int[] enhancePropId { get; protected set; }
    public int[] enhancePropRate { get; protected set; }

    /// <summary>
    /// Both arrays exist from construction with length 5. A row read key-only still has them, all
    /// zero, so every slot counts as empty by the rate-0 rule.
    /// </summary>
    public HeroEquipPropEnhance()
    {
        enhancePropId = new int[5];
        enhancePropRate = new int[5];
    }

    public int GetKey1()
    {
        return id;
    }

    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        id = txf.Get<int>(_KEY_id);
        if (readKeyOnly)
        {
            return true;
        }
        // Each slot's id and rate are read together at the same index, which keeps the two arrays
        // aligned.
        enhancePropId[0] = txf.Get<int>(_KEY_enhancePropId_5_0);
        enhancePropRate[0] = txf.Get<int>(_KEY_enhancePropRate_5_0);
        enhancePropId[1] = txf.Get<int>(_KEY_enhancePropId_5_1);
        enhancePropRate[1] = txf.Get<int>(_KEY_enhancePropRate_5_1);
        enhancePropId[2] = txf.Get<int>(_KEY_enhancePropId_5_2);
        enhancePropRate[2] = txf.Get<int>(_KEY_enhancePropRate_5_2);
        enhancePropId[3] = txf.Get<int>(_KEY_enhancePropId_5_3);
        enhancePropRate[3] = txf.Get<int>(_KEY_enhancePropRate_5_3);
        enhancePropId[4] = txf.Get<int>(_KEY_enhancePropId_5_4);
        enhancePropRate[4] = txf.Get<int>(_KEY_enhancePropRate_5_4);
        return true;
    }
}
