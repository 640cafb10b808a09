using Sog;


internal class CommanderSkill
{
	public int skillId { get; set; }
	public int skillLv { get; set; }
}

/// <summary>
/// One row of the CommanderDesc table. Only id is filled in key-only mode; every other field keeps
/// its default until a full read.
/// </summary>
internal class CommanderDesc
{
    // available if _readKeyOnly is true
    public int id { get; protected set; } 

    // available if _readKeyOnly is false
    public int heroDescId { get; protected set; } 
    public int type { get; protected set; } 
    public int idx { get; protected set; } 
    public int quality { get; protected set; } 
    public int maxLv { get; protected set; } 
    public int defaultLv { get; protected set; } 
    public int lvCode { get; protected set; } 
    public int heroSkillPoolId { get; protected set; } 
    public int slotCount { get; protected set; } 
    
    public int[] unlockSlotLvList { get; protected set; } 
    public int[] unlockSlotPoolList { get; protected set; } 
    public CommanderSkill[] commanderSkill { get; protected set; } 

    /// <summary>
    /// The arrays are allocated here because ReadItem writes into existing slots. Their lengths
    /// must match the indexed columns: 8 for each slot list and 2 skill records.
    /// </summary>
    public CommanderDesc()
	{
        unlockSlotLvList = new int[8];
        unlockSlotPoolList = new int[8];
        commanderSkill = new CommanderSkill[2];
        commanderSkill[0] = new CommanderSkill();
        commanderSkill[1] = new CommanderSkill();
    }
	
    public int GetKey1()
    {
        return id;
    }
	
	/// <summary>
	/// These strings are the column header names looked up in the tab file, so renaming one means
	/// renaming the column.
	/// </summary>
	public static readonly string _KEY_id = "id" ;
	public static readonly string _KEY_heroDescId = "heroDescId" ;
	public static readonly string _KEY_type = "type" ;
	public static readonly string _KEY_idx = "idx" ;
	public static readonly string _KEY_quality = "quality" ;
	public static readonly string _KEY_maxLv = "maxLv" ;
	public static readonly string _KEY_defaultLv = "defaultLv" ;
	public static readonly string _KEY_lvCode = "lvCode" ;
	public static readonly string _KEY_heroSkillPoolId = "heroSkillPoolId" ;
	public static readonly string _KEY_slotCount = "slotCount" ;
    
	/// <summary>
	/// The number after the list name is the array length and the last number is the index:
	/// unlockSlotLvList_8_3 fills unlockSlotLvList[3].
	/// </summary>
	public static readonly string _KEY_unlockSlotLvList_8_0 = "unlockSlotLvList_8_0" ;
	public static readonly string _KEY_unlockSlotLvList_8_1 = "unlockSlotLvList_8_1" ;
	public static readonly string _KEY_unlockSlotLvList_8_2 = "unlockSlotLvList_8_2" ;
	public static readonly string _KEY_unlockSlotLvList_8_3 = "unlockSlotLvList_8_3" ;
	public static readonly string _KEY_unlockSlotLvList_8_4 = "unlockSlotLvList_8_4" ;
	public static readonly string _KEY_unlockSlotLvList_8_5 = "unlockSlotLvList_8_5" ;
	public static readonly string _KEY_unlockSlotLvList_8_6 = "unlockSlotLvList_8_6" ;
	public static readonly string _KEY_unlockSlotLvList_8_7 = "unlockSlotLvList_8_7" ;
	public static readonly string _KEY_unlockSlotPoolList_8_0 = "unlockSlotPoolList_8_0" ;
	public static readonly string _KEY_unlockSlotPoolList_8_1 = "unlockSlotPoolList_8_1" ;
	public static readonly string _KEY_unlockSlotPoolList_8_2 = "unlockSlotPoolList_8_2" ;
	public static readonly string _KEY_unlockSlotPoolList_8_3 = "unlockSlotPoolList_8_3" ;
	public static readonly string _KEY_unlockSlotPoolList_8_4 = "unlockSlotPoolList_8_4" ;
	public static readonly string _KEY_unlockSlotPoolList_8_5 = "unlockSlotPoolList_8_5" ;
	public static readonly string _KEY_unlockSlotPoolList_8_6 = "unlockSlotPoolList_8_6" ;
	public static readonly string _KEY_unlockSlotPoolList_8_7 = "unlockSlotPoolList_8_7" ;
	/// <summary>
	/// The middle number picks the record: commanderSkill_1_skillLv fills
	/// commanderSkill[1].skillLv.
	/// </summary>
	public static readonly string _KEY_commanderSkill_0_skillId = "commanderSkill_0_skillId" ;
	public static readonly string _KEY_commanderSkill_0_skillLv = "commanderSkill_0_skillLv" ;
	public static readonly string _KEY_commanderSkill_1_skillId = "commanderSkill_1_skillId" ;
	public static readonly string _KEY_commanderSkill_1_skillLv = "commanderSkill_1_skillLv" ;

    /// <summary>
    /// Reads the current row of txf. With readKeyOnly it stops after the key, which lets the
    /// manager index the row without parsing the rest.
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        // The key must be read before the early return, since the manager indexes every row by it
        // in both modes.
        id = txf.Get<int>(_KEY_id);

        if (readKeyOnly)
            return true;
    
		// available if _readKeyOnly is false
        heroDescId = txf.Get<int>(_KEY_heroDescId);
        type = txf.Get<int>(_KEY_type);
        idx = txf.Get<int>(_KEY_idx);
        quality = txf.Get<int>(_KEY_quality);
        maxLv = txf.Get<int>(_KEY_maxLv);
        defaultLv = txf.Get<int>(_KEY_defaultLv);
        lvCode = txf.Get<int>(_KEY_lvCode);
        heroSkillPoolId = txf.Get<int>(_KEY_heroSkillPoolId);
        slotCount = txf.Get<int>(_KEY_slotCount);

        // Adding a slot means growing the array in the constructor too, or the new index is out of
        // range.
        unlockSlotLvList[0] = txf.Get<int>(_KEY_unlockSlotLvList_8_0);
        unlockSlotLvList[1] = txf.Get<int>(_KEY_unlockSlotLvList_8_1);
        unlockSlotLvList[2] = txf.Get<int>(_KEY_unlockSlotLvList_8_2);
        unlockSlotLvList[3] = txf.Get<int>(_KEY_unlockSlotLvList_8_3);
        unlockSlotLvList[4] = txf.Get<int>(_KEY_unlockSlotLvList_8_4);
        unlockSlotLvList[5] = txf.Get<int>(_KEY_unlockSlotLvList_8_5);
        unlockSlotLvList[6] = txf.Get<int>(_KEY_unlockSlotLvList_8_6);
        unlockSlotLvList[7] = txf.Get<int>(_KEY_unlockSlotLvList_8_7);
        unlockSlotPoolList[0] = txf.Get<int>(_KEY_unlockSlotPoolList_8_0);
        unlockSlotPoolList[1] = txf.Get<int>(_KEY_unlockSlotPoolList_8_1);
        unlockSlotPoolList[2] = txf.Get<int>(_KEY_unlockSlotPoolList_8_2);
        unlockSlotPoolList[3] = txf.Get<int>(_KEY_unlockSlotPoolList_8_3);
        unlockSlotPoolList[4] = txf.Get<int>(_KEY_unlockSlotPoolList_8_4);
        unlockSlotPoolList[5] = txf.Get<int>(_KEY_unlockSlotPoolList_8_5);
        unlockSlotPoolList[6] = txf.Get<int>(_KEY_unlockSlotPoolList_8_6);
        unlockSlotPoolList[7] = txf.Get<int>(_KEY_unlockSlotPoolList_8_7);
        commanderSkill[0].skillId = txf.Get<int>(_KEY_commanderSkill_0_skillId);
        commanderSkill[0].skillLv = txf.Get<int>(_KEY_commanderSkill_0_skillLv);
        commanderSkill[1].skillId = txf.Get<int>(_KEY_commanderSkill_1_skillId);
        commanderSkill[1].skillLv = txf.Get<int>(_KEY_commanderSkill_1_skillLv);
        
        return true;
    }
}
