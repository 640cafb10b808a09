namespace Sog
{
    /// <summary>
    /// Integer geometry on the battle's thousandth units. Angles are whole degrees measured from
    /// +x turning toward +z (counter-clockwise seen with +z up); Sin and Cos return the value
    /// times 1000, so Cos(60) is 500.
    /// </summary>
    public static class ILMath
    {
        // sin of 0..90 degrees, times 1000, rounded.
        private static readonly short[] s_sinTable =
        {
            0, 17, 35, 52, 70, 87, 105, 122, 139, 156, 174, 191, 208, 225, 242, 259, 276, 292, 309, 326,
            342, 358, 375, 391, 407, 423, 438, 454, 469, 485, 500, 515, 530, 545, 559, 574, 588, 602, 616, 629,
            643, 656, 669, 682, 695, 707, 719, 731, 743, 755, 766, 777, 788, 799, 809, 819, 829, 839, 848, 857,
            866, 875, 883, 891, 899, 906, 914, 921, 927, 934, 940, 946, 951, 956, 961, 966, 970, 974, 978, 982,
            985, 988, 990, 993, 995, 996, 998, 999, 999, 1000, 1000,
        };

        /// <summary>sin(angle) * 1000 for an angle in whole degrees (any value).</summary>
        public static int Sin(int angle)
        {
            angle %= 360;
            if (angle < 0)
            {
                angle += 360;
            }
            if (angle <= 90)
            {
                return s_sinTable[angle];
            }
            if (angle <= 180)
            {
                return s_sinTable[180 - angle];
            }
            if (angle <= 270)
            {
                return -s_sinTable[angle - 180];
            }
            return -s_sinTable[360 - angle];
        }

        /// <summary>cos(angle) * 1000 for an angle in whole degrees (any value).</summary>
        public static int Cos(int angle)
        {
            return Sin((angle % 360) + 90);
        }

        /// <summary>
        /// Direction from (x1, z1) to (x2, z2) in whole degrees, [0, 360), rounded. The same two
        /// points give 0.
        /// </summary>
        public static int GetAngle(int x1, int z1, int x2, int z2)
        {
            long degRaw = FixedMath.Atan2DegRaw((long)z2 - z1, (long)x2 - x1);
            int angle = (int)((degRaw + Fixed64.One / 2) / Fixed64.One);
            return angle >= 360 ? angle - 360 : angle;
        }

        /// <summary>Floor of the square root by Newton's method; 0 for values below 1.</summary>
        public static int reckon_sqrt(long value)
        {
            if (value <= 0)
            {
                return 0;
            }
            long x = value;
            long y = (x + 1) / 2;
            while (y < x)
            {
                x = y;
                y = (x + value / x) / 2;
            }
            return (int)x;
        }

        /// <summary>Floor of the square root, digit by digit with shifts; 0 for values below 1.</summary>
        public static int shift_sqrt(long value)
        {
            if (value <= 0)
            {
                return 0;
            }
            ulong v = (ulong)value;
            ulong result = 0;
            ulong bit = 1UL << 62;
            while (bit > v)
            {
                bit >>= 2;
            }
            while (bit != 0)
            {
                if (v >= result + bit)
                {
                    v -= result + bit;
                    result = (result >> 1) + bit;
                }
                else
                {
                    result >>= 1;
                }
                bit >>= 2;
            }
            return (int)result;
        }

        /// <summary>True when the two circles touch or overlap.</summary>
        public static bool IsCollisionCircleCircle(int x1, int z1, int r1, int x2, int z2, int r2)
        {
            long dx = (long)x1 - x2;
            long dz = (long)z1 - z2;
            long r = (long)r1 + r2;
            return dx * dx + dz * dz <= r * r;
        }

        /// <summary>
        /// True when the circle (cx, cz, r) touches the rectangle centred at (ox, oz) whose side
        /// along angle is alongLength long and whose side across it is acrossLength long.
        /// </summary>
        public static bool IsCollisionCircleRect(int cx, int cz, int r, int ox, int oz, int alongLength, int acrossLength, int angle)
        {
            long cos = Cos(angle);
            long sin = Sin(angle);
            long dx = (long)cx - ox;
            long dz = (long)cz - oz;
            // The circle centre in the rectangle's own axes.
            long along = (dx * cos + dz * sin) / 1000;
            long across = (-dx * sin + dz * cos) / 1000;
            long halfAlong = alongLength / 2;
            long halfAcross = acrossLength / 2;
            long nearAlong = Clamp(along, -halfAlong, halfAlong);
            long nearAcross = Clamp(across, -halfAcross, halfAcross);
            long ex = along - nearAlong;
            long ez = across - nearAcross;
            return ex * ex + ez * ez <= (long)r * r;
        }

        /// <summary>
        /// True when the circle (cx, cz, r) touches the sector with apex (ox, oz), the given
        /// radius, centred on angle and sectorAngle degrees wide in all (half on each side). A
        /// sectorAngle of 360 or more is a full circle.
        /// </summary>
        public static bool IsCollisionCircleSector(int cx, int cz, int r, int ox, int oz, int radius, int angle, int sectorAngle)
        {
            if (!IsCollisionCircleCircle(cx, cz, r, ox, oz, radius))
            {
                return false;
            }
            if (sectorAngle >= 360)
            {
                return true;
            }
            long dx = (long)cx - ox;
            long dz = (long)cz - oz;
            long distSqr = dx * dx + dz * dz;
            // The apex lies inside the circle.
            if (distSqr <= (long)r * r)
            {
                return true;
            }
            int half = sectorAngle / 2;
            // Centre inside the wedge: cos(between) >= cos(half), i.e. dot >= |d| * cos(half).
            long dot = dx * Cos(angle) + dz * Sin(angle);
            long dist = reckon_sqrt(distSqr);
            if (dot >= dist * Cos(half))
            {
                return true;
            }
            // Otherwise the circle must touch one of the two edges.
            return IsCircleTouchSegment(dx, dz, r, (long)radius * Cos(angle + half) / 1000, (long)radius * Sin(angle + half) / 1000)
                || IsCircleTouchSegment(dx, dz, r, (long)radius * Cos(angle - half) / 1000, (long)radius * Sin(angle - half) / 1000);
        }

        /// <summary>Circle at (px, pz) with radius r against the segment from the origin to (ex, ez).</summary>
        private static bool IsCircleTouchSegment(long px, long pz, long r, long ex, long ez)
        {
            long lenSqr = ex * ex + ez * ez;
            long qx = 0;
            long qz = 0;
            if (lenSqr > 0)
            {
                long t = px * ex + pz * ez;
                if (t >= lenSqr)
                {
                    qx = ex;
                    qz = ez;
                }
                else if (t > 0)
                {
                    qx = ex * t / lenSqr;
                    qz = ez * t / lenSqr;
                }
            }
            long ddx = px - qx;
            long ddz = pz - qz;
            return ddx * ddx + ddz * ddz <= r * r;
        }

        private static long Clamp(long value, long min, long max)
        {
            return value < min ? min : (value > max ? max : value);
        }
    }
}
