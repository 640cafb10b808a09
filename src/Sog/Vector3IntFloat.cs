namespace Sog
{
    /// <summary>
    /// A position in integer thousandths of a world unit, the unit of posX/posZ, ModelRadius and
    /// the config tables: 1500 is 1.5 world units.
    /// </summary>
    public class Vector3IntFloat
    {
        public int x;
        public int y;
        public int z;

        public Vector3IntFloat()
        {
        }

        public Vector3IntFloat(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>The same point in Fixed64 world units (each component divided by 1000).</summary>
        public Fixed64Vector3 ToFixed64()
        {
            return new Fixed64Vector3((Fixed64)x / Fixed64.kOneThousand, (Fixed64)y / Fixed64.kOneThousand, (Fixed64)z / Fixed64.kOneThousand);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }
}
