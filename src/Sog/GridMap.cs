using System.Collections.Generic;

namespace Sog
{
    /// <summary>
    /// The battle map as a grid of square cells on the ground plane, each walkable or blocked.
    /// Cell (cx, cz) covers x in [OriginX + cx * CellSize, OriginX + (cx + 1) * CellSize) and the
    /// same along z. Everything outside the grid is off the map. GridBuilder reads it from a file.
    /// The map also keeps which actors stand in which tile (a square of tile cells, set by
    /// GameApp.InitMapTileGrid); AIMapSvc keeps that up to date.
    /// </summary>
    public class GridMap
    {
        private readonly int m_width;
        private readonly int m_height;
        private readonly Fixed64 m_cellSize;
        private readonly Fixed64 m_originX;
        private readonly Fixed64 m_originZ;
        private readonly bool[] m_walkable;

        private int m_tileCells;
        private int m_tilesX;
        private List<AIMapActor>[] m_tiles;

        /// <param name="walkable">Width * height flags, row by row: index cz * width + cx.</param>
        public GridMap(int width, int height, Fixed64 cellSize, Fixed64 originX, Fixed64 originZ, bool[] walkable)
        {
            m_width = width;
            m_height = height;
            m_cellSize = cellSize;
            m_originX = originX;
            m_originZ = originZ;
            m_walkable = walkable;
            InitTileGrid(1);
        }

        /// <summary>Cells along x.</summary>
        public int Width
        {
            get { return m_width; }
        }

        /// <summary>Cells along z.</summary>
        public int Height
        {
            get { return m_height; }
        }

        /// <summary>Side of one cell in world units.</summary>
        public Fixed64 CellSize
        {
            get { return m_cellSize; }
        }

        public Fixed64 OriginX
        {
            get { return m_originX; }
        }

        public Fixed64 OriginZ
        {
            get { return m_originZ; }
        }

        /// <summary>The cell holding pos; false when pos is off the grid.</summary>
        public bool WorldToCell(Fixed64Vector3 pos, out int cx, out int cz)
        {
            cx = FloorDiv(pos.x - m_originX);
            cz = FloorDiv(pos.z - m_originZ);
            return IsInside(cx, cz);
        }

        public bool IsInside(int cx, int cz)
        {
            return cx >= 0 && cz >= 0 && cx < m_width && cz < m_height;
        }

        /// <summary>False for a blocked cell and for any cell off the grid.</summary>
        public bool IsWalkable(int cx, int cz)
        {
            return IsInside(cx, cz) && m_walkable[cz * m_width + cx];
        }

        /// <summary>True when pos is on the grid in a walkable cell.</summary>
        public bool IsWalkable(Fixed64Vector3 pos)
        {
            int cx;
            int cz;
            return WorldToCell(pos, out cx, out cz) && m_walkable[cz * m_width + cx];
        }

        /// <summary>World position of the middle of a cell, y 0.</summary>
        public Fixed64Vector3 CellCenter(int cx, int cz)
        {
            Fixed64 half = m_cellSize / 2;
            return new Fixed64Vector3(m_originX + m_cellSize * cx + half, Fixed64.zero, m_originZ + m_cellSize * cz + half);
        }

        /// <summary>
        /// Splits the grid into tiles of tileCells by tileCells cells for the actor index. Actors
        /// already placed are put into their new tiles.
        /// </summary>
        public void InitTileGrid(int tileCells)
        {
            List<AIMapActor> placed = new List<AIMapActor>();
            if (m_tiles != null)
            {
                foreach (List<AIMapActor> tile in m_tiles)
                {
                    placed.AddRange(tile);
                }
            }
            m_tileCells = tileCells < 1 ? 1 : tileCells;
            m_tilesX = (m_width + m_tileCells - 1) / m_tileCells;
            int tilesZ = (m_height + m_tileCells - 1) / m_tileCells;
            if (m_tilesX < 1)
            {
                m_tilesX = 1;
            }
            if (tilesZ < 1)
            {
                tilesZ = 1;
            }
            m_tiles = new List<AIMapActor>[m_tilesX * tilesZ];
            for (int i = 0; i < m_tiles.Length; i++)
            {
                m_tiles[i] = new List<AIMapActor>();
            }
            foreach (AIMapActor actor in placed)
            {
                actor.m_tileIndex = -1;
                PlaceActor(actor);
            }
        }

        /// <summary>Actors standing in the tile that holds pos (a position off the grid counts for the nearest tile).</summary>
        public List<AIMapActor> GetTileActors(Fixed64Vector3 pos)
        {
            return m_tiles[TileIndexOf(pos)];
        }

        /// <summary>Files the actor under the tile of its current position.</summary>
        internal void PlaceActor(AIMapActor actor)
        {
            int tile = TileIndexOf(actor._steerUnit.UnitData.position);
            if (tile == actor.m_tileIndex)
            {
                return;
            }
            RemoveActor(actor);
            m_tiles[tile].Add(actor);
            actor.m_tileIndex = tile;
        }

        internal void RemoveActor(AIMapActor actor)
        {
            if (actor.m_tileIndex >= 0 && actor.m_tileIndex < m_tiles.Length)
            {
                m_tiles[actor.m_tileIndex].Remove(actor);
            }
            actor.m_tileIndex = -1;
        }

        private int TileIndexOf(Fixed64Vector3 pos)
        {
            int cx = Clamp(FloorDiv(pos.x - m_originX), 0, m_width - 1);
            int cz = Clamp(FloorDiv(pos.z - m_originZ), 0, m_height - 1);
            return (cz / m_tileCells) * m_tilesX + cx / m_tileCells;
        }

        /// <summary>Cell index along one axis: floor(offset / CellSize).</summary>
        private int FloorDiv(Fixed64 offset)
        {
            long raw = offset.RawValue;
            long size = m_cellSize.RawValue;
            long q = raw / size;
            if (raw % size != 0 && raw < 0)
            {
                q--;
            }
            if (q > int.MaxValue)
            {
                return int.MaxValue;
            }
            if (q < int.MinValue)
            {
                return int.MinValue;
            }
            return (int)q;
        }

        private static int Clamp(int value, int min, int max)
        {
            if (max < min)
            {
                return min;
            }
            return value < min ? min : (value > max ? max : value);
        }
    }
}
