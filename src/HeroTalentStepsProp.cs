using Sog;

/// <summary>
/// One alternative reward slot, filled from the chooseTalentReward_N_* columns.
/// </summary>
class ChooseTalentReward
{
	public int type { get; set; }
	public int Id { get; set; }
	public int value { get; set; }
}

/// <summary>
/// One alternative cost slot, filled from the chooseCost_0_* columns.
/// </summary>
class ChooseCost
{
	public int type { get; set; }
	public int Id { get; set; }
	public int value { get; set; }
}

/// <summary>
/// One talent step row keyed by id. In key-only mode only id is read, and every other field stays
/// at its default until a full read.
/// </summary>
class HeroTalentStepsProp
{
	public static readonly string _KEY_id = "id";
	public static readonly string _KEY_talentCode = "talentCode";
	public static readonly string _KEY_talentSteps = "talentSteps";
	public static readonly string _KEY_lvLimit = "lvLimit";
	public static readonly string _KEY_chooseCount = "chooseCount";
	public static readonly string _KEY_chooseTalentReward_0_type = "chooseTalentReward_0_type";
	public static readonly string _KEY_chooseTalentReward_0_Id = "chooseTalentReward_0_Id";
	public static readonly string _KEY_chooseTalentReward_0_value = "chooseTalentReward_0_value";
	public static readonly string _KEY_chooseTalentReward_1_type = "chooseTalentReward_1_type";
	public static readonly string _KEY_chooseTalentReward_1_Id = "chooseTalentReward_1_Id";
	public static readonly string _KEY_chooseTalentReward_1_value = "chooseTalentReward_1_value";
	public static readonly string _KEY_chooseTalentReward_2_type = "chooseTalentReward_2_type";
	public static readonly string _KEY_chooseTalentReward_2_Id = "chooseTalentReward_2_Id";
	public static readonly string _KEY_chooseTalentReward_2_value = "chooseTalentReward_2_value";
	public static readonly string _KEY_chooseCost_0_type = "chooseCost_0_type";
	public static readonly string _KEY_chooseCost_0_Id = "chooseCost_0_Id";
	public static readonly string _KEY_chooseCost_0_value = "chooseCost_0_value";
	public static readonly string _KEY_addPropType_7_0 = "addPropType_7_0";
	public static readonly string _KEY_addPropNum_7_0 = "addPropNum_7_0";
	public static readonly string _KEY_addPropType_7_1 = "addPropType_7_1";
	public static readonly string _KEY_addPropNum_7_1 = "addPropNum_7_1";
	public static readonly string _KEY_addPropType_7_2 = "addPropType_7_2";
	public static readonly string _KEY_addPropNum_7_2 = "addPropNum_7_2";
	public static readonly string _KEY_addPropType_7_3 = "addPropType_7_3";
	public static readonly string _KEY_addPropNum_7_3 = "addPropNum_7_3";
	public static readonly string _KEY_addPropType_7_4 = "addPropType_7_4";
	public static readonly string _KEY_addPropNum_7_4 = "addPropNum_7_4";
	public static readonly string _KEY_addPropType_7_5 = "addPropType_7_5";
	public static readonly string _KEY_addPropNum_7_5 = "addPropNum_7_5";
	public static readonly string _KEY_addPropType_7_6 = "addPropType_7_6";
	public static readonly string _KEY_addPropNum_7_6 = "addPropNum_7_6";
	public static readonly string _KEY_costMoney = "costMoney";
	public static readonly string _KEY_costGoodsID_4_0 = "costGoodsID_4_0";
	public static readonly string _KEY_costGoodsNum_4_0 = "costGoodsNum_4_0";
	public static readonly string _KEY_costGoodsID_4_1 = "costGoodsID_4_1";
	public static readonly string _KEY_costGoodsNum_4_1 = "costGoodsNum_4_1";
	public static readonly string _KEY_costGoodsID_4_2 = "costGoodsID_4_2";
	public static readonly string _KEY_costGoodsNum_4_2 = "costGoodsNum_4_2";
	public static readonly string _KEY_costGoodsID_4_3 = "costGoodsID_4_3";
	public static readonly string _KEY_costGoodsNum_4_3 = "costGoodsNum_4_3";
	public int id { get; protected set; }	 // 唯一id
	public int talentCode { get; protected set; }	 // 天赋码
	public int talentSteps { get; protected set; }	 // 天赋步数
	public int lvLimit { get; protected set; }	 // 等级限制
	/// <summary>
	/// chooseCount is stored as read. ReadItem always fills all three reward slots whatever its
	/// value.
	/// </summary>
	public int chooseCount { get; protected set; }	 // 备选奖励个数
	public ChooseTalentReward[] chooseTalentReward { get; protected set; }	 // 备选奖励
	public ChooseCost[] chooseCost { get; protected set; }	 // 备选消耗
	public int[] addPropType { get; protected set; }	 // 属性类型加成列表
	public int[] addPropNum { get; protected set; }	 // 属性数值加成列表
	public int costMoney { get; protected set; }	 // 消耗金币
	public int[] costGoodsID { get; protected set; }	 // 消耗材料ID
	public int[] costGoodsNum { get; protected set; }	 // 消耗材料数量

	/// <summary>
	/// The slot counts are fixed here: 3 rewards, 1 cost, 7 stat pairs and 4 goods pairs. Each
	/// count must agree with the column keys and the indexes used in ReadItem, because an index at
	/// or beyond an array's length throws IndexOutOfRangeException.
	/// </summary>
	public HeroTalentStepsProp ()
	{
		chooseTalentReward = new ChooseTalentReward[3];
		chooseTalentReward [0] = new ChooseTalentReward ();
		chooseTalentReward [1] = new ChooseTalentReward ();
		chooseTalentReward [2] = new ChooseTalentReward ();
		chooseCost = new ChooseCost[1];
		chooseCost [0] = new ChooseCost ();
		// addPropType[i] pairs with addPropNum[i]. The 7 in the column names matches this length,
		// so addPropType_7_6 fills slot 6, the last one.
		addPropType = new int[7];
		addPropNum = new int[7];
		// costGoodsID[i] pairs with costGoodsNum[i] across four slots, from the columns with
		// suffix _4_0 to _4_3.
		costGoodsID = new int[4];
		costGoodsNum = new int[4];
	}

	public int GetKey1() { return id; }

	public bool ReadItem(TabTextFile txf, bool readKeyOnly)
	{
		id = txf.Get<int>(_KEY_id);
		// Key-only mode stops after id. costMoney, the stat pairs and the goods pairs all stay 0
		// until the row is read in full.
		if (readKeyOnly) { return true; }
		talentCode = txf.Get<int>(_KEY_talentCode);
		talentSteps = txf.Get<int>(_KEY_talentSteps);
		lvLimit = txf.Get<int>(_KEY_lvLimit);
		chooseCount = txf.Get<int>(_KEY_chooseCount);
		chooseTalentReward [0].type = txf.Get<int>(_KEY_chooseTalentReward_0_type);
		chooseTalentReward [0].Id = txf.Get<int>(_KEY_chooseTalentReward_0_Id);
		chooseTalentReward [0].value = txf.Get<int>(_KEY_chooseTalentReward_0_value);
		chooseTalentReward [1].type = txf.Get<int>(_KEY_chooseTalentReward_1_type);
		chooseTalentReward [1].Id = txf.Get<int>(_KEY_chooseTalentReward_1_Id);
		chooseTalentReward [1].value = txf.Get<int>(_KEY_chooseTalentReward_1_value);
		chooseTalentReward [2].type = txf.Get<int>(_KEY_chooseTalentReward_2_type);
		chooseTalentReward [2].Id = txf.Get<int>(_KEY_chooseTalentReward_2_Id);
		chooseTalentReward [2].value = txf.Get<int>(_KEY_chooseTalentReward_2_value);
		chooseCost [0].type = txf.Get<int>(_KEY_chooseCost_0_type);
		chooseCost [0].Id = txf.Get<int>(_KEY_chooseCost_0_Id);
		chooseCost [0].value = txf.Get<int>(_KEY_chooseCost_0_value);
		addPropType [0] = txf.Get<int>(_KEY_addPropType_7_0);
		addPropNum [0] = txf.Get<int>(_KEY_addPropNum_7_0);
		addPropType [1] = txf.Get<int>(_KEY_addPropType_7_1);
		addPropNum [1] = txf.Get<int>(_KEY_addPropNum_7_1);
		addPropType [2] = txf.Get<int>(_KEY_addPropType_7_2);
		addPropNum [2] = txf.Get<int>(_KEY_addPropNum_7_2);
		addPropType [3] = txf.Get<int>(_KEY_addPropType_7_3);
		addPropNum [3] = txf.Get<int>(_KEY_addPropNum_7_3);
		addPropType [4] = txf.Get<int>(_KEY_addPropType_7_4);
		addPropNum [4] = txf.Get<int>(_KEY_addPropNum_7_4);
		addPropType [5] = txf.Get<int>(_KEY_addPropType_7_5);
		addPropNum [5] = txf.Get<int>(_KEY_addPropNum_7_5);
		addPropType [6] = txf.Get<int>(_KEY_addPropType_7_6);
		addPropNum [6] = txf.Get<int>(_KEY_addPropNum_7_6);
		costMoney = txf.Get<int>(_KEY_costMoney);
		costGoodsID [0] = txf.Get<int>(_KEY_costGoodsID_4_0);
		costGoodsNum [0] = txf.Get<int>(_KEY_costGoodsNum_4_0);
		costGoodsID [1] = txf.Get<int>(_KEY_costGoodsID_4_1);
		costGoodsNum [1] = txf.Get<int>(_KEY_costGoodsNum_4_1);
		costGoodsID [2] = txf.Get<int>(_KEY_costGoodsID_4_2);
		costGoodsNum [2] = txf.Get<int>(_KEY_costGoodsNum_4_2);
		costGoodsID [3] = txf.Get<int>(_KEY_costGoodsID_4_3);
		costGoodsNum [3] = txf.Get<int>(_KEY_costGoodsNum_4_3);
		// This method itself never reports failure, so the managers' read-error branch is not
		// reached through it.
		return true;
	}

}
