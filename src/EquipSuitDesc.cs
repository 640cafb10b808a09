using Sog;
using System;

/// <summary>
/// @class EquipSuitDesc
/// @brief 是由Excel表格文件"EquipSuitDesc.txt"的数据结构类
/// <pre>
/// 路径: data/data_configs/装备套装/EquipSuitDesc.txt
/// 友情提示: 双击可打开表格，注意政策审查, 与程序同步测试
/// 
/// 表的前面一些行的左侧第一个单元格(A1, A2...)有-Client和-Gzip字样: 服务器可以根据这些选项来对数据表进行过滤和压缩。
/// 参考: Server/GenericAssets/Data/Schemas/Tables/ 下的服务器脚本
/// 
/// </pre>
/// </summary>
class EquipSuitDesc
{
    public static readonly string _KEY_suitID = "suitID";
    /// <summary>
    /// ID:必填
    /// </summary>
    public int suitID { get; protected set; }

    public static readonly string _KEY_suitGroup = "suitGroup";
    /// <summary>
    /// 套装组ID:必填
    /// </summary>
    public int suitGroup { get; protected set; }

    public static readonly string _KEY_needSuitNum = "needSuitNum";
    /// <summary>
    /// 升级需求件数:必填
    /// </summary>
    public int needSuitNum { get; protected set; }

    public static readonly string _KEY_suitLv = "suitLv";
    /// <summary>
    /// 套装等级:必填
    /// </summary>
    public int suitLv { get; protected set; }

    public static readonly string _KEY_intensifyCode = "intensifyCode";
    /// <summary>
    /// 强化代码:必填
    /// </summary>
    public int intensifyCode { get; protected set; }

    /// <summary>
    /// addProp_n_Type and addProp_n_Num fill addProp[n]. No columns exist for Id or value, so those
    /// stay 0.
    /// </summary>
    public static readonly string _KEY_addProp_0_Type = "addProp_0_Type";
    public static readonly string _KEY_addProp_0_Num = "addProp_0_Num";
    public static readonly string _KEY_addProp_1_Type = "addProp_1_Type";
    public static readonly string _KEY_addProp_1_Num = "addProp_1_Num";
    public static readonly string _KEY_addProp_2_Type = "addProp_2_Type";
    public static readonly string _KEY_addProp_2_Num = "addProp_2_Num";
    /// <summary>
    /// 增加属性
    /// </summary>
    public AddProp[] addProp { get; protected set; }

    /// <summary>
    /// suitSpellId_2_n fills slot n of the two-slot array.
    /// </summary>
    public static readonly string _KEY_suitSpellId_2_0 = "suitSpellId_2_0";
    public static readonly string _KEY_suitSpellId_2_1 = "suitSpellId_2_1";
    /// <summary>
    /// Id
    /// </summary>
    public int[] suitSpellId { get; protected set; }


    /// <summary>
    /// All three AddProp objects exist before any read, so addProp[n] is never null and ReadItem
    /// can set their fields directly.
    /// </summary>
    public EquipSuitDesc()
    {
        addProp = new AddProp[3];
        addProp[0] = new AddProp();
        addProp[1] = new AddProp();
        addProp[2] = new AddProp();
        suitSpellId = new int[2];
    }

    /// <summary>
    /// suitID is the only key. EquipSuitDescMgr skips a later row with the same value.
    /// </summary>
    public int GetKey1()
    {
        return suitID;
    }

    /// <summary>
    /// When readKeyOnly is set, only suitID is read and every other field keeps its default until a
    /// full read. It always returns true in this class.
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        suitID = txf.Get<int>(_KEY_suitID);
        if (readKeyOnly)
        {
            return true;
        }
        suitGroup = txf.Get<int>(_KEY_suitGroup);
        needSuitNum = txf.Get<int>(_KEY_needSuitNum);
        suitLv = txf.Get<int>(_KEY_suitLv);
        intensifyCode = txf.Get<int>(_KEY_intensifyCode);
        addProp[0].Type = txf.Get<int>(_KEY_addProp_0_Type);
        addProp[0].Num = txf.Get<int>(_KEY_addProp_0_Num);
        addProp[1].Type = txf.Get<int>(_KEY_addProp_1_Type);
        addProp[1].Num = txf.Get<int>(_KEY_addProp_1_Num);
        addProp[2].Type = txf.Get<int>(_KEY_addProp_2_Type);
        addProp[2].Num = txf.Get<int>(_KEY_addProp_2_Num);
        suitSpellId[0] = txf.Get<int>(_KEY_suitSpellId_2_0);
        suitSpellId[1] = txf.Get<int>(_KEY_suitSpellId_2_1);
        return true;
    }
}
