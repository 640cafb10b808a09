using ProtoCSClass;
using Sog;
using System;

namespace GameLogic
{
    /// <summary>
    /// 副本脚本
    /// </summary>
    class ScriptMainlandDungeon : ScriptMainlandBase
    {
        //英雄
        public static int HeroAddSide;
        public static int HeroAddDescId;
        public static int HeroLinePos;
        //特殊英雄拥有初始多少血量
        public static int SpecialHeroHp;
        //参数
        public static int TimeLimit;
        //开始前等待时间
        public static int BeginMoveTime;
        //战斗时间
        public static int MoveAllTime;

        public ScriptMainlandDungeon()
        {
            _OnBattleInit = OnBattleInit;
            _OnHeroDie = OnHeroDie;
            _GetBattleFinishType = GetBattleFinishType;
        }
        /// <summary>
        /// 副本初始化
        /// </summary>
        /// <param name="battle"></param>
        /// <returns></returns>
        public int OnBattleInit(BattleObj battle)
        {
            HeroAddSide = battle.initBattleData.DungeonInfo.HeroAddSide;
            HeroAddDescId = battle.initBattleData.DungeonInfo.HeroAddDescId;
            HeroLinePos = battle.initBattleData.DungeonInfo.HeroAddLinePos;
            SpecialHeroHp = battle.initBattleData.DungeonInfo.SpecialHeroHp;

            BeginMoveTime = 0;
            MoveAllTime = 0;
            // Slot 10 is reserved for the added hero. A value other than 0 or 10 instead marks an
            // existing side-2 creature as the task target.
            if (HeroLinePos > 0 && HeroLinePos != 10)
            {
                MainlandSpawnDesc descMainland = MainlandSpawnDescMgr.Instance.GetConfig(battle.MainlandId);
                if (descMainland == null)
                {
                    TraceLog.Error("OnBattleInit error,no MainlandSpawnDesc {0}", battle.MainlandId);
                    return -1;
                }
                //HeroAddLinePos是阵位不是具体位置，所以要计算下标
                int i;
                // Turns a formation slot into a count of filled slots by subtracting the empty
                // ones from the slot down to 0. With monster_id {0,5,0,7} and slot 3, the empty
                // entries at 2 and 0 bring HeroLinePos from 3 to 1.
                for (i = battle.initBattleData.DungeonInfo.HeroAddLinePos; i >= 0; i--)
                {
                    if (descMainland.monster_id[i] == 0)
                    {
                        HeroLinePos--;
                    }
                }
                //真正的计算具体下标
                int index = 0;
                // Counts side-2 creatures in list order. The one whose count equals HeroLinePos
                // gets its real linepos written back and receives the extra spell. If none
                // matches, HeroLinePos keeps the adjusted count.
                for (i = 0; i < battle.creatures.Count; i++)
                {
                    if (battle.creatures[i].initSide == 2)
                    {
                        index++;
                    }
                    if (index == HeroLinePos)
                    {
                        HeroLinePos = (int)battle.creatures[i].GetLinepos();
                        int fakeHeroBranch = 7000011;
                        BattleSpellInitSvc.AddSpell(battle.creatures[i], (int)fakeHeroBranch, 1);
                        break;
                    }
                }
            }

            TimeLimit = battle.initBattleData.DungeonInfo.TimeLimit;
            //最终结果
            battle.battleStats.DungeonHeroSide = HeroAddSide;
            battle.battleStats.DungeonHeroDescId = HeroAddDescId;
            battle.battleStats.DungeonHeroLinepos = HeroLinePos;
            battle.battleStats.DungeonSpecialHeroHp = SpecialHeroHp;

            //如果是我方，且不是设定的固定值，则插入主角立即返回
            if (HeroAddSide == 2 && HeroLinePos > 0 && HeroLinePos != 10)
            {
                return 0;
            }
            //以下是敌人
            int addAngle = 0;
            int diffculty = battle.initBattleData.DungeonInfo.Diffculty;
            if (diffculty >= battle.initBattleData.DungeonInfo.PropId.Count)
            {
                TraceLog.Error("battleInitSvc dungeon error, diffcult {0} count {1}",
                    diffculty, battle.initBattleData.DungeonInfo.PropId.Count);
                return -1;
            }
            int propId = battle.initBattleData.DungeonInfo.PropId[diffculty];
            //如果主角是敌方则需要调整怪物副本的属性
            //直接clientInitServer里面调整，减少脚本耦合
            if (HeroAddSide == 2)
            {
                addAngle = 180;
            }
            else
            {
                propId = battle.initBattleData.DungeonInfo.PropId[0];
            }
            //插入主角
            LinePos linepos = BattleLinePosSvc.GetCreateLinePos(battle, HeroAddSide, 10);
            //插入点要上移一段距离
            int shiftz = 0;
            // Moves the spawn point 2000 along Z, in opposite directions for the two sides. For
            // side 1, a linepos PosZ of 8000 becomes 10000.
            if (HeroAddSide == 1)
            {
                shiftz = 2000;
            }
            else if (HeroAddSide == 2)
            {
                shiftz = -2000;
            }
            int posX = linepos.PosX;
            int posZ = linepos.PosZ + shiftz;
            Vector3IntFloat pos = new Vector3IntFloat(posX, 0, posZ);
            MonsterBaseDesc monsterBaseDesc = MonsterBaseDescMgr.Instance.GetConfig(HeroAddDescId);
            if (monsterBaseDesc == null)
            {
                TraceLog.Error("ScriptMainlandDungeon.OnBattleInit error,no monster MonsterBaseDesc {0}", HeroAddDescId);
                return -1;
            }
	        BattleHero hero = BattleInitSvc.CreateMonster(battle, monsterBaseDesc.monsterBaseId, monsterBaseDesc.monsterBaseId, propId, HeroAddSide, pos.x, pos.z, addAngle, null);
            if (hero == null)
            {
                battle.Error("BattleInitSvc.InitNormalMonster battle {0} mainland {1} create monster {2} fail",
                battle.BattleId, battle.MainlandId, monsterBaseDesc.heroId);
                return -1;
            }
            // SpecialHeroHp is per mille of max HP. A max HP of 50000 with SpecialHeroHp 600 gives
            // 30000.
            if (HeroAddSide == 1)
            {
                hero.SetHp(hero.GetPropNoCheck(CSPropIDType.Hp) * SpecialHeroHp / 1000);
            }
            // Lineup slot 10 is how OnHeroDie and GetBattleFinishType find this hero. Clearing the
            // three spell collections leaves it with no spells.
            hero.heroInfo.LineupPos = 10;
            hero.spellList.Clear();
            hero.passiveSpellList.Clear();
            hero.allSpellMap.Clear();
            if (HeroAddSide == 2)
            {
                HeroStateSvc.AddState(hero, HeroStateID.NoSelected);
            }
            BattleControl.HeroEnterMap(battle, hero);
            //为了方便人物注册在线索引LineupPos
            HeroLinePos = 10;
            battle.battleStats.DungeonHeroLinepos = HeroLinePos;
            return 0;
        }
        /// <summary>
        /// 英雄死亡
        /// </summary>
        /// <param name="battle"></param>
        /// <param name="hero"></param>
        /// <param name="caster"></param>
        /// <param name="castParam"></param>
        /// <param name="hitIdx"></param>
        /// <returns></returns>
        public int OnHeroDie(BattleObj battle, BattleHero hero, BattleHero caster, SpellCastParam castParam, int hitIdx)
        {
            if (HeroAddSide == 1)
            {
                if (hero.initSide == 1 && hero.GetLinepos() == 10)
                {
                    battle.battleStats.DungeonTaskFailed = 1;
                    return 0;
                }
            }
            else if (HeroAddSide == 2)
            {
                if (hero.initSide == 2 && hero.GetLinepos() == 10)
                {
                    battle.battleStats.DungeonTaskFailed = 1;
                    return 0;
                }
            }
            else
            {
                return 0;
            }
            return 0;
        }
        /// <summary>
        /// 战斗结束
        /// </summary>
        /// <param name="battle"></param>
        /// <returns></returns>
        public BattleResultType GetBattleFinishType(BattleObj battle)
        {
            MainlandDesc descMainland = battle.mainlandDesc;
            //战斗结束
            if (descMainland.timeLimit > 0 && battle.GetLogicTimeMs() > descMainland.timeLimit * 1000)
            {
                battle.battleStats.DungeonTaskFailed = 1;
                return BattleResultType.FailedTimeout;
            }
            if (BattleHeroSvc.SideHeroAllDead(battle, BattleSide.SideA))
            {
                battle.Debug("BattleControl.GetBattleFinishedTypeNormal battle {0} fail", battle.BattleId);
                battle.battleStats.DungeonTaskFailed = 1;
                return BattleResultType.Failed;
            }
            if (HeroAddSide == 1 && BattleHeroSvc.SideHeroAllDead(battle, BattleSide.SideB))
            {
                battle.Debug("BattleControl.GetBattleFinishedTypeNormal battle {0} success", battle.BattleId);
                return BattleResultType.Success;
            }
            //战斗永远没个完,逻辑控制战斗结束
            bool isAIActionFinish = true;
            bool haveSpecial = false;
            bool findSpecial = false;
            for (int i = 0; i < battle.creatures.Count; i++)
            {
                // Runs on every poll. Once the escort's AI is past InitData it is stopped and
                // pinned in place, and its HP is stored per mille. 24000 of 40000 stores 600.
                if (HeroAddSide == 1 && HeroLinePos == 10 && HeroLinePos == battle.creatures[i].GetLinepos() && battle.creatures[i].initSide == 1)
                {
                    if ((int)battle.creatures[i].aiData._action > (int)HeroActionType.EnterMap)
                    {
                        //停止AI同时禁止移动
                        AIHeroMoveSvc.StopMove(battle.creatures[i], true);
                        HeroStateSvc.AddState(battle.creatures[i], HeroStateID.NoMove);
                    }
                    battle.battleStats.DungeonSpecialHeroHp = (int)(battle.creatures[i].GetHp() * 1000 / battle.creatures[i].GetHpMax());
                    findSpecial = true;
                }
                if (HeroAddSide == 2 && HeroLinePos == 10 && HeroLinePos == battle.creatures[i].GetLinepos() && battle.creatures[i].initSide == 2)
                {
                    if ((int)battle.creatures[i].aiData._action > (int)HeroActionType.EnterMap)
                    {
                        //停止AI同时禁止移动
                        AIHeroMoveSvc.StopMove(battle.creatures[i], true);
                        HeroStateSvc.AddState(battle.creatures[i], HeroStateID.NoMove);
                    }
                }
                // A side-2 creature holding the marked slot counts as present. After the task
                // fails it stops taking damage.
                if ((battle.creatures[i].initSide == 2) && battle.creatures[i].GetLinepos() == HeroLinePos)
                {
                    haveSpecial = true;
                    if (battle.battleStats.DungeonTaskFailed > 0)
                    {
                        //任务失败后免疫伤害
                        HeroStateSvc.AddState(battle.creatures[i], HeroStateID.ImmuneDamage);
                    }
                }
                // isAIActionFinish stays true only while no living side-2 creature exists outside
                // the excluded slot: slot 10 when an added hero is configured, HeroLinePos when it
                // is nonzero.
                if (HeroAddDescId != 0 && battle.creatures[i].GetLinepos() != 10 && battle.creatures[i].initSide == 2 && battle.creatures[i].isDead == false)
                {
                    isAIActionFinish = false;
                }
                if (HeroLinePos != 0 && battle.creatures[i].GetLinepos() != HeroLinePos && battle.creatures[i].initSide == 2 && battle.creatures[i].isDead == false)
                {
                    isAIActionFinish = false;
                }
            }
            //时间决定任务的结果
            if (haveSpecial && HeroAddSide == 2 && HeroLinePos > 0 && HeroLinePos != 10
                           &&
                           battle.GetLogicTimeMs() > TimeLimit * 1000)
            {
                battle.battleStats.DungeonTaskFailed = 1;
            }

            //特殊英雄
            if (HeroAddSide == 1 && HeroLinePos == 10)
            {
                // A missing escort, or one at 0 per mille, is reported with HP 0 and a failed
                // task.
                if (findSpecial == false || battle.battleStats.DungeonSpecialHeroHp == 0)
                {
                    battle.battleStats.DungeonSpecialHeroHp = 0;
                    battle.battleStats.DungeonTaskFailed = 1;
                }
            }

            // Success here only needs the other enemies dead. The marked enemy may still be alive,
            // and DungeonTaskFailed in battleStats can still be 1.
            if (HeroAddSide == 2 && isAIActionFinish)
            {
                return BattleResultType.Success;
            }
            return BattleResultType.None;
        }
    }
}
