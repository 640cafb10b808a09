namespace Sog
{
    /// <summary>
    /// The moving body behind an AIMapActor: where it is, where it faces and how fast it goes,
    /// plus the point it keeps turning toward. The actor steers it each logic frame and the game
    /// moves it at the end of the frame (AIMapActor.UpdateOneFrame, GameAppUpdate.UpdateEnd). No
    /// physics engine: the battle's own grid decides where it may stand.
    /// </summary>
    public class SteerableUnit
    {
        /// <summary>The body's state. position is replaced, never changed in place, so a copy read earlier stays as it was.</summary>
        public SteerUnitData UnitData = new SteerUnitData();

        /// <summary>The point the body keeps facing, if any.</summary>
        public SteerAlignWithTarget AlignWithTarget = new SteerAlignWithTarget();

        /// <summary>Asked for at creation; there is no physics here, so it changes nothing.</summary>
        public bool UsePhysics;

        /// <summary>Set by AIMapActor.RemoveAndDestroy: the body no longer moves.</summary>
        public bool IsDestroyed;

        public SteerableUnit(bool usePhysics, Fixed64Vector3 position, Fixed64 facing)
        {
            UsePhysics = usePhysics;
            UnitData.position = new Fixed64Vector3(position);
            UnitData.facing = GameUtils.WrapDegrees(facing);
        }
    }

    public class SteerUnitData
    {
        public Fixed64Vector3 position = new Fixed64Vector3();
        public Fixed64Vector3 velocity = new Fixed64Vector3();
        /// <summary>Facing in degrees, [0, 360): 0 looks along +z, 90 along +x.</summary>
        public Fixed64 facing;
    }

    public class SteerAlignWithTarget
    {
        /// <summary>The point to face, or null for none.</summary>
        public Fixed64Vector3 TargetPos;

        public bool HasTarget
        {
            get { return TargetPos != null; }
        }

        public void SetTargetFacing(Fixed64Vector3 targetPos)
        {
            TargetPos = new Fixed64Vector3(targetPos);
        }

        public void ClearTargetFacing()
        {
            TargetPos = null;
        }
    }
}
