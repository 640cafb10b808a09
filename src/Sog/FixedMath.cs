using System;

namespace Sog
{
    /// <summary>
    /// Trigonometry and square roots on Fixed64, computed only with integers (series in 128-bit
    /// integers at 1e18 scale), so results are the same on every machine. Angles in degrees are
    /// exact at multiples of 90: SinDeg(90) is exactly 1 and CosDeg(90) exactly 0.
    /// </summary>
    public static class FixedMath
    {
        // Internal scale of the series: 1e18.
        private const long S = 1000000000000000000L;
        private const long PiS = 3141592653589793238L;          // pi * 1e18
        private const long HalfPiS = 1570796326794896619L;      // pi / 2 * 1e18
        private const long TwoPiS = 6283185307179586477L;       // 2 pi * 1e18
        private const long RawToS = S / Fixed64.One;            // 1e12
        private const long DegreesRaw360 = 360L * Fixed64.One;
        private const long DegreesRaw90 = 90L * Fixed64.One;

        /// <summary>Radians per degree, pi / 180.</summary>
        public static readonly Fixed64 Deg2Rad = Fixed64.FromRaw(17453L);

        /// <summary>Floor of the square root.</summary>
        public static UInt128 ISqrt(UInt128 value)
        {
            if (value == 0)
            {
                return 0;
            }
            // Digit-by-digit method, two bits at a time.
            UInt128 result = 0;
            UInt128 bit = (UInt128)1 << 126;
            while (bit > value)
            {
                bit >>= 2;
            }
            while (bit != 0)
            {
                if (value >= result + bit)
                {
                    value -= result + bit;
                    result = (result >> 1) + bit;
                }
                else
                {
                    result >>= 1;
                }
                bit >>= 2;
            }
            return result;
        }

        /// <summary>Sine of an angle in radians.</summary>
        public static Fixed64 Sin(Fixed64 radians)
        {
            Int128 x = (Int128)radians.RawValue * RawToS % TwoPiS;
            if (x < 0)
            {
                x += TwoPiS;
            }
            return FromS(SinS(x));
        }

        /// <summary>Cosine of an angle in radians.</summary>
        public static Fixed64 Cos(Fixed64 radians)
        {
            Int128 x = ((Int128)radians.RawValue * RawToS + HalfPiS) % TwoPiS;
            if (x < 0)
            {
                x += TwoPiS;
            }
            return FromS(SinS(x));
        }

        /// <summary>Sine of an angle in degrees.</summary>
        public static Fixed64 SinDeg(Fixed64 degrees)
        {
            long d = degrees.RawValue % DegreesRaw360;
            if (d < 0)
            {
                d += DegreesRaw360;
            }
            long quadrant = d / DegreesRaw90;
            long r = d % DegreesRaw90;
            Int128 sinR;
            Int128 cosR;
            if (r == 0)
            {
                sinR = 0;
                cosR = S;
            }
            else
            {
                sinR = SinTaylor(DegRawToRadS(r));
                cosR = SinTaylor(DegRawToRadS(DegreesRaw90 - r));
            }
            switch (quadrant)
            {
                case 0: return FromS(sinR);
                case 1: return FromS(cosR);
                case 2: return FromS(-sinR);
                default: return FromS(-cosR);
            }
        }

        /// <summary>Cosine of an angle in degrees.</summary>
        public static Fixed64 CosDeg(Fixed64 degrees)
        {
            return SinDeg(Fixed64.FromRaw(degrees.RawValue % DegreesRaw360 + DegreesRaw90));
        }

        /// <summary>
        /// Angle of the point (x, y) from the +x axis toward +y, in degrees in [0, 360). (0, 0)
        /// gives 0.
        /// </summary>
        public static Fixed64 Atan2Deg(Fixed64 y, Fixed64 x)
        {
            return Fixed64.FromRaw(Atan2DegRaw(y.RawValue, x.RawValue));
        }

        /// <summary>Atan2Deg on raw integers of any common scale; the result is in millionths of a degree.</summary>
        internal static long Atan2DegRaw(long y, long x)
        {
            if (x == 0 && y == 0)
            {
                return 0;
            }
            Int128 ax = x < 0 ? -(Int128)x : x;
            Int128 ay = y < 0 ? -(Int128)y : y;
            long a;
            if (ay <= ax)
            {
                a = RadSToDegRaw(AtanS(ay * S / ax));
            }
            else
            {
                a = DegreesRaw90 - RadSToDegRaw(AtanS(ax * S / ay));
            }
            long result;
            if (x >= 0 && y >= 0)
            {
                result = a;
            }
            else if (x < 0 && y >= 0)
            {
                result = 180L * Fixed64.One - a;
            }
            else if (x < 0)
            {
                result = 180L * Fixed64.One + a;
            }
            else
            {
                result = DegreesRaw360 - a;
            }
            if (result >= DegreesRaw360)
            {
                result -= DegreesRaw360;
            }
            return result;
        }

        // ---- internals at 1e18 scale ----

        private static Fixed64 FromS(Int128 valueS)
        {
            // Round to the nearest millionth.
            Int128 half = valueS < 0 ? -(RawToS / 2) : RawToS / 2;
            return Fixed64.FromRaw((long)((valueS + half) / RawToS));
        }

        private static Int128 DegRawToRadS(long degRaw)
        {
            // degRaw / 1e6 * pi / 180 * 1e18
            return (Int128)degRaw * PiS / (180L * Fixed64.One);
        }

        private static long RadSToDegRaw(Int128 radS)
        {
            // radS / 1e18 * 180 / pi * 1e6, rounded
            Int128 num = radS * 180L * Fixed64.One;
            return (long)((num + PiS / 2) / PiS);
        }

        /// <summary>sin(x) for x in [0, 2 pi) at 1e18 scale.</summary>
        private static Int128 SinS(Int128 x)
        {
            bool negative = false;
            if (x >= PiS)
            {
                x -= PiS;
                negative = true;
            }
            if (x > HalfPiS)
            {
                x = PiS - x;
            }
            Int128 s = SinTaylor(x);
            return negative ? -s : s;
        }

        /// <summary>Taylor series of sin for x in [0, pi / 2] at 1e18 scale.</summary>
        private static Int128 SinTaylor(Int128 x)
        {
            Int128 term = x;
            Int128 sum = x;
            for (int n = 1; n < 20 && term != 0; n++)
            {
                term = term * x / S;
                term = term * x / S;
                term = -term / ((2 * n) * (2 * n + 1));
                sum += term;
            }
            if (sum > S)
            {
                sum = S;
            }
            return sum;
        }

        /// <summary>atan(t) for t in [0, 1] at 1e18 scale, in radians.</summary>
        private static Int128 AtanS(Int128 t)
        {
            // Two halvings, atan(t) = 2 atan(t / (1 + sqrt(1 + t^2))), bring t below tan(pi / 16).
            int doublings = 0;
            for (int i = 0; i < 2; i++)
            {
                Int128 root = (Int128)ISqrt((UInt128)(S + t * t / S) * (UInt128)S);
                t = t * S / (S + root);
                doublings++;
            }
            Int128 t2 = t * t / S;
            Int128 power = t;
            Int128 sum = t;
            for (int n = 1; n < 40 && power != 0; n++)
            {
                power = power * t2 / S;
                Int128 term = power / (2 * n + 1);
                sum += (n % 2 == 1) ? -term : term;
            }
            return sum << doublings;
        }
    }
}
