namespace GameLogic
{
    /// <summary>
    /// Plain data holder with no behaviour; callers fill every field.
    /// </summary>
    class DmgBearParam
    {
        public uint targetObjId;
        public int spellId;
        public int spellLevel;
        public int tramRate;
        public int castSeq;
    }
}
