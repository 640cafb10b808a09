using System;
using System.Collections.Generic;
using ProtoCSClass;

namespace GameLogic
{
	/// <summary>
	/// Per-hero special statistics. Each hero holds lists of counters grouped by type, and each
	/// counter's id is the config idx; the type numbers here decide which event feeds which list.
	/// </summary>
	class BattleSpecialStatisticsSvc
	{
		/// <summary>
		/// Only heroes that started on side 1 get counters. There is one counter per config row in
		/// the hero's group, grouped by type and starting at 0.
		/// </summary>
		public static void InitStatist(BattleHero hero)
		{
			if (hero.initSide != 1)
			{
				return;
			}
			var specialStatisticsInfos = BattleSpecialStatisticsDescMgr.Instance.GetGroup(hero.DescId);
			if (specialStatisticsInfos == null)
			{
				return;
			}
			foreach (BattleSpecialStatisticsDesc item in specialStatisticsInfos.Values)
			{
				if (!hero.statisticsDict.ContainsKey(item.type))
				{
					hero.statisticsDict.Add(item.type, new List<IDValue64IL>());
				}
				var data = new IDValue64IL();
				data.id = item.idx;
				data.value = 0;
				hero.statisticsDict[item.type].Add(data);
			}
		}

		/// <summary>
		/// Raises the matching counter to the highest layer count seen for the buff whose DescId
		/// equals param1. Only the first matching counter is updated.
		/// </summary>
		public static void StatistMaxBuffLayer(BattleBuff buff)
		{
			BattleHero hero = buff.owner;
			if (hero.statisticsDict==null)
			{
				return;
			}
			List<IDValue64IL> maxDataList;
			if (hero.statisticsDict.TryGetValue(1, out maxDataList))
			{
				foreach (var data in maxDataList)
				{
					BattleSpecialStatisticsDesc config = BattleSpecialStatisticsDescMgr.Instance.GetConfig(hero.DescId, (int)data.id);
					if (config != null)
					{
						if (config.param1 == buff.DescId)
						{
							// Keeps the maximum, so a stored 3 and a layer of 5 give 5, while a
							// stored 5 and a layer of 2 stay 5.
							data.value = data.value < buff.Layer ? buff.Layer : data.value;
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Damage taken is subtracted, so this counter runs as a negative total. Only the first
		/// counter that has a config is changed.
		/// </summary>
		public static void StatistOnHurtByOther(BattleHero hero, HurtDataOne bearHurt)
		{
			if (hero.statisticsDict==null)
			{
				return;
			}
			List<IDValue64IL> hurtsDataList;
			if (hero.statisticsDict.TryGetValue(5, out hurtsDataList))
			{
				foreach (var data in hurtsDataList)
				{
					if (BattleSpecialStatisticsDescMgr.Instance.GetConfig(hero.DescId, (int)data.id)!=null)
					{
						data.value -= bearHurt.damage;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Stolen amounts are added, so unlike the damage counters this one grows positive.
		/// </summary>
		public static void StatistSteal(BattleHero hero, HurtDataOne heal)
		{
			if (hero.statisticsDict == null)
			{
				return;
			}
			List<IDValue64IL> dataList;
			if (hero.statisticsDict.TryGetValue(4, out dataList))
			{
				foreach (var data in dataList)
				{
					if (BattleSpecialStatisticsDescMgr.Instance.GetConfig(hero.DescId, (int)data.id) != null)
					{
						data.value += heal.damage;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Critical damage dealt is subtracted and goes into the first configured counter only.
		/// </summary>
		public static void StatistDmgCritical(BattleHero hero, HurtDataOne hurt)
		{
			if (hero.statisticsDict == null)
			{
				return;
			}
			List<IDValue64IL> dataList;
			if (hero.statisticsDict.TryGetValue(3, out dataList))
			{
				foreach (var data in dataList)
				{
					if (BattleSpecialStatisticsDescMgr.Instance.GetConfig(hero.DescId, (int)data.id) != null)
					{
						data.value -= hurt.damage;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Counts a hit at most once per counter, even when several buffs on the target match.
		/// param1 matches the buff type and param2 matches any secondary type; a value of 0 or
		/// below turns that check off. Buffs already flagged for removal are ignored.
		/// </summary>
		public static void StatistDmgTargetBuffType(BattleHero caster, BattleHero target, HurtDataOne hurt)
		{
			if (caster.statisticsDict == null)
			{
				return;
			}
			List<IDValue64IL> dataList;
			if (caster.statisticsDict.TryGetValue(2, out dataList))
			{
				foreach (var data in dataList)
				{
					BattleSpecialStatisticsDesc config = BattleSpecialStatisticsDescMgr.Instance.GetConfig(caster.DescId, (int)data.id);
					if (config != null)
					{
						foreach (var buff in target.buffList)
						{
							if (buff.needRemove)
							{
								continue;
							}
							if (config.param1>0 && config.param1 == (int)buff.buffType)
							{
								data.value -= hurt.damage;
								break;
							}
							if (config.param2>0)
							{
								bool isAlready = false;
								foreach (BuffType2 subBuffType in buff.buffType2)
								{
									if (config.param2 == (int)subBuffType)
									{
										data.value -= hurt.damage;
										isAlready = true;
										break;
									}
								}
								if (isAlready)
								{
									break;
								}
							}
						}
					}
				}
			}
		}

		public static void OnHurt(BattleObj battle, BattleHero caster, BattleHero target, HurtDataOne hurt, SpellCastParam castParam)
		{
			if (hurt.isCrit == 1)
			{
				StatistDmgCritical(caster, hurt);
			}
			StatistDmgTargetBuffType(caster, target, hurt);
		}

		public static void OnHeroDie(BattleObj battle, BattleHero hero, BattleHero caster)
		{
			WriteHeroStatist(battle, hero);
		}

		/// <summary>
		/// Writes non-zero counters to SpecialList, which is capped at 32 entries in total across
		/// all heroes.
		/// </summary>
		public static void WriteHeroStatist(BattleObj battle, BattleHero hero)
		{
			if (hero.statisticsDict == null)
			{
				return;
			}
			if (hero.initSide != 1)
			{
				return;
			}
			if (battle.battleStats.SpecialList.Count >= 32)
			{
				return;
			}
			foreach (List<IDValue64IL> dataList in hero.statisticsDict.Values)
			{
				foreach (var data in dataList)
				{
					if (battle.battleStats.SpecialList.Count >= 32)
					{
						return;
					}
					if (data.value!=0)
					{
						var item = new IDValue64Up();
						// DescId 1203 with idx 4 gives 120304. Ids stay distinct only while idx is
						// below 100.
						item.Id = hero.DescId * 100 + data.id;
						item.Value = data.value;
						battle.battleStats.SpecialList.Add(item);
					}
				}
			}
			// Clearing after a full write means a hero written at death adds nothing again at
			// battle end. An early return at the cap leaves the counters in place.
			hero.statisticsDict.Clear();
		}

		/// <summary>
		/// TeamPower is the sum of Power over every hero on that side at the time of this call.
		/// </summary>
		public static void OnBattleInit(BattleObj battle)
		{
			battle.briefStatistics.BattleId = battle.initBattleData.BattleId;
			battle.briefStatistics.BattleVersion = battle.initBattleData.BattleVersion;
			battle.briefStatistics.MainlandId = battle.initBattleData.MainlandId;

			battle.briefStatistics.Attacker.Uid = battle.initBattleData.RoleA.RoleBase.Uid;
			battle.briefStatistics.Attacker.Level = battle.initBattleData.RoleA.RoleBase.Level;
			battle.briefStatistics.Attacker.Nick = battle.initBattleData.RoleA.RoleBase.Nick;
			battle.briefStatistics.Attacker.Icon = battle.initBattleData.RoleA.RoleBase.Icon;
			battle.briefStatistics.Attacker.IconFrameId = battle.initBattleData.RoleA.IconFrameId;
			battle.briefStatistics.Attacker.TeamPower = 0;
			foreach (var hero in battle.herosA)
			{
				battle.briefStatistics.Attacker.TeamPower += hero.prop.GetValueNoCheck(CSPropIDType.Power);
			}

			battle.briefStatistics.Defender.Uid = battle.initBattleData.RoleB.RoleBase.Uid;
			battle.briefStatistics.Defender.Level = battle.initBattleData.RoleB.RoleBase.Level;
			battle.briefStatistics.Defender.Nick = battle.initBattleData.RoleB.RoleBase.Nick;
			battle.briefStatistics.Defender.Icon = battle.initBattleData.RoleB.RoleBase.Icon;
			battle.briefStatistics.Defender.IconFrameId = battle.initBattleData.RoleB.IconFrameId;
			battle.briefStatistics.Defender.TeamPower = 0;
			foreach (var hero in battle.herosB)
			{
				battle.briefStatistics.Defender.TeamPower += hero.prop.GetValueNoCheck(CSPropIDType.Power);
			}
		}

		/// <summary>
		/// Order is own lineup by ObjId, then enemy lineup by ObjId, then enemy heroes outside the
		/// lineup by damage, highest first, to fill what is left. Side 1 heroes with LineupPos 0
		/// are never listed.
		/// </summary>
		public static void BattleStatsDealHerosInfo(BattleObj battle, List<OneFightInfo> herosInfo, int maxCount)
		{
			List<OneFightInfo> ownerLineup = new List<OneFightInfo>();
			List<OneFightInfo> enemyLineup = new List<OneFightInfo>();
			List<OneFightInfo> enemyNotLineup = new List<OneFightInfo>();
			foreach (var item in battle.heroStatsMap.Values)
			{
				if (item.Hero.Side == 1)
				{
					if (item.Hero.LineupPos > 0)
					{
						ownerLineup.Add(item);
					}
				}
				else if (item.Hero.Side == 2)
				{
					if (item.Hero.LineupPos > 0)
					{
						enemyLineup.Add(item);
					}
					else
					{
						enemyNotLineup.Add(item);
					}
				}
			}
			ownerLineup.Sort((OneFightInfo a, OneFightInfo b) => { return a.Hero.ObjId.CompareTo(b.Hero.ObjId); });
			enemyLineup.Sort((OneFightInfo a, OneFightInfo b) => { return a.Hero.ObjId.CompareTo(b.Hero.ObjId); });
			enemyNotLineup.Sort((OneFightInfo a, OneFightInfo b) => { return b.Damage.CompareTo(a.Damage); });
			herosInfo.AddRange(ownerLineup);
			herosInfo.AddRange(enemyLineup);
			if (herosInfo.Count > maxCount)
			{
				battle.Error("BattleSpecialStatisticsSvc.BattleStatsDealHerosInfo heroCount too many");
				// Trimming drops from the tail, so enemy lineup heroes go before own ones.
				while (herosInfo.Count > maxCount)
				{
					herosInfo.RemoveAt(herosInfo.Count - 1);
				}
			}
			if (herosInfo.Count < maxCount && enemyNotLineup.Count > 0)
			{
				// With maxCount 16 and 12 lineup heroes, the 4 highest-damage enemy heroes outside
				// the lineup are added.
				var takeNum = Math.Min(maxCount - herosInfo.Count, enemyNotLineup.Count);
				for (int i = 0; i < takeNum; i++)
				{
					herosInfo.Add(enemyNotLineup[i]);
				}
			}
		}

		private static void CleanBattleStatisticsInfo(BattleObj battle)
		{
			battle.battleStats.HerosInfo.Clear();
			battle.briefStatistics.Attacker.HeroList.Clear();
			battle.briefStatistics.Defender.HeroList.Clear();
		}

		/// <summary>
		/// 重复调用自动去重
		/// </summary>
		public static void FillBattleStatisticsInfo(BattleObj battle, bool isEnd)
		{
			CleanBattleStatisticsInfo(battle);
			if (isEnd)
			{
				foreach (var hero in battle.herosA)
				{
					WriteHeroStatist(battle, hero);
				}
				battle.battleStats.TotalFrame = battle._game.GetLogicFrame();
				// Truncating division, so 95500 ms is stored as 95.
				battle.battleStats.LogicFightTime = battle.GetLogicTimeMs() / 1000;
				battle.battleStats.IsAutoFight = battle.AutoFight ? 1 : 0;
				battle.briefStatistics.Result = battle.battleStats.Result;
			}
			BattleStatsDealHerosInfo(battle, battle.battleStats.HerosInfo, 16);
			foreach (var item in battle.battleStats.HerosInfo)
			{
				// A hero not found here counts as dead and keeps its previously recorded HP and
				// energy values.
				BattleHero hero = BattleHeroSvc.GetHeroByObjID(battle, (uint)item.Hero.ObjId, true);
				if (isEnd && hero!=null)
				{
					item.Hero.CurrHp = hero.prop.GetValueNoCheck(CSPropIDType.Hp);
					item.Hero.MaxHp = hero.prop.GetValueNoCheck(CSPropIDType.HpMax);
					item.Hero.InitHpMax = hero.prop.GetValueNoCheck(CSPropIDType.InitHpMax);
					item.Hero.CurrEnergy = hero.prop.GetValueNoCheck(CSPropIDType.Energy);
					item.Hero.MaxEnergy = hero.prop.GetValueNoCheck(CSPropIDType.EnergyMax);
				}
				List<BattleHeroBriefInfo> heroList = null;
				if (item.Hero.Side == 1)
				{
					heroList = battle.briefStatistics.Attacker.HeroList;
				}
				else if (item.Hero.Side == 2)
				{
					heroList = battle.briefStatistics.Defender.HeroList;
				}
				// Each side's brief list takes at most the first 6 heroes in HerosInfo order.
				if (heroList!=null && heroList.Count<6)
				{
					BattleHeroBriefInfo heroInfo = new BattleHeroBriefInfo()
					{
						DescId = (int)item.Hero.DescID,
						Star = item.Hero.Star,
						Level = item.Hero.Level,
						RaceIconLevel = item.Hero.RaceIconLevel,
						IsDead = hero != null ? 0 : 1,
						Damage = item.Damage,
						Cure = item.Cure,
						Hurt = item.Hurt,
						Power = item.Power,
						SerialNum = (int)item.Hero.SerialNum,
						HeroType = item.Hero.HeroType,
					};
					heroList.Add(heroInfo);
				}
			}
		}

		public static void OnBattleEnd(BattleObj battle)
		{
			FillBattleStatisticsInfo(battle, isEnd: true);
		}
	}
}
