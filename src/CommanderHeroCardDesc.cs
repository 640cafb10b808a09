using Sog;


/// <summary>
/// One record of a card's effect column group, filled in place by ReadItem.
/// </summary>
internal class Effect
{
	public int type { get; set; }
	public int param1 { get; set; }
	public int param2 { get; set; }
}

/// <summary>
/// One card row. cardId is set in both modes; heroId, type, idx and effect are set only after a
/// full read.
/// </summary>
internal class CommanderHeroCardDesc
{
    // available if _readKeyOnly is true
    public int cardId { get; protected set; } 

    // available if _readKeyOnly is false
    public int heroId { get; protected set; } 
    public int type { get; protected set; } 
    public int idx { get; protected set; } 
    
    public Effect[] effect { get; protected set; } 

    /// <summary>
    /// Six effect records are preallocated so ReadItem can assign into them. The count must match
    /// the effect_0 to effect_5 column groups.
    /// </summary>
    public CommanderHeroCardDesc()
	{
        effect = new Effect[6];
        effect[0] = new Effect();
        effect[1] = new Effect();
        effect[2] = new Effect();
        effect[3] = new Effect();
        effect[4] = new Effect();
        effect[5] = new Effect();
    }
	
    public int GetKey1()
    {
        return cardId;
    }
	
	public static readonly string _KEY_cardId = "cardId" ;
	public static readonly string _KEY_heroId = "heroId" ;
	public static readonly string _KEY_type = "type" ;
	public static readonly string _KEY_idx = "idx" ;
    
	/// <summary>
	/// Each effect takes three columns, 18 in total; effect_4_param2 fills effect[4].param2.
	/// </summary>
	public static readonly string _KEY_effect_0_type = "effect_0_type" ;
	public static readonly string _KEY_effect_0_param1 = "effect_0_param1" ;
	public static readonly string _KEY_effect_0_param2 = "effect_0_param2" ;
	public static readonly string _KEY_effect_1_type = "effect_1_type" ;
	public static readonly string _KEY_effect_1_param1 = "effect_1_param1" ;
	public static readonly string _KEY_effect_1_param2 = "effect_1_param2" ;
	public static readonly string _KEY_effect_2_type = "effect_2_type" ;
	public static readonly string _KEY_effect_2_param1 = "effect_2_param1" ;
	public static readonly string _KEY_effect_2_param2 = "effect_2_param2" ;
	public static readonly string _KEY_effect_3_type = "effect_3_type" ;
	public static readonly string _KEY_effect_3_param1 = "effect_3_param1" ;
	public static readonly string _KEY_effect_3_param2 = "effect_3_param2" ;
	public static readonly string _KEY_effect_4_type = "effect_4_type" ;
	public static readonly string _KEY_effect_4_param1 = "effect_4_param1" ;
	public static readonly string _KEY_effect_4_param2 = "effect_4_param2" ;
	public static readonly string _KEY_effect_5_type = "effect_5_type" ;
	public static readonly string _KEY_effect_5_param1 = "effect_5_param1" ;
	public static readonly string _KEY_effect_5_param2 = "effect_5_param2" ;

    /// <summary>
    /// With readKeyOnly only cardId is parsed, and the other fields keep their defaults (zero).
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        cardId = txf.Get<int>(_KEY_cardId);

        if (readKeyOnly)
            return true;
    
		// available if _readKeyOnly is false
        heroId = txf.Get<int>(_KEY_heroId);
        type = txf.Get<int>(_KEY_type);
        idx = txf.Get<int>(_KEY_idx);

        // Order follows the record layout: type, param1, param2. A seventh effect needs both new
        // columns and a larger array.
        effect[0].type = txf.Get<int>(_KEY_effect_0_type);
        effect[0].param1 = txf.Get<int>(_KEY_effect_0_param1);
        effect[0].param2 = txf.Get<int>(_KEY_effect_0_param2);
        effect[1].type = txf.Get<int>(_KEY_effect_1_type);
        effect[1].param1 = txf.Get<int>(_KEY_effect_1_param1);
        effect[1].param2 = txf.Get<int>(_KEY_effect_1_param2);
        effect[2].type = txf.Get<int>(_KEY_effect_2_type);
        effect[2].param1 = txf.Get<int>(_KEY_effect_2_param1);
        effect[2].param2 = txf.Get<int>(_KEY_effect_2_param2);
        effect[3].type = txf.Get<int>(_KEY_effect_3_type);
        effect[3].param1 = txf.Get<int>(_KEY_effect_3_param1);
        effect[3].param2 = txf.Get<int>(_KEY_effect_3_param2);
        effect[4].type = txf.Get<int>(_KEY_effect_4_type);
        effect[4].param1 = txf.Get<int>(_KEY_effect_4_param1);
        effect[4].param2 = txf.Get<int>(_KEY_effect_4_param2);
        effect[5].type = txf.Get<int>(_KEY_effect_5_type);
        effect[5].param1 = txf.Get<int>(_KEY_effect_5_param1);
        effect[5].param2 = txf.Get<int>(_KEY_effect_5_param2);
        
        return true;
    }
}
