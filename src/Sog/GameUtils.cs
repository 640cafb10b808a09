namespace Sog
{
    /// <summary>
    /// Conversions between the battle's units and directions.
    /// Positions: an "IntFloat" position is in integer thousandths of a world unit (posX 7463 is
    /// 7.463), a "Fixed" position is in Fixed64 world units.
    /// Directions: a facing is in degrees measured from +z turning toward +x (facing 0 looks
    /// along +z, 90 along +x); an angle, as ILMath uses it, is in degrees from +x turning toward
    /// +z. So angle = (450 - facing) % 360 and back the same way.
    /// </summary>
    public static class GameUtils
    {
        /// <summary>Thousandths (x, z) to a Fixed64 world position with y 0.</summary>
        public static Fixed64Vector3 IntFloatToFixedPos(int x, int z)
        {
            return new Fixed64Vector3((Fixed64)x / Fixed64.kOneThousand, Fixed64.zero, (Fixed64)z / Fixed64.kOneThousand);
        }

        /// <summary>A Fixed64 world position to thousandths, truncated toward zero.</summary>
        public static Vector3IntFloat FixedToIntFloat(Fixed64Vector3 pos)
        {
            return new Vector3IntFloat((int)(pos.x * Fixed64.kOneThousand), (int)(pos.y * Fixed64.kOneThousand), (int)(pos.z * Fixed64.kOneThousand));
        }

        /// <summary>Unit ground vector of a facing: (sin f, 0, cos f).</summary>
        public static Fixed64Vector3 FacingToVec3(Fixed64 facing)
        {
            return new Fixed64Vector3(FixedMath.SinDeg(facing), Fixed64.zero, FixedMath.CosDeg(facing));
        }

        /// <summary>Facing of a ground vector, in [0, 360); the zero vector gives 0.</summary>
        public static Fixed64 Vec3ToFacing(Fixed64Vector3 dir)
        {
            return FixedMath.Atan2Deg(dir.x, dir.z);
        }

        /// <summary>Facing of a ground vector given as (x, z) in a Fixed64Vector2.</summary>
        public static Fixed64 Vec2ToFacing(Fixed64Vector2 dir)
        {
            return FixedMath.Atan2Deg(dir.x, dir.y);
        }

        /// <summary>ILMath angle to facing, in [0, 360).</summary>
        public static Fixed64 AngleToFacing(Fixed64 angle)
        {
            return WrapDegrees((Fixed64)450 - angle);
        }

        /// <summary>Facing to ILMath angle, in [0, 360).</summary>
        public static Fixed64 FacingToAngle(Fixed64 facing)
        {
            return WrapDegrees((Fixed64)450 - facing);
        }

        /// <summary>
        /// point turned about center in the ground plane, counter-clockwise from +x toward +z (the
        /// ILMath angle direction). A positive angle therefore lowers the facing of the offset.
        /// </summary>
        public static Fixed64Vector3 RotateAboutPoint2DDegrees(Fixed64Vector3 point, Fixed64Vector3 center, Fixed64 degrees)
        {
            return point.RotateAboutPoint2DDegrees(center, degrees);
        }

        /// <summary>Degrees brought into [0, 360).</summary>
        public static Fixed64 WrapDegrees(Fixed64 degrees)
        {
            Fixed64 full = 360;
            Fixed64 result = degrees % full;
            if (result < Fixed64.zero)
            {
                result += full;
            }
            return result;
        }
    }
}
