using Sog;

/// <summary>
/// @class HeroAtlasGroupDesc
/// @brief 是由Excel表格文件"HeroAtlasGroupDesc.txt"的数据结构类
/// <pre>
/// 路径: data/data_configs/英雄图鉴表/图鉴表/HeroAtlasGroupDesc.txt
/// 友情提示: 双击可打开表格，注意政策审查, 与程序同步测试
/// 
/// 表的前面一些行的左侧第一个单元格(A1, A2...)有-Client和-Gzip字样: 服务器可以根据这些选项来对数据表进行过滤和压缩。
/// 参考: Server/GenericAssets/Data/Schemas/Tables/ 下的服务器脚本
/// 
/// </pre>
/// </summary>
class HeroAtlasGroupDesc
{
    public static readonly string _KEY_groupID = "groupID";
    /// <summary>
    /// 组ID:必填
    /// </summary>
    public int groupID { get; protected set; }

    public static readonly string _KEY_index = "index";
    /// <summary>
    /// 成就索引:必填
    /// </summary>
    public int index { get; protected set; }

    public static readonly string _KEY_groupName = "groupName";
    /// <summary>
    /// 组名称
    /// </summary>
    public string groupName { get; protected set; }

    public static readonly string _KEY_unlcokLV = "unlcokLV";
    /// <summary>
    /// 解锁等级
    /// </summary>
    public int unlcokLV { get; protected set; }

    public static readonly string _KEY_atlasType = "atlasType";
    /// <summary>
    /// 成就类别
    /// </summary>
    public int atlasType { get; protected set; }

    public static readonly string _KEY_atlasParam = "atlasParam";
    /// <summary>
    /// 该成就条目对应的参数
    /// </summary>
    public int atlasParam { get; protected set; }

    /// <summary>
    /// A column suffix _3_n fills slot n. For example, addPropTarget_3_2 goes to addPropTarget[2].
    /// </summary>
    public static readonly string _KEY_addPropTarget_3_0 = "addPropTarget_3_0";
    public static readonly string _KEY_addPropTarget_3_1 = "addPropTarget_3_1";
    public static readonly string _KEY_addPropTarget_3_2 = "addPropTarget_3_2";
    /// <summary>
    /// 目标:必填
    /// </summary>
    public int[] addPropTarget { get; protected set; }

    public static readonly string _KEY_addPropType_3_0 = "addPropType_3_0";
    public static readonly string _KEY_addPropType_3_1 = "addPropType_3_1";
    public static readonly string _KEY_addPropType_3_2 = "addPropType_3_2";
    /// <summary>
    /// 属性
    /// </summary>
    public int[] addPropType { get; protected set; }

    /// <summary>
    /// addPropTarget, addPropType and addPropNum are read slot by slot together, so the three
    /// arrays use the same slot positions.
    /// </summary>
    public static readonly string _KEY_addPropNum_3_0 = "addPropNum_3_0";
    public static readonly string _KEY_addPropNum_3_1 = "addPropNum_3_1";
    public static readonly string _KEY_addPropNum_3_2 = "addPropNum_3_2";
    /// <summary>
    /// 数值
    /// </summary>
    public int[] addPropNum { get; protected set; }


    /// <summary>
    /// Each array is created once with length 3, and ReadItem only writes into it in place.
    /// </summary>
    public HeroAtlasGroupDesc()
    {
        addPropTarget = new int[3];
        addPropType = new int[3];
        addPropNum = new int[3];
    }

    /// <summary>
    /// groupID and index together form the key. HeroAtlasGroupDescMgr rejects a repeated index
    /// within a group, and Init returns false.
    /// </summary>
    public int GetKey1()
    {
        return groupID;
    }
    public int GetKey2()
    {
        return index;
    }

    /// <summary>
    /// The keys are read first so that key-only mode can stop after them. groupName stays null and
    /// the other fields stay 0 until a full read. It always returns true in this class.
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        groupID = txf.Get<int>(_KEY_groupID);
        index = txf.Get<int>(_KEY_index);
        if (readKeyOnly)
        {
            return true;
        }
        groupName = txf.Get<string>(_KEY_groupName);
        unlcokLV = txf.Get<int>(_KEY_unlcokLV);
        atlasType = txf.Get<int>(_KEY_atlasType);
        atlasParam = txf.Get<int>(_KEY_atlasParam);
        addPropTarget[0] = txf.Get<int>(_KEY_addPropTarget_3_0);
        addPropType[0] = txf.Get<int>(_KEY_addPropType_3_0);
        addPropNum[0] = txf.Get<int>(_KEY_addPropNum_3_0);
        addPropTarget[1] = txf.Get<int>(_KEY_addPropTarget_3_1);
        addPropType[1] = txf.Get<int>(_KEY_addPropType_3_1);
        addPropNum[1] = txf.Get<int>(_KEY_addPropNum_3_1);
        addPropTarget[2] = txf.Get<int>(_KEY_addPropTarget_3_2);
        addPropType[2] = txf.Get<int>(_KEY_addPropType_3_2);
        addPropNum[2] = txf.Get<int>(_KEY_addPropNum_3_2);
        return true;
    }
}
