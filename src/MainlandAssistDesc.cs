using Sog;

/// <summary>
/// One assist line-up row, identified by id and index together. It always holds exactly four
/// monster slots, whatever monsterNum says.
/// </summary>
class MainlandAssistDesc
{
	public int id { get; protected set; }
	public int index { get; protected set; }
	public int monsterNum { get; protected set; }
	public Monster[] monster { get; protected set; }

	public static readonly string _KEY_id = "id";
	public static readonly string _KEY_index = "index";
	public static readonly string _KEY_monsterNum = "monsterNum";
	/// <summary>
	/// Columns follow monster_&lt;slot&gt;_&lt;field&gt;, where slot 0 to 3 is the array index:
	/// monster_2_speed fills monster[2].speed. A fifth slot would need new keys, a larger array and
	/// more reads.
	/// </summary>
	public static readonly string _KEY_monster_0_id = "monster_0_id";
	public static readonly string _KEY_monster_0_posId = "monster_0_posId";
	public static readonly string _KEY_monster_0_side = "monster_0_side";
	public static readonly string _KEY_monster_0_featureId = "monster_0_featureId";
	public static readonly string _KEY_monster_0_propId = "monster_0_propId";
	public static readonly string _KEY_monster_0_speed = "monster_0_speed";
	public static readonly string _KEY_monster_0_aiGroupID = "monster_0_aiGroupID";
	public static readonly string _KEY_monster_1_id = "monster_1_id";
	public static readonly string _KEY_monster_1_posId = "monster_1_posId";
	public static readonly string _KEY_monster_1_side = "monster_1_side";
	public static readonly string _KEY_monster_1_featureId = "monster_1_featureId";
	public static readonly string _KEY_monster_1_propId = "monster_1_propId";
	public static readonly string _KEY_monster_1_speed = "monster_1_speed";
	public static readonly string _KEY_monster_1_aiGroupID = "monster_1_aiGroupID";
	public static readonly string _KEY_monster_2_id = "monster_2_id";
	public static readonly string _KEY_monster_2_posId = "monster_2_posId";
	public static readonly string _KEY_monster_2_side = "monster_2_side";
	public static readonly string _KEY_monster_2_featureId = "monster_2_featureId";
	public static readonly string _KEY_monster_2_propId = "monster_2_propId";
	public static readonly string _KEY_monster_2_speed = "monster_2_speed";
	public static readonly string _KEY_monster_2_aiGroupID = "monster_2_aiGroupID";
	public static readonly string _KEY_monster_3_id = "monster_3_id";
	public static readonly string _KEY_monster_3_posId = "monster_3_posId";
	public static readonly string _KEY_monster_3_side = "monster_3_side";
	public static readonly string _KEY_monster_3_featureId = "monster_3_featureId";
	public static readonly string _KEY_monster_3_propId = "monster_3_propId";
	public static readonly string _KEY_monster_3_speed = "monster_3_speed";
	public static readonly string _KEY_monster_3_aiGroupID = "monster_3_aiGroupID";

	public MainlandAssistDesc()
	{
		// Slots are created once here and overwritten in place on each read, so the array length
		// is always 4 and no element is null.
		monster = new Monster[4];
		monster[0] = new Monster();
		monster[1] = new Monster();
		monster[2] = new Monster();
		monster[3] = new Monster();
	}

	public int GetKey1()
	{
		return id;
	}

	public int GetKey2()
	{
		return index;
	}

	public bool ReadItem(TabTextFile txf, bool readKeyOnly)
	{
		// Both key columns are read before the key-only return, so id and index are set even for
		// rows whose other fields are deferred.
		id = txf.Get<int>(_KEY_id);
		index = txf.Get<int>(_KEY_index);
		if (readKeyOnly)
		{
			return true;
		}
		// monsterNum is stored as read and not checked; all four slots are read regardless.
		monsterNum = txf.Get<int>(_KEY_monsterNum);
		monster[0].id = txf.Get<int>(_KEY_monster_0_id);
		monster[0].posId = txf.Get<int>(_KEY_monster_0_posId);
		monster[0].side = txf.Get<int>(_KEY_monster_0_side);
		monster[0].featureId = txf.Get<int>(_KEY_monster_0_featureId);
		monster[0].propId = txf.Get<int>(_KEY_monster_0_propId);
		monster[0].speed = txf.Get<int>(_KEY_monster_0_speed);
		monster[0].aiGroupID = txf.Get<int>(_KEY_monster_0_aiGroupID);
		monster[1].id = txf.Get<int>(_KEY_monster_1_id);
		monster[1].posId = txf.Get<int>(_KEY_monster_1_posId);
		monster[1].side = txf.Get<int>(_KEY_monster_1_side);
		monster[1].featureId = txf.Get<int>(_KEY_monster_1_featureId);
		monster[1].propId = txf.Get<int>(_KEY_monster_1_propId);
		monster[1].speed = txf.Get<int>(_KEY_monster_1_speed);
		monster[1].aiGroupID = txf.Get<int>(_KEY_monster_1_aiGroupID);
		monster[2].id = txf.Get<int>(_KEY_monster_2_id);
		monster[2].posId = txf.Get<int>(_KEY_monster_2_posId);
		monster[2].side = txf.Get<int>(_KEY_monster_2_side);
		monster[2].featureId = txf.Get<int>(_KEY_monster_2_featureId);
		monster[2].propId = txf.Get<int>(_KEY_monster_2_propId);
		monster[2].speed = txf.Get<int>(_KEY_monster_2_speed);
		monster[2].aiGroupID = txf.Get<int>(_KEY_monster_2_aiGroupID);
		monster[3].id = txf.Get<int>(_KEY_monster_3_id);
		monster[3].posId = txf.Get<int>(_KEY_monster_3_posId);
		monster[3].side = txf.Get<int>(_KEY_monster_3_side);
		monster[3].featureId = txf.Get<int>(_KEY_monster_3_featureId);
		monster[3].propId = txf.Get<int>(_KEY_monster_3_propId);
		monster[3].speed = txf.Get<int>(_KEY_monster_3_speed);
		monster[3].aiGroupID = txf.Get<int>(_KEY_monster_3_aiGroupID);
		return true;
	}
}
