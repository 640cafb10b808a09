using Sog;

/// <summary>
/// One resonance row. Only resonanceKey is read in key-only mode.
/// </summary>
class HeroTalentResonance
{
	public static readonly string _KEY_resonanceKey = "resonanceKey";
	public static readonly string _KEY_resonanceCode = "resonanceCode";
	public static readonly string _KEY_resonanceIndex = "resonanceIndex";
	public static readonly string _KEY_activateCondition = "activateCondition";
	public static readonly string _KEY_addPropType_4_0 = "addPropType_4_0";
	public static readonly string _KEY_addPropNum_4_0 = "addPropNum_4_0";
	public static readonly string _KEY_addPropType_4_1 = "addPropType_4_1";
	public static readonly string _KEY_addPropNum_4_1 = "addPropNum_4_1";
	public static readonly string _KEY_addPropType_4_2 = "addPropType_4_2";
	public static readonly string _KEY_addPropNum_4_2 = "addPropNum_4_2";
	public static readonly string _KEY_addPropType_4_3 = "addPropType_4_3";
	public static readonly string _KEY_addPropNum_4_3 = "addPropNum_4_3";
	public int resonanceKey { get; protected set; }	 // 共鸣关键码
	public int resonanceCode { get; protected set; }	 // 共鸣码对应条件类型
	public int resonanceIndex { get; protected set; }	 // 共鸣索引
	public int activateCondition { get; protected set; }	 // 激活条件
	/// <summary>
	/// Holds four type and amount pairs, where addPropType[i] goes with addPropNum[i]. In the
	/// column names the first number is the array length and the second is the slot, so
	/// addPropNum_4_2 fills addPropNum[2].
	/// </summary>
	public int[] addPropType { get; protected set; }	 // 加成属性类型
	public int[] addPropNum { get; protected set; }	 // 加成数值

	public HeroTalentResonance ()
	{
		addPropType = new int[4];
		addPropNum = new int[4];
	}

	public int GetKey1() { return resonanceKey; }

	public bool ReadItem(TabTextFile txf, bool readKeyOnly)
	{
		resonanceKey = txf.Get<int>(_KEY_resonanceKey);
		// Fields after the key stay 0 until a full read.
		if (readKeyOnly) { return true; }
		resonanceCode = txf.Get<int>(_KEY_resonanceCode);
		resonanceIndex = txf.Get<int>(_KEY_resonanceIndex);
		activateCondition = txf.Get<int>(_KEY_activateCondition);
		addPropType [0] = txf.Get<int>(_KEY_addPropType_4_0);
		addPropNum [0] = txf.Get<int>(_KEY_addPropNum_4_0);
		addPropType [1] = txf.Get<int>(_KEY_addPropType_4_1);
		addPropNum [1] = txf.Get<int>(_KEY_addPropNum_4_1);
		addPropType [2] = txf.Get<int>(_KEY_addPropType_4_2);
		addPropNum [2] = txf.Get<int>(_KEY_addPropNum_4_2);
		addPropType [3] = txf.Get<int>(_KEY_addPropType_4_3);
		addPropNum [3] = txf.Get<int>(_KEY_addPropNum_4_3);
		return true;
	}

}
