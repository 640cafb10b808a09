using Sog;


internal class AddProps
{
	public int id { get; set; }
	public int value { get; set; }
}

/// <summary>
/// One per-level bonus row, keyed by commanderId, then level.
/// </summary>
internal class CommanderPropDesc
{
    // available if _readKeyOnly is true
    public int commanderId { get; protected set; } 
    public int level { get; protected set; } 

    // available if _readKeyOnly is false
    public AddProps[] addProps { get; protected set; } 

    /// <summary>
    /// Four id/value pairs are preallocated to match addProps_0 to addProps_3. ReadItem writes into
    /// them, so more pairs need a larger array here.
    /// </summary>
    public CommanderPropDesc()
	{
        addProps = new AddProps[4];
        addProps[0] = new AddProps();
        addProps[1] = new AddProps();
        addProps[2] = new AddProps();
        addProps[3] = new AddProps();
    }
	
    public int GetKey1()
    {
        return commanderId;
    }
	
    public int GetKey2()
    {
        return level;
    }
	
	public static readonly string _KEY_commanderId = "commanderId" ;
	public static readonly string _KEY_level = "level" ;
    
	public static readonly string _KEY_addProps_0_id = "addProps_0_id" ;
	public static readonly string _KEY_addProps_0_value = "addProps_0_value" ;
	public static readonly string _KEY_addProps_1_id = "addProps_1_id" ;
	public static readonly string _KEY_addProps_1_value = "addProps_1_value" ;
	public static readonly string _KEY_addProps_2_id = "addProps_2_id" ;
	public static readonly string _KEY_addProps_2_value = "addProps_2_value" ;
	public static readonly string _KEY_addProps_3_id = "addProps_3_id" ;
	public static readonly string _KEY_addProps_3_value = "addProps_3_value" ;

    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        commanderId = txf.Get<int>(_KEY_commanderId);
        // Both keys are read before the key-only return because the manager needs the pair to
        // index the row.
        level = txf.Get<int>(_KEY_level);

        if (readKeyOnly)
            return true;
    
		// available if _readKeyOnly is false
		
        addProps[0].id = txf.Get<int>(_KEY_addProps_0_id);
        addProps[0].value = txf.Get<int>(_KEY_addProps_0_value);
        addProps[1].id = txf.Get<int>(_KEY_addProps_1_id);
        addProps[1].value = txf.Get<int>(_KEY_addProps_1_value);
        addProps[2].id = txf.Get<int>(_KEY_addProps_2_id);
        addProps[2].value = txf.Get<int>(_KEY_addProps_2_value);
        addProps[3].id = txf.Get<int>(_KEY_addProps_3_id);
        addProps[3].value = txf.Get<int>(_KEY_addProps_3_value);
        
        return true;
    }
}
