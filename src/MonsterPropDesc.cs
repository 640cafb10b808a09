/// <summary>
/// One row of base monster stats, keyed by monsterPropId. Each _KEY_ constant names the column read
/// into its property.
/// </summary>
class MonsterPropDesc   // RowData
{
   public static readonly string _KEY_monsterPropId = "monsterPropId";
   public int monsterPropId { get; protected set; }
   public static readonly string _KEY__battlevalue = "_battlevalue";
   /// <summary>
   /// Read with Get&lt;long&gt;. Reading it with Get&lt;int&gt; would still compile, since int
   /// widens to long, but would limit it to the int range.
   /// </summary>
   public long _battlevalue { get; protected set; }
   public static readonly string _KEY_sourceType = "sourceType";
   public int sourceType { get; protected set; }
   public static readonly string _KEY_monsterType = "monsterType";
   public int monsterType { get; protected set; }
   public static readonly string _KEY_monsterStar = "monsterStar";
   public int monsterStar { get; protected set; }
   public static readonly string _KEY_weaponLevel = "weaponLevel";
   public int weaponLevel { get; protected set; }
   public static readonly string _KEY_monsterLv = "monsterLv";
   public int monsterLv { get; protected set; }
   public static readonly string _KEY_baseHP = "baseHP";
   public int baseHP { get; protected set; }
   public static readonly string _KEY_baseAtk = "baseAtk";
   public int baseAtk { get; protected set; }
   public static readonly string _KEY_basePhyDef = "basePhyDef";
   public int basePhyDef { get; protected set; }
   public static readonly string _KEY_baseCri = "baseCri";
   public int baseCri { get; protected set; }
   public static readonly string _KEY_baseUnCri = "baseUnCri";
   public int baseUnCri { get; protected set; }
   public static readonly string _KEY_baseBlockRate = "baseBlockRate";
   public int baseBlockRate { get; protected set; }
   public static readonly string _KEY_baseHit = "baseHit";
   public int baseHit { get; protected set; }
   public static readonly string _KEY_baseSteal = "baseSteal";
   public int baseSteal { get; protected set; }
   public static readonly string _KEY_baseCriPower = "baseCriPower";
   public int baseCriPower { get; protected set; }
   public static readonly string _KEY_magicRateAdd = "magicRateAdd";
   public int magicRateAdd { get; protected set; }
   public static readonly string _KEY_magicRateRdu = "magicRateRdu";
   public int magicRateRdu { get; protected set; }
   public static readonly string _KEY_physicalRateAdd = "physicalRateAdd";
   public int physicalRateAdd { get; protected set; }
   public static readonly string _KEY_physicalRateRdu = "physicalRateRdu";
   public int physicalRateRdu { get; protected set; }
   public static readonly string _KEY_dmgConvRate = "dmgConvRate";
   public int dmgConvRate { get; protected set; }
   public static readonly string _KEY_baseBlockPower = "baseBlockPower";
   public int baseBlockPower { get; protected set; }
   public static readonly string _KEY_baseDodge = "baseDodge";
   public int baseDodge { get; protected set; }
   public static readonly string _KEY_baseDmgRate = "baseDmgRate";
   public int baseDmgRate { get; protected set; }
   public static readonly string _KEY_baseUnDmgRate = "baseUnDmgRate";
   public int baseUnDmgRate { get; protected set; }
   public static readonly string _KEY_baseMagDef = "baseMagDef";
   public int baseMagDef { get; protected set; }
   /// <summary>
   /// The value MonsterPropDescMgr indexes by and checks for duplicates.
   /// </summary>
   public int GetKey1()
   {
      return monsterPropId;
   }
   /// <summary>
   /// Key first, then an early return in key-only mode. The remaining columns hold defaults until
   /// the full pass, and this method returns true on every path.
   /// </summary>
   public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
   {
      monsterPropId = txf.Get<int>( _KEY_monsterPropId );
      if (readKeyOnly) return true;
      _battlevalue = txf.Get<long>( _KEY__battlevalue );
      sourceType = txf.Get<int>( _KEY_sourceType );
      monsterType = txf.Get<int>( _KEY_monsterType );
      monsterStar = txf.Get<int>( _KEY_monsterStar );
      weaponLevel = txf.Get<int>( _KEY_weaponLevel );
      monsterLv = txf.Get<int>( _KEY_monsterLv );
      baseHP = txf.Get<int>( _KEY_baseHP );
      baseAtk = txf.Get<int>( _KEY_baseAtk );
      basePhyDef = txf.Get<int>( _KEY_basePhyDef );
      baseCri = txf.Get<int>( _KEY_baseCri );
      baseUnCri = txf.Get<int>( _KEY_baseUnCri );
      baseBlockRate = txf.Get<int>( _KEY_baseBlockRate );
      baseHit = txf.Get<int>( _KEY_baseHit );
      baseSteal = txf.Get<int>( _KEY_baseSteal );
      baseCriPower = txf.Get<int>( _KEY_baseCriPower );
      // These four rate columns and dmgConvRate share names with MonsterFeatureDesc, but here they
      // are read from this table's rows.
      magicRateAdd = txf.Get<int>( _KEY_magicRateAdd );
      magicRateRdu = txf.Get<int>( _KEY_magicRateRdu );
      physicalRateAdd = txf.Get<int>( _KEY_physicalRateAdd );
      physicalRateRdu = txf.Get<int>( _KEY_physicalRateRdu );
      dmgConvRate = txf.Get<int>( _KEY_dmgConvRate );
      baseBlockPower = txf.Get<int>( _KEY_baseBlockPower );
      baseDodge = txf.Get<int>( _KEY_baseDodge );
      baseDmgRate = txf.Get<int>( _KEY_baseDmgRate );
      baseUnDmgRate = txf.Get<int>( _KEY_baseUnDmgRate );
      baseMagDef = txf.Get<int>( _KEY_baseMagDef );
      return true;
   }
}
