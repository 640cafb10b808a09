namespace Sog
{
    /// <summary>Single bits of a flag word; bit n is the value 1 &lt;&lt; n.</summary>
    public static class BitUtils
    {
        public static uint BitSet(uint flag, int bit)
        {
            return flag | (1u << bit);
        }

        public static bool IsBitSet(uint flag, int bit)
        {
            return (flag & (1u << bit)) != 0;
        }
    }
}
