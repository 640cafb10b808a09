using System.Collections.Generic;

namespace Sog
{
    /// <summary>
    /// The runtime of one battle: its clock, logic frame counter, random numbers, grid map, map
    /// actors and object ids. AIScriptBattle builds a new one for every battle. A frame runs
    /// GameAppUpdate.UpdateBegin, the battle logic, then GameAppUpdate.UpdateEnd.
    /// </summary>
    public class GameApp
    {
        public AppTime _appTime;
        public PerfStat _perfStat = new PerfStat();
        public GridMap _gridMap;
        public AIObjectMgr _aiOjbectMgr = new AIObjectMgr();
        public SRandom _random = new SRandom(0);

        /// <summary>
        /// Whether heroes get physics bodies and path finding. This runtime has neither (actors
        /// walk straight and stop at blocked cells), so it is false.
        /// </summary>
        public bool UsePhysicsAndPathFinding = false;

        private int m_logicFrame;
        private readonly List<AIMapActor> m_mapActors = new List<AIMapActor>();

        public void Init(AppTime appTime)
        {
            _appTime = appTime ?? new AppTime();
            m_logicFrame = 0;
        }

        /// <summary>Splits the grid map into tiles of tileCells by tileCells cells for the actor index.</summary>
        public void InitMapTileGrid(int tileCells)
        {
            if (_gridMap == null)
            {
                TraceLog.Error("GameApp.InitMapTileGrid no grid map");
                return;
            }
            _gridMap.InitTileGrid(tileCells);
        }

        /// <summary>Reseeds the game's random numbers; one seed always gives the same sequence.</summary>
        public void InitRandomSeed(int seed)
        {
            _random = new SRandom(seed);
        }

        /// <summary>Logic frames begun so far: 0 before the first, 1 during the first.</summary>
        public int GetLogicFrame()
        {
            return m_logicFrame;
        }

        /// <summary>
        /// Logic time at the current frame: 30 frames a second, the frames lasting 33, 33 and
        /// 34 ms in turn, so frame 3 is at 100 ms and frame 30 at 1000 ms.
        /// </summary>
        public int GetLogicTimeMs()
        {
            return (int)((long)m_logicFrame * GameTime.LogicTimeThreeFramesMs / 3);
        }

        /// <summary>Wall-clock time in Unix seconds, as of the last AppTime.UpdateTime.</summary>
        public int GetAppTimeSecond()
        {
            return _appTime == null ? 0 : _appTime.GetTimeSecond();
        }

        internal void AddMapActor(AIMapActor actor)
        {
            m_mapActors.Add(actor);
        }

        internal void BeginLogicFrame()
        {
            m_logicFrame++;
        }

        /// <summary>Moves every map actor steered in this frame, in creation order.</summary>
        internal void MoveMapActors()
        {
            for (int i = 0; i < m_mapActors.Count; i++)
            {
                m_mapActors[i].MoveOneFrame(m_logicFrame, GameTime.LogicTimeOneFrameFixed64);
            }
        }
    }

    /// <summary>The two ends of a logic frame.</summary>
    public static class GameAppUpdate
    {
        /// <summary>Starts the next logic frame.</summary>
        public static void UpdateBegin(GameApp game)
        {
            game.BeginLogicFrame();
        }

        /// <summary>Ends the frame: the map actors take this frame's step.</summary>
        public static void UpdateEnd(GameApp game)
        {
            game.MoveMapActors();
        }
    }

    /// <summary>Hands out the object ids of one game: 1, 2, 3, ...</summary>
    public class AIObjectMgr
    {
        private uint m_lastObjId;

        public uint GenNextObjId()
        {
            m_lastObjId++;
            return m_lastObjId;
        }
    }
}
