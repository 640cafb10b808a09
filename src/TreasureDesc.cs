using System;
using Sog;

/// <summary>
/// One requirement of a treasure: a type plus two parameters, as read from the row.
/// </summary>
class NeedCondition{
	public int type { get; set; }
	public int param1 { get; set; }
	public int param2 { get; set; }
}

/// <summary>
/// One treasure row. It has five fixed part slots and three condition slots, matching the columns
/// ReadItem reads.
/// </summary>
class TreasureDesc
{
	public static readonly string _KEY_treasureId= "treasureId";
	public static readonly string _KEY_name= "name";
	public static readonly string _KEY_quality= "quality";
	public static readonly string _KEY_treasurePartCount= "treasurePartCount";
	/// <summary>
	/// The index after _5_ picks the treasureParts slot. A new column here also needs a larger
	/// array in the constructor, or the read throws IndexOutOfRangeException.
	/// </summary>
	public static readonly string _KEY_treasureParts_5_0 = "treasureParts_5_0";
	public static readonly string _KEY_treasureParts_5_1 = "treasureParts_5_1";
	public static readonly string _KEY_treasureParts_5_2 = "treasureParts_5_2";
	public static readonly string _KEY_treasureParts_5_3 = "treasureParts_5_3";
	public static readonly string _KEY_treasureParts_5_4 = "treasureParts_5_4";
	public static readonly string _KEY_defaultMaxSkillLevel= "defaultMaxSkillLevel";
	public static readonly string _KEY_skillCode= "skillCode";
	public static readonly string _KEY_skillId= "skillId";
	public static readonly string _KEY_conditionCount= "conditionCount";
	public static readonly string _KEY_needCondition_0_type = "needCondition_0_type";
	public static readonly string _KEY_needCondition_0_param1 = "needCondition_0_param1";
	public static readonly string _KEY_needCondition_0_param2 = "needCondition_0_param2";
	public static readonly string _KEY_needCondition_1_type = "needCondition_1_type";
	public static readonly string _KEY_needCondition_1_param1 = "needCondition_1_param1";
	public static readonly string _KEY_needCondition_1_param2 = "needCondition_1_param2";
	public static readonly string _KEY_needCondition_2_type = "needCondition_2_type";
	public static readonly string _KEY_needCondition_2_param1 = "needCondition_2_param1";
	public static readonly string _KEY_needCondition_2_param2 = "needCondition_2_param2";


	public int treasureId {get;protected set;}
	public string name {get;protected set;}
	public int quality {get;protected set;}
	public int treasurePartCount {get;protected set;}
	public int[] treasureParts {get;protected set;}
	public int defaultMaxSkillLevel {get;protected set;}
	public int skillCode {get;protected set;}
	public int skillId {get;protected set;}
	public int conditionCount {get;protected set;}
	public NeedCondition[] needCondition {get;protected set;}

	/// <summary>
	/// Every slot is created up front, so ReadItem assigns in place and no needCondition entry is
	/// ever null.
	/// </summary>
	public TreasureDesc()
	{
		treasureParts = new int[5];
		needCondition = new NeedCondition[3];
		needCondition[0] = new NeedCondition();
		needCondition[1] = new NeedCondition();
		needCondition[2] = new NeedCondition();
	}

	public int GetKey1()
	{
		return treasureId;
	}

	/// <summary>
	/// In key-only mode only treasureId is read, so the manager can index the row and parse the
	/// rest later from the saved line. Otherwise all five part slots and all three conditions are
	/// filled, whatever treasurePartCount and conditionCount hold. Always returns true.
	/// </summary>
	public bool ReadItem(TabTextFile txf, bool readKeyOnly)
	{
		treasureId = txf.Get<int>(_KEY_treasureId);
		if(readKeyOnly)
			return true;

		name = txf.Get<String>(_KEY_name);
		quality = txf.Get<int>(_KEY_quality);
		treasurePartCount = txf.Get<int>(_KEY_treasurePartCount);
		treasureParts[0] = txf.Get<int>(_KEY_treasureParts_5_0);
		treasureParts[1] = txf.Get<int>(_KEY_treasureParts_5_1);
		treasureParts[2] = txf.Get<int>(_KEY_treasureParts_5_2);
		treasureParts[3] = txf.Get<int>(_KEY_treasureParts_5_3);
		treasureParts[4] = txf.Get<int>(_KEY_treasureParts_5_4);
		defaultMaxSkillLevel = txf.Get<int>(_KEY_defaultMaxSkillLevel);
		skillCode = txf.Get<int>(_KEY_skillCode);
		skillId = txf.Get<int>(_KEY_skillId);
		conditionCount = txf.Get<int>(_KEY_conditionCount);
		needCondition[0].type = txf.Get<int>(_KEY_needCondition_0_type);
		needCondition[0].param1 = txf.Get<int>(_KEY_needCondition_0_param1);
		needCondition[0].param2 = txf.Get<int>(_KEY_needCondition_0_param2);
		needCondition[1].type = txf.Get<int>(_KEY_needCondition_1_type);
		needCondition[1].param1 = txf.Get<int>(_KEY_needCondition_1_param1);
		needCondition[1].param2 = txf.Get<int>(_KEY_needCondition_1_param2);
		needCondition[2].type = txf.Get<int>(_KEY_needCondition_2_type);
		needCondition[2].param1 = txf.Get<int>(_KEY_needCondition_2_param1);
		needCondition[2].param2 = txf.Get<int>(_KEY_needCondition_2_param2);

		return true;
	}
}
