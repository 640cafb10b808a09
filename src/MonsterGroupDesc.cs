class MonsterGroupDesc   // RowData
{
   public static readonly string _KEY_groupId = "groupId";
   public int groupId { get; protected set; }
   public static readonly string _KEY_num = "num";
   public int num { get; protected set; }
   /// <summary>
   /// Always ten slots, filled from columns monsterId_10_0 to monsterId_10_9. The array is
   /// allocated in the constructor so ReadItem can write by index.
   /// </summary>
   public int[] monsterId { get; protected set; }
   public static readonly string _KEY_monsterId_10_0 = "monsterId_10_0";
   public static readonly string _KEY_monsterId_10_1 = "monsterId_10_1";
   public static readonly string _KEY_monsterId_10_2 = "monsterId_10_2";
   public static readonly string _KEY_monsterId_10_3 = "monsterId_10_3";
   public static readonly string _KEY_monsterId_10_4 = "monsterId_10_4";
   public static readonly string _KEY_monsterId_10_5 = "monsterId_10_5";
   public static readonly string _KEY_monsterId_10_6 = "monsterId_10_6";
   public static readonly string _KEY_monsterId_10_7 = "monsterId_10_7";
   public static readonly string _KEY_monsterId_10_8 = "monsterId_10_8";
   public static readonly string _KEY_monsterId_10_9 = "monsterId_10_9";
   public MonsterGroupDesc()
   {
      monsterId = new int[10];
   }
   public int GetKey1()
   {
      return groupId;
   }
   public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
   {
      groupId = txf.Get<int>( _KEY_groupId );
      // After a key-only read, num is 0 and all ten slots are still 0.
      if (readKeyOnly) return true;
      // num is read on its own. Nothing here ties it to how many of the ten slots are non-zero.
      num = txf.Get<int>( _KEY_num );
      monsterId[0] = txf.Get<int>( _KEY_monsterId_10_0 );
      monsterId[1] = txf.Get<int>( _KEY_monsterId_10_1 );
      monsterId[2] = txf.Get<int>( _KEY_monsterId_10_2 );
      monsterId[3] = txf.Get<int>( _KEY_monsterId_10_3 );
      monsterId[4] = txf.Get<int>( _KEY_monsterId_10_4 );
      monsterId[5] = txf.Get<int>( _KEY_monsterId_10_5 );
      monsterId[6] = txf.Get<int>( _KEY_monsterId_10_6 );
      monsterId[7] = txf.Get<int>( _KEY_monsterId_10_7 );
      monsterId[8] = txf.Get<int>( _KEY_monsterId_10_8 );
      monsterId[9] = txf.Get<int>( _KEY_monsterId_10_9 );
      return true;
   }
}
