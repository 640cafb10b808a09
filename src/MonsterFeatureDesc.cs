/// <summary>
/// One row of monster stat coefficients. Each _KEY_ string is the column name passed to
/// TabTextFile.Get, so renaming a constant changes which column is read.
/// </summary>
class MonsterFeatureDesc   // RowData
{
   public static readonly string _KEY_monsterFeatureId = "monsterFeatureId";
   /// <summary>
   /// Row key, returned by GetKey1. The manager drops any later row with the same value.
   /// </summary>
   public int monsterFeatureId { get; protected set; }
   public static readonly string _KEY__desc = "_desc";
   public string _desc { get; protected set; }
   public static readonly string _KEY_coeffHP = "coeffHP";
   public int coeffHP { get; protected set; }
   public static readonly string _KEY_coeffAtk = "coeffAtk";
   public int coeffAtk { get; protected set; }
   public static readonly string _KEY_coeffPhyDef = "coeffPhyDef";
   public int coeffPhyDef { get; protected set; }
   public static readonly string _KEY_coeffCri = "coeffCri";
   public int coeffCri { get; protected set; }
   public static readonly string _KEY_coeffUnCri = "coeffUnCri";
   public int coeffUnCri { get; protected set; }
   public static readonly string _KEY_coeffDodge = "coeffDodge";
   public int coeffDodge { get; protected set; }
   public static readonly string _KEY_coeffHit = "coeffHit";
   public int coeffHit { get; protected set; }
   public static readonly string _KEY_coeffSteal = "coeffSteal";
   public int coeffSteal { get; protected set; }
   public static readonly string _KEY_coeffCriPower = "coeffCriPower";
   public int coeffCriPower { get; protected set; }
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
   public static readonly string _KEY_coeffDmgRate = "coeffDmgRate";
   public int coeffDmgRate { get; protected set; }
   public static readonly string _KEY_coeffUnDmgRate = "coeffUnDmgRate";
   public int coeffUnDmgRate { get; protected set; }
   public static readonly string _KEY_coeffMagDef = "coeffMagDef";
   public int coeffMagDef { get; protected set; }
   public static readonly string _KEY_dropAssignWeights = "dropAssignWeights";
   public int dropAssignWeights { get; protected set; }
   public static readonly string _KEY_coeffBlockRate = "coeffBlockRate";
   public int coeffBlockRate { get; protected set; }
   public static readonly string _KEY_coeffBlockPower = "coeffBlockPower";
   public int coeffBlockPower { get; protected set; }
   public static readonly string _KEY_coeffProfAddDmgRate = "coeffProfAddDmgRate";
   public int coeffProfAddDmgRate { get; protected set; }
   public static readonly string _KEY_coeffProfRduDmgRate = "coeffProfRduDmgRate";
   public int coeffProfRduDmgRate { get; protected set; }
   public int GetKey1()
   {
      return monsterFeatureId;
   }
   /// <summary>
   /// The key is read first so key-only mode can stop right after it. Every other property keeps
   /// its default (0 or null) until a full read. Every path here returns true, so reporting a bad
   /// cell is left to TabTextFile.Get.
   /// </summary>
   public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
   {
      monsterFeatureId = txf.Get<int>( _KEY_monsterFeatureId );
      // Anything read above this return counts as part of the key pass in Init. Anything below is
      // read only on the full pass.
      if (readKeyOnly) return true;
      _desc = txf.Get<string>( _KEY__desc );
      coeffHP = txf.Get<int>( _KEY_coeffHP );
      coeffAtk = txf.Get<int>( _KEY_coeffAtk );
      coeffPhyDef = txf.Get<int>( _KEY_coeffPhyDef );
      coeffCri = txf.Get<int>( _KEY_coeffCri );
      coeffUnCri = txf.Get<int>( _KEY_coeffUnCri );
      coeffDodge = txf.Get<int>( _KEY_coeffDodge );
      coeffHit = txf.Get<int>( _KEY_coeffHit );
      coeffSteal = txf.Get<int>( _KEY_coeffSteal );
      coeffCriPower = txf.Get<int>( _KEY_coeffCriPower );
      magicRateAdd = txf.Get<int>( _KEY_magicRateAdd );
      magicRateRdu = txf.Get<int>( _KEY_magicRateRdu );
      physicalRateAdd = txf.Get<int>( _KEY_physicalRateAdd );
      physicalRateRdu = txf.Get<int>( _KEY_physicalRateRdu );
      dmgConvRate = txf.Get<int>( _KEY_dmgConvRate );
      coeffDmgRate = txf.Get<int>( _KEY_coeffDmgRate );
      coeffUnDmgRate = txf.Get<int>( _KEY_coeffUnDmgRate );
      coeffMagDef = txf.Get<int>( _KEY_coeffMagDef );
      dropAssignWeights = txf.Get<int>( _KEY_dropAssignWeights );
      coeffBlockRate = txf.Get<int>( _KEY_coeffBlockRate );
      coeffBlockPower = txf.Get<int>( _KEY_coeffBlockPower );
      coeffProfAddDmgRate = txf.Get<int>( _KEY_coeffProfAddDmgRate );
      coeffProfRduDmgRate = txf.Get<int>( _KEY_coeffProfRduDmgRate );
      return true;
   }
}
