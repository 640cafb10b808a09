/// <summary>
/// One relic effect row, uniquely identified by the pair reclicType and level. A manager uses these
/// keys to group rows.
/// </summary>
internal class DungeonRelicEffectDesc
{
	public static readonly string _KEY_reclicType = "reclicType";

	public static readonly string _KEY_level = "level";

	public static readonly string _KEY_relicClass = "relicClass";

	public static readonly string _KEY_targetHero = "targetHero";

	public static readonly string _KEY_oldSpellId = "oldSpellId";

	public static readonly string _KEY_newSpellId = "newSpellId";

	public static readonly string _KEY_mainlandType = "mainlandType";

	public static readonly string _KEY_name = "name";

	public static readonly string _KEY_heroRange = "heroRange";

	public static readonly string _KEY_saintstatuetype = "saintstatuetype";

	public static readonly string _KEY_raceType = "raceType";

	public static readonly string _KEY_rowType = "rowType";

	public static readonly string _KEY_profType = "profType";

	public static readonly string _KEY_rangeType = "rangeType";

	public static readonly string _KEY_linkRace = "linkRace";

	public static readonly string _KEY_linkWinMax = "linkWinMax";

	public static readonly string _KEY_buffID = "buffID";

	public static readonly string _KEY_upgradeBuffId = "upgradeBuffId";

	public static readonly string _KEY_buffLevel = "buffLevel";

	public static readonly string _KEY_buffTime = "buffTime";

	public static readonly string _KEY_ListenParam = "ListenParam";

	public static readonly string _KEY_ChooseRange = "ChooseRange";

	public static readonly string _KEY_AddHpByRate = "AddHpByRate";

	public static readonly string _KEY_propType_4_0 = "propType_4_0";

	public static readonly string _KEY_propValue_4_0 = "propValue_4_0";

	public static readonly string _KEY_propType_4_1 = "propType_4_1";

	public static readonly string _KEY_propValue_4_1 = "propValue_4_1";

	public static readonly string _KEY_propType_4_2 = "propType_4_2";

	public static readonly string _KEY_propValue_4_2 = "propValue_4_2";

	public static readonly string _KEY_propType_4_3 = "propType_4_3";

	public static readonly string _KEY_propValue_4_3 = "propValue_4_3";

	/// <summary>
	/// Outer key, so all levels of one relic type share a group.
	/// </summary>
	public int GetKey1()
	{
		return this.reclicType;
	}

	/// <summary>
	/// Inner key. Two rows with the same type and level make the manager's loading fail.
	/// </summary>
	public int GetKey2()
	{
		return this.level;
	}

	public int reclicType { get; protected set; }

	public int level { get; protected set; }

	public int relicClass { get; protected set; }

	public int targetHero { get; protected set; }

	public int oldSpellId { get; protected set; }

	public int newSpellId { get; protected set; }

	public int mainlandType { get; protected set; }

	public string name { get; protected set; }

	public int heroRange { get; protected set; }

	public int saintstatuetype { get; protected set; }

	public int raceType { get; protected set; }

	public int rowType { get; protected set; }

	public int profType { get; protected set; }

	public int rangeType { get; protected set; }

	public int linkRace { get; protected set; }

	public int linkWinMax { get; protected set; }

	public int buffID { get; protected set; }

	public int upgradeBuffId { get; protected set; }

	public int buffLevel { get; protected set; }

	public int buffTime { get; protected set; }

	public int ListenParam { get; protected set; }

	public int ChooseRange { get; protected set; }

	public int AddHpByRate { get; protected set; }

	public int[] propType { get; protected set; }

	public int[] propValue { get; protected set; }

	/// <summary>
	/// Four slots for each array, matching the _4_n column suffixes. propType[i] and propValue[i]
	/// form one pair, taken from propType_4_i and propValue_4_i.
	/// </summary>
	public DungeonRelicEffectDesc()
	{
		this.propType = new int[4];
		this.propValue = new int[4];
	}

	/// <summary>
	/// Both key columns are read before the key-only check, because the manager needs both to place
	/// the row. The remaining columns are read only on the full pass. Returns true on every path
	/// shown.
	/// </summary>
	public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
	{
		this.reclicType = txf.Get<int>(DungeonRelicEffectDesc._KEY_reclicType);
		this.level = txf.Get<int>(DungeonRelicEffectDesc._KEY_level);
		if (readKeyOnly)
		{
			return true;
		}
		this.relicClass = txf.Get<int>(DungeonRelicEffectDesc._KEY_relicClass);
		this.targetHero = txf.Get<int>(DungeonRelicEffectDesc._KEY_targetHero);
		this.oldSpellId = txf.Get<int>(DungeonRelicEffectDesc._KEY_oldSpellId);
		this.newSpellId = txf.Get<int>(DungeonRelicEffectDesc._KEY_newSpellId);
		this.mainlandType = txf.Get<int>(DungeonRelicEffectDesc._KEY_mainlandType);
		// The only text column. Every other column is read as an int.
		this.name = txf.Get<string>(DungeonRelicEffectDesc._KEY_name);
		this.heroRange = txf.Get<int>(DungeonRelicEffectDesc._KEY_heroRange);
		this.saintstatuetype = txf.Get<int>(DungeonRelicEffectDesc._KEY_saintstatuetype);
		this.raceType = txf.Get<int>(DungeonRelicEffectDesc._KEY_raceType);
		this.rowType = txf.Get<int>(DungeonRelicEffectDesc._KEY_rowType);
		this.profType = txf.Get<int>(DungeonRelicEffectDesc._KEY_profType);
		this.rangeType = txf.Get<int>(DungeonRelicEffectDesc._KEY_rangeType);
		this.linkRace = txf.Get<int>(DungeonRelicEffectDesc._KEY_linkRace);
		this.linkWinMax = txf.Get<int>(DungeonRelicEffectDesc._KEY_linkWinMax);
		this.buffID = txf.Get<int>(DungeonRelicEffectDesc._KEY_buffID);
		this.upgradeBuffId = txf.Get<int>(DungeonRelicEffectDesc._KEY_upgradeBuffId);
		this.buffLevel = txf.Get<int>(DungeonRelicEffectDesc._KEY_buffLevel);
		this.buffTime = txf.Get<int>(DungeonRelicEffectDesc._KEY_buffTime);
		this.ListenParam = txf.Get<int>(DungeonRelicEffectDesc._KEY_ListenParam);
		this.ChooseRange = txf.Get<int>(DungeonRelicEffectDesc._KEY_ChooseRange);
		this.AddHpByRate = txf.Get<int>(DungeonRelicEffectDesc._KEY_AddHpByRate);
		// Each type is read next to its value, so keeping the same index for both keeps each pair
		// together.
		this.propType[0] = txf.Get<int>(DungeonRelicEffectDesc._KEY_propType_4_0);
		this.propValue[0] = txf.Get<int>(DungeonRelicEffectDesc._KEY_propValue_4_0);
		this.propType[1] = txf.Get<int>(DungeonRelicEffectDesc._KEY_propType_4_1);
		this.propValue[1] = txf.Get<int>(DungeonRelicEffectDesc._KEY_propValue_4_1);
		this.propType[2] = txf.Get<int>(DungeonRelicEffectDesc._KEY_propType_4_2);
		this.propValue[2] = txf.Get<int>(DungeonRelicEffectDesc._KEY_propValue_4_2);
		this.propType[3] = txf.Get<int>(DungeonRelicEffectDesc._KEY_propType_4_3);
		this.propValue[3] = txf.Get<int>(DungeonRelicEffectDesc._KEY_propValue_4_3);
		return true;
	}
}
