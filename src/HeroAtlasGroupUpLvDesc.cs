using Sog;

/// <summary>
/// @class HeroAtlasGroupUpLvDesc
/// @brief 是由Excel表格文件"HeroAtlasGroupUpLvDesc.txt"的数据结构类
/// <pre>
/// 路径: data/data_configs/画册升级表/HeroAtlasGroupUpLvDesc.txt
/// 友情提示: 双击可打开表格，注意政策审查, 与程序同步测试
/// 
/// 表的前面一些行的左侧第一个单元格(A1, A2...)有-Client和-Gzip字样: 服务器可以根据这些选项来对数据表进行过滤和压缩。
/// 参考: Server/GenericAssets/Data/Schemas/Tables/ 下的服务器脚本
/// 
/// </pre>
/// </summary>
class HeroAtlasGroupUpLvDesc
{
    public static readonly string _KEY_groupId = "groupId";
    /// <summary>
    /// 组ID:必填
    /// </summary>
    public int groupId { get; protected set; }

    public static readonly string _KEY_atlasLv = "atlasLv";
    /// <summary>
    /// 等级:必填
    /// </summary>
    public int atlasLv { get; protected set; }

    public static readonly string _KEY_growthattr = "growthattr";
    /// <summary>
    /// 增加的属性
    /// </summary>
    public int growthattr { get; protected set; }

    /// <summary>
    /// Only slots 0 and 1 have columns. The arrays have three slots, so slot 2 always keeps 0.
    /// </summary>
    public static readonly string _KEY_CostGoodsType_3_0 = "CostGoodsType_3_0";
    public static readonly string _KEY_CostGoodsType_3_1 = "CostGoodsType_3_1";
    /// <summary>
    /// 道具类型
    /// </summary>
    public int[] CostGoodsType { get; protected set; }

    public static readonly string _KEY_CostGoodsId_3_0 = "CostGoodsId_3_0";
    public static readonly string _KEY_CostGoodsId_3_1 = "CostGoodsId_3_1";
    /// <summary>
    /// GoodsID
    /// </summary>
    public int[] CostGoodsId { get; protected set; }

    public static readonly string _KEY_CostGoodsNum_3_0 = "CostGoodsNum_3_0";
    public static readonly string _KEY_CostGoodsNum_3_1 = "CostGoodsNum_3_1";
    /// <summary>
    /// 消耗道具数量
    /// </summary>
    public int[] CostGoodsNum { get; protected set; }


    /// <summary>
    /// Each array is created once with length 3, and ReadItem only writes into it in place.
    /// </summary>
    public HeroAtlasGroupUpLvDesc()
    {
        CostGoodsType = new int[3];
        CostGoodsId = new int[3];
        CostGoodsNum = new int[3];
    }

    /// <summary>
    /// groupId and atlasLv form the key. HeroAtlasGroupUpLvDescMgr lists a group's rows by
    /// ascending atlasLv.
    /// </summary>
    public int GetKey1()
    {
        return groupId;
    }
    public int GetKey2()
    {
        return atlasLv;
    }

    /// <summary>
    /// Key-only mode reads groupId and atlasLv and stops there. It always returns true in this
    /// class.
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        groupId = txf.Get<int>(_KEY_groupId);
        atlasLv = txf.Get<int>(_KEY_atlasLv);
        if (readKeyOnly)
        {
            return true;
        }
        growthattr = txf.Get<int>(_KEY_growthattr);
        CostGoodsType[0] = txf.Get<int>(_KEY_CostGoodsType_3_0);
        CostGoodsId[0] = txf.Get<int>(_KEY_CostGoodsId_3_0);
        CostGoodsNum[0] = txf.Get<int>(_KEY_CostGoodsNum_3_0);
        CostGoodsType[1] = txf.Get<int>(_KEY_CostGoodsType_3_1);
        CostGoodsId[1] = txf.Get<int>(_KEY_CostGoodsId_3_1);
        CostGoodsNum[1] = txf.Get<int>(_KEY_CostGoodsNum_3_1);
        return true;
    }
}
