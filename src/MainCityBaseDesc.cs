using Sog;

/// <summary>
/// 建筑表
/// </summary>
class MainCityBaseDesc
{

    /// <summary>
    /// 策划编写-建筑Id
    /// </summary>
    public int Id { get; protected set; }
    /// <summary>
    /// 等级
    /// </summary>
    public int level { get; protected set; }
    /// <summary>
    /// 解锁的系统Id
    /// </summary>
    public int systemLimitId { get; protected set; }
    /// <summary>
    /// 同时解锁的系统id
    /// </summary>
    public int otherSystemLimitId { get; protected set; }
    /// <summary>
    /// 同时解锁的系统等级
    /// </summary>
    public int otherSystemLimitlv { get; protected set; }
    /// <summary>
    /// 升级时长（秒）
    /// </summary>
    public int upgradeTime { get; protected set; }
    /// <summary>
    /// 初始CD时长
    /// </summary>
    public int initCDTime { get; protected set; }
    /// <summary>
    /// 升级消耗数组[]
    /// </summary>
    public UpgradeCost[] upgradeCost { get; protected set; }
    /// <summary>
    /// 升级奖励数组[]
    /// </summary>
    public UpgradeReward[] upgradeReward { get; protected set; }
    /// <summary>
    /// 资源存储类建筑的受益城市
    /// </summary>
    public int rewardCity { get; protected set; }
    /// <summary>
    /// 资源存储类建筑的受益类型
    /// </summary>
    public int rewardType { get; protected set; }
    /// <summary>
    /// 资源存储类建筑的受益值N/H
    /// </summary>
    public int rewardValue { get; protected set; }
    /// <summary>
    /// 资源存储类建筑的受益的间隔时间——单位H
    /// </summary>
    public int rewardRate { get; protected set; }

    public MainCityBaseDesc()
    {
        // Three cost and three reward slots are created up front because ReadItem writes into them
        // by index 0 to 2. The array length must match the _0_ to _2_ column groups.
        upgradeCost = new UpgradeCost[3];
        upgradeCost[0] = new UpgradeCost();
        upgradeCost[1] = new UpgradeCost();
        upgradeCost[2] = new UpgradeCost();

        upgradeReward = new UpgradeReward[3];
        upgradeReward[0] = new UpgradeReward();
        upgradeReward[1] = new UpgradeReward();
        upgradeReward[2] = new UpgradeReward();

    }

    /// <summary>
    /// 取得此对象的第1分类特征值
    /// </summary>
    public int GetKey1()
    {
        // Id groups rows. Together with level it must be unique, or loading stops.
        return Id;
    }

    /// <summary>
    /// 取得此对象的第2分类特征值
    /// </summary>
    public int GetKey2()
    {
        // level orders rows inside one building's group.
        return level;
    }

    /// <summary>
    /// 读取所有的字段值
    /// </summary>
    public bool ReadItem(TabTextFile txf,bool readKeyOnly)
    {
        // Both keys are read before the key-only check because the manager needs them to place the
        // row.
        this.Id = txf.Get<int>(_KEY_Id);
        this.level = txf.Get<int>(_KEY_level);
        if(readKeyOnly)
        {
            return true;
        }
        // The remaining fields, including the slot contents, keep their defaults of 0 until a full
        // read.
        this.systemLimitId = txf.Get<int>(_KEY_systemLimitId);
        this.otherSystemLimitId = txf.Get<int>(_KEY_otherSystemLimitId);
        this.otherSystemLimitlv = txf.Get<int>(_KEY_otherSystemLimitlv);
        this.upgradeTime = txf.Get<int>(_KEY_upgradeTime);
        this.initCDTime = txf.Get<int>(_KEY_initCDTime);
        // Each cost slot takes three columns, type, id and value. For example, upgradeCost_1_value
        // goes to upgradeCost[1].value.
        this.upgradeCost[0].type = txf.Get<int>(_KEY_upgradeCost_0_type);
        this.upgradeCost[0].id = txf.Get<int>(_KEY_upgradeCost_0_id);
        this.upgradeCost[0].value = txf.Get<int>(_KEY_upgradeCost_0_value);
        this.upgradeCost[1].type = txf.Get<int>(_KEY_upgradeCost_1_type);
        this.upgradeCost[1].id = txf.Get<int>(_KEY_upgradeCost_1_id);
        this.upgradeCost[1].value = txf.Get<int>(_KEY_upgradeCost_1_value);
        this.upgradeCost[2].type = txf.Get<int>(_KEY_upgradeCost_2_type);
        this.upgradeCost[2].id = txf.Get<int>(_KEY_upgradeCost_2_id);
        this.upgradeCost[2].value = txf.Get<int>(_KEY_upgradeCost_2_value);
        // Reward slots follow the same three-column pattern as the cost slots.
        this.upgradeReward[0].type = txf.Get<int>(_KEY_upgradeReward_0_type);
        this.upgradeReward[0].id = txf.Get<int>(_KEY_upgradeReward_0_id);
        this.upgradeReward[0].value = txf.Get<int>(_KEY_upgradeReward_0_value);
        this.upgradeReward[1].type = txf.Get<int>(_KEY_upgradeReward_1_type);
        this.upgradeReward[1].id = txf.Get<int>(_KEY_upgradeReward_1_id);
        this.upgradeReward[1].value = txf.Get<int>(_KEY_upgradeReward_1_value);
        this.upgradeReward[2].type = txf.Get<int>(_KEY_upgradeReward_2_type);
        this.upgradeReward[2].id = txf.Get<int>(_KEY_upgradeReward_2_id);
        this.upgradeReward[2].value = txf.Get<int>(_KEY_upgradeReward_2_value);
        this.rewardCity = txf.Get<int>(_KEY_rewardCity);
        this.rewardType = txf.Get<int>(_KEY_rewardType);
        this.rewardValue = txf.Get<int>(_KEY_rewardValue);
        this.rewardRate = txf.Get<int>(_KEY_rewardRate);
        // None of the reads here reports failure, so this always returns true.
        return true;
    }

    /// <summary>
    /// 策划编写-建筑Id的字段名
    /// </summary>
    public static readonly string _KEY_Id = "Id";

    /// <summary>
    /// 等级的字段名
    /// </summary>
    public static readonly string _KEY_level = "level";

    /// <summary>
    /// 解锁的系统Id的字段名
    /// </summary>
    public static readonly string _KEY_systemLimitId = "systemLimitId";

    /// <summary>
    /// 同时解锁的系统id的字段名
    /// </summary>
    public static readonly string _KEY_otherSystemLimitId = "otherSystemLimitId";

    /// <summary>
    /// 同时解锁的系统等级的字段名
    /// </summary>
    public static readonly string _KEY_otherSystemLimitlv = "otherSystemLimitlv";

    /// <summary>
    /// 升级时长（秒）的字段名
    /// </summary>
    public static readonly string _KEY_upgradeTime = "upgradeTime";

    /// <summary>
    /// 初始CD时长的字段名
    /// </summary>
    public static readonly string _KEY_initCDTime = "initCDTime";

    /// <summary>
    /// 升级消耗数组[]【道具类型-车            币种类型-条】【道具Id—钢铁】【道具/币种数量—100|200|300】的字段名
    /// </summary>
    public static readonly string _KEY_upgradeCost_0_type = "upgradeCost_0_type";
    /// <summary>
    /// The digit in the name is the index into upgradeCost.
    /// </summary>
    public static readonly string _KEY_upgradeCost_0_id = "upgradeCost_0_id";
    public static readonly string _KEY_upgradeCost_0_value = "upgradeCost_0_value";
    public static readonly string _KEY_upgradeCost_1_type = "upgradeCost_1_type";
    public static readonly string _KEY_upgradeCost_1_id = "upgradeCost_1_id";
    public static readonly string _KEY_upgradeCost_1_value = "upgradeCost_1_value";
    public static readonly string _KEY_upgradeCost_2_type = "upgradeCost_2_type";
    public static readonly string _KEY_upgradeCost_2_id = "upgradeCost_2_id";
    public static readonly string _KEY_upgradeCost_2_value = "upgradeCost_2_value";


    /// <summary>
    /// 升级奖励数组[]【道具类型-车            币种类型-条】【道具Id—钢铁】【道具/币种数量—100|200|300】的字段名
    /// </summary>
    public static readonly string _KEY_upgradeReward_0_type = "upgradeReward_0_type";
    /// <summary>
    /// The digit in the name is the index into upgradeReward.
    /// </summary>
    public static readonly string _KEY_upgradeReward_0_id = "upgradeReward_0_id";
    public static readonly string _KEY_upgradeReward_0_value = "upgradeReward_0_value";
    public static readonly string _KEY_upgradeReward_1_type = "upgradeReward_1_type";
    public static readonly string _KEY_upgradeReward_1_id = "upgradeReward_1_id";
    public static readonly string _KEY_upgradeReward_1_value = "upgradeReward_1_value";
    public static readonly string _KEY_upgradeReward_2_type = "upgradeReward_2_type";
    public static readonly string _KEY_upgradeReward_2_id = "upgradeReward_2_id";
    public static readonly string _KEY_upgradeReward_2_value = "upgradeReward_2_value";


    /// <summary>
    /// 资源存储类建筑的受益城市的字段名
    /// </summary>
    public static readonly string _KEY_rewardCity = "rewardCity";

    /// <summary>
    /// 资源存储类建筑的受益类型的字段名
    /// </summary>
    public static readonly string _KEY_rewardType = "rewardType";

    /// <summary>
    /// 资源存储类建筑的受益值N/H的字段名
    /// </summary>
    public static readonly string _KEY_rewardValue = "rewardValue";

    /// <summary>
    /// 资源存储类建筑的受益的间隔时间——单位H的字段名
    /// </summary>
    public static readonly string _KEY_rewardRate = "rewardRate";
}
