using Sog;

/// <summary>
/// One row of the institute skill table, keyed by skillId, then skillLv.
/// </summary>
class MainCityInstituteSkillDesc
{
    public static readonly string _KEY_skillId = "skillId";
    public int skillId { get; protected set; }
    public static readonly string _KEY_skillLv = "skillLv";
    public int skillLv { get; protected set; }
    public static readonly string _KEY_upgradeTime = "upgradeTime";
    public int upgradeTime { get; protected set; }
    public static readonly string _KEY_upInstituteCost_0_type = "upInstituteCost_0_type";
    public static readonly string _KEY_upInstituteCost_0_id = "upInstituteCost_0_id";
    public static readonly string _KEY_upInstituteCost_0_value = "upInstituteCost_0_value";
    public static readonly string _KEY_upInstituteCost_1_type = "upInstituteCost_1_type";
    public static readonly string _KEY_upInstituteCost_1_id = "upInstituteCost_1_id";
    public static readonly string _KEY_upInstituteCost_1_value = "upInstituteCost_1_value";
    public UpInstituteCost[] upInstituteCost { get; protected set; }
    public static readonly string _KEY_rewardCity = "rewardCity";
    public int rewardCity { get; protected set; }
    public static readonly string _KEY_rewardType = "rewardType";
    public int rewardType { get; protected set; }
    public static readonly string _KEY_rewardValue = "rewardValue";
    public int rewardValue { get; protected set; }
    public static readonly string _KEY_rewardRate = "rewardRate";
    public int rewardRate { get; protected set; }
    public static readonly string _KEY_addExp = "addExp";
    public int addExp { get; protected set; }
    public static readonly string _KEY_addPropId = "addPropId";
    public int addPropId { get; protected set; }
    public static readonly string _KEY_addPropVal = "addPropVal";
    public int addPropVal { get; protected set; }
    public static readonly string _KEY_addSpellId = "addSpellId";
    public int addSpellId { get; protected set; }
    public static readonly string _KEY_addSpellVal = "addSpellVal";
    public int addSpellVal { get; protected set; }
    public static readonly string _KEY_livenessIndex = "livenessIndex";
    public int livenessIndex { get; protected set; }
    public static readonly string _KEY_livenessRewardType = "livenessRewardType";
    public int livenessRewardType { get; protected set; }
    public static readonly string _KEY_livenessRewardId = "livenessRewardId";
    public int livenessRewardId { get; protected set; }
    public static readonly string _KEY_livenessRewardValue = "livenessRewardValue";
    public int livenessRewardValue { get; protected set; }

    public MainCityInstituteSkillDesc()
    {
        // The slots exist before any read because ReadItem writes into them. Two slots match the
        // _0 and _1 cost column sets.
        upInstituteCost = new UpInstituteCost[2];
        upInstituteCost[0] = new UpInstituteCost();
        upInstituteCost[1] = new UpInstituteCost();
    }

    public int GetKey1()
    {
        return skillId;
    }
    public int GetKey2()
    {
        return skillLv;
    }
	
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
		skillId = txf.Get<int>(_KEY_skillId);
		skillLv = txf.Get<int>(_KEY_skillLv);
		// Key-only reads stop here, so every other field stays 0 until the row is read in full.
		if(readKeyOnly)
		{
			return true;
        }
        upgradeTime = txf.Get<int>(_KEY_upgradeTime);
        upInstituteCost[0].type = txf.Get<int>(_KEY_upInstituteCost_0_type);
        upInstituteCost[0].id = txf.Get<int>(_KEY_upInstituteCost_0_id);
        upInstituteCost[0].value = txf.Get<int>(_KEY_upInstituteCost_0_value);
        upInstituteCost[1].type = txf.Get<int>(_KEY_upInstituteCost_1_type);
        upInstituteCost[1].id = txf.Get<int>(_KEY_upInstituteCost_1_id);
        upInstituteCost[1].value = txf.Get<int>(_KEY_upInstituteCost_1_value);
        rewardCity = txf.Get<int>(_KEY_rewardCity);
        rewardType = txf.Get<int>(_KEY_rewardType);
        rewardValue = txf.Get<int>(_KEY_rewardValue);
        rewardRate = txf.Get<int>(_KEY_rewardRate);
        addExp = txf.Get<int>(_KEY_addExp);
        addPropId = txf.Get<int>(_KEY_addPropId);
        addPropVal = txf.Get<int>(_KEY_addPropVal);
        addSpellId = txf.Get<int>(_KEY_addSpellId);
        addSpellVal = txf.Get<int>(_KEY_addSpellVal);
        livenessIndex = txf.Get<int>(_KEY_livenessIndex);
        livenessRewardType = txf.Get<int>(_KEY_livenessRewardType);
        livenessRewardId = txf.Get<int>(_KEY_livenessRewardId);
        livenessRewardValue = txf.Get<int>(_KEY_livenessRewardValue);
		return true;

    }
}
