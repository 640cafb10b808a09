using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Plain data holder, and every field stays zero until it is assigned.
    /// </summary>
    class BaseDamageCalParam
    {
        public BaseDamgeCalType calType;
        public int atkRate;
        public int param1;
        public int param2;
        public int param3;
    }
}
