using System;
using System.Globalization;

namespace Sog
{
    /// <summary>
    /// Deterministic fixed-point number: a long counting millionths (RawValue / 1000000), so the
    /// battle gives the same result on every machine. Decimal rather than binary scaling keeps the
    /// game's thousandth units exact: (Fixed64)7463 / 1000 * 1000 is 7463 again, so positions go
    /// back and forth between Fixed64 and integer thousandths without drifting.
    /// Products and quotients are computed in 128 bits and truncated toward zero; division by
    /// zero throws DivideByZeroException as integer division does. An int converts implicitly;
    /// long, float and double only explicitly, and a cast back to an integer truncates toward zero.
    /// </summary>
    public struct Fixed64 : IEquatable<Fixed64>, IComparable<Fixed64>
    {
        /// <summary>Raw units in one: 1 is stored as 1000000.</summary>
        public const long One = 1000000L;

        /// <summary>Integer 1000, the scale of the game's thousandth units (posX, ModelRadius, ...).</summary>
        public const int kOneThousand = 1000;
        /// <summary>Integer 2000.</summary>
        public const int kTwoThousand = 2000;

        public static readonly Fixed64 zero = new Fixed64(0L, true);
        public static readonly Fixed64 Zero = zero;
        public static readonly Fixed64 one = new Fixed64(One, true);
        public static readonly Fixed64 halfOne = new Fixed64(One / 2, true);
        public static readonly Fixed64 MaxValue = new Fixed64(long.MaxValue, true);
        public static readonly Fixed64 MinValue = new Fixed64(long.MinValue, true);

        private readonly long m_raw;

        private Fixed64(long raw, bool isRaw)
        {
            m_raw = raw;
        }

        /// <summary>The stored count of millionths.</summary>
        public long RawValue
        {
            get { return m_raw; }
        }

        public static Fixed64 FromRaw(long raw)
        {
            return new Fixed64(raw, true);
        }

        public static Fixed64 AsFixed64(int value)
        {
            return new Fixed64(value * One, true);
        }

        public static Fixed64 AsFixed64(long value)
        {
            return new Fixed64(value * One, true);
        }

        // ---- conversions ----

        public static implicit operator Fixed64(int value)
        {
            return new Fixed64(value * One, true);
        }

        public static explicit operator Fixed64(long value)
        {
            return new Fixed64(value * One, true);
        }

        /// <summary>Rounds to the nearest millionth. Meant for constants such as (Fixed64)0.5.</summary>
        public static explicit operator Fixed64(double value)
        {
            return new Fixed64((long)Math.Round(value * One, MidpointRounding.AwayFromZero), true);
        }

        public static explicit operator Fixed64(float value)
        {
            return (Fixed64)(double)value;
        }

        public static explicit operator long(Fixed64 value)
        {
            return value.m_raw / One;
        }

        public static explicit operator int(Fixed64 value)
        {
            return (int)(value.m_raw / One);
        }

        public static explicit operator double(Fixed64 value)
        {
            return (double)value.m_raw / One;
        }

        public static explicit operator float(Fixed64 value)
        {
            return (float)((double)value.m_raw / One);
        }

        // ---- arithmetic ----

        public static Fixed64 operator +(Fixed64 a, Fixed64 b)
        {
            return new Fixed64(a.m_raw + b.m_raw, true);
        }

        public static Fixed64 operator -(Fixed64 a, Fixed64 b)
        {
            return new Fixed64(a.m_raw - b.m_raw, true);
        }

        public static Fixed64 operator -(Fixed64 a)
        {
            return new Fixed64(-a.m_raw, true);
        }

        public static Fixed64 operator *(Fixed64 a, Fixed64 b)
        {
            return new Fixed64((long)((Int128)a.m_raw * b.m_raw / One), true);
        }

        public static Fixed64 operator /(Fixed64 a, Fixed64 b)
        {
            if (b.m_raw == 0)
            {
                throw new DivideByZeroException("Fixed64 division by zero");
            }
            return new Fixed64((long)((Int128)a.m_raw * One / b.m_raw), true);
        }

        public static Fixed64 operator %(Fixed64 a, Fixed64 b)
        {
            if (b.m_raw == 0)
            {
                throw new DivideByZeroException("Fixed64 division by zero");
            }
            return new Fixed64(a.m_raw % b.m_raw, true);
        }

        // ---- comparison ----

        public static bool operator ==(Fixed64 a, Fixed64 b) { return a.m_raw == b.m_raw; }
        public static bool operator !=(Fixed64 a, Fixed64 b) { return a.m_raw != b.m_raw; }
        public static bool operator <(Fixed64 a, Fixed64 b) { return a.m_raw < b.m_raw; }
        public static bool operator >(Fixed64 a, Fixed64 b) { return a.m_raw > b.m_raw; }
        public static bool operator <=(Fixed64 a, Fixed64 b) { return a.m_raw <= b.m_raw; }
        public static bool operator >=(Fixed64 a, Fixed64 b) { return a.m_raw >= b.m_raw; }

        public bool Equals(Fixed64 other)
        {
            return m_raw == other.m_raw;
        }

        public override bool Equals(object obj)
        {
            return obj is Fixed64 && ((Fixed64)obj).m_raw == m_raw;
        }

        public override int GetHashCode()
        {
            return m_raw.GetHashCode();
        }

        public int CompareTo(Fixed64 other)
        {
            return m_raw.CompareTo(other.m_raw);
        }

        // ---- helpers ----

        public static Fixed64 Abs(Fixed64 value)
        {
            return value.m_raw < 0 ? new Fixed64(-value.m_raw, true) : value;
        }

        public static Fixed64 Min(Fixed64 a, Fixed64 b)
        {
            return a.m_raw <= b.m_raw ? a : b;
        }

        public static Fixed64 Max(Fixed64 a, Fixed64 b)
        {
            return a.m_raw >= b.m_raw ? a : b;
        }

        /// <summary>Nearest integer value, halves away from zero.</summary>
        public static Fixed64 Round(Fixed64 value)
        {
            long half = value.m_raw < 0 ? -One / 2 : One / 2;
            return new Fixed64((value.m_raw + half) / One * One, true);
        }

        /// <summary>Square root of a non-negative value; a negative value gives zero.</summary>
        public static Fixed64 Sqrt(Fixed64 value)
        {
            if (value.m_raw <= 0)
            {
                return zero;
            }
            // sqrt(raw / One) * One == sqrt(raw * One)
            return new Fixed64((long)FixedMath.ISqrt((UInt128)value.m_raw * (UInt128)One), true);
        }

        /// <summary>Six decimals, invariant culture, trailing zeros dropped: 0.5, 12, -3.25.</summary>
        public override string ToString()
        {
            long whole = m_raw / One;
            long frac = Math.Abs(m_raw % One);
            string sign = (m_raw < 0 && whole == 0) ? "-" : string.Empty;
            if (frac == 0)
            {
                return sign + whole.ToString(CultureInfo.InvariantCulture);
            }
            return sign + whole.ToString(CultureInfo.InvariantCulture) + "." + frac.ToString("D6", CultureInfo.InvariantCulture).TrimEnd('0');
        }
    }
}
