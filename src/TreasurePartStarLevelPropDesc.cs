using Sog;

/// <summary>
/// One growth row, keyed by quality and then level.
/// </summary>
class TreasurePartStarLevelPropDesc
{
	public static readonly string _KEY_quality= "quality";
	public static readonly string _KEY_level= "level";
	public static readonly string _KEY_growth_11_0 = "growth_11_0";
	public static readonly string _KEY_growth_11_1 = "growth_11_1";
	public static readonly string _KEY_growth_11_2 = "growth_11_2";
	public static readonly string _KEY_growth_11_3 = "growth_11_3";
	public static readonly string _KEY_growth_11_4 = "growth_11_4";
	public static readonly string _KEY_growth_11_5 = "growth_11_5";


	public int quality {get;protected set;}
	public int level {get;protected set;}
	public int[] growth {get;protected set;}

	public TreasurePartStarLevelPropDesc()
	{
		growth = new int[11];
	}

	public int GetKey1()
	{
		return quality;
	}

	public int GetKey2()
	{
		return level;
	}

	public bool ReadItem(TabTextFile txf, bool readKeyOnly)
	{
		// Both keys are read even in key-only mode, because the manager groups rows by quality and
		// then level.
		quality = txf.Get<int>(_KEY_quality);
		level = txf.Get<int>(_KEY_level);
		if(readKeyOnly)
			return true;

		growth[0] = txf.Get<int>(_KEY_growth_11_0);
		growth[1] = txf.Get<int>(_KEY_growth_11_1);
		growth[2] = txf.Get<int>(_KEY_growth_11_2);
		growth[3] = txf.Get<int>(_KEY_growth_11_3);
		growth[4] = txf.Get<int>(_KEY_growth_11_4);
		growth[5] = txf.Get<int>(_KEY_growth_11_5);

		return true;
	}
}
