using Sog;

/// <summary>
/// One stage row, keyed by id. Repeated columns land in fixed-size arrays: three hangup drops,
/// three conditions, five specified heroes, two treasure drops and four buffs in each of two lists.
/// </summary>
class MainlandDesc
{
	/// <summary>
	/// Only id is set when a row is loaded key-only; every other property keeps its default, so
	/// strings stay null and array elements stay zero until a full read.
	/// </summary>
	public int id { get; protected set; }
	public string name { get; protected set; }
	public string desc { get; protected set; }
	public int isTest { get; protected set; }
	public int mainlandType { get; protected set; }
	public int subtype { get; protected set; }
	public int combatType { get; protected set; }
	public int linePosId { get; protected set; }
	public int timeLimit { get; protected set; }
	public int chapterID { get; protected set; }
	public int sectionID { get; protected set; }
	public int sceneNum { get; protected set; }
	public int moneyPerMinute { get; protected set; }
	public int expPerMinute { get; protected set; }
	public int heroExpPerMinute { get; protected set; }
	public int treasureExpPerMinute { get; protected set; }
	public int fenchenPerHour { get; protected set; }
	public int shuijingNeedTime { get; protected set; }
	/// <summary>
	/// hangupDropTime and hangupDropID are parallel arrays: element i of each comes from the same
	/// slot and belongs together.
	/// </summary>
	public int[] hangupDropTime { get; protected set; }
	public int[] hangupDropID { get; protected set; }
	/// <summary>
	/// The pass drop is a single time and ID pair, not an array.
	/// </summary>
	public int passhangupDropTime { get; protected set; }
	public int passhangupDropID { get; protected set; }
	public int onlyOnce { get; protected set; }
	public int difficult { get; protected set; }
	public int level { get; protected set; }
	public int additionallevel { get; protected set; }
	public int limit_MainlandType { get; protected set; }
	public int limit_Chapter { get; protected set; }
	public int limit_StarsCount { get; protected set; }
	public int limitmainlandID { get; protected set; }
	public int NeedLevel { get; protected set; }
	public int entertili { get; protected set; }
	public int completiti { get; protected set; }
	public int daytimes { get; protected set; }
	public int heroExp { get; protected set; }
	public int playerExp { get; protected set; }
	public int dropgold { get; protected set; }
	public int dropid { get; protected set; }
	/// <summary>
	/// Each element pairs a type with one param from the matching condition_i columns.
	/// </summary>
	public Condition[] condition { get; protected set; }
	public int MaxRestTimes { get; protected set; }
	public int TimesGroup { get; protected set; }
	public int AlwaysWin { get; protected set; }
	public int firstRewardID { get; protected set; }
	public int passConditionType { get; protected set; }
	public int passConditionParam { get; protected set; }
	public int passConditionParam2 { get; protected set; }
	public int failConditionType { get; protected set; }
	public int failConditionParam { get; protected set; }
	public int failConditionParam2 { get; protected set; }
	/// <summary>
	/// heroCount and fillCount are stored as read; nothing here checks them against the five
	/// specified slots.
	/// </summary>
	public int heroCount { get; protected set; }
	public int fillCount { get; protected set; }
	public Specified[] specified { get; protected set; }
	public int treasureDropID { get; protected set; }
	/// <summary>
	/// treasureDropCount is stored as read and is not checked against the two treasureDrops slots.
	/// </summary>
	public int treasureDropCount { get; protected set; }
	public TreasureDrops[] treasureDrops { get; protected set; }
	public int scriptId { get; protected set; }
	public int maxStage { get; protected set; }
	public int eggId { get; protected set; }
	/// <summary>
	/// Two separate four-element buff lists, A and B, each filled from its own column set.
	/// </summary>
	public int[] addBuffIdA { get; protected set; }
	public int[] addBuffIdB { get; protected set; }
	public int enableTeamProfProp { get; protected set; }
	public int notCheck { get; protected set; }
	public int cannotAuto { get; protected set; }
	public int saveRecord { get; protected set; }
	public int memoryCorridorOpenDay { get; protected set; }
	public int passCardPoint { get; protected set; }
	public int dampRuleId { get; protected set; }
	public int transDoorMainland { get; protected set; }
	public int bossExDropId { get; protected set; }
	/// <summary>
	/// The cost is stored as three flat properties, read from three columns sharing the
	/// mainlandCost_ prefix.
	/// </summary>
	public int mainlandCost_type { get; protected set; }
	public int mainlandCost_id { get; protected set; }
	public int mainlandCost_value { get; protected set; }

	public static readonly string _KEY_id = "id";
	public static readonly string _KEY_name = "name";
	public static readonly string _KEY_desc = "desc";
	public static readonly string _KEY_isTest = "isTest";
	public static readonly string _KEY_mainlandType = "mainlandType";
	public static readonly string _KEY_subtype = "subtype";
	public static readonly string _KEY_combatType = "combatType";
	public static readonly string _KEY_linePosId = "linePosId";
	public static readonly string _KEY_timeLimit = "timeLimit";
	public static readonly string _KEY_chapterID = "chapterID";
	public static readonly string _KEY_sectionID = "sectionID";
	public static readonly string _KEY_sceneNum = "sceneNum";
	public static readonly string _KEY_moneyPerMinute = "moneyPerMinute";
	public static readonly string _KEY_expPerMinute = "expPerMinute";
	public static readonly string _KEY_heroExpPerMinute = "heroExpPerMinute";
	public static readonly string _KEY_treasureExpPerMinute = "treasureExpPerMinute";
	public static readonly string _KEY_fenchenPerHour = "fenchenPerHour";
	public static readonly string _KEY_shuijingNeedTime = "shuijingNeedTime";
	/// <summary>
	/// Plain-array columns are named name_length_index: hangupDropTime_3_2 fills hangupDropTime[2]
	/// of a three-element array, and addBuffIdB_4_3 fills addBuffIdB[3] of four. Changing an array
	/// size means renaming these columns and resizing in the constructor.
	/// </summary>
	public static readonly string _KEY_hangupDropTime_3_0 = "hangupDropTime_3_0";
	public static readonly string _KEY_hangupDropID_3_0 = "hangupDropID_3_0";
	public static readonly string _KEY_hangupDropTime_3_1 = "hangupDropTime_3_1";
	public static readonly string _KEY_hangupDropID_3_1 = "hangupDropID_3_1";
	public static readonly string _KEY_hangupDropTime_3_2 = "hangupDropTime_3_2";
	public static readonly string _KEY_hangupDropID_3_2 = "hangupDropID_3_2";
	public static readonly string _KEY_passhangupDropTime = "passhangupDropTime";
	public static readonly string _KEY_passhangupDropID = "passhangupDropID";
	public static readonly string _KEY_onlyOnce = "onlyOnce";
	public static readonly string _KEY_difficult = "difficult";
	public static readonly string _KEY_level = "level";
	public static readonly string _KEY_additionallevel = "additionallevel";
	public static readonly string _KEY_limit_MainlandType = "limit_MainlandType";
	public static readonly string _KEY_limit_Chapter = "limit_Chapter";
	public static readonly string _KEY_limit_StarsCount = "limit_StarsCount";
	public static readonly string _KEY_limitmainlandID = "limitmainlandID";
	public static readonly string _KEY_NeedLevel = "NeedLevel";
	public static readonly string _KEY_entertili = "entertili";
	public static readonly string _KEY_completiti = "completiti";
	public static readonly string _KEY_daytimes = "daytimes";
	public static readonly string _KEY_heroExp = "heroExp";
	public static readonly string _KEY_playerExp = "playerExp";
	public static readonly string _KEY_dropgold = "dropgold";
	public static readonly string _KEY_dropid = "dropid";
	/// <summary>
	/// Object-array columns are named name_index_field with no length: condition_2_param fills
	/// condition[2].param. Indexes run from zero up to the array length minus one.
	/// </summary>
	public static readonly string _KEY_condition_0_type = "condition_0_type";
	public static readonly string _KEY_condition_0_param = "condition_0_param";
	public static readonly string _KEY_condition_1_type = "condition_1_type";
	public static readonly string _KEY_condition_1_param = "condition_1_param";
	public static readonly string _KEY_condition_2_type = "condition_2_type";
	public static readonly string _KEY_condition_2_param = "condition_2_param";
	public static readonly string _KEY_MaxRestTimes = "MaxRestTimes";
	public static readonly string _KEY_TimesGroup = "TimesGroup";
	public static readonly string _KEY_AlwaysWin = "AlwaysWin";
	public static readonly string _KEY_firstRewardID = "firstRewardID";
	public static readonly string _KEY_passConditionType = "passConditionType";
	public static readonly string _KEY_passConditionParam = "passConditionParam";
	public static readonly string _KEY_passConditionParam2 = "passConditionParam2";
	public static readonly string _KEY_failConditionType = "failConditionType";
	public static readonly string _KEY_failConditionParam = "failConditionParam";
	public static readonly string _KEY_failConditionParam2 = "failConditionParam2";
	public static readonly string _KEY_heroCount = "heroCount";
	public static readonly string _KEY_fillCount = "fillCount";
	public static readonly string _KEY_specified_0_hero = "specified_0_hero";
	public static readonly string _KEY_specified_0_posId = "specified_0_posId";
	public static readonly string _KEY_specified_1_hero = "specified_1_hero";
	public static readonly string _KEY_specified_1_posId = "specified_1_posId";
	public static readonly string _KEY_specified_2_hero = "specified_2_hero";
	public static readonly string _KEY_specified_2_posId = "specified_2_posId";
	public static readonly string _KEY_specified_3_hero = "specified_3_hero";
	public static readonly string _KEY_specified_3_posId = "specified_3_posId";
	public static readonly string _KEY_specified_4_hero = "specified_4_hero";
	public static readonly string _KEY_specified_4_posId = "specified_4_posId";
	public static readonly string _KEY_treasureDropID = "treasureDropID";
	public static readonly string _KEY_treasureDropCount = "treasureDropCount";
	public static readonly string _KEY_treasureDrops_0_id = "treasureDrops_0_id";
	public static readonly string _KEY_treasureDrops_0_type = "treasureDrops_0_type";
	public static readonly string _KEY_treasureDrops_1_id = "treasureDrops_1_id";
	public static readonly string _KEY_treasureDrops_1_type = "treasureDrops_1_type";
	public static readonly string _KEY_scriptId = "scriptId";
	public static readonly string _KEY_maxStage = "maxStage";
	public static readonly string _KEY_eggId = "eggId";
	/// <summary>
	/// Buff columns run 0 to 3 for each list, matching the four-element arrays.
	/// </summary>
	public static readonly string _KEY_addBuffIdA_4_0 = "addBuffIdA_4_0";
	public static readonly string _KEY_addBuffIdA_4_1 = "addBuffIdA_4_1";
	public static readonly string _KEY_addBuffIdA_4_2 = "addBuffIdA_4_2";
	public static readonly string _KEY_addBuffIdA_4_3 = "addBuffIdA_4_3";
	public static readonly string _KEY_addBuffIdB_4_0 = "addBuffIdB_4_0";
	public static readonly string _KEY_addBuffIdB_4_1 = "addBuffIdB_4_1";
	public static readonly string _KEY_addBuffIdB_4_2 = "addBuffIdB_4_2";
	public static readonly string _KEY_addBuffIdB_4_3 = "addBuffIdB_4_3";
	public static readonly string _KEY_enableTeamProfProp = "enableTeamProfProp";
	public static readonly string _KEY_notCheck = "notCheck";
	public static readonly string _KEY_cannotAuto = "cannotAuto";
	public static readonly string _KEY_saveRecord = "saveRecord";
	public static readonly string _KEY_memoryCorridorOpenDay = "memoryCorridorOpenDay";
	public static readonly string _KEY_passCardPoint = "passCardPoint";
	public static readonly string _KEY_dampRuleId = "dampRuleId";
	public static readonly string _KEY_transDoorMainland = "transDoorMainland";
	public static readonly string _KEY_bossExDropId = "bossExDropId";
	public static readonly string _KEY_mainlandCost_type = "mainlandCost_type";
	public static readonly string _KEY_mainlandCost_id = "mainlandCost_id";
	public static readonly string _KEY_mainlandCost_value = "mainlandCost_value";

	/// <summary>
	/// Every array and every object element is allocated here, once, so ReadItem can assign by
	/// index with no null checks and a re-read overwrites in place. These lengths must equal the
	/// highest column index plus one.
	/// </summary>
	public MainlandDesc()
	{
		hangupDropTime = new int[3];
		hangupDropID = new int[3];
		condition = new Condition[3];
		condition[0] = new Condition();
		condition[1] = new Condition();
		condition[2] = new Condition();
		specified = new Specified[5];
		specified[0] = new Specified();
		specified[1] = new Specified();
		specified[2] = new Specified();
		specified[3] = new Specified();
		specified[4] = new Specified();
		treasureDrops = new TreasureDrops[2];
		treasureDrops[0] = new TreasureDrops();
		treasureDrops[1] = new TreasureDrops();
		addBuffIdA = new int[4];
		addBuffIdB = new int[4];
	}

	public int GetKey1()
	{
		return id;
	}

	public bool ReadItem(TabTextFile txf, bool readKeyOnly)
	{
		// id comes first and is read even in key-only mode, because the manager indexes rows by it
		// before reading the rest.
		id = txf.Get<int>(_KEY_id);
		if (readKeyOnly)
		{
			return true;
		}
		// name and desc are the only text columns; everything else is read as int.
		name = txf.Get<string>(_KEY_name);
		desc = txf.Get<string>(_KEY_desc);
		isTest = txf.Get<int>(_KEY_isTest);
		mainlandType = txf.Get<int>(_KEY_mainlandType);
		subtype = txf.Get<int>(_KEY_subtype);
		combatType = txf.Get<int>(_KEY_combatType);
		linePosId = txf.Get<int>(_KEY_linePosId);
		timeLimit = txf.Get<int>(_KEY_timeLimit);
		chapterID = txf.Get<int>(_KEY_chapterID);
		sectionID = txf.Get<int>(_KEY_sectionID);
		sceneNum = txf.Get<int>(_KEY_sceneNum);
		moneyPerMinute = txf.Get<int>(_KEY_moneyPerMinute);
		expPerMinute = txf.Get<int>(_KEY_expPerMinute);
		heroExpPerMinute = txf.Get<int>(_KEY_heroExpPerMinute);
		treasureExpPerMinute = txf.Get<int>(_KEY_treasureExpPerMinute);
		fenchenPerHour = txf.Get<int>(_KEY_fenchenPerHour);
		shuijingNeedTime = txf.Get<int>(_KEY_shuijingNeedTime);
		// Time and ID columns are read slot by slot, keeping each pair at the same index.
		hangupDropTime[0] = txf.Get<int>(_KEY_hangupDropTime_3_0);
		hangupDropID[0] = txf.Get<int>(_KEY_hangupDropID_3_0);
		hangupDropTime[1] = txf.Get<int>(_KEY_hangupDropTime_3_1);
		hangupDropID[1] = txf.Get<int>(_KEY_hangupDropID_3_1);
		hangupDropTime[2] = txf.Get<int>(_KEY_hangupDropTime_3_2);
		hangupDropID[2] = txf.Get<int>(_KEY_hangupDropID_3_2);
		passhangupDropTime = txf.Get<int>(_KEY_passhangupDropTime);
		passhangupDropID = txf.Get<int>(_KEY_passhangupDropID);
		onlyOnce = txf.Get<int>(_KEY_onlyOnce);
		difficult = txf.Get<int>(_KEY_difficult);
		level = txf.Get<int>(_KEY_level);
		additionallevel = txf.Get<int>(_KEY_additionallevel);
		limit_MainlandType = txf.Get<int>(_KEY_limit_MainlandType);
		limit_Chapter = txf.Get<int>(_KEY_limit_Chapter);
		limit_StarsCount = txf.Get<int>(_KEY_limit_StarsCount);
		limitmainlandID = txf.Get<int>(_KEY_limitmainlandID);
		NeedLevel = txf.Get<int>(_KEY_NeedLevel);
		entertili = txf.Get<int>(_KEY_entertili);
		completiti = txf.Get<int>(_KEY_completiti);
		daytimes = txf.Get<int>(_KEY_daytimes);
		heroExp = txf.Get<int>(_KEY_heroExp);
		playerExp = txf.Get<int>(_KEY_playerExp);
		dropgold = txf.Get<int>(_KEY_dropgold);
		dropid = txf.Get<int>(_KEY_dropid);
		// Three type and param pairs; the element index is the number in the column name.
		condition[0].type = txf.Get<int>(_KEY_condition_0_type);
		condition[0].param = txf.Get<int>(_KEY_condition_0_param);
		condition[1].type = txf.Get<int>(_KEY_condition_1_type);
		condition[1].param = txf.Get<int>(_KEY_condition_1_param);
		condition[2].type = txf.Get<int>(_KEY_condition_2_type);
		condition[2].param = txf.Get<int>(_KEY_condition_2_param);
		MaxRestTimes = txf.Get<int>(_KEY_MaxRestTimes);
		TimesGroup = txf.Get<int>(_KEY_TimesGroup);
		AlwaysWin = txf.Get<int>(_KEY_AlwaysWin);
		firstRewardID = txf.Get<int>(_KEY_firstRewardID);
		passConditionType = txf.Get<int>(_KEY_passConditionType);
		passConditionParam = txf.Get<int>(_KEY_passConditionParam);
		passConditionParam2 = txf.Get<int>(_KEY_passConditionParam2);
		failConditionType = txf.Get<int>(_KEY_failConditionType);
		failConditionParam = txf.Get<int>(_KEY_failConditionParam);
		failConditionParam2 = txf.Get<int>(_KEY_failConditionParam2);
		heroCount = txf.Get<int>(_KEY_heroCount);
		fillCount = txf.Get<int>(_KEY_fillCount);
		// Five hero and position pairs, in slot order fixed by the column number, not by posId.
		specified[0].hero = txf.Get<int>(_KEY_specified_0_hero);
		specified[0].posId = txf.Get<int>(_KEY_specified_0_posId);
		specified[1].hero = txf.Get<int>(_KEY_specified_1_hero);
		specified[1].posId = txf.Get<int>(_KEY_specified_1_posId);
		specified[2].hero = txf.Get<int>(_KEY_specified_2_hero);
		specified[2].posId = txf.Get<int>(_KEY_specified_2_posId);
		specified[3].hero = txf.Get<int>(_KEY_specified_3_hero);
		specified[3].posId = txf.Get<int>(_KEY_specified_3_posId);
		specified[4].hero = txf.Get<int>(_KEY_specified_4_hero);
		specified[4].posId = txf.Get<int>(_KEY_specified_4_posId);
		treasureDropID = txf.Get<int>(_KEY_treasureDropID);
		treasureDropCount = txf.Get<int>(_KEY_treasureDropCount);
		// Two id and type pairs for treasure drops.
		treasureDrops[0].id = txf.Get<int>(_KEY_treasureDrops_0_id);
		treasureDrops[0].type = txf.Get<int>(_KEY_treasureDrops_0_type);
		treasureDrops[1].id = txf.Get<int>(_KEY_treasureDrops_1_id);
		treasureDrops[1].type = txf.Get<int>(_KEY_treasureDrops_1_type);
		scriptId = txf.Get<int>(_KEY_scriptId);
		maxStage = txf.Get<int>(_KEY_maxStage);
		eggId = txf.Get<int>(_KEY_eggId);
		// List A is filled before list B; both use indexes 0 to 3.
		addBuffIdA[0] = txf.Get<int>(_KEY_addBuffIdA_4_0);
		addBuffIdA[1] = txf.Get<int>(_KEY_addBuffIdA_4_1);
		addBuffIdA[2] = txf.Get<int>(_KEY_addBuffIdA_4_2);
		addBuffIdA[3] = txf.Get<int>(_KEY_addBuffIdA_4_3);
		addBuffIdB[0] = txf.Get<int>(_KEY_addBuffIdB_4_0);
		addBuffIdB[1] = txf.Get<int>(_KEY_addBuffIdB_4_1);
		addBuffIdB[2] = txf.Get<int>(_KEY_addBuffIdB_4_2);
		addBuffIdB[3] = txf.Get<int>(_KEY_addBuffIdB_4_3);
		enableTeamProfProp = txf.Get<int>(_KEY_enableTeamProfProp);
		notCheck = txf.Get<int>(_KEY_notCheck);
		cannotAuto = txf.Get<int>(_KEY_cannotAuto);
		saveRecord = txf.Get<int>(_KEY_saveRecord);
		memoryCorridorOpenDay = txf.Get<int>(_KEY_memoryCorridorOpenDay);
		passCardPoint = txf.Get<int>(_KEY_passCardPoint);
		dampRuleId = txf.Get<int>(_KEY_dampRuleId);
		transDoorMainland = txf.Get<int>(_KEY_transDoorMainland);
		bossExDropId = txf.Get<int>(_KEY_bossExDropId);
		mainlandCost_type = txf.Get<int>(_KEY_mainlandCost_type);
		mainlandCost_id = txf.Get<int>(_KEY_mainlandCost_id);
		mainlandCost_value = txf.Get<int>(_KEY_mainlandCost_value);
		// A full read returns true whenever it finishes; any exception thrown by Get is not caught
		// here.
		return true;
	}
}
