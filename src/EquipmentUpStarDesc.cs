using Sog;

/// <summary>
/// @class EquipmentUpStarDesc
/// @brief 是由Excel表格文件"装备升星表"的数据结构类
/// <pre>
/// 路径: data/data_configs/epic_cfgs/hero_equipmentCfgs/EquipmentUpStarCFG.tab
/// 友情提示: 双击可打开表格，注意政策审查, 与程序同步测试
/// 
/// 表的前面一些行的左侧第一个单元格(A1, A2...)有-Client和-Gzip字样: 服务器可以根据这些选项来对数据表进行过滤和压缩。
/// 参考: Server/GenericAssets/Data/Schemas/Tables/ 下的服务器脚本
/// 
/// </pre>
/// </summary>
class EquipmentUpStarDesc
{
    /// <summary>
    /// Each row is keyed by the pair (upStarCode, star). Both are read even in key-only mode.
    /// </summary>
    public static readonly string _KEY_upStarCode = "upStarCode";
    /// <summary>
    /// 升星代码:必填
    /// </summary>
    public int upStarCode { get; protected set; }

    public static readonly string _KEY_star = "star";
    /// <summary>
    /// 星数:必填
    /// </summary>
    public int star { get; protected set; }

    public static readonly string _KEY_StarSpellLv = "StarSpellLv";
    /// <summary>
    /// 开启部位*技能等级
    /// </summary>
    public int StarSpellLv { get; protected set; }

    public static readonly string _KEY_addLv = "addLv";
    /// <summary>
    /// 提升等级
    /// </summary>
    public int addLv { get; protected set; }

    public static readonly string _KEY_addBaseGrowth = "addBaseGrowth";
    /// <summary>
    /// 增加基础成长
    /// </summary>
    public int addBaseGrowth { get; protected set; }

    public static readonly string _KEY_costMoney = "costMoney";
    /// <summary>
    /// 消耗货币
    /// </summary>
    public int costMoney { get; protected set; }

    public static readonly string _KEY_costSameGoodsNum = "costSameGoodsNum";
    /// <summary>
    /// 消耗同部位装备数量
    /// </summary>
    public int costSameGoodsNum { get; protected set; }

    public static readonly string _KEY_specialGoodsId = "specialGoodsId";
    /// <summary>
    /// 指定装备id
    /// </summary>
    public int specialGoodsId { get; protected set; }

    public static readonly string _KEY_specialGoodsNum = "specialGoodsNum";
    /// <summary>
    /// 指定装备数量
    /// </summary>
    public int specialGoodsNum { get; protected set; }

    /// <summary>
    /// A column suffix _3_n fills slot n of a three-slot array. For example, otherGoodsId_3_1 goes
    /// to otherGoodsId[1].
    /// </summary>
    public static readonly string _KEY_otherGoodsId_3_0 = "otherGoodsId_3_0";
    public static readonly string _KEY_otherGoodsId_3_1 = "otherGoodsId_3_1";
    public static readonly string _KEY_otherGoodsId_3_2 = "otherGoodsId_3_2";
    /// <summary>
    /// 消耗物品Id
    /// </summary>
    public int[] otherGoodsId { get; protected set; }

    /// <summary>
    /// otherGoodsNum[n] is read next to otherGoodsId[n], so the two arrays use the same slot
    /// positions.
    /// </summary>
    public static readonly string _KEY_otherGoodsNum_3_0 = "otherGoodsNum_3_0";
    public static readonly string _KEY_otherGoodsNum_3_1 = "otherGoodsNum_3_1";
    public static readonly string _KEY_otherGoodsNum_3_2 = "otherGoodsNum_3_2";
    /// <summary>
    /// 物品数量
    /// </summary>
    public int[] otherGoodsNum { get; protected set; }


    /// <summary>
    /// The arrays are sized here and ReadItem only writes into them in place. Their length is
    /// always 3, and a slot keeps 0 until a full read.
    /// </summary>
    public EquipmentUpStarDesc()
    {
        otherGoodsId = new int[3];
        otherGoodsNum = new int[3];
    }

    /// <summary>
    /// GetKey1 and GetKey2 return the two key columns in this order.
    /// </summary>
    public int GetKey1()
    {
        return upStarCode;
    }
    public int GetKey2()
    {
        return star;
    }

    /// <summary>
    /// The key columns are read first. With readKeyOnly the method stops after them, so every other
    /// field keeps its default until a full read. It always returns true in this class.
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        upStarCode = txf.Get<int>(_KEY_upStarCode);
        star = txf.Get<int>(_KEY_star);
        if (readKeyOnly)
        {
            return true;
        }
        StarSpellLv = txf.Get<int>(_KEY_StarSpellLv);
        addLv = txf.Get<int>(_KEY_addLv);
        addBaseGrowth = txf.Get<int>(_KEY_addBaseGrowth);
        costMoney = txf.Get<int>(_KEY_costMoney);
        costSameGoodsNum = txf.Get<int>(_KEY_costSameGoodsNum);
        specialGoodsId = txf.Get<int>(_KEY_specialGoodsId);
        specialGoodsNum = txf.Get<int>(_KEY_specialGoodsNum);
        // Values go into the arrays made by the constructor. The arrays are not replaced, so any
        // reference taken earlier sees the new values.
        otherGoodsId[0] = txf.Get<int>(_KEY_otherGoodsId_3_0);
        otherGoodsNum[0] = txf.Get<int>(_KEY_otherGoodsNum_3_0);
        otherGoodsId[1] = txf.Get<int>(_KEY_otherGoodsId_3_1);
        otherGoodsNum[1] = txf.Get<int>(_KEY_otherGoodsNum_3_1);
        otherGoodsId[2] = txf.Get<int>(_KEY_otherGoodsId_3_2);
        otherGoodsNum[2] = txf.Get<int>(_KEY_otherGoodsNum_3_2);
        return true;
    }
}
