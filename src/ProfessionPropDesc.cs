class ProfessionPropDesc   // RowData
{
   public static readonly string _KEY_type = "type";
   public int type { get; protected set; }
   public static readonly string _KEY_id = "id";
   public int id { get; protected set; }
   public static readonly string _KEY_profession_1st = "profession_1st";
   public int profession_1st { get; protected set; }
   public static readonly string _KEY_profession_2nd = "profession_2nd";
   public int profession_2nd { get; protected set; }
   /// <summary>
   /// Both entries are created in the constructor so ReadItem can assign Id and value directly.
   /// After a key-only read they stay at 0.
   /// </summary>
   public AddProp[] addProp { get; protected set; }
   public static readonly string _KEY_addProp_0_Id = "addProp_0_Id";
   public static readonly string _KEY_addProp_0_value = "addProp_0_value";
   public static readonly string _KEY_addProp_1_Id = "addProp_1_Id";
   public static readonly string _KEY_addProp_1_value = "addProp_1_value";
   public ProfessionPropDesc()
   {
      addProp = new AddProp[2];
      addProp[0] = new AddProp();
      addProp[1] = new AddProp();
   }
   public int GetKey1()
   {
      return type;
   }
   public int GetKey2()
   {
      return id;
   }
   public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
   {
      // Both keys are read before the key-only return because the manager needs the pair to place
      // the row.
      type = txf.Get<int>( _KEY_type );
      id = txf.Get<int>( _KEY_id );
      if (readKeyOnly) return true;
      profession_1st = txf.Get<int>( _KEY_profession_1st );
      profession_2nd = txf.Get<int>( _KEY_profession_2nd );
      addProp[0].Id = txf.Get<int>( _KEY_addProp_0_Id );
      addProp[0].value = txf.Get<int>( _KEY_addProp_0_value );
      addProp[1].Id = txf.Get<int>( _KEY_addProp_1_Id );
      addProp[1].value = txf.Get<int>( _KEY_addProp_1_value );
      return true;
   }
}
