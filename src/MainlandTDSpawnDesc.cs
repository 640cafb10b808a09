/**
 * TD防御出怪配置表
 * 自动生成的MainlandTDSpawnDesc.cs文件，请不要修改
 * 配置表：MainlandTDSpawnDesc.txt
 */
class MainlandTDSpawnDesc
{
    /// <summary>
    /// Each string must match a column header in MainlandTDSpawnDesc.txt exactly, because values
    /// are looked up by these names.
    /// </summary>
    public static readonly string _KEY_spawnIdId = "spawnIdId";
    public static readonly string _KEY_wave = "wave";
    public static readonly string _KEY__name = "_name";
    /// <summary>
    /// A column named x_5_n fills slot n of the five-slot array x. For example, monsterPropId_5_4
    /// goes to monsterPropId[4].
    /// </summary>
    public static readonly string _KEY_time_5_0 = "time_5_0";
    public static readonly string _KEY_time_5_1 = "time_5_1";
    public static readonly string _KEY_time_5_2 = "time_5_2";
    public static readonly string _KEY_time_5_3 = "time_5_3";
    public static readonly string _KEY_time_5_4 = "time_5_4";
    public static readonly string _KEY_monsterid_5_0 = "monsterid_5_0";
    public static readonly string _KEY_monsterid_5_1 = "monsterid_5_1";
    public static readonly string _KEY_monsterid_5_2 = "monsterid_5_2";
    public static readonly string _KEY_monsterid_5_3 = "monsterid_5_3";
    public static readonly string _KEY_monsterid_5_4 = "monsterid_5_4";
    public static readonly string _KEY_monsterFeatureId_5_0 = "monsterFeatureId_5_0";
    public static readonly string _KEY_monsterFeatureId_5_1 = "monsterFeatureId_5_1";
    public static readonly string _KEY_monsterFeatureId_5_2 = "monsterFeatureId_5_2";
    public static readonly string _KEY_monsterFeatureId_5_3 = "monsterFeatureId_5_3";
    public static readonly string _KEY_monsterFeatureId_5_4 = "monsterFeatureId_5_4";
    public static readonly string _KEY_monsterPropId_5_0 = "monsterPropId_5_0";
    public static readonly string _KEY_monsterPropId_5_1 = "monsterPropId_5_1";
    public static readonly string _KEY_monsterPropId_5_2 = "monsterPropId_5_2";
    public static readonly string _KEY_monsterPropId_5_3 = "monsterPropId_5_3";
    public static readonly string _KEY_monsterPropId_5_4 = "monsterPropId_5_4";

    /// <summary>
    /// Setters are protected, so values change only through ReadItem or a subclass.
    /// </summary>
    public int spawnIdId { get;  protected set; }    //编号
    public int wave { get;  protected set; }    //波次
    public string _name { get;  protected set; }    //编码说明
    public int[] time { get;  protected set; }
    public int[] monsterid { get;  protected set; }
    public int[] monsterFeatureId { get;  protected set; }
    public int[] monsterPropId { get;  protected set; }

    //构造
    public MainlandTDSpawnDesc()
    {
        // Length 5 matches the _5_n columns. ReadItem writes into these arrays in place, so they
        // must exist before any read.
        time = new int[5];
        monsterid = new int[5];
        monsterFeatureId = new int[5];
        monsterPropId = new int[5];
    }
    /// <summary>
    /// 取得第一键的值
    /// </summary>
    public int GetKey1() { return spawnIdId; }

    /// <summary>
    /// 取得第二键的值
    /// </summary>
    public int GetKey2() { return wave; }

    /// <summary>
    /// 从文件文本读一行
    /// </summary>
    /// <param name="readKeyOnly">只读键？ key先保存文本中的行索引，第一次取数据时再从文本中读数据</param>
    public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
    { 
        spawnIdId = txf.Get<int>(_KEY_spawnIdId);
        // Both keys are read even in key-only mode, since the manager files each row by spawnIdId
        // and then by wave.
        wave = txf.Get<int>(_KEY_wave);
        if (readKeyOnly)
            return true;
        // Until a full read, _name stays null and every other field stays 0.
        _name = txf.Get<string>(_KEY__name);
        time[0] = txf.Get<int>(_KEY_time_5_0);
        time[1] = txf.Get<int>(_KEY_time_5_1);
        time[2] = txf.Get<int>(_KEY_time_5_2);
        time[3] = txf.Get<int>(_KEY_time_5_3);
        time[4] = txf.Get<int>(_KEY_time_5_4);
        monsterid[0] = txf.Get<int>(_KEY_monsterid_5_0);
        monsterid[1] = txf.Get<int>(_KEY_monsterid_5_1);
        monsterid[2] = txf.Get<int>(_KEY_monsterid_5_2);
        monsterid[3] = txf.Get<int>(_KEY_monsterid_5_3);
        monsterid[4] = txf.Get<int>(_KEY_monsterid_5_4);
        monsterFeatureId[0] = txf.Get<int>(_KEY_monsterFeatureId_5_0);
        monsterFeatureId[1] = txf.Get<int>(_KEY_monsterFeatureId_5_1);
        monsterFeatureId[2] = txf.Get<int>(_KEY_monsterFeatureId_5_2);
        monsterFeatureId[3] = txf.Get<int>(_KEY_monsterFeatureId_5_3);
        monsterFeatureId[4] = txf.Get<int>(_KEY_monsterFeatureId_5_4);
        monsterPropId[0] = txf.Get<int>(_KEY_monsterPropId_5_0);
        monsterPropId[1] = txf.Get<int>(_KEY_monsterPropId_5_1);
        monsterPropId[2] = txf.Get<int>(_KEY_monsterPropId_5_2);
        monsterPropId[3] = txf.Get<int>(_KEY_monsterPropId_5_3);
        monsterPropId[4] = txf.Get<int>(_KEY_monsterPropId_5_4);
        return true;
    }
}
