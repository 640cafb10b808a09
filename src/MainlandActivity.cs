using System;
using Sog;

/// <summary>
/// One row of the mainland activity table. The key is Type, then difficult. ID is an ordinary
/// column, so two rows may share an ID.
/// </summary>
class MainlandActivity
{
    public static readonly string _KEY_Type = "Type";
    public int Type { get; protected set; }
    public static readonly string _KEY_difficult = "difficult";
    public int difficult { get; protected set; }
    public static readonly string _KEY_ID = "ID";
    public int ID { get; protected set; }
    public static readonly string _KEY_specifiedHero = "specifiedHero";
    public int specifiedHero { get; protected set; }
    public static readonly string _KEY_specifiedPosId = "specifiedPosId";
    public int specifiedPosId { get; protected set; }
    public static readonly string _KEY_needRenownLv = "needRenownLv";
    public int needRenownLv { get; protected set; }
    public static readonly string _KEY_EnterTime = "EnterTime";
    public int EnterTime { get; protected set; }
    public static readonly string _KEY_HeroSexLimit = "HeroSexLimit";
    public int HeroSexLimit { get; protected set; }
    public static readonly string _KEY_HeroProfLimit = "HeroProfLimit";
    public int HeroProfLimit { get; protected set; }
    public static readonly string _KEY_NextTime = "NextTime";
    public int NextTime { get; protected set; }
    public static readonly string _KEY_RoundLimit = "RoundLimit";
    public int RoundLimit { get; protected set; }
    public static readonly string _KEY_HPLimit = "HPLimit";
    public int HPLimit { get; protected set; }
    public static readonly string _KEY_MonsterCount = "MonsterCount";
    public int MonsterCount { get; protected set; }
    public static readonly string _KEY_MonsterHp = "MonsterHp";
    public int MonsterHp { get; protected set; }
    public static readonly string _KEY_HpGoldRate = "HpGoldRate";
    public int HpGoldRate { get; protected set; }

    public MainlandActivity()
    {
    }

    public int GetKey1()
    {
        return Type;
    }
    public int GetKey2()
    {
        return difficult;
    }
	
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
		Type = txf.Get<int>(_KEY_Type);
		difficult = txf.Get<int>(_KEY_difficult);
		// Key-only reads stop here, so ID and every limit stay 0 until the row is read in full.
		if(readKeyOnly)
		{
			return true;
        }
        ID = txf.Get<int>(_KEY_ID);
        specifiedHero = txf.Get<int>(_KEY_specifiedHero);
        specifiedPosId = txf.Get<int>(_KEY_specifiedPosId);
        needRenownLv = txf.Get<int>(_KEY_needRenownLv);
        EnterTime = txf.Get<int>(_KEY_EnterTime);
        HeroSexLimit = txf.Get<int>(_KEY_HeroSexLimit);
        HeroProfLimit = txf.Get<int>(_KEY_HeroProfLimit);
        NextTime = txf.Get<int>(_KEY_NextTime);
        RoundLimit = txf.Get<int>(_KEY_RoundLimit);
        HPLimit = txf.Get<int>(_KEY_HPLimit);
        MonsterCount = txf.Get<int>(_KEY_MonsterCount);
        MonsterHp = txf.Get<int>(_KEY_MonsterHp);
        HpGoldRate = txf.Get<int>(_KEY_HpGoldRate);
		return true;

    }
}
