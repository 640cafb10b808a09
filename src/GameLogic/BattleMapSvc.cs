using ProtoCSClass;
using Sog;

namespace GameLogic
{
    static class BattleMapSvc
    {
        public static long GetDistanceSqr(BattleHero hero1, BattleHero hero2)
        {
            return GetDistanceSqr(hero1.posX, hero1.posZ, hero2.posX, hero2.posZ);
        }

        public static long GetDistance(BattleHero hero1, BattleHero hero2)
        {
            return GetDistance(hero1.posX, hero1.posZ, hero2.posX, hero2.posZ);
        }

        /// <summary>
        /// Squares are taken in long, so the products and their sum do not overflow int.
        /// </summary>
        public static long GetDistanceSqr(int x1, int z1, int x2, int z2)
        {
            long dx = x1 - x2;
            long dz = z1 - z2;
            return dx * dx + dz * dz;
        }

        /// <summary>
        /// Integer square root of the squared distance, in the same units as the coordinates.
        /// </summary>
        public static int GetDistance(int x1, int z1, int x2, int z2)
        {
            return ILMath.reckon_sqrt(GetDistanceSqr(x1, z1, x2, z2));
        }

        /// <summary>
        /// dist is in thousandths of a Fixed64 unit. The full distance is tried first, then steps
        /// of 500 back toward p1, and p1 itself if none is valid. For example, 1700 tries 1700,
        /// 1200, 700, 200 and then p1.
        /// </summary>
        public static Fixed64Vector3 GetPosAlongLine(BattleObj battle, Fixed64Vector3 p1, Fixed64Vector3 p2, int dist)
        {
            Fixed64Vector3 dir = (p2 - p1).Normalized;
            Fixed64Vector3 currPos = p1 + dir * (Fixed64)dist / (Fixed64)1000;
            if (AIMapSvc.IsValidPos(battle._game, currPos, battle.polygonVertex))
            {
                return currPos;
            }

            //从后退500开始找
            dist -= 500;
            for (; dist > 0; dist -= 500)
            {
                currPos = p1 + dir * (Fixed64)dist / (Fixed64)1000;
                if (AIMapSvc.IsValidPos(battle._game, currPos, battle.polygonVertex))
                {
                    return currPos;
                }
            }

            //不存在安全点
            return p1;
        }

        public static void ForceSetPosition(BattleHero hero, Fixed64Vector3 pos)
        {
            hero.MapActor.ForceSetPosition(pos);
            hero.SyncPosFacingFromAIMapActor();
        }

        public static bool IsValidPos(this BattleHero hero, Fixed64Vector3 pos)
        {
            var battle = hero.Battle;

            if (!AIMapSvc.IsValidPos(battle._game, pos, battle.polygonVertex))
            {
                return false;
            }

            return CheckBossSpacePosVaild(hero, pos);
        }

        /// <summary>
        /// While the boss space is open, heroes inside it (directly or through their creator) must
        /// stay within the radius and all others must stay outside. A point exactly on the radius
        /// passes both checks. pos is scaled by 1000 to match centerX and centerZ.
        /// </summary>
        public static bool CheckBossSpacePosVaild(BattleHero hero, Fixed64Vector3 pos)
        {
            var battle = hero.Battle;
            if (battle.booSpace.bOpen)
            {
                //在Boss领域轮廓外的，不允许进入领域
                var distSqr = GetDistanceSqr(battle.booSpace.centerX, battle.booSpace.centerZ,
                    (int) (long) (pos.x * (Fixed64)1000), (int) (long) (pos.z * (Fixed64)1000));
                if (IsInBossSpace(hero) || hero.creator != null && IsInBossSpace(hero.creator))
                {
                    //在领域内
                    return distSqr <= battle.booSpace.radius*battle.booSpace.radius;
                }

                //不在领域内
                return distSqr >= battle.booSpace.radius*battle.booSpace.radius;
            }

            return true;
        }

        public static bool IsInBossSpace(BattleHero hero)
        {
            // A hero counts as inside if it or its creator carries the space buff.
            return hero.Battle.booSpace.bOpen && (
                       hero.GetBuff(hero.Battle.booSpace.buffId) != null
                       || hero.creator != null && hero.creator.GetBuff(hero.Battle.booSpace.buffId) != null
                ); 
        }

        /// <summary>
        /// True when the whole circle of the given radius around pos fits inside the space. For
        /// example, a space radius of 5000 and a radius of 1000 need pos within 4000 of the center.
        /// </summary>
        public static bool IsInBossSpace(BattleObj battle, int radius, Fixed64Vector3 pos)
        {
            if (battle.booSpace.bOpen)
            {
                var distSqr = GetDistanceSqr(battle.booSpace.centerX, battle.booSpace.centerZ,
                    (int) (long) (pos.x * (Fixed64)1000), (int) (long) (pos.z * (Fixed64)1000));
                long dist = battle.booSpace.radius - radius;
                return distSqr <= dist*dist;
            }
            return false;
        }
    }
}
