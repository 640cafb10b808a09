using SkillSystem;
using System;
using System.Collections.Generic;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
	//spell相关初始化
	static class BattleSpellInitSvc
	{
		// 用测试战斗下的所有技能（策划选出来的，类似GM命令的那种）
		public static List<IDValue32IL> GetHeroAllSpellTest(BattleObj battle, ref HeroInfo heroInfo)
		{
			// Ids of zero or below are skipped. The common spell is always level 1; every other
			// slot gets the test level, which stays 1 when the test-spell switch is off (the
			// _testHeroOnly case).
			int heroDescId = heroInfo.Dbhero.DescId;
			List<IDValue32IL> valueList = new List<IDValue32IL>();
			HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(heroDescId);
			if (heroDesc == null)
			{
				TraceLog.Error("HeroSpellSvc.GetHeroAllSpellTest {0} no HeroDesc", heroDescId);
				return valueList;
			}
			int level = 1;
			if (ILGmCmdSvc.UseTestSpell())
				level = ILGmCmdSvc.GetTestSpellLevel();

			if (heroDesc.commSpellID > 0)
				valueList.Add(new IDValue32IL() { id = heroDesc.commSpellID, value = 1 });
			if (heroDesc.talentSpellID > 0)
				valueList.Add(new IDValue32IL() { id = heroDesc.talentSpellID, value = level });
			if (heroDesc.spellID1 > 0)
				valueList.Add(new IDValue32IL() { id = heroDesc.spellID1, value = level });
			if (heroDesc.spellID2 > 0)
				valueList.Add(new IDValue32IL() { id = heroDesc.spellID2, value = level });
			if (heroDesc.spellID3 > 0)
				valueList.Add(new IDValue32IL() { id = heroDesc.spellID3, value = level });
			if (heroDesc.spellID4 > 0)
				valueList.Add(new IDValue32IL() { id = heroDesc.spellID4, value = level });
			if (heroDesc.spellID5 > 0)
				valueList.Add(new IDValue32IL() { id = heroDesc.spellID5, value = level });
			if (heroDesc.spellID6 > 0)
				valueList.Add(new IDValue32IL() { id = heroDesc.spellID6, value = level });

			return valueList;
		}

		//初始化 主将的 技能
		public static int InitHeroSpell(BattleObj battle, BattleHero hero, HeroDesc desc)
		{
			// Clearing first matters because AddSpell ignores ids already in allSpellMap, so a
			// re-init would otherwise keep the old levels.
			hero.spellList.Clear();
			hero.passiveSpellList.Clear();
			hero.allSpellMap.Clear();

			List<IDValue32IL> heroSpellIdList = new List<IDValue32IL>();
			if (battle._testHeroOnly || ILGmCmdSvc.UseTestSpell())
				heroSpellIdList = GetHeroAllSpellTest(battle, ref hero.heroInfo);
			else
			{
				TreasureInfo treasureInfo = null;
				CommanderInfo heroCommander = null;
				// Only sides 1 and 2 pick treasure and commander data; any other side passes nulls
				// to GetHeroAllSpell.
				if (1 == hero.initSide)
				{
					treasureInfo = battle.initBattleData.TreasureInfoA;
					heroCommander = battle.initBattleData.CommanderInfoA;
				}
				else if (2 == hero.initSide)
				{
					treasureInfo = battle.initBattleData.TreasureInfoB;
					heroCommander = battle.initBattleData.CommanderInfoB;
				}
				heroSpellIdList = HeroSpellSvc.GetHeroAllSpell(ref hero.heroInfo, treasureInfo, heroCommander);
				// An empty list is an error only on this path; an empty test list returns 0 with
				// no spells.
				if (heroSpellIdList.Count == 0)
				{
					battle.Error("BattleSpellInitSvc.InitHeroSpell hero {0} no valid config spell {1}", hero.DescId);
					return -1;
				}
			}
			for (int i = 0; i < heroSpellIdList.Count; i++)
			{
				int spellId = heroSpellIdList[i].id;
				int spellLv = heroSpellIdList[i].value;
				SpellDesc spellDesc = null;
				// Falls back one level at a time down to 1 when a level has no config. For
				// example, with level 5 configured and only levels 1 to 3 present, the hero gets
				// level 3.
				while (spellLv > 0)
				{
					spellDesc = SpellDescMgr.Instance.GetConfig(spellId, spellLv);
					if (spellDesc != null)
						break;
					else
						battle.Error("BattleSpellInitSvc.InitHeroSpell hero {0} invalid spell {1} level {2} sublevel to {3}", hero.DescId, spellId, spellLv, spellLv - 1);
					if (spellLv <= 1)
						break;
					spellLv--;
				}
				if (spellDesc == null)
				{
					// A spell with no config even at level 1 aborts the whole init, and the spells
					// added so far stay in the lists.
					battle.Error("BattleSpellInitSvc.InitHeroSpell hero {0} invalid spell {1} level {2}", hero.DescId, spellId, spellLv);
					return -1;
				}
				AddSpell(hero, spellId, spellLv);
				if (spellDesc.hasSubSpell == 1)
					AddSubSpell(hero, spellDesc);
			}
			return 0;
		}

		public static void InitMonsterSpell(BattleHero hero, MonsterBaseDesc desc, int propId, BattleHero creator=null)
		{
			// Talent replacement applies only to ids from desc.spellId, before star and artifact
			// spells are appended.
			Dictionary<int, int> repaceSpell = HeroStarTenlentPart.GetHeroTanlentRepaceSpellMonstor(desc.heroId, hero.star);
			List<IDValue32> heroSpelllist = new List<IDValue32>();
			List<IDValue32> changeRepaceSpell = new List<IDValue32>();
			for (int i = 0; i < desc.spellId.Length; i++)
			{
				if (desc.spellId[i] > 0)
				{
					int spellId = desc.spellId[i];
					int spellLv = desc.spellLv[i];
					// 怪物技能按共同配置，针对每个玩家的英雄，运行时，使用的技能等级动态计算
					// 现在的逻辑：技能等级为0时，用英雄技能书和专精来算技能等级
					if (desc.specialType == 3 && creator != null)
						spellLv = CalcMonsterShadowSpellLevel(hero, desc, spellId, spellLv, creator);
					else
						spellLv = CalcMonsterDynamicSpellLevel(hero, desc, spellId, spellLv);

					// Level 0 means the dynamic calculation found nothing, so the spell is
					// dropped.
					if (spellLv != 0)
					{
						//增加英雄天赋对技能的改变
						if (repaceSpell.ContainsKey(spellId))
						{
							spellId = repaceSpell[spellId];
						}
						heroSpelllist.Add(new IDValue32() { Id = spellId, Value = spellLv });
					}
				}
			}
			//英雄星级给技能专精增加的额外技能
			Dictionary<int, int> starRepaceSpell = HeroStarTenlentPart.GetHeroTanlentAddProfSpellMonstor(desc.heroId, hero.star);
			
			// Star spells are appended as extra entries and replace nothing.
			foreach (KeyValuePair<int, int> starReaplace in starRepaceSpell)
			{
				heroSpelllist.Add(new IDValue32() { Id = starReaplace.Key, Value = starReaplace.Value });
			}

			// 神器技能替换（客户端展示在neutralGroup里，根据按钮来判断是否高亮）
			MonsterPropDesc monsterPropDesc = MonsterPropDescMgr.Instance.GetConfig(propId);
			if (monsterPropDesc != null && monsterPropDesc.weaponLevel > 0)
			{
				HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(desc.heroId);
				if (heroDesc != null && heroDesc.exclusiveArtifact > 0 && monsterPropDesc.weaponLevel > 0)
				{
					// The artifact config is looked up at weaponLevel - 1, so weapon level 1 reads
					// artifact level 0.
					ArtifactPropDesc artifactPropDesc = ArtifactPropDescMgr.Instance.GetConfig(heroDesc.exclusiveArtifact, monsterPropDesc.weaponLevel-1);
					if (artifactPropDesc != null)
					{
						if (artifactPropDesc.activeSkillLevel > 0)
							heroSpelllist.Add(new IDValue32() { Id = artifactPropDesc.activeSkill, Value = artifactPropDesc.activeSkillLevel });
						if (artifactPropDesc.beReplace > 0)
							changeRepaceSpell.Add(new IDValue32() { Id = artifactPropDesc.beReplace, Value = artifactPropDesc.replaceSkill });
					}
				}
			}

			// 处理神器替换逻辑
			foreach (IDValue32 changeSpell in changeRepaceSpell)
			{
				// Runs after every addition, so it also renames star and artifact spells. The
				// level is kept and only the id changes.
				for (int idx = 0; idx < heroSpelllist.Count; idx++)
				{
					if (heroSpelllist[idx].Id == changeSpell.Id)
					{
						heroSpelllist[idx].Id = changeSpell.Value;
					}
				}
			}

			// Unlike heroes, bad entries are logged and skipped. If two entries end up with the
			// same id, AddSpell keeps the first and its level.
			foreach (IDValue32 spell in heroSpelllist)
			{
				SpellDesc spellDesc = SpellDescMgr.Instance.GetConfig(spell.Id, spell.Value);
				if (spellDesc == null)
				{
					hero.Battle.Error("BattleSpellInitSvc.InitMonsterSpell invalid spell {0} lv {1} monsterId {2}", spell.Id, spell.Value, hero.DescId);
					continue;
				}
				AddSpell(hero, spell.Id, spell.Value);
				if (spellDesc.hasSubSpell == 1)
					AddSubSpell(hero, spellDesc);
			}
		}

		/// <summary>
		/// Configured levels are used as-is, with no fallback to lower levels.
		/// </summary>
		public static void InitCommanderSpell(BattleHero hero, CommanderDesc desc)
		{
			for (int i = 0; i < desc.commanderSkill.Length; i++)
			{
				if (desc.commanderSkill[i].skillId > 0)
				{
					int spellId = desc.commanderSkill[i].skillId;
					int spellLv = desc.commanderSkill[i].skillLv;
					SpellDesc spellDesc = SpellDescMgr.Instance.GetConfig(spellId, spellLv);
					if (spellDesc == null)
					{
						hero.Battle.Error("BattleSpellInitSvc.InitCommanderSpell invalid spell {0} lv {1} commanderDescId {2}", spellId, spellLv, hero.DescId);
						continue;
					}
					AddSpell(hero, spellId, spellLv);
					if (spellDesc.hasSubSpell == 1)
						AddSubSpell(hero, spellDesc);
				}
			}
		}

		/** 怪物动态技能配置算法：
		 *	当技能配置等级为0时，会使用英雄的数值进行替换
		 */
		public static int CalcMonsterDynamicSpellLevel(BattleHero hero, MonsterBaseDesc desc, int spellId, int spellLv)
		{
			// Monsters without a hero use the configured level, with 0 raised to 1.
			if (desc.heroId == 0)
			{
				if (spellLv == 0)
					spellLv = 1;
				return spellLv;
			}
			if (spellLv != 0)
				return spellLv;
			HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(desc.heroId);
			if (heroDesc == null)
			{
				hero.Battle.Error("BattleSpellInitSvc.CalcMonsterDynamicSpellLevel {0} no HeroDesc", desc.heroId);
				return 1;
			}
			//无法动态替换的技能：返回1级
			SpellDesc spell1Config = SpellDescMgr.Instance.GetConfig(spellId, 1);
			if (spell1Config == null)
			{
				hero.Battle.Error("BattleSpellInitSvc.CalcMonsterDynamicSpellLevel invalid spell {0} lv {1} monsterId {2}", spellId, spellLv, hero.DescId);
				return 1;
			}
			// Non-normal spells start from 0 and normal spells from 1. A non-normal spell that no
			// talent step rewards therefore returns 0 and is dropped by the caller.
			if (BattleSpellSvc.IsNormalSpell(spell1Config))
				spellLv = 1;
			//专精技能：根据专精配置替换
			for (int lastLvLimit = 0; lastLvLimit <= 20; lastLvLimit++)
			{
				// Steps are tried for 0 to 20 and stop at the first missing key. Reward type 0
				// sets the level and type 1 adds to it. For example, start 1, then a type 1 reward
				// of 2, gives 3.
				int key = HeroPropSteps.GetKey(heroDesc.talentCode, lastLvLimit);
				HeroTalentStepsProp desc1 = HeroTalentStepsPropMgr.Instance.GetConfig(key);
				if (desc1 == null)
					break;
				for (int i = 0; i < 3; i++)
				{
					if (desc1.chooseTalentReward[i].Id == spellId)
					{
						if (desc1.chooseTalentReward[i].type == 0)
							spellLv = desc1.chooseTalentReward[i].value;
						else if (desc1.chooseTalentReward[i].type == 1)
							spellLv += desc1.chooseTalentReward[i].value;
					}
				}
				// This check runs after the rewards, so the first step whose lvLimit is above the
				// hero level still contributes; moving it above the inner loop changes results.
				if (desc1.lvLimit > hero.level)
					break;
			}
			return spellLv;
		}

		//影子类怪物技能配置算法：使用召唤者的技能水平
		public static int CalcMonsterShadowSpellLevel(BattleHero hero, MonsterBaseDesc desc, int spellId, int creatorSpellId, BattleHero creator)
		{
			// A value of 0 gives level 1, and 1 to 5 is the level itself. Anything larger is taken
			// as a spell id, and the creator's level of that spell is returned.
			if (creatorSpellId == 0)
				return 1;
			//读技能书加等级
			if (creatorSpellId <= 5)
				return creatorSpellId;
			return BattleSpellSvc.GetSpellLevel(creator, creatorSpellId);
		}

		static void AddSubSpell(BattleHero hero, SpellDesc mainSpell)
		{
			// Sub spells take the main spell's level. AddSpell does not call back here, so sub
			// spells of sub spells are not added.
			SpellEffectDesc spellEffectDesc = SpellEffectDescMgr.Instance.GetConfig(mainSpell.id, mainSpell.level);
			if (spellEffectDesc == null)
			{
				hero.Battle.Error("BattleSpellInitSvc.AddSubSpell hero {0}-{1} spell {2} no SpellEffectDesc", hero.objId, hero.DescId, mainSpell.id);
				return;
			}
			foreach (EffectDesc ed in spellEffectDesc.effectDesc)
			{
				if (ed.effectType == (int)EffectType.AddNextChainSpell) //EffectType.AddNextChainSpell
				{
					//param1 param2的组合可以是以下几种，只要Id是技能，别的可以不用
					//spell id
					//rune id, value
					//spell id, level
					AddSpell(hero, ed.param1, mainSpell.level);
				}
				else if (ed.effectType == (int)EffectType.AddSpell || ed.effectType == (int)EffectType.EscapeToAddSpell) //EffectType.AddSpell 8星士兵召唤小狗
				{
					//param1 param2的组合可以是以下几种，只要Id是技能，别的可以不用
					//spell id
					//rune id, value
					//spell id, level
					AddSpell(hero, ed.param2, mainSpell.level);
				}
			}
		}

		public static BattleSpell AddSpell(BattleHero hero, int spellId, int spellLv)
		{
			// A duplicate id returns null without touching the hero; callers read null as failure.
			if (hero.allSpellMap.ContainsKey(spellId))
			{
				if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
					hero.Battle.Trace("BattleSpellInitSvc.AddSpell hero {0}-{1} SpellMap already have id {2}", hero.objId, hero.DescId, spellId);
				return null;
			}
			SpellDesc spellDesc = SpellDescMgr.Instance.GetConfig(spellId, spellLv);
			if (spellDesc == null)
			{
				hero.Battle.Error("BattleSpellInitSvc.AddSpell hero {0}-{1} spell {2} no spellDesc", hero.objId, hero.DescId, spellId);
				return null;
			}
			SpellEffectDesc spellEffectDesc = SpellEffectDescMgr.Instance.GetConfig(spellId, spellLv);
			if (spellEffectDesc == null)
			{
				hero.Battle.Error("BattleSpellInitSvc.AddSpell hero {0}-{1} spell {2} index 1 no SpellEffectDesc", hero.objId, hero.DescId, spellId);
				return null;
			}
			BattleSpell spell = CreateSpell(spellDesc, spellEffectDesc);
			hero.allSpellMap.Add(spellId, spell);
			// Only passives with categoryParam 0 go to passiveSpellList; passives with other
			// params land in spellList.
			if (spell.category == SpellCategory.Passive && spell.categoryParam == 0 /*被动技*/)
			{
				hero.passiveSpellList.Add(spell);
			}
			else
			{
				hero.spellList.Add(spell);
			}
			// Each manual spell overwrites the previous one, so the last manual spell added wins.
			if (BattleSpellSvc.IsManualSpell(spell))
			{
				hero.manualActiveSpell = spell;
			}
			// The first active spell with categoryParam 1 becomes the normal spell and is never
			// overwritten here.
			if (hero.normalSpell == null && spell.category == SpellCategory.Active && spell.categoryParam == 1)
				hero.normalSpell = spell;

			if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
				hero.Battle.Trace("BattleSpellInitSvc.AddSpell hero {0}-{1} spell {2} cd {3} succ", hero.objId, hero.DescId, spellId, spell.cd);
			return spell;
		}

		//将型定义转为运行时使用的技能信息，修正部分参数
		static BattleSpell CreateSpell(SpellDesc spellDesc, SpellEffectDesc spellEffectDesc)
		{
			BattleSpell spell = new BattleSpell
			{
				DescId = spellDesc.id,
				Level = spellDesc.level,
				cdConfig = spellDesc.cd,
				category = (SpellCategory)spellDesc.category,
				categoryParam = spellDesc.categoryParam,
				cd = spellDesc.enterCD,
				priority = spellDesc.priority <= 0 ? 1 : spellDesc.priority,  //优先级没有配置或者配置为小于等于0的，统一设置为1
				spellType = (SpellType)spellDesc.spellType,
				spellTag = (SpellTag)spellDesc.tag,
				isInstant = spellDesc.isInstant,
				forbiddenOtherBattle = spellDesc.forbiddenOtherBattle,
				forbiddenHangupBattle = spellDesc.forbiddenHangupBattle,
				freezeOtherTime = spellDesc.freezeOtherTime,
				prepareTime = spellDesc.prepareTime,
				attackTime = spellDesc.attackTime,
				hitTime = spellDesc.hitTime,
				hitCount = spellDesc.hitCount,
				hasBulletEffect = spellDesc.hasBulletEffect,
				bulletType = (SpellBulletType)spellDesc.bulletType,
				bulletSpeed = spellDesc.bulletSpeed,
				bulletCreateDis = spellDesc.bulletCreateDis,
				bulletCreateAngle = spellDesc.bulletCreateAngle,
				hitDeadCanCreateBullet = spellDesc.hitDeadCanCreate == 1,
				AddEnergy = spellDesc.addEnergy,
				canDodge = spellDesc.canDodge,
				castCanAddDmg = spellDesc.castCanAddDmg,
				castCond = spellDesc.castCondType,
				castCondParam1 = spellDesc.castCondParam1,
				castCondParam2 = spellDesc.castCondParam2,
				castCondAI = spellDesc.castCondTypeAI,
				castCondAIParam1 = spellDesc.castCondAIParam1,
				castCondAIParam2 = spellDesc.castCondAIParam2,
				castOrientation = (SpellCastOrientation)spellDesc.castOrientation,
				castTargetType = (SpellCastTargetType)spellDesc.castTargetType,
				castPosType = (SpellCastPosType)spellDesc.castPosType,
				targetLinePos = spellDesc.targetLinePos,
				targetFilter = (TargetFliterType)spellDesc.targetFilter,
				targetFilterParam1 = spellDesc.targetFilterParam1,
				targetCond = spellDesc.targetCond,
				targetCondParam1 = spellDesc.targetCondParam1,
				targetCondParam2 = spellDesc.targetCondParam2,
				changeAITarget = spellDesc.changeAITarget,
				castIgnoreInputPos = spellDesc.castIgnoreInputPos,
				selectTargetSeparately = spellDesc.selectTargetSeparately,
				minDist = spellDesc.minDist,
				maxDist = spellDesc.maxDist,
				RangeType = (SpellRangeType)spellDesc.spellRangeType,
				CanLifeSteal = spellDesc.canLifeSteal,
				LifeStealRate = spellDesc.lifeStealRate,
				LifeStealRateOnCri = spellDesc.lifeStealRateOnCri,
				ArmorDmgRate = spellDesc.armorDmgRate,
				fatherSpell = spellDesc.fatherSpell,
				targetLossHpIncDmgRate = spellDesc.targetLossHpIncDmgRate,
				defConvDmgRate = spellDesc.defConvDmgRate,
				IgnoreDefRate = spellDesc.ignoreDefRate,
				magicDefConvDmgRate = spellDesc.magicDefConvDmgRate,
				IsDirectional = spellDesc.isDirectional,
				CriRateAdd = spellDesc.criRateAdd,
				CostEnergy = spellDesc.costEnergy,
				Cost1Type = spellDesc.Cost1Type,
				Cost1Param1 = spellDesc.Cost1Param1,
				Cost1Param2 = spellDesc.Cost1Param2,
				Cost2Type = spellDesc.Cost2Type,
				Cost2Param1 = spellDesc.Cost2Param1,
				Cost2Param2 = spellDesc.Cost2Param2,
				replaceSpellId = spellDesc.replaceSpellId,
				replaceSpellLv = spellDesc.replaceSpellLv,
				castAddBuff = spellDesc.castAddBuff,
				castAddBuffLv = spellDesc.castAddBuffLv,
				castAddBuffTime = spellDesc.castAddBuffTime,
				isContinuous = spellDesc.isContinuous == 1,
				noInterrupt = spellDesc.noInterrupt == 1,
				deadEffect = spellDesc.deadEffect == 1,
				interruptBeDamage = false
			};

			// A positive hitInterval overrides every configured entry of everyHitInterval.
			for (int i = 0; i < spellDesc.everyHitInterval.Length; i++)
			{
				spell.everyHitInterval[i] = spellDesc.everyHitInterval[i];
				// 如果everyHitInterval配置的是0，hitInterval需要填一个大于0的数。这样防止以前配置漏配
				if (spellDesc.hitInterval > 0)
					spell.everyHitInterval[i] = spellDesc.hitInterval;
			}

			spell.interruptEvent = new int[spellDesc.interruptEvent.Length];
			for (int i = 0; i < spellDesc.interruptEvent.Length; i++)
			{
				spell.interruptEvent[i] = spellDesc.interruptEvent[i];
				// noInterrupt is already set by the initializer above, so a no-interrupt spell
				// never gets interruptBeDamage.
				if (spell.interruptEvent[i] == (int)SpellInterruptEvent.BeDamage && !spell.noInterrupt)
				{
					spell.interruptBeDamage = true;
				}
			}

			spell.replaceSpellCond = new ReplaceSpellCond[spellDesc.replaceSpellCond.Length];
			for (int i = 0; i < spellDesc.replaceSpellCond.Length; i++)
			{
				spell.replaceSpellCond[i] = new ReplaceSpellCond();
				spell.replaceSpellCond[i].Type = spellDesc.replaceSpellCond[i].Type;
				spell.replaceSpellCond[i].Param1 = spellDesc.replaceSpellCond[i].Param1;
				spell.replaceSpellCond[i].Param2 = spellDesc.replaceSpellCond[i].Param2;
			}

			//目标搜索条件
			spell.attackTargetDesc = new EffectDesc
			{
				targetType = spellDesc.attackTargetType,
				areaType = spellDesc.attackAreaType,
				areaParam1 = spellDesc.attackAreaParam1,
				areaParam2 = spellDesc.attackAreaParam2,
				areaParam3 = spellDesc.attackAreaParam3,
				targetFilter = spellDesc.attackTargetFilter,
				targetFilterParam1 = spellDesc.attackTargetFilterParam1,
				targetNumMax = spellDesc.attackTargetNumMax,
				targetCond = spellDesc.attackTargetCond,
				targetCondParam1 = spellDesc.attackTargetCondParam1,
				targetCondParam2 = spellDesc.attackTargetCondParam2
			};

			//提示作用范围条件
			if (spellDesc.testEffectAreaType != (int)EffectAreaType.NONE)
			{
				spell.testEffectTargetDesc = new EffectDesc
				{
					targetType = spellDesc.testEffectTargetType,
					areaType = spellDesc.testEffectAreaType,
					areaParam1 = spellDesc.testEffectAreaParam1,
					areaParam2 = spellDesc.testEffectAreaParam2,
					areaParam3 = spellDesc.testEffectAreaParam3,
					targetFilter = spellDesc.testEffectTargetFilter,
					targetFilterParam1 = spellDesc.testEffectTargetFilterParam1,
					targetNumMax = spellDesc.testEffectTargetNumMax,
					targetCond = spellDesc.testEffectTargetCond,
					targetCondParam1 = spellDesc.testEffectTargetCondParam1,
					targetCondParam2 = spellDesc.testEffectTargetCondParam2
				};
			}
			spell.dmgRevises = spellDesc.dmgRevise;

			// ModifySpellEffect writes into the desc in place. Spells with a modify effect
			// therefore hold the result of CloneDesc, and the rest hold the manager's instance.
			if (BattleSpellModify.SpellEffectHasModifyEffect(spellEffectDesc))
			{
				spell.spellEffectDesc = spellEffectDesc.CloneDesc();
			}
			else
			{
				spell.spellEffectDesc = spellEffectDesc;
			}

			DoSpellCheck(spell);
			return spell;
		}

		//技能配置检查
		static void DoSpellCheck(BattleSpell spell)
		{
			if (BattleSpellSvc.IsManualSpell(spell))
			{
				if (spell.targetFilter == TargetFliterType.Random)
				{
					TraceLog.Error($"DoSpellCheck spell id {spell.DescId} lv {spell.Level} is manual spell, not support targetFilter == Random");
				}
				if (spell.testEffectTargetDesc == null)
				{
					TraceLog.Error($"DoSpellCheck spell id {spell.DescId} lv {spell.Level} is manual spell, need config testEffectAreaType");
				}
				if (spell.testEffectTargetDesc != null && spell.testEffectTargetDesc.targetFilter == 13)
				{
					TraceLog.Error($"DoSpellCheck spell id {spell.DescId} lv {spell.Level} is manual spell, not support testEffectTargetFilter == Random");
				}
			}
			//check for client telegraph
			//针对非必中的spell进行检测。如果有对应的effect必中，那么该spell也只能被设置成必中。
			//防止会引起客户端的攻击预警抉择的不必要的渲染。已经被必中effect命中导致明显的命中效果渲染，但是实际未能命中。
			if (BattleSpellSvc.IsActiveSpell(spell))
			{
				// An active spell marked dodgeable that contains any non-dodgeable effect is
				// forced to canDodge 0. The spell is logged and kept, not rejected.
				var spellEffectDesc = SpellEffectDescMgr.Instance.GetConfig(spell.DescId, spell.Level);
				if (spellEffectDesc != null)
				{
					for (int i = 0; i < spellEffectDesc.effectNum; i++)
					{
						if (!BattleSpellSvc.CanDodge((EffectType)spellEffectDesc.effectDesc[i].effectType) && spell.canDodge == 1)
						{
							TraceLog.Error($"DoSpellCheck spell id {spell.DescId} lv {spell.Level} can not dodge");
							spell.canDodge = 0;
							break;
						}
					}
				}
			}
		}

		//GM加技能
		public static int HeroAddSpell(BattleHero hero, int spellId, int spellLv)
		{
			BattleSpell spell = AddSpell(hero, spellId, spellLv);
			if (spell == null)
				return -1;
			// Cannot be null here, because AddSpell already found this config.
			SpellDesc spellDesc = SpellDescMgr.Instance.GetConfig(spellId, spellLv);
			if (spellDesc.hasSubSpell == 1)
				AddSubSpell(hero, spellDesc);
			return 0;
		}
	}
}
