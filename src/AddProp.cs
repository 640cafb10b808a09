    /// <summary>
    /// Filled by EquipSuitDesc.ReadItem, which sets only Type and Num.
    /// </summary>
    class AddProp
    {
        public int Type { get; set; }
        public int Num { get; set; }
        public int Id { get; set; }
        public int value { get; set; }

    }
