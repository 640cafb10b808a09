    /// <summary>
    /// A plain holder of three ints with public setters and no checks.
    /// </summary>
    class Resolve
    {
        public int Type { get; set; }
        public int Id { get; set; }
        public int value { get; set; }
    }
