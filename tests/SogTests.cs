/*
 * Tests the Sog fixed-point map and math layer. A GameApp gets its grid parsed from SOGGRID text,
 * and an AIMapActor is placed on it and stepped one frame at a time: UpdateBegin, then the actor's
 * own update, then UpdateEnd. The movement tests check arrival timing, stopping at a blocked
 * column, facing and entering or leaving the map. Stand-alone tests cover the 30-frame-a-second
 * logic clock, SRandom determinism, Fixed64 arithmetic, ILMath angles, collision shapes and square
 * roots, grid file errors, and the SerializeObj JSON round trip.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoCSClass;
using Sog;
using Xunit;

namespace GameLogic.Tests
{
    public class SogTests
    {
        /// <summary>A game with the given grid file text as its map.</summary>
        private static GameApp NewGame(string gridText)
        {
            // Init runs with a fresh AppTime before the map is attached.
            GameApp game = new GameApp();
            game.Init(new AppTime());
            // The grid is read from the UTF-8 bytes of the text and assigned straight to _gridMap.
            game._gridMap = GridBuilder.ReadFromData(game, Encoding.UTF8.GetBytes(gridText));
            // The tile grid is set up only after _gridMap has been assigned.
            game.InitMapTileGrid(80);
            return game;
        }

        private static AIMapActor NewActor(GameApp game, Fixed64Vector3 pos, Fixed64 speed)
        {
            // The actor is created, then put into the map at its position, then given its walking
            // speed, in that order.
            AIMapActor actor = new AIMapActor(game, 1);
            actor.CreateSteerableUnit(false, pos, Fixed64.zero);
            // Until this call the actor is not in the map; the entry test shows the call has no
            // effect for a position off the grid.
            AIMapSvc.ChangePosition(actor, actor.WorldPos);
            actor.SetToWalk(speed);
            return actor;
        }

        /// <summary>One logic frame as the battle runs it: begin, steer, end.</summary>
        private static void RunFrame(GameApp game, AIMapActor actor)
        {
            // Position changes only in the actor's own update, so a frame without it leaves the
            // actor where it was.
            GameAppUpdate.UpdateBegin(game);
            actor.UpdateOneFrame();
            GameAppUpdate.UpdateEnd(game);
        }

        // 10 by 10 cells of 1 unit from (0, 0), all walkable.
        private const string OpenGrid =
            "SOGGRID 1\n10 10 1000 0 0\n" +
            "..........\n..........\n..........\n..........\n..........\n" +
            "..........\n..........\n..........\n..........\n..........\n";

        // The same with column x = 6 blocked on every row.
        private const string WallGrid =
            "SOGGRID 1\n10 10 1000 0 0\n" +
            "......#...\n......#...\n......#...\n......#...\n......#...\n" +
            "......#...\n......#...\n......#...\n......#...\n......#...\n";

        [Fact]
        public void MapActorReachesTargetInTheFramesItsSpeedGives()
        {
            GameApp game = NewGame(OpenGrid);
            Fixed64 speed = 3;
            // The actor starts at (1, 1.5) and the target is (5, 4.5), an offset of (4, 3) and so
            // a distance of 5.
            AIMapActor actor = NewActor(game, GameUtils.IntFloatToFixedPos(1000, 1500), speed);
            Assert.True(actor.IsInMap());

            Fixed64Vector3 target = GameUtils.IntFloatToFixedPos(5000, 4500);
            Fixed64 distance = (target - actor.WorldPos).Magnitude;
            Assert.Equal((Fixed64)5, distance);
            // Step is the distance covered in one frame. The steering test sees one frame at speed
            // 3 move x from 1000 to 1099, so the step is about 0.099.
            Fixed64 step = speed * GameTime.LogicTimeOneFrameFixed64;
            long expectedFrames = (long)(distance / step);
            // Rounds the truncated quotient up. 5 / 0.099 truncates to 50, and 50 steps fall short
            // of 5, so the arrival frame is 51.
            if (step * (Fixed64)expectedFrames < distance)
            {
                expectedFrames++;
            }

            actor.MoveTo(target);
            // MoveTo gives the full speed at once, with no build-up.
            Assert.Equal(speed, actor.Velocity.Magnitude);
            int frames = 0;
            // Arrival is judged on x and z only. The 1000-frame cap ends the loop if the actor
            // never arrives.
            while (!(actor.WorldPos.x == target.x && actor.WorldPos.z == target.z) && frames < 1000)
            {
                RunFrame(game, actor);
                frames++;
                // The check skips the arrival frame, which covers only what is left of the way.
                if (frames < expectedFrames)
                {
                    // Still on the way: the distance covered is exactly frames steps.
                    Assert.True(Fixed64.Abs((actor.WorldPos - GameUtils.IntFloatToFixedPos(1000, 1500)).Magnitude - step * frames) <= Fixed64.FromRaw(100));
                }
            }
            // The actor lands exactly on the target on the rounded-up frame, so the last partial
            // step ends at the target.
            Assert.Equal(expectedFrames, frames);
            Assert.True(actor.Velocity.IsZero());
            Assert.Equal(5000, actor.GetPosXInt());
            Assert.Equal(4500, actor.GetPosZInt());
            // Walking 4 along x and 3 along z: facing atan2(4, 3) = 53.13 degrees.
            Assert.Equal(53, actor.Facing);

            // Arrived: further frames do not move it.
            RunFrame(game, actor);
            // Still at 5000 after the extra frame, and velocity was already zero.
            Assert.Equal(5000, actor.GetPosXInt());
        }

        [Fact]
        public void LogicTimeRunsThirtyFramesASecond()
        {
            GameApp game = new GameApp();
            game.Init(new AppTime());
            Assert.Equal(0, game.GetLogicTimeMs());
            // These match frame × 1000 / 30 truncated: 33, 66, 100. Adding 33 ms per frame would
            // reach only 990 after 30 frames, not 1000.
            int[] expected = { 33, 66, 100 };
            for (int i = 0; i < 30; i++)
            {
                GameAppUpdate.UpdateBegin(game);
                GameAppUpdate.UpdateEnd(game);
                if (i < 3)
                {
                    Assert.Equal(expected[i], game.GetLogicTimeMs());
                }
            }
            Assert.Equal(30, game.GetLogicFrame());
            Assert.Equal(1000, game.GetLogicTimeMs());
        }

        [Fact]
        public void MapActorStopsBeforeBlockedCell()
        {
            GameApp game = NewGame(WallGrid);
            // The start (2.5, 5.5) lies left of the blocked column, which covers x from 6 to 7,
            // and the target (9.5, 5.5) lies beyond it.
            AIMapActor actor = NewActor(game, GameUtils.IntFloatToFixedPos(2500, 5500), 4);
            actor.MoveTo(GameUtils.IntFloatToFixedPos(9500, 5500));

            // At speed 4 the step is about 0.132, so 200 frames would be far more than the 3.5
            // units to the wall. Every frame must stay on a valid position.
            for (int i = 0; i < 200; i++)
            {
                RunFrame(game, actor);
                Assert.True(AIMapSvc.IsValidPos(game, actor.WorldPos));
                Assert.True(actor.GetPosXInt() < 6000);
            }
            // Stopped at the wall with zero velocity, within one step of it.
            Assert.True(actor.Velocity.IsZero());
            // The step is speed 4 times one frame's time, as in the arrival test.
            Fixed64 step = (Fixed64)4 * GameTime.LogicTimeOneFrameFixed64;
            Assert.True((Fixed64)6 - actor.WorldPos.x <= step);
            // x = 6.5 is inside the blocked cell.
            Assert.False(AIMapSvc.IsWalkalbePos(game, actor, GameUtils.IntFloatToFixedPos(6500, 5500)));
            // From 6.9 the nearest walkable cell centre is 7.5, which is 0.6 away, against 1.4
            // back to 5.5; z stays at the cell centre 5.5.
            Fixed64Vector3 adjusted = AIMapSvc.AdjustiToValidPos(game, GameUtils.IntFloatToFixedPos(6900, 5500));
            Assert.Equal((Fixed64)7.5, adjusted.x);
            Assert.Equal((Fixed64)5.5, adjusted.z);
        }

        [Fact]
        public void MapActorNotSteeredInAFrameDoesNotMove()
        {
            GameApp game = NewGame(OpenGrid);
            AIMapActor actor = NewActor(game, GameUtils.IntFloatToFixedPos(1000, 1000), 3);
            actor.MoveTo(GameUtils.IntFloatToFixedPos(8000, 1000));
            // A frame with no actor update leaves x at 1000.
            GameAppUpdate.UpdateBegin(game);
            GameAppUpdate.UpdateEnd(game);
            Assert.Equal(1000, actor.GetPosXInt());

            // Steering twice in one frame still moves one step.
            GameAppUpdate.UpdateBegin(game);
            // Two updates in one frame still move x only from 1000 to 1099, one step.
            actor.UpdateOneFrame();
            actor.UpdateOneFrame();
            GameAppUpdate.UpdateEnd(game);
            Assert.Equal(1099, actor.GetPosXInt());
        }

        [Fact]
        public void ActorEntersMapOnlyOnValidPosition()
        {
            GameApp game = NewGame(OpenGrid);
            AIMapActor actor = new AIMapActor(game, 1);
            // z = -2 lies below the grid's origin row, so this position is off the map.
            actor.CreateSteerableUnit(false, GameUtils.IntFloatToFixedPos(5000, -2000), 0);
            AIMapSvc.ChangePosition(actor, actor.WorldPos);
            Assert.False(actor.IsInMap());

            // After this call z reads 1000.
            actor.ForceSetPosition(new Fixed64Vector3(0, 0, 3), 1);
            Assert.Equal(1000, actor.GetPosZInt());
            AIMapSvc.ChangePosition(actor, actor.WorldPos);
            Assert.True(actor.IsInMap());
            // Once in the map, the actor is listed among the actors of the tile at its position.
            Assert.Contains(actor, game._gridMap.GetTileActors(actor.WorldPos));

            // Removal takes the actor out of the map and out of its tile's list, but leaves its
            // position as it was.
            actor.RemoveAndDestroy();
            Assert.False(actor.IsInMap());
            Assert.DoesNotContain(actor, game._gridMap.GetTileActors(actor.WorldPos));
            Assert.Equal(1000, actor.GetPosZInt());
        }

        [Fact]
        public void AlignTargetSetsFacing()
        {
            GameApp game = NewGame(OpenGrid);
            AIMapActor actor = NewActor(game, GameUtils.IntFloatToFixedPos(5000, 5000), 3);
            // From (5, 5) toward (5, 1) is -z, which is facing 180.
            actor.SetAlignWithTarget(GameUtils.IntFloatToFixedPos(5000, 1000));
            Assert.Equal(180, actor.Facing);
            // While an align target is set, walking along +x does not change the facing.
            actor.MoveTo(GameUtils.IntFloatToFixedPos(9000, 5000));
            RunFrame(game, actor);
            Assert.Equal(180, actor.Facing);
            // Clearing the align target lets the facing follow movement along +x, which is 90.
            actor.SetAlignWithTarget(Fixed64Vector3.InvalidValue);
            RunFrame(game, actor);
            Assert.Equal(90, actor.Facing);
        }

        [Fact]
        public void SameSeedGivesSameSequence()
        {
            // a and b share a seed, so every draw must match between them.
            SRandom a = new SRandom(12345);
            SRandom b = new SRandom(12345);
            SRandom c = new SRandom(54321);
            bool differs = false;
            for (int i = 0; i < 200; i++)
            {
                int va = a.Next(1000);
                Assert.Equal(va, b.Next(1000));
                Assert.InRange(va, 0, 999);
                // The upper bound is exclusive: results run from -5 to 4.
                int vr = a.Next(-5, 5);
                Assert.Equal(vr, b.Next(-5, 5));
                Assert.InRange(vr, -5, 4);
                // NextFloat is a Fixed64 in [0, 1).
                Fixed64 fa = a.NextFloat();
                Assert.Equal(fa, b.NextFloat());
                Assert.True(fa >= Fixed64.zero && fa < (Fixed64)1);
                // c is drawn once per loop, and the test passes if any of its values differs from
                // a's.
                if (va != c.Next(1000))
                {
                    differs = true;
                }
            }
            Assert.True(differs);
        }

        [Fact]
        public void RotationBy90TurnsXAxisIntoZAxis()
        {
            Fixed64Vector3 x = new Fixed64Vector3(1, 0, 0);
            // A positive angle turns +x toward +z.
            Fixed64Vector3 r = x.RotateAboutPoint2DDegrees(Fixed64Vector3.zero, 90);
            Assert.Equal((Fixed64)0, r.x);
            Assert.Equal((Fixed64)0, r.y);
            Assert.Equal((Fixed64)1, r.z);

            // About another point, and through GameUtils.
            Fixed64Vector3 p = GameUtils.RotateAboutPoint2DDegrees(new Fixed64Vector3(3, 0, 2), new Fixed64Vector3(2, 0, 2), -90);
            // The offset (1, 0) from (2, 2), turned by -90, becomes (0, -1), giving (2, 1).
            Assert.Equal((Fixed64)2, p.x);
            Assert.Equal((Fixed64)1, p.z);

            // The same turn as the ILMath angle: angle 90 is +z.
            Assert.Equal(0, ILMath.Cos(90));
            // ILMath Cos and Sin return values scaled by 1000.
            Assert.Equal(1000, ILMath.Sin(90));
            // The direction from the origin to (0, 5000) is angle 90.
            Assert.Equal(90, ILMath.GetAngle(0, 0, 0, 5000));
        }

        [Fact]
        public void FacingConversions()
        {
            // Facing runs from +z (0) toward +x (90), while an ILMath angle runs from +x (0)
            // toward +z (90).
            Fixed64Vector3 f0 = GameUtils.FacingToVec3(0);
            Assert.Equal((Fixed64)1, f0.z);
            Assert.Equal((Fixed64)0, f0.x);
            Fixed64Vector3 f90 = GameUtils.FacingToVec3(90);
            Assert.Equal((Fixed64)1, f90.x);
            Assert.Equal((Fixed64)0, f90.z);
            Assert.Equal((Fixed64)90, GameUtils.Vec3ToFacing(new Fixed64Vector3(2, 0, 0)));
            // The direction (-1, -1) is 180 + 45 = 225 as a facing.
            Assert.Equal((Fixed64)225, GameUtils.Vec3ToFacing(new Fixed64Vector3(-1, 0, -1)));
            Assert.Equal(45, (int)(long)Fixed64.Round(GameUtils.Vec3ToFacing(GameUtils.FacingToVec3(45))));
            // Facing is 90 minus the angle, taken mod 360, so angle 90 gives facing 0.
            Assert.Equal((Fixed64)0, GameUtils.AngleToFacing(90));
            Assert.Equal((Fixed64)90, GameUtils.FacingToAngle(0));
            // (1000, -1000) is angle 315. As a facing that is 90 - 315 + 360 = 135.
            Assert.Equal(315, ILMath.GetAngle(0, 0, 1000, -1000));
        }

        [Fact]
        public void Fixed64KeepsThousandthUnits()
        {
            // Int positions are thousandths of a unit: 7463 is 7.463, and the round trip keeps
            // every digit.
            Fixed64Vector3 pos = GameUtils.IntFloatToFixedPos(7463, -11408);
            Vector3IntFloat back = GameUtils.FixedToIntFloat(pos);
            Assert.Equal(7463, back.x);
            Assert.Equal(-11408, back.z);
            Assert.Equal(7463, (int)(long)(pos.x * (Fixed64)1000));
            Assert.Equal((Fixed64)0.5, (Fixed64)1 / 2);
            Assert.Equal((Fixed64)5, new Fixed64Vector3(3, 0, 4).Magnitude);
            // -2.5 converts to -2, so the cast truncates toward zero.
            Assert.Equal(-2, (int)((Fixed64)(-5) / 2));
            Assert.Equal("-0.25", ((Fixed64)(-0.25)).ToString());
            // Dividing by a Fixed64 zero throws rather than saturating.
            Assert.Throws<DivideByZeroException>(() => (Fixed64)1 / Fixed64.zero);
            // The raw value 1047198 is taken as pi / 3, and its cosine must land within 2 raw
            // units of 0.5.
            Fixed64 cos = FixedMath.Cos(Fixed64.FromRaw(1047198));  // pi / 3
            Assert.True(Fixed64.Abs(cos - (Fixed64)0.5) <= Fixed64.FromRaw(2));
        }

        [Fact]
        public void CollisionShapes()
        {
            // Radii 500 and 1000 with centres 1500 apart just touch, which counts as a collision;
            // at 1501 they do not.
            Assert.True(ILMath.IsCollisionCircleCircle(0, 0, 500, 1500, 0, 1000));
            Assert.False(ILMath.IsCollisionCircleCircle(0, 0, 500, 1501, 0, 1000));
            // Rectangle 4000 along +x by 1000 across, centred at (2000, 0).
            Assert.True(ILMath.IsCollisionCircleRect(3900, 400, 100, 2000, 0, 4000, 1000, 0));
            // The rectangle spans z from -500 to 500, and a circle at z 800 with radius 100
            // reaches down only to 700.
            Assert.False(ILMath.IsCollisionCircleRect(2000, 800, 100, 2000, 0, 4000, 1000, 0));
            // Turned 90, the rectangle runs along +z and spans x from -500 to 500; the circle at x
            // 550 with radius 100 reaches in to 450.
            Assert.True(ILMath.IsCollisionCircleRect(550, 2000, 100, 0, 2000, 4000, 1000, 90));
            // Sector of radius 4000 opening 60 degrees around +z.
            Assert.True(ILMath.IsCollisionCircleSector(0, 3000, 100, 0, 0, 4000, 90, 60));
            Assert.False(ILMath.IsCollisionCircleSector(0, -3000, 100, 0, 0, 4000, 90, 60));
            Assert.False(ILMath.IsCollisionCircleSector(3000, 0, 100, 0, 0, 4000, 90, 60));
            // The centre lies 38.7 degrees from +z, past half of the 60-degree opening, yet it is
            // about 386 from the 30-degree edge, which is less than radius 400.
            Assert.True(ILMath.IsCollisionCircleSector(1600, 2000, 400, 0, 0, 4000, 90, 60));
            // Both square roots floor: 15 gives 3.
            Assert.Equal(3, ILMath.reckon_sqrt(15));
            Assert.Equal(4, ILMath.shift_sqrt(16));
            // 46340² = 2147395600 fits in an int, while 46341² = 2147488281 does not.
            Assert.Equal(46340, ILMath.shift_sqrt(2147483647));
            Assert.Equal(46340, ILMath.reckon_sqrt(2147483647));
        }

        [Fact]
        public void PolygonLimitsValidPositions()
        {
            GameApp game = NewGame(OpenGrid);
            int[,] square = { { 1000, 1000 }, { 5000, 1000 }, { 5000, 5000 }, { 1000, 5000 } };
            // The square runs from (1000, 1000) to (5000, 5000) in thousandths.
            Assert.True(AIMapSvc.IsValidPos(game, GameUtils.IntFloatToFixedPos(3000, 3000), square));
            // A point on the polygon's edge counts as valid.
            Assert.True(AIMapSvc.IsValidPos(game, GameUtils.IntFloatToFixedPos(5000, 3000), square));
            // (6000, 3000) is walkable grid but outside the polygon, so it is invalid.
            Assert.False(AIMapSvc.IsValidPos(game, GameUtils.IntFloatToFixedPos(6000, 3000), square));
            // With no polygon given, a point off the grid, at x -100, is invalid.
            Assert.False(AIMapSvc.IsValidPos(game, GameUtils.IntFloatToFixedPos(-100, 3000)));
        }

        [Fact]
        public void GridFileErrorsAreReported()
        {
            GameApp game = new GameApp();
            // Version 2 is rejected.
            Assert.Throws<FormatException>(() => GridBuilder.ReadFromData(game, Encoding.UTF8.GetBytes("SOGGRID 2\n1 1 1000 0 0\n.\n")));
            // The header says width 2, but the row has one character.
            Assert.Throws<FormatException>(() => GridBuilder.ReadFromData(game, Encoding.UTF8.GetBytes("SOGGRID 1\n2 1 1000 0 0\n.\n")));
            // Only '.' and '#' are accepted as cells.
            Assert.Throws<FormatException>(() => GridBuilder.ReadFromData(game, Encoding.UTF8.GetBytes("SOGGRID 1\n1 1 1000 0 0\nx\n")));
            // CRLF line ends are accepted. A cell size of 500 thousandths reads as 0.5, and the
            // origin is (-1000, 0).
            GridMap map = GridBuilder.ReadFromData(game, Encoding.UTF8.GetBytes("SOGGRID 1\r\n2 1 500 -1000 0\r\n.#\r\n"));
            Assert.Equal((Fixed64)0.5, map.CellSize);
            // IsWalkable takes cell column and row: '.' at column 0 is walkable and '#' at column
            // 1 is blocked.
            Assert.True(map.IsWalkable(0, 0));
            Assert.False(map.IsWalkable(1, 0));
        }

        public class SampleOutput
        {
            /// <summary>
            /// 30000000000 is too large for 32 bits, so the round trip checks that the whole 64-bit
            /// value is kept.
            /// </summary>
            public ulong battleId;
            public uint objId;
            public float rate;
            public long power;
            public List<int> ids = new List<int>();
        }

        [Fact]
        public void SerializeObjRoundTrip()
        {
            // 0.25 is exact as a float, so exact equality after the round trip is reliable.
            SampleOutput o = new SampleOutput { battleId = 30000000000UL, objId = 7, rate = 0.25f, power = 5 };
            o.ids.Add(3);
            string json = SerializeObj.Serialize(o);
            SampleOutput back = SerializeObj.DeSerialize<SampleOutput>(json);
            Assert.Equal(30000000000UL, back.battleId);
            Assert.Equal(7u, back.objId);
            Assert.Equal(0.25f, back.rate);
            Assert.Equal(5L, back.power);
            Assert.Equal(new List<int> { 3 }, back.ids);
            // The instance Serialize call gives the same text as the static one.
            Assert.Equal(json, o.Serialize());
            // A null string deserializes to null.
            Assert.Null(SerializeObj.DeSerialize<SampleOutput>(null));
        }
    }
}
