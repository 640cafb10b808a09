using System;
using Sog;

internal partial class SpellBuffDesc
{
	public int id { get; protected set; }
	public int level { get; protected set; }
	public String name { get; protected set; }
	public int needNotifyView { get; protected set; }
	public int attackIdType { get; protected set; }
	public int armorResistance { get; protected set; }
	public int forceCasting { get; protected set; }
	public int notDispelling { get; protected set; }
	public int canLifeSteal { get; protected set; }
	public int lifeStealRate { get; protected set; }
	public int isLinkBuff { get; protected set; }
	public int ignoreDefRate { get; protected set; }
	public int criRateAdd { get; protected set; }
	public int sceneItemNotActive { get; protected set; }
	public int spellStage { get; protected set; }
	public int buffType { get; protected set; }
	/// <summary>
	/// Length 3 matches the buffType2_3_k columns, e.g. buffType2_3_1 fills buffType2[1].
	/// </summary>
	public int[] buffType2 { get; protected set; }
	public int relation { get; protected set; }
	public int layerMax { get; protected set; }
	public int layerMaxBuff { get; protected set; }
	public int duration { get; protected set; }
	public int interval { get; protected set; }
	public int firstActiveDelayTime { get; protected set; }
	public int execLimitNum { get; protected set; }
	public int removeTriggerSpellCd { get; protected set; }
	/// <summary>
	/// remove_event, remove_param1 and remove_layer are parallel arrays of two; index k comes from
	/// the _2_k column suffix.
	/// </summary>
	public int[] remove_event { get; protected set; }
	public int[] remove_param1 { get; protected set; }
	public int[] remove_layer { get; protected set; }
	public int costEnergy { get; protected set; }
	public int cost1Type { get; protected set; }
	public int cost1Param1 { get; protected set; }
	public int cost1Param2 { get; protected set; }
	public int cost2Type { get; protected set; }
	public int cost2Param1 { get; protected set; }
	public int cost2Param2 { get; protected set; }
	public int targetType { get; protected set; }
	public int activeCond { get; protected set; }
	public int activeCondParam1 { get; protected set; }
	public int activeCondParam2 { get; protected set; }
	public int activeEventCd { get; protected set; }
	public int notActive { get; protected set; }
	public int totalActiveEvent { get; protected set; }
	public int totalActiveParam1 { get; protected set; }
	public int totalActiveParam2 { get; protected set; }
	/// <summary>
	/// active_event, active_param1 and active_param2 are parallel arrays of five filled from the
	/// _5_k columns, e.g. active_param2_5_3 goes to active_param2[3].
	/// </summary>
	public int[] active_event { get; protected set; }
	public int[] active_param1 { get; protected set; }
	public int[] active_param2 { get; protected set; }

	public static readonly string _KEY_id = "id";
	public static readonly string _KEY_level = "level";
	public static readonly string _KEY_name = "name";
	public static readonly string _KEY_needNotifyView = "needNotifyView";
	public static readonly string _KEY_attackIdType = "attackIdType";
	public static readonly string _KEY_armorResistance = "armorResistance";
	public static readonly string _KEY_forceCasting = "forceCasting";
	public static readonly string _KEY_notDispelling = "notDispelling";
	public static readonly string _KEY_canLifeSteal = "canLifeSteal";
	public static readonly string _KEY_lifeStealRate = "lifeStealRate";
	public static readonly string _KEY_isLinkBuff = "isLinkBuff";
	public static readonly string _KEY_ignoreDefRate = "ignoreDefRate";
	public static readonly string _KEY_criRateAdd = "criRateAdd";
	public static readonly string _KEY_sceneItemNotActive = "sceneItemNotActive";
	public static readonly string _KEY_spellStage = "spellStage";
	public static readonly string _KEY_buffType = "buffType";
	/// <summary>
	/// In array column names the middle number is the array length and the last is the index, so
	/// buffType2_3_2 is element 2 of 3.
	/// </summary>
	public static readonly string _KEY_buffType2_3_0 = "buffType2_3_0";
	public static readonly string _KEY_buffType2_3_1 = "buffType2_3_1";
	public static readonly string _KEY_buffType2_3_2 = "buffType2_3_2";
	public static readonly string _KEY_relation = "relation";
	public static readonly string _KEY_layerMax = "layerMax";
	public static readonly string _KEY_layerMaxBuff = "layerMaxBuff";
	public static readonly string _KEY_duration = "duration";
	public static readonly string _KEY_interval = "interval";
	public static readonly string _KEY_firstActiveDelayTime = "firstActiveDelayTime";
	public static readonly string _KEY_execLimitNum = "execLimitNum";
	public static readonly string _KEY_removeTriggerSpellCd = "removeTriggerSpellCd";
	/// <summary>
	/// The two remove entries are listed entry by entry (event, param1, layer), not field by field.
	/// </summary>
	public static readonly string _KEY_remove_event_2_0 = "remove_event_2_0";
	public static readonly string _KEY_remove_param1_2_0 = "remove_param1_2_0";
	public static readonly string _KEY_remove_layer_2_0 = "remove_layer_2_0";
	public static readonly string _KEY_remove_event_2_1 = "remove_event_2_1";
	public static readonly string _KEY_remove_param1_2_1 = "remove_param1_2_1";
	public static readonly string _KEY_remove_layer_2_1 = "remove_layer_2_1";
	public static readonly string _KEY_costEnergy = "costEnergy";
	public static readonly string _KEY_cost1Type = "cost1Type";
	public static readonly string _KEY_cost1Param1 = "cost1Param1";
	public static readonly string _KEY_cost1Param2 = "cost1Param2";
	public static readonly string _KEY_cost2Type = "cost2Type";
	public static readonly string _KEY_cost2Param1 = "cost2Param1";
	public static readonly string _KEY_cost2Param2 = "cost2Param2";
	public static readonly string _KEY_targetType = "targetType";
	public static readonly string _KEY_activeCond = "activeCond";
	public static readonly string _KEY_activeCondParam1 = "activeCondParam1";
	public static readonly string _KEY_activeCondParam2 = "activeCondParam2";
	public static readonly string _KEY_activeEventCd = "activeEventCd";
	public static readonly string _KEY_notActive = "notActive";
	public static readonly string _KEY_totalActiveEvent = "totalActiveEvent";
	public static readonly string _KEY_totalActiveParam1 = "totalActiveParam1";
	public static readonly string _KEY_totalActiveParam2 = "totalActiveParam2";
	/// <summary>
	/// Five active entries with three columns each. Adding a sixth needs new keys, a larger array
	/// and matching reads.
	/// </summary>
	public static readonly string _KEY_active_event_5_0 = "active_event_5_0";
	public static readonly string _KEY_active_param1_5_0 = "active_param1_5_0";
	public static readonly string _KEY_active_param2_5_0 = "active_param2_5_0";
	public static readonly string _KEY_active_event_5_1 = "active_event_5_1";
	public static readonly string _KEY_active_param1_5_1 = "active_param1_5_1";
	public static readonly string _KEY_active_param2_5_1 = "active_param2_5_1";
	public static readonly string _KEY_active_event_5_2 = "active_event_5_2";
	public static readonly string _KEY_active_param1_5_2 = "active_param1_5_2";
	public static readonly string _KEY_active_param2_5_2 = "active_param2_5_2";
	public static readonly string _KEY_active_event_5_3 = "active_event_5_3";
	public static readonly string _KEY_active_param1_5_3 = "active_param1_5_3";
	public static readonly string _KEY_active_param2_5_3 = "active_param2_5_3";
	public static readonly string _KEY_active_event_5_4 = "active_event_5_4";
	public static readonly string _KEY_active_param1_5_4 = "active_param1_5_4";
	public static readonly string _KEY_active_param2_5_4 = "active_param2_5_4";
}

internal partial class SpellBuffDesc
{
	/// <summary>
	/// The array sizes here must match the column suffixes, since ReadItem writes fixed indexes up
	/// to 2, 1 and 4.
	/// </summary>
	public SpellBuffDesc()
	{
		buffType2 = new int[3];
		remove_event = new int[2];
		remove_param1 = new int[2];
		remove_layer = new int[2];
		active_event = new int[5];
		active_param1 = new int[5];
		active_param2 = new int[5];
	}

	public int GetKey1()
	{
		return id;
	}

	public int GetKey2()
	{
		return level;
	}

	public bool ReadItem(TabTextFile txf, bool readKeyOnly)
	{
		// The key pair is read first and always, because the manager indexes rows by id and level
		// before any other column is needed.
		id = txf.Get<int>(_KEY_id);
		level = txf.Get<int>(_KEY_level);

		// In key-only mode the remaining fields keep their defaults: ints are 0, name is null and
		// the arrays hold zeros.
		if (readKeyOnly)
		{
			return true;
		}

		name = txf.Get<String>(_KEY_name);
		needNotifyView = txf.Get<int>(_KEY_needNotifyView);
		attackIdType = txf.Get<int>(_KEY_attackIdType);
		armorResistance = txf.Get<int>(_KEY_armorResistance);
		forceCasting = txf.Get<int>(_KEY_forceCasting);
		notDispelling = txf.Get<int>(_KEY_notDispelling);
		canLifeSteal = txf.Get<int>(_KEY_canLifeSteal);
		lifeStealRate = txf.Get<int>(_KEY_lifeStealRate);
		isLinkBuff = txf.Get<int>(_KEY_isLinkBuff);
		ignoreDefRate = txf.Get<int>(_KEY_ignoreDefRate);
		criRateAdd = txf.Get<int>(_KEY_criRateAdd);
		sceneItemNotActive = txf.Get<int>(_KEY_sceneItemNotActive);
		spellStage = txf.Get<int>(_KEY_spellStage);
		buffType = txf.Get<int>(_KEY_buffType);
		// Each index follows the last number of its column name, within the sizes set in the
		// constructor.
		buffType2[0] = txf.Get<int>(_KEY_buffType2_3_0);
		buffType2[1] = txf.Get<int>(_KEY_buffType2_3_1);
		buffType2[2] = txf.Get<int>(_KEY_buffType2_3_2);
		relation = txf.Get<int>(_KEY_relation);
		layerMax = txf.Get<int>(_KEY_layerMax);
		layerMaxBuff = txf.Get<int>(_KEY_layerMaxBuff);
		duration = txf.Get<int>(_KEY_duration);
		interval = txf.Get<int>(_KEY_interval);
		firstActiveDelayTime = txf.Get<int>(_KEY_firstActiveDelayTime);
		execLimitNum = txf.Get<int>(_KEY_execLimitNum);
		removeTriggerSpellCd = txf.Get<int>(_KEY_removeTriggerSpellCd);
		// A remove entry's three values share one index, so remove_event[1] pairs with
		// remove_param1[1] and remove_layer[1].
		remove_event[0] = txf.Get<int>(_KEY_remove_event_2_0);
		remove_param1[0] = txf.Get<int>(_KEY_remove_param1_2_0);
		remove_layer[0] = txf.Get<int>(_KEY_remove_layer_2_0);
		remove_event[1] = txf.Get<int>(_KEY_remove_event_2_1);
		remove_param1[1] = txf.Get<int>(_KEY_remove_param1_2_1);
		remove_layer[1] = txf.Get<int>(_KEY_remove_layer_2_1);
		// The two cost groups are separate plain columns, not arrays, each with a type and two
		// params.
		costEnergy = txf.Get<int>(_KEY_costEnergy);
		cost1Type = txf.Get<int>(_KEY_cost1Type);
		cost1Param1 = txf.Get<int>(_KEY_cost1Param1);
		cost1Param2 = txf.Get<int>(_KEY_cost1Param2);
		cost2Type = txf.Get<int>(_KEY_cost2Type);
		cost2Param1 = txf.Get<int>(_KEY_cost2Param1);
		cost2Param2 = txf.Get<int>(_KEY_cost2Param2);
		targetType = txf.Get<int>(_KEY_targetType);
		activeCond = txf.Get<int>(_KEY_activeCond);
		activeCondParam1 = txf.Get<int>(_KEY_activeCondParam1);
		activeCondParam2 = txf.Get<int>(_KEY_activeCondParam2);
		activeEventCd = txf.Get<int>(_KEY_activeEventCd);
		notActive = txf.Get<int>(_KEY_notActive);
		totalActiveEvent = txf.Get<int>(_KEY_totalActiveEvent);
		totalActiveParam1 = txf.Get<int>(_KEY_totalActiveParam1);
		totalActiveParam2 = txf.Get<int>(_KEY_totalActiveParam2);
		// These are read entry by entry, so all three values of active entry k are assigned before
		// entry k+1.
		active_event[0] = txf.Get<int>(_KEY_active_event_5_0);
		active_param1[0] = txf.Get<int>(_KEY_active_param1_5_0);
		active_param2[0] = txf.Get<int>(_KEY_active_param2_5_0);
		active_event[1] = txf.Get<int>(_KEY_active_event_5_1);
		active_param1[1] = txf.Get<int>(_KEY_active_param1_5_1);
		active_param2[1] = txf.Get<int>(_KEY_active_param2_5_1);
		active_event[2] = txf.Get<int>(_KEY_active_event_5_2);
		active_param1[2] = txf.Get<int>(_KEY_active_param1_5_2);
		active_param2[2] = txf.Get<int>(_KEY_active_param2_5_2);
		active_event[3] = txf.Get<int>(_KEY_active_event_5_3);
		active_param1[3] = txf.Get<int>(_KEY_active_param1_5_3);
		active_param2[3] = txf.Get<int>(_KEY_active_param2_5_3);
		active_event[4] = txf.Get<int>(_KEY_active_event_5_4);
		active_param1[4] = txf.Get<int>(_KEY_active_param1_5_4);
		active_param2[4] = txf.Get<int>(_KEY_active_param2_5_4);

		return true;
	}
}
