/// <summary>
/// One suit bonus row, unique by suitID plus suitIndex.
/// </summary>
internal class EquipEnchantSuitDesc
{
	public static readonly string _KEY_suitID = "suitID";

	public static readonly string _KEY_suitIndex = "suitIndex";

	public static readonly string _KEY_needSuitNum = "needSuitNum";

	public static readonly string _KEY_suitGroup = "suitGroup";

	public static readonly string _KEY_addPropType_3_0 = "addPropType_3_0";

	public static readonly string _KEY_addPropNum_3_0 = "addPropNum_3_0";

	public static readonly string _KEY_addPropType_3_1 = "addPropType_3_1";

	public static readonly string _KEY_addPropNum_3_1 = "addPropNum_3_1";

	public static readonly string _KEY_addPropType_3_2 = "addPropType_3_2";

	public static readonly string _KEY_addPropNum_3_2 = "addPropNum_3_2";

	public static readonly string _KEY_suitSpellId_2_0 = "suitSpellId_2_0";

	public static readonly string _KEY_suitSpellId_2_1 = "suitSpellId_2_1";

	public int GetKey1()
	{
		return this.suitID;
	}

	public int GetKey2()
	{
		return this.suitIndex;
	}

	public int suitID { get; protected set; }

	public int suitIndex { get; protected set; }

	public int needSuitNum { get; protected set; }

	public int suitGroup { get; protected set; }

	public int[] addPropType { get; protected set; }

	public int[] addPropNum { get; protected set; }

	public int[] suitSpellId { get; protected set; }

	/// <summary>
	/// Lengths 3 and 2 match the _3_n and _2_n column suffixes. addPropType[i] pairs with
	/// addPropNum[i].
	/// </summary>
	public EquipEnchantSuitDesc()
	{
		this.addPropType = new int[3];
		this.addPropNum = new int[3];
		this.suitSpellId = new int[2];
	}

	/// <summary>
	/// The two key columns come first, so a key-only pass still gets both. Returns true on every
	/// path shown.
	/// </summary>
	public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
	{
		this.suitID = txf.Get<int>(EquipEnchantSuitDesc._KEY_suitID);
		this.suitIndex = txf.Get<int>(EquipEnchantSuitDesc._KEY_suitIndex);
		if (readKeyOnly)
		{
			return true;
		}
		this.needSuitNum = txf.Get<int>(EquipEnchantSuitDesc._KEY_needSuitNum);
		this.suitGroup = txf.Get<int>(EquipEnchantSuitDesc._KEY_suitGroup);
		// Type and amount share an index. For example, addPropType_3_1 and addPropNum_3_1 both
		// land in slot 1.
		this.addPropType[0] = txf.Get<int>(EquipEnchantSuitDesc._KEY_addPropType_3_0);
		this.addPropNum[0] = txf.Get<int>(EquipEnchantSuitDesc._KEY_addPropNum_3_0);
		this.addPropType[1] = txf.Get<int>(EquipEnchantSuitDesc._KEY_addPropType_3_1);
		this.addPropNum[1] = txf.Get<int>(EquipEnchantSuitDesc._KEY_addPropNum_3_1);
		this.addPropType[2] = txf.Get<int>(EquipEnchantSuitDesc._KEY_addPropType_3_2);
		this.addPropNum[2] = txf.Get<int>(EquipEnchantSuitDesc._KEY_addPropNum_3_2);
		this.suitSpellId[0] = txf.Get<int>(EquipEnchantSuitDesc._KEY_suitSpellId_2_0);
		this.suitSpellId[1] = txf.Get<int>(EquipEnchantSuitDesc._KEY_suitSpellId_2_1);
		return true;
	}
}
