using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Each part below the code must stay within 0..99, or keys collide. Renown 5, 2, 7 gives
    /// 50207.
    /// </summary>
    public static class HeroPropSteps
    {
        public static int GetKey(int talentCode, int TalentSteps)
        {
            return talentCode * 100 + TalentSteps;
        }

        public static int GetResonanceKey(int resonanceCode, int resonanceIndex)
        {
            return resonanceCode * 100 + resonanceIndex;
        }

        public static int GetRenownKey(int renownCode, int renownIndex, int renownLv)
        {
            return renownCode * 10000 + renownIndex * 100 + renownLv;
        }
    }
}
