using Sog;

/// <summary>
/// An extra property slot: an id and its value, as read from the row.
/// </summary>
class ExProp{
	public int id { get; set; }
	public int value { get; set; }
}

/// <summary>
/// One decompose entry: type, id and value, as read from the row.
/// </summary>
class DecomposeGoods{
	public int type { get; set; }
	public int id { get; set; }
	public int value { get; set; }
}

/// <summary>
/// One treasure part row, keyed by treasurePartId. It holds three exProp slots and two
/// decomposeGoods slots, each of which ReadItem always fills.
/// </summary>
class TreasurePartDesc
{
	public static readonly string _KEY_treasurePartId= "treasurePartId";
	public static readonly string _KEY_itemId= "itemId";
	public static readonly string _KEY_treasureId= "treasureId";
	public static readonly string _KEY_power= "power";
	public static readonly string _KEY_bagMaxCount= "bagMaxCount";
	public static readonly string _KEY_defaultMaxLevel= "defaultMaxLevel";
	public static readonly string _KEY_defaultMaxStar= "defaultMaxStar";
	public static readonly string _KEY_quality= "quality";
	public static readonly string _KEY_lvCode= "lvCode";
	public static readonly string _KEY_starCode= "starCode";
	public static readonly string _KEY_baseHP= "baseHP";
	public static readonly string _KEY_baseAtk= "baseAtk";
	public static readonly string _KEY_basePhyDef= "basePhyDef";
    /// <summary>
    /// The number in each column name is the slot index. Adding an index needs a matching slot made
    /// in the constructor, or the read throws IndexOutOfRangeException.
    /// </summary>
    public static readonly string _KEY_exProp_0_id = "exProp_0_id";
    public static readonly string _KEY_exProp_0_value = "exProp_0_value";
    public static readonly string _KEY_exProp_1_id = "exProp_1_id";
    public static readonly string _KEY_exProp_1_value = "exProp_1_value";
    public static readonly string _KEY_exProp_2_id = "exProp_2_id";
    public static readonly string _KEY_exProp_2_value = "exProp_2_value";
    public static readonly string _KEY_decomposeGoods_0_type = "decomposeGoods_0_type";
    public static readonly string _KEY_decomposeGoods_0_id = "decomposeGoods_0_id";
    public static readonly string _KEY_decomposeGoods_0_value = "decomposeGoods_0_value";
    public static readonly string _KEY_decomposeGoods_1_type = "decomposeGoods_1_type";
    public static readonly string _KEY_decomposeGoods_1_id = "decomposeGoods_1_id";
    public static readonly string _KEY_decomposeGoods_1_value = "decomposeGoods_1_value";


	public int treasurePartId {get;protected set;}
	public int itemId {get;protected set;}
	public int treasureId {get;protected set;}
	public int power {get;protected set;}
	public int bagMaxCount {get;protected set;}
	public int defaultMaxLevel {get;protected set;}
	public int defaultMaxStar {get;protected set;}
	public int quality {get;protected set;}
	public int lvCode {get;protected set;}
	public int starCode {get;protected set;}
	public int baseHP {get;protected set;}
	public int baseAtk {get;protected set;}
	public int basePhyDef {get;protected set;}
	public ExProp[] exProp{get;protected set;}
	public DecomposeGoods[] decomposeGoods {get;protected set;}


	/// <summary>
	/// All slots are pre-created, so ReadItem fills them in place and no entry is ever null.
	/// </summary>
	public TreasurePartDesc()
	{
		exProp = new ExProp[3];
		exProp[0] = new ExProp();
		exProp[1] = new ExProp();
		exProp[2] = new ExProp();
		decomposeGoods = new DecomposeGoods[2];
		decomposeGoods[0] = new DecomposeGoods();
		decomposeGoods[1] = new DecomposeGoods();
	}

	public int GetKey1()
	{
		return treasurePartId;
	}

	/// <summary>
	/// Key-only mode reads just treasurePartId, so the manager can defer the other columns.
	/// Otherwise every column is read. Always returns true.
	/// </summary>
	public bool ReadItem(TabTextFile txf, bool readKeyOnly)
	{
		treasurePartId = txf.Get<int>(_KEY_treasurePartId);
		if(readKeyOnly)
			return true;

		itemId = txf.Get<int>(_KEY_itemId);
		treasureId = txf.Get<int>(_KEY_treasureId);
		power = txf.Get<int>(_KEY_power);
		bagMaxCount = txf.Get<int>(_KEY_bagMaxCount);
		defaultMaxLevel = txf.Get<int>(_KEY_defaultMaxLevel);
		defaultMaxStar = txf.Get<int>(_KEY_defaultMaxStar);
		quality = txf.Get<int>(_KEY_quality);
		lvCode = txf.Get<int>(_KEY_lvCode);
		starCode = txf.Get<int>(_KEY_starCode);
		baseHP = txf.Get<int>(_KEY_baseHP);
		baseAtk = txf.Get<int>(_KEY_baseAtk);
		basePhyDef = txf.Get<int>(_KEY_basePhyDef);
		exProp[0].id = txf.Get<int>(_KEY_exProp_0_id);
		exProp[0].value = txf.Get<int>(_KEY_exProp_0_value);
		exProp[1].id = txf.Get<int>(_KEY_exProp_1_id);
		exProp[1].value = txf.Get<int>(_KEY_exProp_1_value);
		exProp[2].id = txf.Get<int>(_KEY_exProp_2_id);
		exProp[2].value = txf.Get<int>(_KEY_exProp_2_value);
		decomposeGoods[0].type = txf.Get<int>(_KEY_decomposeGoods_0_type);
		decomposeGoods[0].id = txf.Get<int>(_KEY_decomposeGoods_0_id);
		decomposeGoods[0].value = txf.Get<int>(_KEY_decomposeGoods_0_value);
		decomposeGoods[1].type = txf.Get<int>(_KEY_decomposeGoods_1_type);
		decomposeGoods[1].id = txf.Get<int>(_KEY_decomposeGoods_1_id);
		decomposeGoods[1].value = txf.Get<int>(_KEY_decomposeGoods_1_value);

		return true;
	}
}
