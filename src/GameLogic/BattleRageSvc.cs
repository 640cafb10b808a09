using System;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// Rage lives in hero props. Only ZhenQi maps to props; every other type maps to None.
    /// </summary>
    internal static class BattleRageSvc
    {
        // 怒气类型到值属性Id的映射
        public static CSPropIDType GetValuePropId(RageType rageType)
        {
            switch (rageType)
            {
                case RageType.ZhenQi: return CSPropIDType.ZhenQi;
                default: break;
            }

            return CSPropIDType.None;
        }

        // 怒气类型到最大值属性Id的映射
        public static CSPropIDType GetMaxPropId(RageType rageType)
        {
            switch (rageType)
            {
                case RageType.ZhenQi: return CSPropIDType.ZhenQiMax;
                default: break;
            }

            return CSPropIDType.None;
        }

        public static long GetRageValue(BattleHero hero, RageType rageType)
        {
            CSPropIDType propId = GetValuePropId(rageType);
            return hero.GetProp(propId);
        }

        public static long GetRageMax(BattleHero hero, RageType rageType)
        {
            CSPropIDType propId = GetMaxPropId(rageType);
            return hero.GetProp(propId);
        }
        
        /// <summary>
        /// Per mille, e.g. 30 of 120 gives 250. A max of 0 or less gives 0.
        /// </summary>
        public static int GetRageRate(BattleHero hero, RageType rageType)
        {
            long nowValue = GetRageValue(hero, rageType);
            long valueMax = GetRageMax(hero, rageType);
            if (valueMax <= 0)
            {
                return 0;
            }

            return (int) (nowValue * 1000 / valueMax);
        }
        
        //战斗开始时运用的
        public static void SetRageMax(BattleHero hero, RageType rageType, long valueMax)
        {
            CSPropIDType propId = GetValuePropId(rageType);
            CSPropIDType propMaxId = GetMaxPropId(rageType);
            if (!HeroProp.IsValidProp(propId) || !HeroProp.IsValidProp(propMaxId))
            {
                TraceLog.Error("BattleRageSvc.SetRageMax propId error type:{0}", (int)rageType);
                return;
            }
            
            long nowValue = hero.GetProp(propId);
            long oldMax = hero.GetProp(propMaxId);
            if (oldMax > 0 && AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                TraceLog.Trace("BattleRageSvc.SetRageMax max cover type:{0} old:{1} new:{2}", (int)rageType, oldMax, valueMax);
            }

            hero.SetProp(propMaxId, valueMax);

            if (nowValue > valueMax)
            {
                hero.SetProp(propId, valueMax);
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    TraceLog.Trace("BattleRageSvc.SetRageMax max change less nowValue type:{0} old:{1} new:{2}", (int)rageType, nowValue, valueMax);
                }
            }

            if (AIScriptBattle.needJsonOutput)
            {
                RageChangeOutput re = new RageChangeOutput();
                re.heroObjId = hero.objId;
                re.rageType = (int)rageType;
                re.oldRage = nowValue;
                re.newRage = hero.GetProp(propId);
                re.maxRage = valueMax;
                
                hero.Battle.NotifyOutput(BattleIOType.HeroRageChange, SerializeObj.Serialize(re));
            }
        }
        
        /// <summary>
        /// Clamps only in the direction of the change: a gain is capped at max, a loss at 0. E.g.
        /// now 80, max 100, +50 gives 100 with realChg 20. Now 30, -50 gives 0 with realChg -30.
        /// Output and events carry realChg, not chgValue.
        /// </summary>
        public static void ChangeRage(BattleHero hero, long chgValue, RageType rageType)
        {
            if (chgValue == 0)
            {
                return;
            }

            CSPropIDType propId = GetValuePropId(rageType);
            CSPropIDType propMaxId = GetMaxPropId(rageType);
            if (!HeroProp.IsValidProp(propId) || !HeroProp.IsValidProp(propMaxId))
            {
                return;
            }

            long nowValue = hero.GetProp(propId);

            long newValue = nowValue + chgValue;
            long maxValue = hero.GetProp(propMaxId);
            if (chgValue < 0)
            {
                newValue = Math.Max(newValue, 0);
            }
            else
            {
                newValue = Math.Min(newValue, maxValue);
            }
            
            long realChg = newValue - nowValue;
            if (realChg == 0)
            {
                // No effective change means no prop write, no output and no buff event.
                return;
            }

            hero.SetProp(propId, newValue);
            BattleObj battle = hero.Battle;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BattleRageSvc.ChangeRage battle {0} hero {1} value {2} old {3} new {4} max {5} type {6}",
                    battle.BattleId, hero.objId, realChg, nowValue, newValue, maxValue, rageType);
            }

            if (AIScriptBattle.needJsonOutput)
            {
                RageChangeOutput re = new RageChangeOutput();
                re.heroObjId = hero.objId;
                re.rageType = (int)rageType;
                re.rageChg = realChg;
                re.oldRage = nowValue;
                re.newRage = newValue;
                re.maxRage = maxValue;

                battle.NotifyOutput(BattleIOType.HeroRageChange, SerializeObj.Serialize(re));
            }

            // Raised last, after the prop is written, so handlers see the new value.
            SpellBuffEvent.OnChangeRage(battle, hero, rageType, realChg);
        }
    }
}
