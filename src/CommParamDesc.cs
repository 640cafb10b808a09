/// <summary>
/// One row of the general parameter table, keyed by ID alone. Every row carries every column, and
/// ReadItem fills all of them.
/// </summary>
internal class CommParamDesc
{
	public static readonly string _KEY_ID = "ID";

	public static readonly string _KEY_int_val = "int_val";

	public static readonly string _KEY_str_val = "str_val";

	public static readonly string _KEY_itemDescId = "itemDescId";

	public static readonly string _KEY_giveFriendChipDaily = "giveFriendChipDaily";

	public static readonly string _KEY_RoleBornChip = "RoleBornChip";

	public static readonly string _KEY_RoleBornDiamond = "RoleBornDiamond";

	public static readonly string _KEY_FacebookUserAddChip = "FacebookUserAddChip";

	public static readonly string _KEY_FinishNewbieChip = "FinishNewbieChip";

	public static readonly string _KEY_InviteSnsFriendChip = "InviteSnsFriendChip";

	public static readonly string _KEY_InviteSnsFriendDailyLimit = "InviteSnsFriendDailyLimit";

	public static readonly string _KEY_sendMailToPlayerMinChip = "sendMailToPlayerMinChip";

	public static readonly string _KEY_sendMailToPlayerMinChipLeft = "sendMailToPlayerMinChipLeft";

	public static readonly string _KEY_sendMailToPlayerChipTax = "sendMailToPlayerChipTax";

	public static readonly string _KEY_otherEnergyMax = "otherEnergyMax";

	public static readonly string _KEY_recoverEnergyTime = "recoverEnergyTime";

	public static readonly string _KEY_eachAddEnergy = "eachAddEnergy";

	public static readonly string _KEY_renownMainlandLimit = "renownMainlandLimit";

	public static readonly string _KEY_dropAssignModulus = "dropAssignModulus";

	public static readonly string _KEY_bornInitSuperHero_2_0 = "bornInitSuperHero_2_0";

	public static readonly string _KEY_bornInitSuperHero_2_1 = "bornInitSuperHero_2_1";

	public static readonly string _KEY_bornMapID = "bornMapID";

	public static readonly string _KEY_bornMapPos_3_0 = "bornMapPos_3_0";

	public static readonly string _KEY_bornMapPos_3_1 = "bornMapPos_3_1";

	public static readonly string _KEY_bornMapPos_3_2 = "bornMapPos_3_2";

	public static readonly string _KEY_bornMapDir_3_0 = "bornMapDir_3_0";

	public static readonly string _KEY_bornMapDir_3_1 = "bornMapDir_3_1";

	public static readonly string _KEY_bornMapDir_3_2 = "bornMapDir_3_2";

	public static readonly string _KEY_bornCamera_2_0 = "bornCamera_2_0";

	public static readonly string _KEY_bornCamera_2_1 = "bornCamera_2_1";

	/// <summary>
	/// This is the only key. A manager indexing these rows would reject two rows with the same ID.
	/// </summary>
	public int GetKey1()
	{
		return ID;
	}

	public int ID { get; protected set; }

	public int int_val { get; protected set; }

	public string str_val { get; protected set; }

	public int itemDescId { get; protected set; }

	public int giveFriendChipDaily { get; protected set; }

	public int RoleBornChip { get; protected set; }

	public int RoleBornDiamond { get; protected set; }

	public int FacebookUserAddChip { get; protected set; }

	public int FinishNewbieChip { get; protected set; }

	public int InviteSnsFriendChip { get; protected set; }

	public int InviteSnsFriendDailyLimit { get; protected set; }

	public int sendMailToPlayerMinChip { get; protected set; }

	public int sendMailToPlayerMinChipLeft { get; protected set; }

	public int sendMailToPlayerChipTax { get; protected set; }

	public int otherEnergyMax { get; protected set; }

	public int recoverEnergyTime { get; protected set; }

	public int eachAddEnergy { get; protected set; }

	public int renownMainlandLimit { get; protected set; }

	public int dropAssignModulus { get; protected set; }

	public int[] bornInitSuperHero { get; protected set; }

	public int bornMapID { get; protected set; }

	public int[] bornMapPos { get; protected set; }

	public int[] bornMapDir { get; protected set; }

	public int[] bornCamera { get; protected set; }

	/// <summary>
	/// The array sizes must match the column-name suffixes read in ReadItem. For example,
	/// bornMapPos_3_2 is element 2 of a 3-element array, so bornMapPos needs length 3 or the
	/// assignment throws.
	/// </summary>
	public CommParamDesc()
	{
		bornInitSuperHero = new int[2];
		bornMapPos = new int[3];
		bornMapDir = new int[3];
		bornCamera = new int[2];
	}

	/// <summary>
	/// The key column is read first so that a key-only pass can stop right after it. The row is
	/// then fully read later, when first looked up. Returns true on every path shown.
	/// </summary>
	public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
	{
		ID = txf.Get<int>(_KEY_ID);
		if (readKeyOnly)
		{
			return true;
		}
		int_val = txf.Get<int>(_KEY_int_val);
		str_val = txf.Get<string>(_KEY_str_val);
		itemDescId = txf.Get<int>(_KEY_itemDescId);
		giveFriendChipDaily = txf.Get<int>(_KEY_giveFriendChipDaily);
		RoleBornChip = txf.Get<int>(_KEY_RoleBornChip);
		RoleBornDiamond = txf.Get<int>(_KEY_RoleBornDiamond);
		FacebookUserAddChip = txf.Get<int>(_KEY_FacebookUserAddChip);
		FinishNewbieChip = txf.Get<int>(_KEY_FinishNewbieChip);
		InviteSnsFriendChip = txf.Get<int>(_KEY_InviteSnsFriendChip);
		InviteSnsFriendDailyLimit = txf.Get<int>(_KEY_InviteSnsFriendDailyLimit);
		sendMailToPlayerMinChip = txf.Get<int>(_KEY_sendMailToPlayerMinChip);
		sendMailToPlayerMinChipLeft = txf.Get<int>(_KEY_sendMailToPlayerMinChipLeft);
		sendMailToPlayerChipTax = txf.Get<int>(_KEY_sendMailToPlayerChipTax);
		otherEnergyMax = txf.Get<int>(_KEY_otherEnergyMax);
		recoverEnergyTime = txf.Get<int>(_KEY_recoverEnergyTime);
		eachAddEnergy = txf.Get<int>(_KEY_eachAddEnergy);
		renownMainlandLimit = txf.Get<int>(_KEY_renownMainlandLimit);
		dropAssignModulus = txf.Get<int>(_KEY_dropAssignModulus);
		// Array columns are named name_length_index. For example, bornInitSuperHero_2_0 and
		// bornInitSuperHero_2_1 fill slots 0 and 1 of the 2-element array.
		bornInitSuperHero[0] = txf.Get<int>(_KEY_bornInitSuperHero_2_0);
		bornInitSuperHero[1] = txf.Get<int>(_KEY_bornInitSuperHero_2_1);
		bornMapID = txf.Get<int>(_KEY_bornMapID);
		bornMapPos[0] = txf.Get<int>(_KEY_bornMapPos_3_0);
		bornMapPos[1] = txf.Get<int>(_KEY_bornMapPos_3_1);
		bornMapPos[2] = txf.Get<int>(_KEY_bornMapPos_3_2);
		bornMapDir[0] = txf.Get<int>(_KEY_bornMapDir_3_0);
		bornMapDir[1] = txf.Get<int>(_KEY_bornMapDir_3_1);
		bornMapDir[2] = txf.Get<int>(_KEY_bornMapDir_3_2);
		bornCamera[0] = txf.Get<int>(_KEY_bornCamera_2_0);
		bornCamera[1] = txf.Get<int>(_KEY_bornCamera_2_1);
		return true;
	}
}
