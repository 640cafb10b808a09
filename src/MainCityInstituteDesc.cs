using Sog;

/// <summary>
/// 主城研究院技能表
/// </summary>
class MainCityInstituteDesc
{

    /// <summary>
    /// 激活槽位id
    /// </summary>
    public int groupId { get; protected set; }
    /// <summary>
    /// 技能ID
    /// </summary>
    public int skillID { get; protected set; }
    /// <summary>
    /// 前置技能ID
    /// </summary>
    public int[] preSkill { get; protected set; }
    /// <summary>
    /// 解锁需要的条件[1-拥有技能 2-研究院等级 3-技能等级]
    /// </summary>
    public int[] upgradeCondition { get; protected set; }
    /// <summary>
    /// 后置技能ID
    /// </summary>
    public int[] afterSkill { get; protected set; }
    /// <summary>
    /// 同时满足条件[1-研究员等级 2-装备研究员数量]
    /// </summary>
    public int otherUpgradeCondition { get; protected set; }
    /// <summary>
    /// 同时满足值
    /// </summary>
    public int otherConditionValue1 { get; protected set; }
    /// <summary>
    /// 同时满足值
    /// </summary>
    public int otherConditionValue2 { get; protected set; }

    public MainCityInstituteDesc()
    {
        // Each array has 4 entries to match the _4_0 to _4_3 columns that ReadItem writes by
        // index.
        preSkill = new int[4];

        upgradeCondition = new int[4];

        afterSkill = new int[4];

    }

    /// <summary>
    /// 取得此对象的第1分类特征值
    /// </summary>
    public int GetKey1()
    {
        // groupId groups rows. Together with skillID it must be unique, or loading stops.
        return groupId;
    }

    /// <summary>
    /// 取得此对象的第2分类特征值
    /// </summary>
    public int GetKey2()
    {
        // skillID orders rows inside one group.
        return skillID;
    }

    /// <summary>
    /// 读取所有的字段值
    /// </summary>
    public bool ReadItem(TabTextFile txf,bool readKeyOnly)
    {
        // Both keys are read before the key-only check because the manager needs them to place the
        // row.
        this.groupId = txf.Get<int>(_KEY_groupId);
        this.skillID = txf.Get<int>(_KEY_skillID);
        if(readKeyOnly)
        {
            return true;
        }
        // The three arrays are read side by side, so index i of each array comes from the column
        // ending in _4_i. For example, preSkill_4_2 goes to preSkill[2].
        this.preSkill[0] = txf.Get<int>(_KEY_preSkill_4_0);
        this.preSkill[1] = txf.Get<int>(_KEY_preSkill_4_1);
        this.preSkill[2] = txf.Get<int>(_KEY_preSkill_4_2);
        this.preSkill[3] = txf.Get<int>(_KEY_preSkill_4_3);
        this.upgradeCondition[0] = txf.Get<int>(_KEY_upgradeCondition_4_0);
        this.upgradeCondition[1] = txf.Get<int>(_KEY_upgradeCondition_4_1);
        this.upgradeCondition[2] = txf.Get<int>(_KEY_upgradeCondition_4_2);
        this.upgradeCondition[3] = txf.Get<int>(_KEY_upgradeCondition_4_3);
        this.afterSkill[0] = txf.Get<int>(_KEY_afterSkill_4_0);
        this.afterSkill[1] = txf.Get<int>(_KEY_afterSkill_4_1);
        this.afterSkill[2] = txf.Get<int>(_KEY_afterSkill_4_2);
        this.afterSkill[3] = txf.Get<int>(_KEY_afterSkill_4_3);
        // Until a full read these fields and all array entries stay 0.
        this.otherUpgradeCondition = txf.Get<int>(_KEY_otherUpgradeCondition);
        this.otherConditionValue1 = txf.Get<int>(_KEY_otherConditionValue1);
        this.otherConditionValue2 = txf.Get<int>(_KEY_otherConditionValue2);
        // None of the reads here reports failure, so this always returns true.
        return true;
    }

    /// <summary>
    /// 激活槽位id的字段名
    /// </summary>
    public static readonly string _KEY_groupId = "groupId";

    /// <summary>
    /// 技能ID的字段名
    /// </summary>
    public static readonly string _KEY_skillID = "skillID";

    /// <summary>
    /// 前置技能ID[3-数组中各个参数对应前置技能需求中的，前置技能不足时为0]的字段名
    /// </summary>
    public static readonly string _KEY_preSkill_4_0 = "preSkill_4_0";
    /// <summary>
    /// In these names the 4 is the array length and the last digit is the index.
    /// </summary>
    public static readonly string _KEY_preSkill_4_1 = "preSkill_4_1";
    public static readonly string _KEY_preSkill_4_2 = "preSkill_4_2";
    public static readonly string _KEY_preSkill_4_3 = "preSkill_4_3";


    /// <summary>
    /// 解锁需要的条件[3-数组中的组与前置技能ID组中的参数对应 1-拥有技能 2-研究院等级 3-技能等级]的字段名
    /// </summary>
    public static readonly string _KEY_upgradeCondition_4_0 = "upgradeCondition_4_0";
    public static readonly string _KEY_upgradeCondition_4_1 = "upgradeCondition_4_1";
    public static readonly string _KEY_upgradeCondition_4_2 = "upgradeCondition_4_2";
    public static readonly string _KEY_upgradeCondition_4_3 = "upgradeCondition_4_3";


    /// <summary>
    /// 后置技能ID[3 数组中的组与前置技能id，解锁需要的条件逐一对应,不解任何技能时为0，解锁出头领人物技能时为-1]的字段名
    /// </summary>
    public static readonly string _KEY_afterSkill_4_0 = "afterSkill_4_0";
    public static readonly string _KEY_afterSkill_4_1 = "afterSkill_4_1";
    public static readonly string _KEY_afterSkill_4_2 = "afterSkill_4_2";
    public static readonly string _KEY_afterSkill_4_3 = "afterSkill_4_3";


    /// <summary>
    /// 同时满足条件[1-研究员等级 2-装备研究员数量]的字段名
    /// </summary>
    public static readonly string _KEY_otherUpgradeCondition = "otherUpgradeCondition";

    /// <summary>
    /// 同时满足值的字段名
    /// </summary>
    public static readonly string _KEY_otherConditionValue1 = "otherConditionValue1";

    /// <summary>
    /// 同时满足值的字段名
    /// </summary>
    public static readonly string _KEY_otherConditionValue2 = "otherConditionValue2";
}
