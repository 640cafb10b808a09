using System;
using System.Diagnostics;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// Timing routines for code running in the hot-update module. Results are written to the debug
    /// log.
    /// </summary>
    static class ILRuntimeTest
    {
        static int[] p1 = new int[] { 41, 18467, 6334, 26500, 19169, 15724, 11478, 29358, 26962, 5705, };
        static int[] p2 = new int[] { 28145, 23281, 16827, 9961, 491, 2995, 11942, 4827, 5436, 2391, };
        static string[] p3 = new string[] {
                "hello", "world", "foo", "bar", "func",
                "action", "predicate", "static", "ILRuntimeTest", "Update" };
        static int[] p4 = new int[] { 21726, 14771, 11538, 1869, 19912, 25667, 26299, 17035, 9894, 28703, };

        static string FormatLog(string strFormat, params object[] argvList)
        {
            return null;
        }

        /// <summary>
        /// Runs 10×10×10×10 = 10,000 iterations per call. Each index stays within its 10-entry
        /// table.
        /// </summary>
        public static void Log(bool log)
        {
            for (int i1 = 0; i1 < 10; ++i1)
                for (int i2 = 0; i2 < 10; ++i2)
                    for (int i3 = 0; i3 < 10; ++i3)
                        for (int i4 = 0; i4 < 10; ++i4)
                        {
                            if (log)
                            {
                                // Each call builds a params object[] and boxes three ints.
                                // Comparing TestLog with TestNoLog therefore shows the cost of the
                                // call and its arguments.
                                FormatLog("ILRuntimeTest.Log2 param1 {0} param2 {1} param3 {2} param4 {3}",
                                    p1[i1], p2[i2], p3[i3], p4[i4]);
                            }
                        }
        }

        /// <summary>
        /// Makes round × 10,000 FormatLog calls.
        /// </summary>
        public static void TestLog(int round)
        {
            for (int i = 0; i < round; ++i)
            {
                Log(true);
            }
        }
        public static void TestNoLog(int round)
        {
            for (int i = 0; i < round; ++i)
            {
                Log(false);
            }
        }



        /// <summary>
        /// Trial division up to n-1. For n below 2 the loop never runs and the result is true.
        /// primes starts at 2, so it is unaffected.
        /// </summary>
        public static bool isprime(int n)
        {
            for (int x = 2; x <= n - 1; x++)
            {
                if (n % x == 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Counts the primes in [2, n]. For example, n = 10 gives 4 (2, 3, 5, 7). The cost grows
        /// roughly with n squared.
        /// </summary>
        public static int primes(int n)
        {
            int count = 0;
            for (int i = 2; i <= n; i++)
            {
                if (isprime(i))
                    count++;
            }
            return count;
        }

        public static void TestPrimes(int times, int n)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            for (int i = 0; i < times; ++i)
            {
                primes(n);
            }
            sw.Stop();
            // Integer division gives the average ms per run with the fraction dropped. times = 0
            // throws DivideByZeroException.
            TraceLog.Debug("IL primes loop {0} ", sw.ElapsedMilliseconds / times);
        }


        /// <summary>
        /// Times each square root over 1,000,000 calls with the same input 4. (int)Math.Sqrt(4) is
        /// 2, so the first two results can be checked against it.
        /// </summary>
        public static void TestMath()
        {
            Stopwatch sw = new Stopwatch();
            long num1 = 4;
            int result1 = 0;
            sw.Restart();
            for (int i = 0; i < 1000 * 1000; ++i)
            {
                result1 = ILMath.reckon_sqrt(num1);
            }
            sw.Stop();
            TraceLog.Debug("reckon_sqrt result {0} time {1}", result1, sw.ElapsedMilliseconds);

            sw.Restart();
            for (int i = 0; i < 1000 * 1000; ++i)
            {
                result1 = ILMath.shift_sqrt(num1);
            }
            sw.Stop();
            TraceLog.Debug("shift_sqrt result {0} time {1}", result1, sw.ElapsedMilliseconds);

            sw.Restart();
            for (int i = 0; i < 1000 * 1000; ++i)
            {
                result1 = (int)Math.Sqrt(num1);
            }
            sw.Stop();
            TraceLog.Debug("Math.Sqrt result {0} time {1}", result1, sw.ElapsedMilliseconds);
        }

        // 突然技能没释放，argc = 8, argv[8] = 32 ，因为IsCollisionCircleSector里1.0f.ToInt()结果为0
        // 4.0f.ToInt()为10，即(int)*512被理解为(int)*(1.0f);
        public static void TestSectorBug()
        {
            // Fixed positions and ranges that reproduce the case in the comment above.
            int selfPosX = 7463;
            int selfPosZ = 11408;
            int skillRange = 900;
            int targetPosX = 7765;
            int targetPosZ = 9015;
            int skillRangeSector = 4000;
            int skillRangeSectorAngle = 50;
            int battleAttrId = 80;

            // Sweeps the sector angle from 49 to 60. Return values are discarded, so the sweep
            // only exercises each call.
            skillRangeSectorAngle = 49;
            ILMath.IsCollisionCircleSector(selfPosX, selfPosZ, skillRange, targetPosX, targetPosZ, skillRangeSector, skillRangeSectorAngle, battleAttrId);
            skillRangeSectorAngle = 50;
            ILMath.IsCollisionCircleSector(selfPosX, selfPosZ, skillRange, targetPosX, targetPosZ, skillRangeSector, skillRangeSectorAngle, battleAttrId);
            skillRangeSectorAngle = 51;
            ILMath.IsCollisionCircleSector(selfPosX, selfPosZ, skillRange, targetPosX, targetPosZ, skillRangeSector, skillRangeSectorAngle, battleAttrId);
            skillRangeSectorAngle = 52;
            ILMath.IsCollisionCircleSector(selfPosX, selfPosZ, skillRange, targetPosX, targetPosZ, skillRangeSector, skillRangeSectorAngle, battleAttrId);
            skillRangeSectorAngle = 53;
            ILMath.IsCollisionCircleSector(selfPosX, selfPosZ, skillRange, targetPosX, targetPosZ, skillRangeSector, skillRangeSectorAngle, battleAttrId);
            skillRangeSectorAngle = 54;
            ILMath.IsCollisionCircleSector(selfPosX, selfPosZ, skillRange, targetPosX, targetPosZ, skillRangeSector, skillRangeSectorAngle, battleAttrId);
            skillRangeSectorAngle = 55;
            ILMath.IsCollisionCircleSector(selfPosX, selfPosZ, skillRange, targetPosX, targetPosZ, skillRangeSector, skillRangeSectorAngle, battleAttrId);
            skillRangeSectorAngle = 56;
            ILMath.IsCollisionCircleSector(selfPosX, selfPosZ, skillRange, targetPosX, targetPosZ, skillRangeSector, skillRangeSectorAngle, battleAttrId);
            skillRangeSectorAngle = 57;
            ILMath.IsCollisionCircleSector(selfPosX, selfPosZ, skillRange, targetPosX, targetPosZ, skillRangeSector, skillRangeSectorAngle, battleAttrId);
            skillRangeSectorAngle = 58;
            ILMath.IsCollisionCircleSector(selfPosX, selfPosZ, skillRange, targetPosX, targetPosZ, skillRangeSector, skillRangeSectorAngle, battleAttrId);
            skillRangeSectorAngle = 59;
            ILMath.IsCollisionCircleSector(selfPosX, selfPosZ, skillRange, targetPosX, targetPosZ, skillRangeSector, skillRangeSectorAngle, battleAttrId);
            skillRangeSectorAngle = 60;
            ILMath.IsCollisionCircleSector(selfPosX, selfPosZ, skillRange, targetPosX, targetPosZ, skillRangeSector, skillRangeSectorAngle, battleAttrId);
        }
    }
}
