using Sog;
using ProtoCSClass;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameLogic
{
    /// <summary>
    /// x and z are in millimetres. r counts only when setRatation is true, which only the
    /// three-argument constructor sets.
    /// </summary>
    class SummomPosObj
    {
        public int x; //坐标x，单位毫米
        public int z; //坐标z，单位毫米
        public int r; //阵法方向偏移
        public bool setRatation;

        public SummomPosObj(int posX, int posZ)
        {
            setRatation = false;
            this.x = posX;
            this.z = posZ;
        }

        public SummomPosObj(int posX, int posZ, int posR)
        {
            setRatation = true;
            this.x = posX;
            this.z = posZ;
            this.r = posR;
        }
    }

    class SpellEffectSummon : SpellEffectBase
    {
        // 召唤 param1: 召唤怪物ID param2: 召唤数量 param3: 召唤特性ID param4: 初始属性ID  param5: 召唤点id param6: 同时存在最大数量
        public override void DoEffect(
            BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Summons at the target's position on the caster's own side.
            DoSummon(battle, caster, hitIdx,
                desc.param1, desc.param2, desc.param3, desc.param4, desc.param5, desc.param6,
                caster.initSide, target.posX, target.posZ);
        }

        public override void DoEffect(
            BattleObj battle, BattleHero caster, int posX, int posZ,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            DoSummon(battle, caster, hitIdx,
                desc.param1, desc.param2, desc.param3, desc.param4, desc.param5, desc.param6,
                caster.initSide, posX, posZ);
        }

        public static void DoSummon(
            BattleObj battle, BattleHero caster, int hitIdx,
            int monsterId, int count, int featureId, int propId, int posGroupId, int maxCount, int side, int posX, int posZ)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectSummon.DoSummon caster {0}-{1} pos {2}-{3} count {4}", caster.objId, caster.DescId, posX, posZ, count);
            }

            MonsterBaseDesc monsterdesc = MonsterBaseDescMgr.Instance.GetConfig(monsterId);
            // A missing monster config or a count of 0 or less logs an error and summons nothing.
            if (monsterdesc == null || count <= 0)
            {
                battle.Error("SpellEffectSummon.DoSummon invalid monster descId {0} count {1}", monsterId, count);
                return;
            }

            // This runs before creating, so new summons are never removed. Example: 3 alive,
            // summon 2, max 4 gives 1 removed.
            if (maxCount > 0)
            {
                DeleteSummon(battle, caster, monsterId, count, maxCount);
            }

            List<SummomPosObj> posList = null;
            // With posGroupId 0 every summon goes to posX/posZ. The group is looked up by the
            // caster's side.
            if (posGroupId > 0)
            {
                MainlandPosGroupDesc desc = MainlandPosGroupDescMgr.Instance.GetConfig(posGroupId, caster.initSide);
                posList = GetPosListByDesc(caster, desc, monsterdesc.modelRadius, count);
            }

            for (int i = 0; i < count; i++)
            {
                int x = posX;
                int z = posZ;
                int r = 0;
                // Summons of a side-2 caster face 180 by default; a point with its own facing
                // overrides this.
                if (caster.initSide == 2)
                {
                    r = 180;
                }

                // If the list is shorter than count, the remaining summons fall back to posX/posZ.
                if (posList != null && posList.Count > i)
                {
                    x = posList[i].x;
                    z = posList[i].z;

                    if (posList[i].setRatation)
                    {
                        r = posList[i].r;
                    }
                }

                // side may differ from caster.initSide, but facing and the position group still
                // follow the caster's side.
                BattleHero soldier = CreateMonster(battle, caster, side, monsterdesc, featureId, propId, x, z, r);

                // 召唤怪物可以触发登场效果
                if (soldier != null)
                {
                    // A summon that failed to create gets no entry passives.
                    BattleHeroSvc.HeroCastPassiveSpell(battle, soldier);
                }
            }
        }

        public static BattleHero CreateMonster(BattleObj battle, BattleHero caster,
            int side, MonsterBaseDesc monsterdesc, int featureId, int propId, int posX, int posZ, int rotation)
        {
            // -1 means the summon takes the caster's prop config.
            if (propId == -1)
            {
                propId = caster.propConfigId;
            }

            BattleHero hero = BattleInitSvc.CreateMonster(battle, monsterdesc.monsterBaseId,
                featureId, propId, side, posX, posZ, rotation, caster);
            if (hero == null)
            {
                battle.Error("SpellEffectSummon.CreateMonster create monster fail");
                return null;
            }

            // The hero enters the map before it is linked to the caster and announced.
            battle.HeroEnterMap(hero);

            hero.creator = caster;
            hero.heroInfo.LineupPos = caster.heroInfo.LineupPos;
            // caster.summons is the list DeleteSummon counts against the max.
            caster.summons.Add(hero);

            // 召唤生物加入战场
            BattleIOSvc.OnHeroEnterOne(battle, hero);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectSummon.CreateMonster succ, hero {0}-{1} pos {2} {3}",
                    hero.objId, hero.DescId, posX, posZ);
            }

            return hero;
        }

        public static void DeleteSummon(BattleObj battle, BattleHero creator, int descId, int summonNum, int totalNum)
        {
            // Only living summons with the same descId count. Example: 3 alive + 2 new - max 4 = 1
            // to remove.
            int deleteNum = creator.summons.Count(h => h.DescId == descId && !h.IsDead()) + summonNum - totalNum;
            if (deleteNum <= 0)
            {
                return;
            }

            int deleteCount = 0;
            // Walks the list in order, so the earliest entries go first, until deleteNum are
            // removed.
            for (int i = 0; i < creator.summons.Count; i++)
            {
                BattleHero hero = creator.summons[i];
                if (hero.DescId == descId && !hero.IsDead())
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("SpellEffectSummon.DeleteSummon caster {0} summon {1}", creator.objId, hero.objId);
                    }

                    BattleHeroSvc.RemoveHero(hero, HeroDieReson.SKillRemove);
                    deleteCount += 1;
                    if (deleteCount >= deleteNum)
                    {
                        break;
                    }
                }
            }
        }

        // 通过建模半径、召唤数量以及出生点表计算出可用的坐标列表
        public static List<SummomPosObj> GetPosListByDesc(BattleHero caster, MainlandPosGroupDesc posG, int modelRadius,
            int count)
        {
            // A null result makes DoSummon use the given point for every summon.
            if (posG == null || count <= 0) return null;
            PosGroupRule rule = (PosGroupRule)posG.type;
            switch (rule)
            {
                case PosGroupRule.PointPos:// 出生点召唤生物（固定点）：坐标
                    return GetPosListPointPos(caster, posG, modelRadius, count);
                // Forward uses the caster's facing; the back sector adds 180.
                case PosGroupRule.ForwardSectorRandom:
                    return GetPosListSectorRandom(caster, posG, 0, modelRadius, count);
                case PosGroupRule.PointPosAndFacing:
                    return GetPosListPointPosAndFacing(caster, posG, modelRadius, count);
                case PosGroupRule.BackSectorRandom:
                    return GetPosListSectorRandom(caster, posG, 180, modelRadius, count);
                case PosGroupRule.RelativeToCasterOffset:
                    return GetPosListRelativeToCasterOffset(caster, posG, modelRadius, count);
                default:
                    caster.Battle.Error("SpellEffectSummon.GetPosListByDesc error rule {0}", posG.type);
                    break;
            }

            return null;
        }

        // 固定点召唤生物（固定点）：坐标数组
        public static List<SummomPosObj> GetPosListPointPos(BattleHero caster, MainlandPosGroupDesc posG,
            int modelRadius, int count)
        {
            List<SummomPosObj> posList = new List<SummomPosObj>();
            // All configured points are returned whatever count and modelRadius are; DoSummon uses
            // the first count. posZ must be at least as long as posX.
            for (int i = 0; i < posG.posX.Length; i++)
            {
                posList.Add(new SummomPosObj(posG.posX[i], posG.posZ[i]));
            }
            return posList;
        }

        // 固定点召唤生物（固定点）：坐标与朝向数组
        public static List<SummomPosObj> GetPosListPointPosAndFacing(BattleHero caster, MainlandPosGroupDesc posG,
            int modelRadius, int count)
        {
            List<SummomPosObj> posList = new List<SummomPosObj>();
            for (int i = 0; i < posG.posX.Length; i++)
            {
                posList.Add(new SummomPosObj(posG.posX[i], posG.posZ[i], posG.posR[i]));
            }
            return posList;
        }

        // 以召唤者为中心，召唤者朝向作为偏移量，ToAngle + facingOffset为终止角度，ToAngle - facingOffset为起始角度，以起始角度和终止角度组成的扇形作为召唤区域-以0.5单位为距离的格子来分区蜘蛛网格——某个半径范围内（min-max）的点
        public static List<SummomPosObj> GetPosListSectorRandom(BattleHero caster, MainlandPosGroupDesc posG,
            int facingOffset, int modelRadius, int count)
        {
            List<SummomPosObj> posList = new List<SummomPosObj>();
            List<SummomPosObj> samePosList = new List<SummomPosObj>();

            // Rays run from -randomAngle to +randomAngle inclusive. Example: randomAngle 60 gives
            // 5 rays at -60, -30, 0, 30, 60.
            int per = 30; //以召唤者正面为0°  每个召唤生物之间间隔的角度
            // The radial step is 0.5 world units, i.e. 500 mm.
            Fixed64 modelR = (Fixed64)500 / (Fixed64)1000;
            int minRadius = posG.randomMinRadius; //召唤区域内最小半径
            // The search never starts inside the caster's model.
            if (caster.ModelRadius > minRadius)
            {
                minRadius = caster.ModelRadius;
                //当召唤者的模型半径大于召唤区域内最小半径的时候，以召唤者的模型半径为最小半径
            }

            // Config radii are in mm; dividing by 1000 gives world units.
            Fixed64 maxRadius = (Fixed64)posG.randomMaxRadius / 1000; //召唤区域内最大半径
            int minAngle = -posG.randomAngle; //施法者的正面最小角度
            for (int facing = minAngle; facing <= posG.randomAngle; facing += per)
            {
                Fixed64Vector3 unit_dir =
                    GameUtils.FacingToVec3((Fixed64)((caster.facing + facingOffset + 360 + facing) % 360));
                Fixed64 curRadius = (Fixed64)minRadius / 1000;
                while (curRadius <= maxRadius)
                {
                    Fixed64Vector3 pos = caster.MapActor.WorldPos + curRadius * unit_dir;
                    // Only spots where a model of the summon's radius can stand are kept.
                    if (AIHeroMoveSvc.PosValidCanStand(caster.Battle, modelRadius, pos))
                    {
                        if (posG.isCasterFacing == 1)
                        {
                            //朝向施法者朝向
                            samePosList.Add(new SummomPosObj((int)(long)(pos.x * (Fixed64)1000), (int)(long)(pos.z * (Fixed64)1000),
                                caster.facing));
                        }
                        else
                        {
                            samePosList.Add(new SummomPosObj((int)(long)(pos.x * (Fixed64)1000), (int)(long)(pos.z * (Fixed64)1000)));
                        }
                    }

                    curRadius += modelR;
                }
            }

            //如果扇形网格区域内可用的格子大于count，那么随机挑选count数量可用格子
            if (samePosList.Count <= count)
            {
                // With count or fewer candidates, all are used; missing ones fall back in
                // DoSummon.
                posList = samePosList;
            }
            else
            {
                // Picks are without replacement, so no spot is used twice.
                while (count-- > 0 && samePosList.Count > 0)
                {
                    int tmp = caster.Battle.Random.Next(samePosList.Count - 1);
                    posList.Add(samePosList[tmp]);
                    samePosList.RemoveAt(tmp);
                }
            }

            return posList;
        }

        // 根据召唤者的位置和朝向，将配置的相对偏移旋转后计算召唤坐标
        public static List<SummomPosObj> GetPosListRelativeToCasterOffset(BattleHero caster, MainlandPosGroupDesc posG,
            int modelRadius, int count)
        {
            List<SummomPosObj> posList = new List<SummomPosObj>();

            // ILMath results are treated as scaled by 1000, hence the /1000 below. Facing 0 gives
            // angle 360, with sin 0 and cos 1000, so offsets are unchanged.
            int offsetAngle = 360 - caster.facing;
            int sin = ILMath.Sin(offsetAngle);
            int cos = ILMath.Cos(offsetAngle);

            for (int i = 0; i < posG.posX.Length; i++)
            {
                int offsetX = posG.posX[i];
                int offsetZ = posG.posZ[i];

                int movedx = (offsetX * cos - offsetZ * sin) / 1000;
                int movedz = (offsetX * sin + offsetZ * cos) / 1000;

                // The rotated offsets, in mm, are added to the caster's position.
                int finalX = movedx + caster.posX;
                int finalZ = movedz + caster.posZ;

                if (posG.isCasterFacing == 1)
                {
                    //朝向施法者朝向
                    posList.Add(new SummomPosObj(finalX, finalZ, caster.facing));
                }
                else
                {
                    posList.Add(new SummomPosObj(finalX, finalZ));
                }
            }

            return posList;
        }
    }
}
