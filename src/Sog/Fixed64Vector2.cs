namespace Sog
{
    /// <summary>
    /// A ground-plane vector in Fixed64 world units: x is world x and y is world z. AIMapActor
    /// hands one out as WorldPos2.
    /// </summary>
    public class Fixed64Vector2
    {
        public Fixed64 x;
        public Fixed64 y;

        public Fixed64Vector2()
        {
        }

        public Fixed64Vector2(Fixed64 x, Fixed64 y)
        {
            this.x = x;
            this.y = y;
        }

        public Fixed64 SqrMagnitude
        {
            get { return x * x + y * y; }
        }

        public Fixed64 Magnitude
        {
            get { return Fixed64.Sqrt(SqrMagnitude); }
        }

        /// <summary>Unit vector in the same direction; the zero vector stays zero.</summary>
        public Fixed64Vector2 Normalized
        {
            get
            {
                Fixed64 length = Magnitude;
                if (length == Fixed64.zero)
                {
                    return new Fixed64Vector2();
                }
                return new Fixed64Vector2(x / length, y / length);
            }
        }

        public static Fixed64Vector2 operator +(Fixed64Vector2 a, Fixed64Vector2 b)
        {
            return new Fixed64Vector2(a.x + b.x, a.y + b.y);
        }

        public static Fixed64Vector2 operator -(Fixed64Vector2 a, Fixed64Vector2 b)
        {
            return new Fixed64Vector2(a.x - b.x, a.y - b.y);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }
}
