using System.Collections.Generic;
using Sog;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 2v2脚本
    /// </summary>
    class ScriptMainlandSmall : ScriptMainlandBase
    {
        public ScriptMainlandSmall()
        {
            _OnBattleInit = OnBattleInit;
            _OnHeroDie = OnHeroDie;
            _GetBattleFinishType = GetBattleFinishType;
            _OnDoHurt = OnDoHurt;
            _OnHurt = OnHurt;
            _OnMonsterInit = OnMonsterInit;
        }

        public int OnBattleInit(BattleObj battle)
        {
            // Each side-A hero gains 100 * 10000 = 1000000 base max HP and starts at that HP. The
            // average level uses integer division: levels 10 and 11 give 10. An empty team gives
            // 0.
            int avgLevel = 0;
            foreach (BattleHero hero in battle.herosA)
            {
                avgLevel += hero.level;
                hero.AddProp(CSPropIDType.BaseHpMax, 100 * 10000);
                hero.SetHp(100 * 10000);
            }
            //有可能是空队伍(清野阵)
            if (battle.herosA.Count > 0)
            {
                avgLevel /= battle.herosA.Count;
            }
            // Every creature, side A included, takes the average level. Non-active spells whose
            // categoryParam is not 1 get a cooldown of 10000000.
            foreach (BattleHero hero in battle.creatures)
            {
                foreach (var spell in hero.spellList)
                {
                    if (!BattleSpellSvc.IsActiveSpell(spell))
                    {
                        if (spell.categoryParam != 1)
                        {
                            spell.cd = 1000 * 10000;
                        }
                    }
                }
                hero.level = avgLevel;
            }
            return 0;
        }

        /// <summary>
        /// With fewer than two side-2 creatures this always returns branch 0. Otherwise it returns
        /// a random value from 0 to count inclusive: count 3 gives 0 to 3.
        /// </summary>
        public int OnMonsterInit(BattleObj battle, int monsterId, Vector3IntFloat pos)
        {
            int count = 0;
            foreach (BattleHero creature in battle.creatures)
            {
                if (creature.initSide == 2)
                {
                    count++;
                }
            }
            int branch = 0;
            if (count < 2)
            {
                branch = 0;
            }
            else
            {
                branch = battle.Random.Next(count + 1);
            }
            // Only branch 0 shifts pos.x, by -49 to +50.
            if (branch == 0)
            {
                pos.x += 50 - battle.Random.Next(100);
            }
            return branch;
        }

        /// <summary>
        /// Each side-2 death spawns from 0 to (filled slots minus living enemies) new monsters. It
        /// spawns at least 1 when at most one enemy is alive. With 4 filled slots and 1 alive,
        /// Next(4) gives 0 to 3, and a 0 is raised to 1.
        /// </summary>
        public int OnHeroDie(BattleObj battle, BattleHero hero, BattleHero caster, SpellCastParam castParam, int hitIdx)
        {
            if (hero.initSide != 2)
            {
                return 0;
            }
            int avgLevel = 0;
            foreach (BattleHero each in battle.herosA)
            {
                avgLevel += each.level;
            }
            //有可能是空队伍
            if (battle.herosA.Count > 0)
            {
                avgLevel /= battle.herosA.Count;
            }
            MainlandSpawnDesc descMainland = MainlandSpawnDescMgr.Instance.GetConfig(battle.MainlandId);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("ScriptMainlandSmall.OnHeroDie hero {0} caster {1}", hero.DescId, caster.DescId);
            }
            MainlandLineposDesc mainlandPoit = MainlandLineposDescMgr.Instance.GetConfig(battle.mainlandLineposDescId);
            int linePosCount = 0;
            for (int lineposIndex = 0; lineposIndex < descMainland.monster_id.Length; lineposIndex++)
            {
                if (descMainland.monster_id[lineposIndex] != 0)
                {
                    linePosCount++;
                }
            }
            //防止出现只剩自己死后招出十几个怪
            int enemyAlive = 0;
            foreach (BattleHero each in battle.herosB)
            {
                if (!each.isDead)
                {
                    enemyAlive++;
                }
            }
            int randomCount = battle.Random.Next(linePosCount - enemyAlive + 1);
            if (enemyAlive <= 1 && randomCount == 0)
            {
                randomCount = 1;
            }
            // One 50/50 roll picks the side for every spawn from this death.
            int diretion = 1;
            if (battle.Random.Next(2) == 0)
            {
                diretion = 2;
            }
            List<int> existPosX = new List<int>();
            for (int count = 0; count < randomCount; count++)
            {
                //计算当前是上边亦或是下边人多
                int leftUpCount = 0;
                int leftDownCount = 0;
                foreach (BattleHero each in battle.creatures)
                {
                    if (!each.isDead && each.posZ < mainlandPoit.battleAreaZ / 2)
                    {
                        leftUpCount++;
                    }
                    else if (!each.isDead && each.posZ > mainlandPoit.battleAreaZ / 2)
                    {
                        leftDownCount++;
                    }
                }
                int[] mapIndexMapl = BattleLinePosSvc.ConvertSpawnMonsterLinePosIndex(descMainland);
                // Picks among filled slots only. mapIndexMapl turns that pick into the line index
                // used for position and LineupPos.
                int ranCancle = battle.Random.Next(linePosCount);
                int lineIndex = mapIndexMapl[ranCancle];
                LinePos linePos = BattleLinePosSvc.GetCreateLinePos(battle, diretion, lineIndex);
                int angle = diretion == 1 ? 0 : 180;
                LinePos temppoint = new LinePos();
                temppoint.PosX = linePos.PosX;
                temppoint.PosZ = linePos.PosZ;
                // A spawn whose PosX was already used is skipped and not retried, so fewer than
                // randomCount monsters may appear.
                if (existPosX.Contains(temppoint.PosX))
                {
                    //太近了removenextframe造成的都没有坐标
                    continue;
                }
                else
                {
                    existPosX.Add(temppoint.PosX);
                }
                temppoint.PosX += 50 - battle.Random.Next(100);
                // The offset ranges from 14000 to 15999 either side of mid-Z. With battleAreaZ
                // 40000, direction 1 lands at Z 4001 to 6000.
                int offsetposZ = 15000 + battle.Random.Next(2000) - 1000;
                if (diretion == 1)
                {
                    temppoint.PosZ = mainlandPoit.battleAreaZ / 2 - offsetposZ;
                }
                else
                {
                    temppoint.PosZ = mainlandPoit.battleAreaZ / 2 + offsetposZ;
                }
                // Maps the filled-slot pick back to its raw monster_id index. With monster_id
                // {3,0,8}, pick 1 becomes index 2.
                int monsterIndecAfterSlim = 0;
                for (int i = 0; i < descMainland.monster_id.Length; i++)
                {
                    if (descMainland.monster_id[i] > 0)
                    {
                        if (ranCancle == monsterIndecAfterSlim)
                        {
                            ranCancle = i;
                            break;
                        }
                        monsterIndecAfterSlim++;
                    }
                }
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("ScriptMainlandSmall.OnHeroDie hero {0} feature {1} prop {2} posx {3} posz {4} rotation {5}",
                        hero.DescId, descMainland.monsterFeatureId[ranCancle], descMainland.monsterPropId[ranCancle],
                        temppoint.PosX, temppoint.PosZ, angle);
                }
                BattleHero dropMonster = BattleInitSvc.CreateMonster(battle, descMainland.monster_id[ranCancle],
                    descMainland.monsterFeatureId[ranCancle], descMainland.monsterPropId[ranCancle], 2,
                    temppoint.PosX, temppoint.PosZ, angle, null);
                if (dropMonster == null)
                {
                    battle.Error("BattleInitSvc.InitMonster battle {0} mainland {1} create monster {2} fail",
                    battle.BattleId, battle.MainlandId, hero.DescId);
                    // A failed creation returns before side A is healed, and monsters already
                    // spawned stay.
                    return -1;
                }
                dropMonster.level = avgLevel;
                for (int i = 0; i < dropMonster.spellList.Count; i++)
                {
                    BattleSpell spell = dropMonster.spellList[i];
                    if (!BattleSpellSvc.IsActiveSpell(spell))
                    {
                        if (spell.categoryParam != 1)
                        {
                            spell.cd = 1000 * 10000;
                        }
                    }
                }
                dropMonster.heroInfo.LineupPos = lineIndex;
                BattleControl.HeroEnterMap(battle, dropMonster);
                BattleIOSvc.OnHeroEnterOne(battle, dropMonster);
            }
            //招出怪后我方补满血
            foreach (BattleHero heroA in battle.herosA)
            {
                if (heroA.prop.GetValueNoCheck(CSPropIDType.Hp) < heroA.prop.GetValueNoCheck(CSPropIDType.HpMax))
                {
                    heroA.prop.SetValueNoCheck(CSPropIDType.Hp, heroA.prop.GetValueNoCheck(CSPropIDType.HpMax), false);
                }
            }
            return 0;
        }

        /// <summary>
        /// Every hit on a side-2 target is replaced by one fifth of its max HP, using integer
        /// division. A target with 5000 max HP takes 1000 per hit and dies on the fifth hit from
        /// full.
        /// </summary>
        public int OnDoHurt(BattleObj battle, BattleHero caster, BattleHero target, HurtDataOne hurt)
        {
            if (target.fightSide == 2)
            {
                hurt.damage = target.GetHpMax() / 5;
            }
            return 0;
        }

        /// <summary>
        /// A side-1 target is set back to max HP on every hit it receives.
        /// </summary>
        public int OnHurt(BattleObj battle, BattleHero caster, BattleHero target, HurtDataOne hurt)
        {
            if (target.initSide == 1)
            {
                target.prop.SetValueNoCheck(CSPropIDType.Hp, target.prop.GetValueNoCheck(CSPropIDType.HpMax), true);
            }
            return 0;
        }

        /// <summary>
        /// This script never declares an outcome, so the fight ends only through other means.
        /// </summary>
        public BattleResultType GetBattleFinishType(BattleObj battle)
        {
            return BattleResultType.None;
        }
    }
}
