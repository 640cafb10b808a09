using Sog;

internal partial class RaceDamageCounterDesc
{
	public int race { get; protected set; }
	/// <summary>
	/// Always six entries. Column dstRace_N_damage fills dstRace[N].damage, e.g. dstRace_2_cri goes
	/// to dstRace[2].cri.
	/// </summary>
	public DstRace[] dstRace { get; protected set; }

	public static readonly string _KEY_race = "race";
	public static readonly string _KEY_dstRace_0_damage = "dstRace_0_damage";
	public static readonly string _KEY_dstRace_0_cri = "dstRace_0_cri";
	public static readonly string _KEY_dstRace_1_damage = "dstRace_1_damage";
	public static readonly string _KEY_dstRace_1_cri = "dstRace_1_cri";
	public static readonly string _KEY_dstRace_2_damage = "dstRace_2_damage";
	public static readonly string _KEY_dstRace_2_cri = "dstRace_2_cri";
	public static readonly string _KEY_dstRace_3_damage = "dstRace_3_damage";
	public static readonly string _KEY_dstRace_3_cri = "dstRace_3_cri";
	public static readonly string _KEY_dstRace_4_damage = "dstRace_4_damage";
	public static readonly string _KEY_dstRace_4_cri = "dstRace_4_cri";
	public static readonly string _KEY_dstRace_5_damage = "dstRace_5_damage";
	public static readonly string _KEY_dstRace_5_cri = "dstRace_5_cri";
}

/// <summary>
/// A plain pair of ints for one slot of the dstRace array.
/// </summary>
internal class DstRace
{
	public int damage { get; set; }
	public int cri { get; set; }
}

internal partial class RaceDamageCounterDesc
{
	/// <summary>
	/// All six slots are created up front so ReadItem can assign their fields directly. In key-only
	/// mode they stay 0.
	/// </summary>
	public RaceDamageCounterDesc()
	{
		dstRace = new DstRace[6];
		dstRace[0] = new DstRace();
		dstRace[1] = new DstRace();
		dstRace[2] = new DstRace();
		dstRace[3] = new DstRace();
		dstRace[4] = new DstRace();
		dstRace[5] = new DstRace();
	}

	public int GetKey1()
	{
		return race;
	}

	public bool ReadItem(TabTextFile txf, bool readKeyOnly)
	{
		race = txf.Get<int>(_KEY_race);

		// Only race, the table key, is needed to register the row; the twelve modifier columns are
		// read later on demand.
		if (readKeyOnly)
		{
			return true;
		}

		dstRace[0].damage = txf.Get<int>(_KEY_dstRace_0_damage);
		dstRace[0].cri = txf.Get<int>(_KEY_dstRace_0_cri);
		dstRace[1].damage = txf.Get<int>(_KEY_dstRace_1_damage);
		dstRace[1].cri = txf.Get<int>(_KEY_dstRace_1_cri);
		dstRace[2].damage = txf.Get<int>(_KEY_dstRace_2_damage);
		dstRace[2].cri = txf.Get<int>(_KEY_dstRace_2_cri);
		dstRace[3].damage = txf.Get<int>(_KEY_dstRace_3_damage);
		dstRace[3].cri = txf.Get<int>(_KEY_dstRace_3_cri);
		dstRace[4].damage = txf.Get<int>(_KEY_dstRace_4_damage);
		dstRace[4].cri = txf.Get<int>(_KEY_dstRace_4_cri);
		dstRace[5].damage = txf.Get<int>(_KEY_dstRace_5_damage);
		dstRace[5].cri = txf.Get<int>(_KEY_dstRace_5_cri);

		return true;
	}
}
