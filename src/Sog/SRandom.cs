namespace Sog
{
    /// <summary>
    /// Seeded random numbers for the battle (xorshift64* over a SplitMix64-mixed seed), so one
    /// seed gives the same sequence on every machine and both ends of a battle agree.
    /// </summary>
    public class SRandom
    {
        private ulong m_state;

        public SRandom(int seed)
        {
            // SplitMix64 of the seed; the state must not be 0.
            ulong z = (ulong)(long)seed + 0x9E3779B97F4A7C15UL;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            z ^= z >> 31;
            m_state = z == 0 ? 0x9E3779B97F4A7C15UL : z;
        }

        private ulong NextUInt64()
        {
            m_state ^= m_state >> 12;
            m_state ^= m_state << 25;
            m_state ^= m_state >> 27;
            return m_state * 0x2545F4914F6CDD1DUL;
        }

        /// <summary>An int in [0, max); 0 when max is 0 or less.</summary>
        public int Next(int max)
        {
            if (max <= 0)
            {
                return 0;
            }
            return (int)((NextUInt64() >> 1) % (ulong)max);
        }

        /// <summary>An int in [min, max); min when max is not above min.</summary>
        public int Next(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return (int)((long)min + (long)((NextUInt64() >> 1) % (ulong)((long)max - min)));
        }

        /// <summary>A Fixed64 in [0, 1), in steps of one millionth.</summary>
        public Fixed64 NextFloat()
        {
            return Fixed64.FromRaw((long)((NextUInt64() >> 1) % (ulong)Fixed64.One));
        }
    }
}
