using Sog;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Builds hero props from the monster and commander tables, and computes race-counter rates in
    /// per mille (1000 = x1).
    /// </summary>
    internal static class BattlePropCalcSvc
    {
        // 根据怪物表和属性表，初始化战斗属性。
        public static void InitMonsterProp(BattleHero hero, MonsterBaseDesc monsterdesc, int featureId, int propId)
        {
            // Order matters: artifact props first, then the table calculation, then BaseSpeed from
            // the monster table last, so the table speed wins. Missing feature or prop config
            // reports InitFetal and leaves props untouched.
            BattleObj battle = hero.Battle;

            if (AIScriptBattle._logLevel<=BattleConst.LLTrace)
            {
                battle.Trace("BattlePropCalcSvc.InitMonsterProp hero {0} featureId {1} propId {2}", hero.DescId, featureId, propId);
            }
            
            MonsterFeatureDesc featureDesc = MonsterFeatureDescMgr.Instance.GetConfig(featureId);
            if (featureDesc == null)
            {
                battle.InitFetal(
                    "BattlePropCalcSvc.InitMonsterProp invalid featureId {0}",
                    featureId);
                return;
            }
            
            MonsterPropDesc playerDesc = MonsterPropDescMgr.Instance.GetConfig(propId);
            if (playerDesc == null)
            {
                battle.InitFetal(
                     "BattlePropCalcSvc.InitMonsterProp invalid propId {0}",
                     propId);
                return;
            }
            
            hero.level = playerDesc.monsterLv;
            // weaponLevel 1 maps to artifact index 0. A weaponLevel of 0 or less adds no artifact
            // props.
            if (playerDesc.weaponLevel-1 >= 0)
            {
                int index = playerDesc.weaponLevel - 1;
                
                HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(monsterdesc.heroId);
                if (heroDesc != null && heroDesc.exclusiveArtifact > 0)
                {
                    ArtifactPart.CalcArtifactProp(
                        ref hero.heroInfo,
                        hero.prop,
                        heroDesc.exclusiveArtifact, 
                        index);
                }
            }
            
            CalculatePlayerPropUtils.CalculateMonsterProp(hero.DescId, featureDesc, playerDesc, 
                    ref hero.prop,monsterdesc.heroId,hero.star);
            
            // 基础速度直接取怪物表
            hero.prop.SetValueNoCheck(CSPropIDType.BaseSpeed, monsterdesc.moveSpeed, true);
        }

        public static void InitCommanderProp(BattleHero hero, CommanderDesc commanderdesc, int featureId, int propId)
        {
            MonsterFeatureDesc featureDesc = MonsterFeatureDescMgr.Instance.GetConfig(featureId);
            if (featureDesc == null)
            {
                hero.Battle.InitFetal(
                    "BattlePropCalcSvc.InitCommanderProp invalid featureId {0}",
                    featureId);
                return;
            }
            
            MonsterPropDesc commanderPropdesc = MonsterPropDescMgr.Instance.GetConfig(propId);
            if (commanderPropdesc == null)
            {
                hero.Battle.InitFetal(
                     "BattlePropCalcSvc.InitCommanderProp invalid propId {0}",
                     propId);
                return;
            }
            
            CalculatePlayerPropUtils.CalculateCommandeProp(featureDesc, commanderPropdesc, ref hero.prop);
        }

        /// <summary>
        /// 获取棋子属性优势克制的伤害
        /// </summary>
        /// <param name="caster">法师施法者.</param>
        /// <param name="target">目标.</param>
        /// <returns>优势克制的伤害.</returns>
        public static long GetRaceCounterDamage(BattleHero caster, BattleHero target)
        {
            // Returns a per-mille damage rate. Counter props apply only when the base rate is
            // above 1000. E.g. base 1200, doRate 100, beRate 200: 1200*1100*800/1000000 = 1056,
            // truncated. A beRate of 1000 or more gives 0 or a negative rate.
            long dmgRate = 1000;
            long doRate = 0;
            long beRate = 0;

            // This caster always deals the neutral rate.
            if (caster.DescId == CommDefine.DmgCalcNpcObjID)
            {
                return dmgRate;
            }

            RaceDamageCounterDesc dmgCounterDesc = RaceDamageCounterDescMgr.Instance.GetConfig((int)caster.race);
            if (dmgCounterDesc == null)
            {
                caster.Battle.Error("BattlePropCalcSvc.GetProfCounter caster {0}-{1} race {2} no Desc",
                    caster.DescId, caster.name, caster.race);
                return dmgRate;
            }

            int tarraceIndex = (int) target.race;
            int arrayLen = dmgCounterDesc.dstRace.Length;
            // A target race outside dstRace falls back to 1000.
            if (tarraceIndex >= 0 && tarraceIndex < arrayLen)
            {
                dmgRate = dmgCounterDesc.dstRace[tarraceIndex].damage;
            }
            else
            {
                TraceLog.Error("BattlePropCalcSvc.GetRaceCounterDamage invalid target race {0}, use default value 1000", tarraceIndex);
            }

            if (dmgRate > 1000)
            {
                doRate = caster.prop.GetValueNoCheck(CSPropIDType.DoProCounterRate);
                beRate = target.prop.GetValueNoCheck(CSPropIDType.BeProCounterRate);
                dmgRate = dmgRate * (1000 + doRate) * (1000 - beRate) / 1000000;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                TraceLog.Trace(
                    "BattlePropCalcSvc.GetRaceCounterDamage caster {0} target {1} dmgRate {2} doRate {3} beRate {4}",
                    caster.objId, target.objId, dmgRate, doRate, beRate);
            }
            
            return dmgRate;
        }
        
        public static int GetRaceCounterCri(RaceType casterRace, RaceType targetRace)
        {
            // Per-mille crit rate from the same table, with no counter props applied. An unknown
            // caster race or out-of-range target race gives 1000.
            int criRate = 1000;
            
            RaceDamageCounterDesc raceCounterDesc = RaceDamageCounterDescMgr.Instance.GetConfig((int)casterRace);
            if (raceCounterDesc == null)
            {
                TraceLog.Error(
                    "BattlePropCalcSvc.GetRaceCounterCri raceCounterDesc src race {0} no Desc",
                    casterRace);
                return criRate;
            }

            int tarraceIndex = (int) targetRace;

            int arrayLen = raceCounterDesc.dstRace.Length;
            if (tarraceIndex >= 0 && tarraceIndex < arrayLen)
            {
                criRate = raceCounterDesc.dstRace[tarraceIndex].cri;
            }
            else
            {
                TraceLog.Error("BattlePropCalcSvc.GetProfCounter invalid target race {0}, use default value 1000", tarraceIndex);
            }

            return criRate;
        }
        
        //预留
        public static long GetHeroPropByDmgType(BattleHero hero, int dmgType, int side)
        {
            // Side 0 reads the add rates, side 1 the reduce rates. dmgType 0 is physical, 1 magic.
            // Any other side or type gives 0.
            if (side == 0)
            {
                switch (dmgType)
                {
                    case 0:
                        return hero.prop.GetValueNoCheck(CSPropIDType.PhysicalRateAdd);
                    case 1:
                        return hero.prop.GetValueNoCheck(CSPropIDType.MagicDmgAddRate);
                }
            }
            else if (side == 1)
            {
                switch (dmgType)
                {
                    case 0:
                        return hero.prop.GetValueNoCheck(CSPropIDType.PhysicalRateRdu);
                    case 1:
                        return hero.prop.GetValueNoCheck(CSPropIDType.MagicDmgReduceRate);
                }
            }

            return 0;
        }
        
        public static void InitStartProp(BattleObj battle, BattleHero hero)
        {
            // Def is snapshotted at this point. Later Def changes do not update it.
            hero.startPropDef = hero.prop.GetValueNoCheck(CSPropIDType.Def);
        }
    }
}
