namespace Sog
{
    /// <summary>
    /// A world position, direction or velocity in Fixed64 world units: x and z span the ground,
    /// y is height (kept 0 by the battle). A class, so it can be null and its fields can be set
    /// in place; every operator and property returns a new vector, and zero, forward and
    /// InvalidValue hand out a fresh copy each time, so changing one never changes another.
    /// </summary>
    public class Fixed64Vector3
    {
        public Fixed64 x;
        public Fixed64 y;
        public Fixed64 z;

        public Fixed64Vector3()
        {
        }

        public Fixed64Vector3(Fixed64 x, Fixed64 y, Fixed64 z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Fixed64Vector3(Fixed64Vector3 other)
        {
            x = other.x;
            y = other.y;
            z = other.z;
        }

        public static Fixed64Vector3 zero
        {
            get { return new Fixed64Vector3(); }
        }

        /// <summary>(0, 0, 1): facing 0.</summary>
        public static Fixed64Vector3 forward
        {
            get { return new Fixed64Vector3(0, 0, 1); }
        }

        /// <summary>
        /// The "no position" marker, e.g. SetAlignWithTarget(InvalidValue) clears the aim point.
        /// Every component is Fixed64.MinValue, which no map position reaches.
        /// </summary>
        public static Fixed64Vector3 InvalidValue
        {
            get { return new Fixed64Vector3(Fixed64.MinValue, Fixed64.MinValue, Fixed64.MinValue); }
        }

        public bool IsInvalid()
        {
            return x == Fixed64.MinValue && y == Fixed64.MinValue && z == Fixed64.MinValue;
        }

        public Fixed64 SqrMagnitude
        {
            get { return x * x + y * y + z * z; }
        }

        public Fixed64 Magnitude
        {
            get { return Fixed64.Sqrt(SqrMagnitude); }
        }

        /// <summary>Unit vector in the same direction; the zero vector stays zero.</summary>
        public Fixed64Vector3 Normalized
        {
            get
            {
                Fixed64 length = Magnitude;
                if (length == Fixed64.zero)
                {
                    return new Fixed64Vector3();
                }
                return new Fixed64Vector3(x / length, y / length, z / length);
            }
        }

        public bool IsZero()
        {
            return x == Fixed64.zero && y == Fixed64.zero && z == Fixed64.zero;
        }

        /// <summary>True when the length is below 0.001 (a velocity of a thousandth unit per second).</summary>
        public bool IsNearlyZero()
        {
            Fixed64 epsilon = (Fixed64)0.001;
            return SqrMagnitude < epsilon * epsilon;
        }

        /// <summary>The ground-plane vector from this point to target (y is 0).</summary>
        public Fixed64Vector3 DirToXZ(Fixed64Vector3 target)
        {
            return new Fixed64Vector3(target.x - x, 0, target.z - z);
        }

        /// <summary>
        /// This point turned about center in the ground plane by degrees, counter-clockwise from
        /// +x toward +z (the ILMath angle direction): (1, 0, 0) turned by 90 is (0, 0, 1). y is
        /// kept.
        /// </summary>
        public Fixed64Vector3 RotateAboutPoint2DDegrees(Fixed64Vector3 center, Fixed64 degrees)
        {
            Fixed64 cos = FixedMath.CosDeg(degrees);
            Fixed64 sin = FixedMath.SinDeg(degrees);
            Fixed64 dx = x - center.x;
            Fixed64 dz = z - center.z;
            return new Fixed64Vector3(center.x + dx * cos - dz * sin, y, center.z + dx * sin + dz * cos);
        }

        public static Fixed64 Distance(Fixed64Vector3 a, Fixed64Vector3 b)
        {
            return (a - b).Magnitude;
        }

        public static Fixed64 Dot(Fixed64Vector3 a, Fixed64Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Fixed64Vector3 operator +(Fixed64Vector3 a, Fixed64Vector3 b)
        {
            return new Fixed64Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Fixed64Vector3 operator -(Fixed64Vector3 a, Fixed64Vector3 b)
        {
            return new Fixed64Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Fixed64Vector3 operator -(Fixed64Vector3 a)
        {
            return new Fixed64Vector3(-a.x, -a.y, -a.z);
        }

        public static Fixed64Vector3 operator *(Fixed64Vector3 a, Fixed64 d)
        {
            return new Fixed64Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Fixed64Vector3 operator *(Fixed64 d, Fixed64Vector3 a)
        {
            return new Fixed64Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Fixed64Vector3 operator /(Fixed64Vector3 a, Fixed64 d)
        {
            return new Fixed64Vector3(a.x / d, a.y / d, a.z / d);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }
}
