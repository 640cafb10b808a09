namespace Sog
{
    /// <summary>
    /// One unit on the battle map. Each logic frame the battle may steer it several times
    /// (MoveTo, StopMove, SetAlignWithTarget, UpdateOneFrame), and GameAppUpdate.UpdateEnd then
    /// moves it once: straight toward its move target at its walk speed times
    /// GameTime.LogicTimeOneFrameFixed64, landing exactly on the target when the rest of the way
    /// is shorter than one step. A step that would leave the walkable cells of the grid map stops
    /// the move where the actor stands (with zero velocity); an actor that stands off the
    /// walkable cells may still walk back onto them. An actor whose UpdateOneFrame did not run in
    /// a frame does not move in that frame.
    /// Positions are Fixed64 world units; GetPosXInt/GetPosZInt give thousandths.
    /// </summary>
    public class AIMapActor
    {
        public int _descId;
        public string _name;
        public int _side;
        /// <summary>Body radius in world units.</summary>
        public Fixed64 _radius;
        /// <summary>The unit is no obstacle to others; the map has no unit collision, so it is kept for the battle only.</summary>
        public bool _noBlock;
        public SteerableUnit _steerUnit;

        private readonly GameApp m_game;
        private readonly int m_actorType;
        private readonly uint m_objId;

        private Fixed64 m_walkSpeed;
        private Fixed64Vector3 m_moveTarget;
        private int m_steeredFrame = -1;
        private int m_forcedVelocityFrame = -1;
        private int m_physicsSyncEndTimeMs;

        // Map registration, kept by AIMapSvc and GridMap.
        internal bool m_inMap;
        internal int m_tileIndex = -1;

        public AIMapActor(GameApp game, int actorType)
        {
            m_game = game;
            m_actorType = actorType;
            m_objId = game._aiOjbectMgr.GenNextObjId();
            _steerUnit = new SteerableUnit(false, Fixed64Vector3.zero, Fixed64.zero);
            game.AddMapActor(this);
        }

        public uint ObjId
        {
            get { return m_objId; }
        }

        internal GameApp Game
        {
            get { return m_game; }
        }

        /// <summary>A copy of the current position.</summary>
        public Fixed64Vector3 WorldPos
        {
            get { return new Fixed64Vector3(_steerUnit.UnitData.position); }
        }

        /// <summary>The ground position as (x, z).</summary>
        public Fixed64Vector2 WorldPos2
        {
            get { return new Fixed64Vector2(_steerUnit.UnitData.position.x, _steerUnit.UnitData.position.z); }
        }

        /// <summary>A copy of the current velocity, world units per second.</summary>
        public Fixed64Vector3 Velocity
        {
            get { return new Fixed64Vector3(_steerUnit.UnitData.velocity); }
        }

        /// <summary>Facing in whole degrees, [0, 360).</summary>
        public int Facing
        {
            get { return (int)Fixed64.Round(_steerUnit.UnitData.facing) % 360; }
        }

        public int GetPosXInt()
        {
            return (int)(_steerUnit.UnitData.position.x * Fixed64.kOneThousand);
        }

        public int GetPosZInt()
        {
            return (int)(_steerUnit.UnitData.position.z * Fixed64.kOneThousand);
        }

        /// <summary>
        /// Builds a fresh body at pos facing facing: stopped, with no aim point. The walk speed is
        /// kept. usePhysics is recorded only; there is no physics engine.
        /// </summary>
        public void CreateSteerableUnit(bool usePhysics, Fixed64Vector3 pos, Fixed64 facing)
        {
            _steerUnit = new SteerableUnit(usePhysics, pos, facing);
            m_moveTarget = null;
            if (m_inMap)
            {
                AIMapSvc.ChangePosition(this, pos);
            }
        }

        /// <summary>
        /// Takes the actor off the map and stops its body for good. Its last position and facing
        /// stay readable, and CreateSteerableUnit builds a new body later.
        /// </summary>
        public void RemoveAndDestroy()
        {
            AIMapSvc.RemoveFromMap(this);
            m_moveTarget = null;
            _steerUnit.UnitData.velocity = new Fixed64Vector3();
            _steerUnit.AlignWithTarget.ClearTargetFacing();
            _steerUnit.IsDestroyed = true;
        }

        /// <summary>True once AIMapSvc.ChangePosition has placed the actor on a valid map position, until RemoveAndDestroy.</summary>
        public bool IsInMap()
        {
            return m_inMap;
        }

        /// <summary>Sets the walk speed in world units per second.</summary>
        public void SetToWalk(Fixed64 speed)
        {
            m_walkSpeed = speed;
            if (m_moveTarget != null)
            {
                SteerTowardTarget();
            }
        }

        /// <summary>Starts walking straight toward target at the walk speed.</summary>
        public void MoveTo(Fixed64Vector3 target)
        {
            m_moveTarget = new Fixed64Vector3(target);
            SteerTowardTarget();
        }

        /// <summary>
        /// Stops the current move; the velocity is zero at once. setSpeedToZero is kept for the
        /// callers: this map has no inertia, so the actor stops at once either way, and the walk
        /// speed stays for the next MoveTo (an AI that stopped to attack walks on afterwards).
        /// </summary>
        public void StopMove(bool setSpeedToZero)
        {
            m_moveTarget = null;
            _steerUnit.UnitData.velocity = new Fixed64Vector3();
        }

        public void SetFacing(Fixed64 facing)
        {
            _steerUnit.UnitData.facing = GameUtils.WrapDegrees(facing);
        }

        /// <summary>
        /// Turns to face target now and keeps facing it, moving or not, until cleared.
        /// Fixed64Vector3.InvalidValue (or null) clears it, and the actor then faces where it walks.
        /// </summary>
        public void SetAlignWithTarget(Fixed64Vector3 target)
        {
            if (target == null || target.IsInvalid())
            {
                _steerUnit.AlignWithTarget.ClearTargetFacing();
                return;
            }
            _steerUnit.AlignWithTarget.SetTargetFacing(target);
            FaceAlignTarget();
        }

        /// <summary>Puts the actor at pos at once, with no map check.</summary>
        public void ForceSetPosition(Fixed64Vector3 pos)
        {
            SetPosition(pos);
        }

        /// <summary>
        /// Moves the actor by velocity * time at once, with no map check, and shows velocity as its
        /// velocity for this frame.
        /// </summary>
        public void ForceSetPosition(Fixed64Vector3 velocity, Fixed64 time)
        {
            SetPosition(_steerUnit.UnitData.position + velocity * time);
            ForceSetVelocity(velocity);
        }

        /// <summary>Shows velocity as the actor's velocity for this frame; it does not move the actor.</summary>
        public void ForceSetVelocity(Fixed64Vector3 velocity)
        {
            _steerUnit.UnitData.velocity = new Fixed64Vector3(velocity);
            m_forcedVelocityFrame = m_game.GetLogicFrame();
        }

        /// <summary>
        /// For the next timeMs of logic time the actor's own walking is held, so a position forced
        /// on it (a pull, a jump) is not walked away from.
        /// </summary>
        public void ForceSetPhsicsSyncEndTime(int timeMs)
        {
            m_physicsSyncEndTimeMs = m_game.GetLogicTimeMs() + timeMs;
        }

        /// <summary>
        /// Steers for this frame: the velocity toward the move target (zero without one, unless a
        /// velocity was forced this frame) and the facing (toward the aim point if set, else along
        /// the velocity). The move itself is done once per frame by GameAppUpdate.UpdateEnd.
        /// </summary>
        public void UpdateOneFrame()
        {
            if (_steerUnit.IsDestroyed)
            {
                return;
            }
            m_steeredFrame = m_game.GetLogicFrame();
            if (m_moveTarget != null)
            {
                SteerTowardTarget();
            }
            else if (m_forcedVelocityFrame != m_steeredFrame)
            {
                _steerUnit.UnitData.velocity = new Fixed64Vector3();
            }
            if (_steerUnit.AlignWithTarget.HasTarget)
            {
                FaceAlignTarget();
            }
            else if (m_moveTarget != null && !_steerUnit.UnitData.velocity.IsZero())
            {
                _steerUnit.UnitData.facing = GameUtils.Vec3ToFacing(_steerUnit.UnitData.velocity);
            }
        }

        /// <summary>One frame of movement, called by GameApp at the end of the frame.</summary>
        internal void MoveOneFrame(int frame, Fixed64 frameTime)
        {
            if (_steerUnit.IsDestroyed || m_steeredFrame != frame || m_moveTarget == null)
            {
                return;
            }
            if (m_game.GetLogicTimeMs() < m_physicsSyncEndTimeMs)
            {
                return;
            }
            Fixed64Vector3 pos = _steerUnit.UnitData.position;
            Fixed64Vector3 toTarget = new Fixed64Vector3(m_moveTarget.x - pos.x, Fixed64.zero, m_moveTarget.z - pos.z);
            Fixed64 dist = toTarget.Magnitude;
            Fixed64 step = m_walkSpeed * frameTime;
            if (step <= Fixed64.zero)
            {
                return;
            }
            bool arrive = dist <= step;
            Fixed64Vector3 next = arrive
                ? new Fixed64Vector3(m_moveTarget.x, pos.y, m_moveTarget.z)
                : new Fixed64Vector3(pos.x + toTarget.x * step / dist, pos.y, pos.z + toTarget.z * step / dist);
            if (!AIMapSvc.IsValidPos(m_game, next) && AIMapSvc.IsValidPos(m_game, pos))
            {
                // Blocked: stays where it is and stops, so the battle sees a zero velocity.
                StopMove(false);
                return;
            }
            SetPosition(next);
            if (arrive)
            {
                m_moveTarget = null;
                _steerUnit.UnitData.velocity = new Fixed64Vector3();
            }
        }

        private void SetPosition(Fixed64Vector3 pos)
        {
            _steerUnit.UnitData.position = new Fixed64Vector3(pos);
            if (m_inMap)
            {
                AIMapSvc.UpdateTile(this);
            }
        }

        private void SteerTowardTarget()
        {
            Fixed64Vector3 pos = _steerUnit.UnitData.position;
            Fixed64Vector3 toTarget = new Fixed64Vector3(m_moveTarget.x - pos.x, Fixed64.zero, m_moveTarget.z - pos.z);
            if (toTarget.IsZero() || m_walkSpeed <= Fixed64.zero)
            {
                _steerUnit.UnitData.velocity = new Fixed64Vector3();
                return;
            }
            _steerUnit.UnitData.velocity = toTarget.Normalized * m_walkSpeed;
        }

        private void FaceAlignTarget()
        {
            Fixed64Vector3 pos = _steerUnit.UnitData.position;
            Fixed64Vector3 target = _steerUnit.AlignWithTarget.TargetPos;
            Fixed64Vector3 dir = new Fixed64Vector3(target.x - pos.x, Fixed64.zero, target.z - pos.z);
            if (!dir.IsZero())
            {
                _steerUnit.UnitData.facing = GameUtils.Vec3ToFacing(dir);
            }
        }

        public override string ToString()
        {
            return "AIMapActor " + m_objId + " type " + m_actorType + " desc " + _descId + " pos " + _steerUnit.UnitData.position;
        }
    }
}
