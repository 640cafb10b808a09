using System.Collections.Generic;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// One lineup slot position on the battle map.
    /// </summary>
    class LinePos
    {
        public int PosX;
        public int PosZ;
    }

    /// <summary>
    /// Slot positions for both sides. Index pos-1 holds lineup position pos, so valid positions are
    /// 1 to 10.
    /// </summary>
    class MainlandLinePosCfg
    {
        public LinePos[] SideALinePos = new LinePos[10];
        public LinePos[] SideBLinePos = new LinePos[10];
        public int enterMapOffset;
        public int enterMapStopDistanceA;
        public int enterMapStopDistanceB;
        public int randOffsetX;
        public int randOffsetZ;
    }

    static class BattleLinePosSvc
    {
        
        /// <summary>
        /// Keyed by mainlandLineposDescId and filled on first use by GetLinePos or
        /// GetMainlandLinePosCfg. A missing desc adds no entry, so the next call tries to build it
        /// again.
        /// </summary>
        static Dictionary<int, MainlandLinePosCfg> linePosMap = new Dictionary<int, MainlandLinePosCfg>();
        
        /// <summary>
        /// Builds the entry for this desc id on first use, as GetLinePos does, so battles that
        /// place no unit by lineup (tower defence) still find it; null when the desc is missing.
        /// </summary>
        public static MainlandLinePosCfg GetMainlandLinePosCfg(BattleObj battle)
        {
            MainlandLinePosCfg config = null;
            if (!linePosMap.TryGetValue(battle.mainlandLineposDescId, out config))
            {
                config = InitLinePosDesc(battle);
            }
            return config;
        }

        /// <summary>
        /// side 1 is A and side 2 is B, and pos must be 1 to 10; anything else returns null. The
        /// returned LinePos is the cached instance, so writing to it changes the slot for every
        /// later battle using the same desc.
        /// </summary>
        public static LinePos GetLinePos(BattleObj battle, int side, int pos)
        {
            if (side != 1 && side != 2)
            {
                return null;
            }

            if (pos < 1 || pos > 10)
            {
                return null;
            }
            MainlandLinePosCfg config = null;
            if (!linePosMap.TryGetValue(battle.mainlandLineposDescId, out config))
            {
                config = InitLinePosDesc(battle);
            }

            if (config == null)
            {
                return null;
            }

            if (side == 1)
            {
                return config.SideALinePos[pos - 1];
            }
            else
            {
                return config.SideBLinePos[pos - 1];
            }
        }
        
        public static LinePos GetCreateLinePos(BattleObj battle, int side, int pos)
        {
            var linePos = GetLinePos(battle, side, pos);
            if (linePos == null)
            {
                return null;
            }
            // The indexer cannot throw here because GetLinePos returns non-null only after the
            // entry exists.
            var linePosCfg = linePosMap[battle.mainlandLineposDescId];
            if(side == 1)
            {
                // A new instance keeps the cached slot unchanged. Side A moves by -enterMapOffset
                // in Z and side B by +enterMapOffset, e.g. slot Z 5000 with offset 2000 gives 3000
                // for A and 7000 for B.
                return new LinePos()
                {
                    PosX = linePos.PosX,
                    PosZ = linePos.PosZ - linePosCfg.enterMapOffset,
                };
            }
            else
            {
                return new LinePos()
                {
                    PosX = linePos.PosX,
                    PosZ = linePos.PosZ + linePosCfg.enterMapOffset,
                };
            }
        }

        /// <summary>
        /// Builds both sides' slots from the mainland desc. Returns null without caching when the
        /// desc is missing.
        /// </summary>
        static MainlandLinePosCfg InitLinePosDesc(BattleObj battle)
        {
            var mainlandDesc = MainlandLineposDescMgr.Instance.GetConfig(battle.mainlandLineposDescId);
            if (mainlandDesc == null)
            {
                BattleLogExtension.Error(battle, "BattleLinePosSvc.InitLinePosDesc no desc linePosDescId {0} , mainlandId {1}",
                    battle.mainlandLineposDescId, battle.MainlandId);
                return null;
            }

            var spaceX = mainlandDesc.spaceX;
            var spaceZ = mainlandDesc.spaceZ;
            var config = new MainlandLinePosCfg();
            linePosMap.Add(battle.mainlandLineposDescId, config);
            config.enterMapOffset = mainlandDesc.enterMapOffset;
            config.enterMapStopDistanceA = mainlandDesc.enterMapStopDistance;
            config.enterMapStopDistanceB = mainlandDesc.enterMapStopDistanceB;
            config.randOffsetX = mainlandDesc.randOffsetX;
            config.randOffsetZ = mainlandDesc.randOffsetZ;

            // Side A is a 3x3 grid around its center. Slots 1-3 are at +spaceZ, 4-6 on the center
            // row and 7-9 at -spaceZ; columns are -spaceX, 0 and +spaceX.
            LinePos initACenter = new LinePos()
            {
                PosX = mainlandDesc.InitACenterX,
                PosZ = mainlandDesc.InitACenterZ,
            };
            config.SideALinePos[4] = initACenter;
            config.SideALinePos[0] = new LinePos()
            {
                PosX = initACenter.PosX - spaceX,
                PosZ = initACenter.PosZ + spaceZ
            };
            config.SideALinePos[1] = new LinePos()
            {
                PosX = initACenter.PosX,
                PosZ = initACenter.PosZ + spaceZ
            };
            config.SideALinePos[2] = new LinePos()
            {
                PosX = initACenter.PosX + spaceX,
                PosZ = initACenter.PosZ + spaceZ
            };
            config.SideALinePos[3] = new LinePos()
            {
                PosX = initACenter.PosX - spaceX,
                PosZ = initACenter.PosZ
            };
            config.SideALinePos[5] = new LinePos()
            {
                PosX = initACenter.PosX + spaceX,
                PosZ = initACenter.PosZ
            };
            config.SideALinePos[6] = new LinePos()
            {
                PosX = initACenter.PosX - spaceX,
                PosZ = initACenter.PosZ - spaceZ
            };
            config.SideALinePos[7] = new LinePos()
            {
                PosX = initACenter.PosX,
                PosZ = initACenter.PosZ - spaceZ
            };
            config.SideALinePos[8] = new LinePos()
            {
                PosX = initACenter.PosX + spaceX,
                PosZ = initACenter.PosZ - spaceZ
            };
            // Slot 10 is three rows behind the center, e.g. center Z 0 and spaceZ 1000 give Z
            // -3000.
            config.SideALinePos[9] = new LinePos { PosX = initACenter.PosX, PosZ = initACenter.PosZ - spaceZ * 3};

            // Side B shares A's center X and sits sideBCenterDistance further along Z. Its grid is
            // mirrored in Z, so its slots 1-3 are at -spaceZ.
            LinePos initBCenter = new LinePos()
            {
                PosX = mainlandDesc.InitACenterX,
                PosZ = mainlandDesc.InitACenterZ + mainlandDesc.sideBCenterDistance,
            };
            config.SideBLinePos[4] = initBCenter;
            config.SideBLinePos[0] = new LinePos()
            {
                PosX = initBCenter.PosX - spaceX,
                PosZ = initBCenter.PosZ - spaceZ
            };
            config.SideBLinePos[1] = new LinePos()
            {
                PosX = initBCenter.PosX,
                PosZ = initBCenter.PosZ - spaceZ
            };
            config.SideBLinePos[2] = new LinePos()
            {
                PosX = initBCenter.PosX + spaceX,
                PosZ = initBCenter.PosZ - spaceZ
            };
            config.SideBLinePos[3] = new LinePos()
            {
                PosX = initBCenter.PosX - spaceX,
                PosZ = initBCenter.PosZ
            };
            config.SideBLinePos[5] = new LinePos()
            {
                PosX = initBCenter.PosX + spaceX,
                PosZ = initBCenter.PosZ
            };
            config.SideBLinePos[6] = new LinePos()
            {
                PosX = initBCenter.PosX - spaceX,
                PosZ = initBCenter.PosZ + spaceZ
            };
            config.SideBLinePos[7] = new LinePos()
            {
                PosX = initBCenter.PosX,
                PosZ = initBCenter.PosZ + spaceZ
            };
            config.SideBLinePos[8] = new LinePos()
            {
                PosX = initBCenter.PosX + spaceX,
                PosZ = initBCenter.PosZ + spaceZ
            };
            // Side B's slot 10 is two rows behind its center.
            config.SideBLinePos[9] = new LinePos { PosX = initBCenter.PosX, PosZ = initBCenter.PosZ  + spaceZ * 2 };
            return config;
        }

        /// <summary>
        /// On failure the hero keeps its current position.
        /// </summary>
        public static void SetPosByLineupPosOnCreate(BattleObj battle, HeroInfo hero, int side)
        {
            var linePos = GetCreateLinePos(battle, side, hero.LineupPos);
            if (linePos == null)
            {
                BattleLogExtension.Error(battle, "BattleLinePos.SetPosByLineupPosOnCreate error pos:{0}_{1}", side, hero.LineupPos);
                return;
            }
            hero.PosX = linePos.PosX;
            hero.PosZ = linePos.PosZ;
        }

        /// <summary>
        /// 0 means no slot. 1-3 is Front, 4-6 is Middle, and everything from 7 up, including values
        /// above 10, is Back.
        /// </summary>
        public static HeroLineType GetHeroLineType(BattleHero hero)
        {
            if (hero.heroInfo.LineupPos == 0)
            {
                return HeroLineType.None;
            }
            else if (hero.heroInfo.LineupPos <= 3)
            {
                return HeroLineType.Front;
            }
            else if (hero.heroInfo.LineupPos >= 7)
            {
                return HeroLineType.Back;
            }
            else
            {
                return HeroLineType.Middle;
            }
        }

        public static bool IsBackLine(BattleHero hero)
        {
            return hero.heroInfo.LineupPos >= 7;
        }
        public static bool IsMidLine(BattleHero hero)
        {
            return hero.heroInfo.LineupPos >= 4 && hero.heroInfo.LineupPos <= 6;
        }
        public static bool IsFrontLine(BattleHero hero)
        {
            return hero.heroInfo.LineupPos <= 3 && hero.heroInfo.LineupPos > 0;
        }

        /// <summary>
        /// A hero is never on the same line as itself, even though its line type matches.
        /// </summary>
        public static bool IsSameLine(BattleHero h1, BattleHero h2)
        {
            if (h1.objId == h2.objId)
            {
                return false;
            }
            return GetHeroLineType(h1) == GetHeroLineType(h2);
        }

        /// <summary>
        /// Dead heroes are not counted. A null or empty list gives 0.
        /// </summary>
        public static int GetLineHeroNum(List<BattleHero> heroes, HeroLineType lineType)
        {
            int count = 0;
            if (heroes == null || heroes.Count == 0)
            {
                return count;
            }
            for (int i = 0; i < heroes.Count; i++)
            {
                var hero = heroes[i];
                if (hero.IsDead())
                {
                    continue;
                }
                if (lineType == GetHeroLineType(hero))
                {
                    count++;
                }
            }
            return count;
        }

        //返回怪物 站位
        public static int[] ConvertSpawnMonsterLinePosIndex(MainlandSpawnDesc spawnDesc)
        {
            var lineCounts = new int[3];

            for (var i = 0; i < spawnDesc.monster_id.Length; i++)
            {
                var monsterId = spawnDesc.monster_id[i];
                if (monsterId <= 0)
                {
                    continue;
                }

                if (i/2 == 0)
                {
                    lineCounts[0]++;
                }
                else if (i/2 == 1)
                {
                    lineCounts[1]++;
                }
                else if (i/2 == 2)
                {
                    lineCounts[2]++;
                }
            }

            // One monster in a line takes the middle slot (i*3+2), two take the outer slots
            // (i*3+1, i*3+3). The values are 1-based, like GetLinePos's pos. For example, ids
            // {5,0,7,8,0,0} give counts {1,2,0} and result [2,4,6].
            var indexList = new List<int>();
            for (var i = 0; i < 3; ++i)
            {
                if (lineCounts[i] == 1)
                {
                    indexList.Add(i*3 + 2);
                }
                else if (lineCounts[i] == 2)
                {
                    indexList.Add(i * 3 + 1);
                    indexList.Add(i * 3 + 3);
                }
            }
            return indexList.ToArray();
        }
    }
}
