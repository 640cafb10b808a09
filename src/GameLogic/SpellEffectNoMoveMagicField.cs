using System;
using System.Collections.Generic;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    // 静止不动的法阵
    internal class SpellEffectNoMoveMagicField : SpellEffectMagicField
    {
        /// <summary>
        /// param1 is the monster, param2 the count, param3 the buff, param4 the position rule,
        /// param5 the ring's min radius and param6 its max radius. Survive time comes from the
        /// monster config.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target
            , SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            int monsterId = effectDesc.param1;
            int monsterCount = effectDesc.param2;
            int buffId = effectDesc.param3;
            int posRule = effectDesc.param4;
            int radius = effectDesc.param5;
            int filterType = effectDesc.param6;
            MagicFieldMoveType moveType = MagicFieldMoveType.None;

            MonsterBaseDesc monsterBaseDesc = MonsterBaseDescMgr.Instance.GetConfig(monsterId);

            // An unknown monster id logs an error and summons nothing.
            if (monsterBaseDesc == null)
            {
                battle.Error("SpellEffectNoMoveMagicField.DoEffect error monsterId {0}", monsterId);
                return;
            }

            int surviveTime = monsterBaseDesc.surviveTime;
            int spellLevel = 1;
            int buffTime = 0;
            SpellBuffDesc buffDesc = null;

            // Without a negative addBuff, the buff uses level 1 and buff time 0.
            if (effectDesc.addBuff < 0)
            {
                // 以下字段才有意义
                spellLevel = effectDesc.addBuffLv;
                buffTime = effectDesc.addBuffTime;
            }

            if (buffId > 0)
            {
                buffDesc = SpellBuffSvc.GetBuffDescDynamicLevel(buffId, spellLevel);
            }

            Fixed64Vector3 targetPos = target.MapActor.WorldPos;
            List<Fixed64Vector3> posList = null;

            // posRule 1 scatters fields on a ring around the target. posRule 2 places one field
            // beside the target in the caster-to-target direction. Any other value leaves posList
            // null and ends in the error below.
            if (posRule == 1)
            {
                // 以目标圆心放射状召唤
                posList = GetPosListByRing(battle, caster.MapActor.WorldPos, targetPos, monsterCount, monsterBaseDesc.modelRadius,
                    radius, filterType);
            }
            else if (posRule == 2)
            {
                // 满足距离最远情况的，以目标方向诡异的结算位置
                posList = new List<Fixed64Vector3>();
                int targetDir = (int) (GameUtils.Vec3ToFacing(target.MapActor.WorldPos - caster.MapActor.WorldPos));
                Fixed64Vector3 summonPos = AIHeroMoveSvc.CalcValidPosAroundTarget(caster, target, targetDir);

                posList.Add(summonPos);
            }

            if (posList == null || posList.Count == 0)
            {
                battle.Error("SpellEffectNoMoveMagicField.DoEffect error posRule {0} {1} {2}", posRule, radius,
                    filterType);
                return;
            }

            // Never summons more than monsterCount, and fewer when the ring yields fewer valid
            // spots.
            int realNum = Math.Min(monsterCount, posList.Count);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "SpellEffectNoMoveMagicField.DoEffect monster {0} count {1} {2}", monsterId, monsterCount, posList.Count);
            }

            for (int i = 0; i < realNum; ++i)
            {
                BattleHero summonHero = DoSummonMagicField(battle, caster
                    , posList[i]
                    , targetPos
                    , target
                    , castParam
                    , monsterId
                    , moveType
                    , surviveTime);

                if (summonHero != null && buffDesc != null)
                {
                    SpellBuffCreator.CreateBuff(battle, caster, summonHero, buffId, buffDesc.level, 1, buffTime
                        , castParam, hitIdx);
                }
            }
        }

        /// <summary>
        /// This position overload supports only posRule 1, and each field's target is the caster
        /// itself.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, int posX
            , int posZ, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            int monsterId = effectDesc.param1;
            int monsterCount = effectDesc.param2;
            int buffId = effectDesc.param3;
            int posRule = effectDesc.param4;
            int radius = effectDesc.param5;
            int filterType = effectDesc.param6;
            MagicFieldMoveType moveType = MagicFieldMoveType.None;

            MonsterBaseDesc monsterBaseDesc = MonsterBaseDescMgr.Instance.GetConfig(monsterId);

            if (monsterBaseDesc == null)
            {
                battle.Error("SpellEffectNoMoveMagicField.DoEffect error monsterId {0}", monsterId);
                return;
            }

            int surviveTime = monsterBaseDesc.surviveTime;
            int spellLevel = 1;
            int buffTime = 0;
            SpellBuffDesc buffDesc = null;

            if (effectDesc.addBuff < 0)
            {
                // 以下字段才有意义
                spellLevel = effectDesc.addBuffLv;
                buffTime = effectDesc.addBuffTime;
            }

            if (buffId > 0)
            {
                buffDesc = SpellBuffSvc.GetBuffDescDynamicLevel(buffId, spellLevel);
            }

            Fixed64Vector3 targetPos = GameUtils.IntFloatToFixedPos(posX, posZ);
            List<Fixed64Vector3> posList = null;

            if (posRule == 1)
            {
                // 以目标圆心放射状召唤
                posList = GetPosListByRing(battle, caster.MapActor.WorldPos, targetPos, monsterCount, monsterBaseDesc.modelRadius, radius, filterType);
            }

            if (posList == null || posList.Count == 0)
            {
                battle.Error("SpellEffectNoMoveMagicField.DoEffect error posRule {0} {1} {2}", posRule, radius, filterType);
                return;
            }

            int realNum = Math.Min(monsterCount, posList.Count);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                BattleLogExtension.Trace(battle, "SpellEffectNoMoveMagicField.DoEffect monster {0} count {1} {2}", monsterId, monsterCount, posList.Count);
            }

            for (int i = 0; i < realNum; ++i)
            {
                BattleHero summonHero = DoSummonMagicField(battle, caster
                    , posList[i]
                    , targetPos
                    , caster
                    , castParam
                    , monsterId
                    , moveType
                    , surviveTime);

                if (summonHero != null && buffDesc != null)
                {
                    SpellBuffCreator.CreateBuff(battle, caster, summonHero, buffId, buffDesc.level, 1, buffTime
                        , castParam, hitIdx);
                }
            }
        }

        /// <summary>
        /// Returns null for a non-positive totalNum. The ring draws from battle.Random, so changing
        /// the number or order of draws changes every later random result in the battle.
        /// </summary>
        public static List<Fixed64Vector3> GetPosListByRing(BattleObj battle, Fixed64Vector3 casterPos, Fixed64Vector3 centerPos, int totalNum,
            int checkRadius, int minRadius, int maxRadius)
        {
            if (totalNum <= 0)
            {
                return null;
            }

            List<Fixed64Vector3> resultList = new List<Fixed64Vector3>();
            List<Fixed64Vector3> fullCheckList = new List<Fixed64Vector3>();
            int minStartIdx = 0;

            Fixed64Vector3 dir = centerPos - casterPos;

            // When the caster stands on the centre, the direction is zero and the far point along
            // it is skipped.
            if (!dir.IsZero())
            {
                // 查看最近的点
                Fixed64Vector3 maxRadiusPos = centerPos + dir.Normalized * maxRadius / 1000;

                if (AIMapSvc.IsValidPos(battle._game, maxRadiusPos, battle.polygonVertex))
                {
                    resultList.Add(maxRadiusPos);
                    fullCheckList.Add(maxRadiusPos);
                    ++minStartIdx;
                }
            }

            // Twelve candidate directions 30 degrees apart share one random offset. Each candidate
            // also gets its own random radius between minRadius and maxRadius.
            int offsetDeg = battle.Random.Next(30);

            for (int i = 0; i < 360; i += 30)
            {
                Fixed64Vector3 eachDir = GameUtils.FacingToVec3((((i + offsetDeg) % 360)));
                int eachRadius = battle.Random.Next(minRadius, maxRadius);
                Fixed64Vector3 eachPos = centerPos + eachDir * eachRadius / 1000;
                bool checkResult = false;

                // A candidate is rejected if it lies closer than 2 * checkRadius to any accepted
                // point, compared squared in thousandths. With checkRadius 500, points must be at
                // least 1000 apart.
                for (int j = 0; j < fullCheckList.Count; j++)
                {
                    if (BattleMapSvc.GetDistanceSqr((int) (eachPos.x * 1000), (int) (eachPos.z * 1000),
                        (int) (fullCheckList[j].x * 1000),
                        (int) (fullCheckList[j].z * 1000)) < checkRadius * checkRadius * 4)
                    {
                        checkResult = true;
                        break;
                    }
                }

                if (!checkResult && AIMapSvc.IsValidPos(battle._game, eachPos, battle.polygonVertex))
                {
                    fullCheckList.Add(eachPos);
                }
            }

            //最终确定数目了
            if (fullCheckList.Count <= totalNum)
            {
                return fullCheckList;
            }

            // The far point, when present, sits at index 0 and is always kept. minStartIdx stops
            // the random picks from drawing it again.
            while (resultList.Count < totalNum && fullCheckList.Count > minStartIdx)
            {
                int randIdx = battle.Random.Next(minStartIdx, fullCheckList.Count - 1);

                resultList.Add(fullCheckList[randIdx]);
                fullCheckList.RemoveAt(randIdx);
            }

            return resultList;
        }
    }
}
