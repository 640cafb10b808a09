namespace Sog
{
    /// <summary>
    /// Position checks on the game's grid map, and placing actors on it. A game with no map yet
    /// restricts nothing: every position counts as valid there.
    /// </summary>
    public static class AIMapSvc
    {
        /// <summary>True when pos lies on the map in a walkable cell.</summary>
        public static bool IsValidPos(GameApp game, Fixed64Vector3 pos)
        {
            GridMap map = game._gridMap;
            if (map == null)
            {
                return true;
            }
            return map.IsWalkable(pos);
        }

        /// <summary>
        /// IsValidPos, and pos also inside the battle area polygon: rows of (x, z) vertices in
        /// thousandths, in order around the area. A point on an edge is inside; a null polygon
        /// adds no limit.
        /// </summary>
        public static bool IsValidPos(GameApp game, Fixed64Vector3 pos, int[,] polygonVertex)
        {
            if (!IsValidPos(game, pos))
            {
                return false;
            }
            if (polygonVertex == null || polygonVertex.GetLength(0) < 3)
            {
                return true;
            }
            return IsInPolygon((long)(pos.x * Fixed64.kOneThousand), (long)(pos.z * Fixed64.kOneThousand), polygonVertex);
        }

        /// <summary>
        /// True when actor may stand at pos: a walkable cell of the map. Every actor walks on the
        /// same cells; the actor is the one asking.
        /// </summary>
        public static bool IsWalkalbePos(GameApp game, AIMapActor actor, Fixed64Vector3 pos)
        {
            return IsValidPos(game, pos);
        }

        /// <summary>
        /// pos itself (a copy) when valid; otherwise the middle of the nearest walkable cell,
        /// searched in square rings around pos's cell, nearest by distance within the first ring
        /// that has one. y is kept. With no walkable cell at all, pos is returned unchanged.
        /// </summary>
        public static Fixed64Vector3 AdjustiToValidPos(GameApp game, Fixed64Vector3 pos)
        {
            GridMap map = game._gridMap;
            if (map == null || map.IsWalkable(pos))
            {
                return new Fixed64Vector3(pos);
            }
            int cx;
            int cz;
            map.WorldToCell(pos, out cx, out cz);
            // Start from the nearest cell on the grid when pos is off it.
            int sx = cx < 0 ? 0 : (cx >= map.Width ? map.Width - 1 : cx);
            int sz = cz < 0 ? 0 : (cz >= map.Height ? map.Height - 1 : cz);
            int maxRing = map.Width > map.Height ? map.Width : map.Height;
            for (int ring = 0; ring <= maxRing; ring++)
            {
                Fixed64Vector3 best = null;
                Fixed64 bestDist = Fixed64.MaxValue;
                for (int dz = -ring; dz <= ring; dz++)
                {
                    for (int dx = -ring; dx <= ring; dx++)
                    {
                        if (dx != -ring && dx != ring && dz != -ring && dz != ring)
                        {
                            continue;
                        }
                        if (!map.IsWalkable(sx + dx, sz + dz))
                        {
                            continue;
                        }
                        Fixed64Vector3 center = map.CellCenter(sx + dx, sz + dz);
                        Fixed64Vector3 diff = new Fixed64Vector3(center.x - pos.x, Fixed64.zero, center.z - pos.z);
                        Fixed64 dist = diff.SqrMagnitude;
                        if (dist < bestDist)
                        {
                            bestDist = dist;
                            best = center;
                        }
                    }
                }
                if (best != null)
                {
                    best.y = pos.y;
                    return best;
                }
            }
            return new Fixed64Vector3(pos);
        }

        /// <summary>
        /// Puts actor at pos. When pos is a valid map position the actor is (or stays) on the map
        /// and is filed under its tile, so IsInMap turns true; an actor not yet on the map stays
        /// off it while pos is not valid.
        /// </summary>
        public static void ChangePosition(AIMapActor actor, Fixed64Vector3 pos)
        {
            actor._steerUnit.UnitData.position = new Fixed64Vector3(pos);
            if (!actor.m_inMap && !IsValidPos(actor.Game, pos))
            {
                return;
            }
            actor.m_inMap = true;
            UpdateTile(actor);
        }

        /// <summary>Takes actor off the map.</summary>
        internal static void RemoveFromMap(AIMapActor actor)
        {
            GridMap map = actor.Game._gridMap;
            if (map != null)
            {
                map.RemoveActor(actor);
            }
            actor.m_tileIndex = -1;
            actor.m_inMap = false;
        }

        /// <summary>Files an actor on the map under the tile of its current position.</summary>
        internal static void UpdateTile(AIMapActor actor)
        {
            GridMap map = actor.Game._gridMap;
            if (map != null)
            {
                map.PlaceActor(actor);
            }
        }

        /// <summary>Crossing-number test with the edges themselves counted as inside.</summary>
        private static bool IsInPolygon(long px, long pz, int[,] vertex)
        {
            int count = vertex.GetLength(0);
            bool inside = false;
            for (int i = 0, j = count - 1; i < count; j = i++)
            {
                long xi = vertex[i, 0];
                long zi = vertex[i, 1];
                long xj = vertex[j, 0];
                long zj = vertex[j, 1];
                // On the edge from j to i.
                long cross = (xj - xi) * (pz - zi) - (zj - zi) * (px - xi);
                if (cross == 0
                    && px >= (xi < xj ? xi : xj) && px <= (xi > xj ? xi : xj)
                    && pz >= (zi < zj ? zi : zj) && pz <= (zi > zj ? zi : zj))
                {
                    return true;
                }
                if ((zi > pz) != (zj > pz))
                {
                    // x of the edge at height pz, compared without division:
                    // px < xi + (xj - xi) * (pz - zi) / (zj - zi)
                    long lhs = (px - xi) * (zj - zi);
                    long rhs = (xj - xi) * (pz - zi);
                    if (zj - zi > 0 ? lhs < rhs : lhs > rhs)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }
    }
}
