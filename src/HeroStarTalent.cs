using System;
using Sog;

/// <summary>
/// One effect slot of a star talent row, filled from the talentEffect_N_* columns.
/// </summary>
class TalentEffect
{
	public int type { get; set; }
	public int param1 { get; set; }
	public int param2 { get; set; }
}

/// <summary>
/// One cost slot, filled from the starTalentCost_N_* columns.
/// </summary>
class StarTalentCost
{
	public int Type { get; set; }
	public int Id { get; set; }
	public int Value { get; set; }
}

class HeroStarTalent
{
	/// <summary>
	/// These are column names looked up in the file header. Each string must match the header text
	/// exactly as spelled, or that field is not found.
	/// </summary>
	public static readonly string _KEY_heroID = "heroID";
	public static readonly string _KEY_code = "code";
	public static readonly string _KEY_talentId = "talentId";
	public static readonly string _KEY_talentLevel = "talentLevel";
	public static readonly string _KEY_preTanlentId = "preTanlentId";
	public static readonly string _KEY_preTanlentLv = "preTanlentLv";
	public static readonly string _KEY_line = "line";
	public static readonly string _KEY_star = "star";
	public static readonly string _KEY_talentEffect_0_type = "talentEffect_0_type";
	public static readonly string _KEY_talentEffect_0_param1 = "talentEffect_0_param1";
	public static readonly string _KEY_talentEffect_0_param2 = "talentEffect_0_param2";
	public static readonly string _KEY_talentEffect_1_type = "talentEffect_1_type";
	public static readonly string _KEY_talentEffect_1_param1 = "talentEffect_1_param1";
	public static readonly string _KEY_talentEffect_1_param2 = "talentEffect_1_param2";
	public static readonly string _KEY_starTalentCost_0_Type = "starTalentCost_0_Type";
	public static readonly string _KEY_starTalentCost_0_Id = "starTalentCost_0_Id";
	public static readonly string _KEY_starTalentCost_0_Value = "starTalentCost_0_Value";
	public static readonly string _KEY_starTalentCost_1_Type = "starTalentCost_1_Type";
	public static readonly string _KEY_starTalentCost_1_Id = "starTalentCost_1_Id";
	public static readonly string _KEY_starTalentCost_1_Value = "starTalentCost_1_Value";
	public static readonly string _KEY_starTalentCost_2_Type = "starTalentCost_2_Type";
	public static readonly string _KEY_starTalentCost_2_Id = "starTalentCost_2_Id";
	public static readonly string _KEY_starTalentCost_2_Value = "starTalentCost_2_Value";
	public static readonly string _KEY_starTalentCost_3_Type = "starTalentCost_3_Type";
	public static readonly string _KEY_starTalentCost_3_Id = "starTalentCost_3_Id";
	public static readonly string _KEY_starTalentCost_3_Value = "starTalentCost_3_Value";
	public int heroID { get; protected set; }	 // 英雄id
	public int code { get; protected set; }	 // 节点索引
	public int talentId { get; protected set; }	 // 天赋Id
	public int talentLevel { get; protected set; }	 // 天赋等级
	public int preTanlentId { get; protected set; }	 // 前置天赋Id,为0时,不存在
	public int preTanlentLv { get; protected set; }	 // 前置天赋等级要求
	public int line { get; protected set; }	 // 图释中所在行
	public int star { get; protected set; }	 // 英雄星级
	/// <summary>
	/// Always two slots, filled from the columns with suffix 0 and 1.
	/// </summary>
	public TalentEffect[] talentEffect { get; protected set; }	 // 效果表数据1,填0则无效果
	/// <summary>
	/// Always four slots, filled from the columns with suffix 0 to 3.
	/// </summary>
	public StarTalentCost[] starTalentCost { get; protected set; }	

	/// <summary>
	/// Every slot object is created here so ReadItem can write into them without null checks.
	/// Changing a slot count means changing the array size, the column keys and ReadItem together.
	/// </summary>
	public HeroStarTalent ()
	{
		talentEffect = new TalentEffect[2];
		talentEffect [0] = new TalentEffect ();
		talentEffect [1] = new TalentEffect ();
		starTalentCost = new StarTalentCost[4];
		starTalentCost [0] = new StarTalentCost ();
		starTalentCost [1] = new StarTalentCost ();
		starTalentCost [2] = new StarTalentCost ();
		starTalentCost [3] = new StarTalentCost ();
	}

	/// <summary>
	/// The first key groups rows by hero, and the second key orders nodes within that hero.
	/// </summary>
	public int GetKey1() { return heroID; }
	public int GetKey2() { return code; }

	public bool ReadItem(TabTextFile txf, bool readKeyOnly)
	{
		heroID = txf.Get<int>(_KEY_heroID);
		code = txf.Get<int>(_KEY_code);
		// Key-only mode stops after the two keys. Every other field stays 0 and every slot keeps
		// its default values until the row is read in full.
		if (readKeyOnly) { return true; }
		talentId = txf.Get<int>(_KEY_talentId);
		talentLevel = txf.Get<int>(_KEY_talentLevel);
		preTanlentId = txf.Get<int>(_KEY_preTanlentId);
		preTanlentLv = txf.Get<int>(_KEY_preTanlentLv);
		line = txf.Get<int>(_KEY_line);
		star = txf.Get<int>(_KEY_star);
		talentEffect [0].type = txf.Get<int>(_KEY_talentEffect_0_type);
		talentEffect [0].param1 = txf.Get<int>(_KEY_talentEffect_0_param1);
		talentEffect [0].param2 = txf.Get<int>(_KEY_talentEffect_0_param2);
		talentEffect [1].type = txf.Get<int>(_KEY_talentEffect_1_type);
		talentEffect [1].param1 = txf.Get<int>(_KEY_talentEffect_1_param1);
		talentEffect [1].param2 = txf.Get<int>(_KEY_talentEffect_1_param2);
		starTalentCost [0].Type = txf.Get<int>(_KEY_starTalentCost_0_Type);
		starTalentCost [0].Id = txf.Get<int>(_KEY_starTalentCost_0_Id);
		starTalentCost [0].Value = txf.Get<int>(_KEY_starTalentCost_0_Value);
		starTalentCost [1].Type = txf.Get<int>(_KEY_starTalentCost_1_Type);
		starTalentCost [1].Id = txf.Get<int>(_KEY_starTalentCost_1_Id);
		starTalentCost [1].Value = txf.Get<int>(_KEY_starTalentCost_1_Value);
		starTalentCost [2].Type = txf.Get<int>(_KEY_starTalentCost_2_Type);
		starTalentCost [2].Id = txf.Get<int>(_KEY_starTalentCost_2_Id);
		starTalentCost [2].Value = txf.Get<int>(_KEY_starTalentCost_2_Value);
		starTalentCost [3].Type = txf.Get<int>(_KEY_starTalentCost_3_Type);
		starTalentCost [3].Id = txf.Get<int>(_KEY_starTalentCost_3_Id);
		starTalentCost [3].Value = txf.Get<int>(_KEY_starTalentCost_3_Value);
		// This method itself never reports failure.
		return true;
	}

}
