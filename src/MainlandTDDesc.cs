/**
 * TD大陆防御配置表
 * 自动生成的MainlandTDDesc.cs文件，请不要修改
 * 配置表：MainlandTDDesc.txt
 */
class MainlandTDDesc
{
    /// <summary>
    /// Each string must match a column header in MainlandTDDesc.txt exactly, because ReadItem looks
    /// values up by these names.
    /// </summary>
    public static readonly string _KEY_mainlandId = "mainlandId";
    public static readonly string _KEY_towerId = "towerId";
    public static readonly string _KEY_towerFeatureId = "towerFeatureId";
    public static readonly string _KEY_towerPropId = "towerPropId";
    public static readonly string _KEY_posX = "posX";
    public static readonly string _KEY_posZ = "posZ";
    public static readonly string _KEY_initCost = "initCost";
    public static readonly string _KEY_waveCount = "waveCount";
    public static readonly string _KEY_waveEndWaitTime = "waveEndWaitTime";
    /// <summary>
    /// A column named x_5_n fills slot n of the five-slot array x. For example, spawnPosZ_5_3 goes
    /// to spawnPosZ[3].
    /// </summary>
    public static readonly string _KEY_spawnId_5_0 = "spawnId_5_0";
    public static readonly string _KEY_spawnId_5_1 = "spawnId_5_1";
    public static readonly string _KEY_spawnId_5_2 = "spawnId_5_2";
    public static readonly string _KEY_spawnId_5_3 = "spawnId_5_3";
    public static readonly string _KEY_spawnId_5_4 = "spawnId_5_4";
    public static readonly string _KEY_spawnPosX_5_0 = "spawnPosX_5_0";
    public static readonly string _KEY_spawnPosX_5_1 = "spawnPosX_5_1";
    public static readonly string _KEY_spawnPosX_5_2 = "spawnPosX_5_2";
    public static readonly string _KEY_spawnPosX_5_3 = "spawnPosX_5_3";
    public static readonly string _KEY_spawnPosX_5_4 = "spawnPosX_5_4";
    public static readonly string _KEY_spawnPosZ_5_0 = "spawnPosZ_5_0";
    public static readonly string _KEY_spawnPosZ_5_1 = "spawnPosZ_5_1";
    public static readonly string _KEY_spawnPosZ_5_2 = "spawnPosZ_5_2";
    public static readonly string _KEY_spawnPosZ_5_3 = "spawnPosZ_5_3";
    public static readonly string _KEY_spawnPosZ_5_4 = "spawnPosZ_5_4";

    /// <summary>
    /// Setters are protected, so values change only through ReadItem or a subclass.
    /// </summary>
    public int mainlandId { get;  protected set; }    //大陆ID
    public int towerId { get;  protected set; }    //塔modelId
    public int towerFeatureId { get;  protected set; }    //塔featureId
    public int towerPropId { get;  protected set; }    //塔propId
    public int posX { get;  protected set; }    //塔所在坐标X
    public int posZ { get;  protected set; }    //塔所在坐标Z
    public int initCost { get;  protected set; }    //初始费用
    public int waveCount { get;  protected set; }    //波数
    public int waveEndWaitTime { get;  protected set; }    //每波结束延迟出下波时间
    public int[] spawnId { get;  protected set; }
    public int[] spawnPosX { get;  protected set; }
    public int[] spawnPosZ { get;  protected set; }

    //构造
    public MainlandTDDesc()
    {
        // Length 5 matches the _5_n columns. ReadItem writes into these arrays in place, so they
        // must exist before any read.
        spawnId = new int[5];
        spawnPosX = new int[5];
        spawnPosZ = new int[5];
    }
    /// <summary>
    /// 取得第一键的值
    /// </summary>
    public int GetKey1() { return mainlandId; }

    /// <summary>
    /// 从文件文本读一行
    /// </summary>
    /// <param name="readKeyOnly">只读键？ key先保存文本中的行索引，第一次取数据时再从文本中读数据</param>
    public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
    { 
        // In key-only mode only the key is read. Every other property stays 0 and the arrays stay
        // all zero until a full read.
        mainlandId = txf.Get<int>(_KEY_mainlandId);
        if (readKeyOnly)
            return true;
        towerId = txf.Get<int>(_KEY_towerId);
        towerFeatureId = txf.Get<int>(_KEY_towerFeatureId);
        towerPropId = txf.Get<int>(_KEY_towerPropId);
        posX = txf.Get<int>(_KEY_posX);
        posZ = txf.Get<int>(_KEY_posZ);
        initCost = txf.Get<int>(_KEY_initCost);
        waveCount = txf.Get<int>(_KEY_waveCount);
        waveEndWaitTime = txf.Get<int>(_KEY_waveEndWaitTime);
        spawnId[0] = txf.Get<int>(_KEY_spawnId_5_0);
        spawnId[1] = txf.Get<int>(_KEY_spawnId_5_1);
        spawnId[2] = txf.Get<int>(_KEY_spawnId_5_2);
        spawnId[3] = txf.Get<int>(_KEY_spawnId_5_3);
        spawnId[4] = txf.Get<int>(_KEY_spawnId_5_4);
        spawnPosX[0] = txf.Get<int>(_KEY_spawnPosX_5_0);
        spawnPosX[1] = txf.Get<int>(_KEY_spawnPosX_5_1);
        spawnPosX[2] = txf.Get<int>(_KEY_spawnPosX_5_2);
        spawnPosX[3] = txf.Get<int>(_KEY_spawnPosX_5_3);
        spawnPosX[4] = txf.Get<int>(_KEY_spawnPosX_5_4);
        spawnPosZ[0] = txf.Get<int>(_KEY_spawnPosZ_5_0);
        spawnPosZ[1] = txf.Get<int>(_KEY_spawnPosZ_5_1);
        spawnPosZ[2] = txf.Get<int>(_KEY_spawnPosZ_5_2);
        spawnPosZ[3] = txf.Get<int>(_KEY_spawnPosZ_5_3);
        spawnPosZ[4] = txf.Get<int>(_KEY_spawnPosZ_5_4);
        return true;
    }
}
