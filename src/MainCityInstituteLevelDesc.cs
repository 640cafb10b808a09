using Sog;

/// <summary>
/// One row of the institute level table, keyed by groupId, then level.
/// </summary>
class MainCityInstituteLevelDesc
{
    public static readonly string _KEY_groupId = "groupId";
    public int groupId { get; protected set; }
    public static readonly string _KEY_level = "level";
    public int level { get; protected set; }
    public static readonly string _KEY_exp = "exp";
    public int exp { get; protected set; }
    public static readonly string _KEY_addInstituteProp_0_Id = "addInstituteProp_0_Id";
    public static readonly string _KEY_addInstituteProp_0_val = "addInstituteProp_0_val";
    public static readonly string _KEY_addInstituteProp_1_Id = "addInstituteProp_1_Id";
    public static readonly string _KEY_addInstituteProp_1_val = "addInstituteProp_1_val";
    public static readonly string _KEY_addInstituteProp_2_Id = "addInstituteProp_2_Id";
    public static readonly string _KEY_addInstituteProp_2_val = "addInstituteProp_2_val";
    public AddInstituteProp[] addInstituteProp { get; protected set; }

    public MainCityInstituteLevelDesc()
    {
        // The slots exist before any read because ReadItem assigns into them rather than replacing
        // them. Three slots match the _0 to _2 column sets.
        addInstituteProp = new AddInstituteProp[3];
        addInstituteProp[0] = new AddInstituteProp();
        addInstituteProp[1] = new AddInstituteProp();
        addInstituteProp[2] = new AddInstituteProp();
    }

    public int GetKey1()
    {
        return groupId;
    }
    public int GetKey2()
    {
        return level;
    }
	
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
		groupId = txf.Get<int>(_KEY_groupId);
		level = txf.Get<int>(_KEY_level);
		// Key-only reads stop here, so exp and the props stay at their defaults until the row is
		// read in full.
		if(readKeyOnly)
		{
			return true;
        }
        exp = txf.Get<int>(_KEY_exp);
        addInstituteProp[0].Id = txf.Get<int>(_KEY_addInstituteProp_0_Id);
        addInstituteProp[0].val = txf.Get<int>(_KEY_addInstituteProp_0_val);
        addInstituteProp[1].Id = txf.Get<int>(_KEY_addInstituteProp_1_Id);
        addInstituteProp[1].val = txf.Get<int>(_KEY_addInstituteProp_1_val);
        addInstituteProp[2].Id = txf.Get<int>(_KEY_addInstituteProp_2_Id);
        addInstituteProp[2].val = txf.Get<int>(_KEY_addInstituteProp_2_val);
		return true;

    }
}
