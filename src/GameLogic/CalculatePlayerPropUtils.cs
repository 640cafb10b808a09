using ProtoCSClass;
using Sog;

namespace GameLogic
{
	static class CalculatePlayerPropUtils
	{
		public static bool CalculateHeroProp(ref HeroInfo heroInfo,HeroProp heroProp,TreasureInfo treasureInfo = null,CommanderInfo commanderInfo = null, int blessLevel = 0)
		{
			// Without a HeroDesc it returns false before any source is applied, and heroProp is
			// left unchanged.
			HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(heroInfo.Dbhero.DescId);
			if (heroDesc == null)
			{
				TraceLog.Error("CalculatePlayerPropUtils.CalculateHeroProp hero id {0} no Desc ", heroInfo.Dbhero.DescId);
				return false;
			}
			//圣典加成
			HeroUpLv cfg = HeroUpLvMgr.Instance.GetConfig(blessLevel);
			if(cfg != null)
			{
				heroProp.AddValue((CSPropIDType)cfg.provingAddPropId, cfg.provingAddPropValue,false);
			}

			HeroAtlasPart.GetHeroAtlasProp(heroDesc, ref heroInfo, heroProp);
			HeroStarTenlentPart.CalcStarTenlentProp(ref heroInfo, heroProp);
			HeroTreasurePart.CalcTreasurePartProp(ref heroInfo, heroProp, treasureInfo);
			// Commander bonuses apply only when a commander is given. Treasure and spell parts
			// accept a null treasureInfo.
			if (commanderInfo != null)
			{
				CommanderPart.CalcCommanderPartProp(ref heroInfo, heroProp, ref commanderInfo.Commander);
			}
			EquipmentPart.CalcEquipmentProp(ref heroInfo, heroProp);
			ArtifactPart.CalcArtifactProp(ref heroInfo, heroProp);
			BattlePart.CalcSpellProp(ref heroInfo, heroProp, treasureInfo, commanderInfo);
			// Enhance multiplies whatever each prop holds at this point. The base values from the
			// next call are added after it, and the Hp, power and EnergyMax steps below come later
			// still.
			CalcHeroPropEnhance(heroProp);
			CalculateHeroProp(ref heroInfo.Dbhero, heroProp);
			// Hp and InitHpMax copy HpMax only after every source has added to it, so the unit
			// starts at full health. Moving this earlier leaves Hp below the final maximum.
			heroProp.SetValueNoCheck(CSPropIDType.Hp, heroProp.GetValueNoCheck(CSPropIDType.HpMax),true);
			heroProp.SetValueNoCheck(CSPropIDType.InitHpMax, heroProp.GetValueNoCheck(CSPropIDType.HpMax), true); 
			// Power is read after all props are final. The same value is also stored in the Power
			// slot, and the two must be kept equal.
			heroProp.power = CalculateHeroPower(heroProp);
			heroProp.m_Prop[(int)CSPropIDType.Power] = heroProp.power;
			// Requires BattleParamDesc to have an entry at index 0. Every hero and monster gets
			// the same EnergyMax from it.
			BattleParamDesc battleParamDesc = BattleParamDescMgr.Instance.ItemTable[0];
			heroProp.SetValueNoCheck(CSPropIDType.EnergyMax, battleParamDesc.energyMax, true);
			return true;
		}

		/// <summary>
		/// Applies up to five id/rate pairs held in the prop set itself, in slot order. Two slots
		/// naming the same prop compound.
		/// </summary>
		public static void CalcHeroPropEnhance(HeroProp heroProp)
		{
			long propId = heroProp.GetValueNoCheck(CSPropIDType.EnhancePropId1);
			long rate = heroProp.GetValueNoCheck(CSPropIDType.EnhancePropRate1);
			CalcHeroPropEnhanceOne(heroProp, propId, rate);
			propId = heroProp.GetValueNoCheck(CSPropIDType.EnhancePropId2);
			rate = heroProp.GetValueNoCheck(CSPropIDType.EnhancePropRate2);
			CalcHeroPropEnhanceOne(heroProp, propId, rate);
			propId = heroProp.GetValueNoCheck(CSPropIDType.EnhancePropId3);
			rate = heroProp.GetValueNoCheck(CSPropIDType.EnhancePropRate3);
			CalcHeroPropEnhanceOne(heroProp, propId, rate);
			propId = heroProp.GetValueNoCheck(CSPropIDType.EnhancePropId4);
			rate = heroProp.GetValueNoCheck(CSPropIDType.EnhancePropRate4);
			CalcHeroPropEnhanceOne(heroProp, propId, rate);
			propId = heroProp.GetValueNoCheck(CSPropIDType.EnhancePropId5);
			rate = heroProp.GetValueNoCheck(CSPropIDType.EnhancePropRate5);
			CalcHeroPropEnhanceOne(heroProp, propId, rate);
		}
		public static void CalcHeroPropEnhanceOne(HeroProp heroProp, long propId, long incRate)
		{
			// A zero rate means the slot is empty. An id rejected by IsValidProp is skipped too.
			if (incRate == 0)
			{
				return;
			}
			if (HeroProp.IsValidProp((int)propId))
			{
				 long old = heroProp.GetValue((CSPropIDType)(int)propId);
				// Rate is per mille and truncates. Example: 2000 at rate 150 gives 2000*1150/1000
				// = 2300. A negative rate lowers the value.
				old = old * (1000 + incRate) / 1000;
				heroProp.SetValueNoCheck((CSPropIDType)(int)propId, old, true);
			}
		}
		/// <summary>
		/// Adds the hero's own base values on top of what heroProp already holds. It returns false
		/// and adds nothing when the hero has no HeroDesc.
		/// </summary>
		public static bool CalculateHeroProp(ref DBHero hero, HeroProp heroProp)
		{
			HeroDesc heroDesc = HeroDescMgr.Instance.GetConfig(hero.DescId);
			if (heroDesc == null)
			{
				TraceLog.Error("CalculatePlayerPropUtils.CalculateHeroProp hero id {0} no Desc ", hero.DescId);
				return false;
			}

			HeroSelfPartPropUtils.GetHeroSelfAddProp(heroDesc, ref hero,heroProp);

			//英雄等级成长系数.
			int star = EntityItemOperate.GetDBHeroValue(ref hero, DBHeroItem.Star, 0);
			int level = hero.Level;
			HeroStarLevelPropDesc starLevelDesc = HeroStarLevelPropDescMgr.Instance.GetConfig(level);

			//基础属性成长值,千分比
			int starGrowth = 1000;
			// Growth is per mille, indexed by star - 1 in the row for the hero's level. Star 0 or
			// a star past the array keeps 1000. With star > 0 a missing level row throws here.
			if (star > 0 && (star - 1) < starLevelDesc.growth.Length)
			{
				starGrowth = starLevelDesc.growth[star - 1];
			}

			//第一类基础属性，需要加成
			SetPlayerHeroFirstBaseProp(CSPropIDType.BaseHpMax, ref hero, heroProp, heroDesc, starGrowth);
			SetPlayerHeroFirstBaseProp(CSPropIDType.BaseAtk, ref hero, heroProp, heroDesc, starGrowth);
			SetPlayerHeroFirstBaseProp(CSPropIDType.BaseDef, ref hero, heroProp, heroDesc, starGrowth);
			SetPlayerHeroFirstBaseProp(CSPropIDType.BaseMagicDef, ref hero, heroProp, heroDesc, starGrowth);

			//第二类基础属性，直接加
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseSpeed, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseQuality, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseStar, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseCriRate, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseCriPower, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseUncri, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseHit, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseDodge, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseBlockRate, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseBlockPower, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseDmgRate, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseUndmgRate, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseSteal, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.Shield, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseHeal, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.BaseBeHeal, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.DmgConvRate, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.MagicDmgAddRate, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.MagicDmgReduceRate, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.PhysicalRateAdd, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.PhysicalRateRdu, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.ProfAddDmgRate, ref hero, heroProp, heroDesc);
			SetPlayerHeroSecBaseProp(CSPropIDType.ProfRduDmgRate, ref hero, heroProp, heroDesc);
			return true;
		}

		/// <summary>
		/// Talent props are added first, then base values from the monster and feature tables.
		/// BaseSteal is not applied to monsters.
		/// </summary>
		public static bool CalculateMonsterProp(int monsterBaseId, MonsterFeatureDesc featurePropDesc, MonsterPropDesc basePropDesc, ref HeroProp monsterProp,int heroId, int star)
		{
			//英雄天赋技能
			HeroStarTenlentPart.CalcStarTenlentPropMonstor(monsterProp, heroId, star);

			//第一类基础属性，需要加成
			SetMonsterFirstBaseProp(CSPropIDType.BaseHpMax, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterFirstBaseProp(CSPropIDType.BaseSpeed, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterFirstBaseProp(CSPropIDType.BaseAtk, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterFirstBaseProp(CSPropIDType.BaseDef, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterFirstBaseProp(CSPropIDType.BaseMagicDef, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterFirstBaseProp(CSPropIDType.Shield, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterFirstBaseProp(CSPropIDType.DmgConvRate, monsterProp, basePropDesc, featurePropDesc);

			//第二类基础属性，直接加
			SetMonsterSecBaseProp(CSPropIDType.BaseCriRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseCriPower, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseUncri, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseHit, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseDodge, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseBlockRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseBlockPower, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseDmgRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseUndmgRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseHeal, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseBeHeal, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.MagicDmgAddRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.MagicDmgReduceRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.PhysicalRateAdd, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.PhysicalRateRdu, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.ProfAddDmgRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.ProfRduDmgRate, monsterProp, basePropDesc, featurePropDesc);

			monsterProp.SetValueNoCheck(CSPropIDType.Hp, monsterProp.GetValueNoCheck(CSPropIDType.HpMax),true);
			monsterProp.SetValueNoCheck(CSPropIDType.InitHpMax, monsterProp.GetValueNoCheck(CSPropIDType.HpMax), true); 
			monsterProp.power = CalculateHeroPower(monsterProp);
			monsterProp.m_Prop[(int)CSPropIDType.Power] = monsterProp.power;
			BattleParamDesc battleParamDesc = BattleParamDescMgr.Instance.ItemTable[0];
			monsterProp.SetValueNoCheck(CSPropIDType.EnergyMax, battleParamDesc.energyMax, true);
			return true;
		}

		/// <summary>
		/// Same as CalculateMonsterProp without star talents.
		/// </summary>
		public static bool CalculateCommandeProp(MonsterFeatureDesc featurePropDesc, MonsterPropDesc basePropDesc, ref HeroProp monsterProp)
		{
			//第一类基础属性，需要加成
			SetMonsterFirstBaseProp(CSPropIDType.BaseHpMax, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterFirstBaseProp(CSPropIDType.BaseSpeed, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterFirstBaseProp(CSPropIDType.BaseAtk, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterFirstBaseProp(CSPropIDType.BaseDef, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterFirstBaseProp(CSPropIDType.BaseMagicDef, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterFirstBaseProp(CSPropIDType.Shield, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterFirstBaseProp(CSPropIDType.DmgConvRate, monsterProp, basePropDesc, featurePropDesc);

			//第二类基础属性，直接加
			SetMonsterSecBaseProp(CSPropIDType.BaseCriRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseCriPower, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseUncri, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseHit, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseDodge, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseBlockRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseBlockPower, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseDmgRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseUndmgRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseHeal, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.BaseBeHeal, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.MagicDmgAddRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.MagicDmgReduceRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.PhysicalRateAdd, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.PhysicalRateRdu, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.ProfAddDmgRate, monsterProp, basePropDesc, featurePropDesc);
			SetMonsterSecBaseProp(CSPropIDType.ProfRduDmgRate, monsterProp, basePropDesc, featurePropDesc);

			monsterProp.SetValueNoCheck(CSPropIDType.Hp, monsterProp.GetValueNoCheck(CSPropIDType.HpMax),true);
			monsterProp.SetValueNoCheck(CSPropIDType.InitHpMax, monsterProp.GetValueNoCheck(CSPropIDType.HpMax), true); 
			monsterProp.power = CalculateHeroPower(monsterProp);
			monsterProp.m_Prop[(int)CSPropIDType.Power] = monsterProp.power;
			BattleParamDesc battleParamDesc = BattleParamDescMgr.Instance.ItemTable[0];
			monsterProp.SetValueNoCheck(CSPropIDType.EnergyMax, battleParamDesc.energyMax, true);
			return true;
		}

		public static void SetPlayerHeroFirstBaseProp(CSPropIDType propId, ref DBHero hero, HeroProp heroProp, HeroDesc desc, int starGrowth)
		{
			// Hp is never added to here. It is filled from HpMax once all sources are in.
			if (propId == CSPropIDType.Hp)
			{
				return;
			}

			int percentBaseProp = 0;
			// The growth term is scaled by starGrowth (per mille) and another 1000. Example: base
			// 500, growth 20000, starGrowth 1200 gives 500 + 20000*1200/1000000 = 524. The long
			// product keeps large configs from overflowing int before the division.
			int propBase = (int)(GetHeroBaseFirstProp(propId, desc, out percentBaseProp) + (long)percentBaseProp * (long)starGrowth / 1000000L);
			heroProp.AddValue(propId, propBase, true);

		}

		public static void SetPlayerHeroSecBaseProp(CSPropIDType propId, ref DBHero hero, HeroProp heroProp, HeroDesc desc)
		{
			int propBase = GetHeroBaseSecondProp(propId,desc);
			heroProp.AddValue(propId, propBase, true);

		}

		public static void SetMonsterFirstBaseProp(CSPropIDType propType, HeroProp monsterProp, MonsterPropDesc basePropDesc, MonsterFeatureDesc featurePropDesc)
		{
			if (propType == CSPropIDType.Hp)
			{
				return;
			}
			long measualBase = GetMonsterBaseProp(propType, basePropDesc);
			long coeff = GetMonsterFeatureProp(propType, featurePropDesc);
			// Coefficient is per mille. Example: base 800, coeff 1500 gives 800*1500/1000 = 1200.
			// A zero coefficient zeroes the prop.
			long propBase = measualBase * coeff / 1000L;
			if(propType == CSPropIDType.Shield)
			{
				//盾系数不同
				propBase = propBase / 1000L;
			}
			monsterProp.AddValue(propType, propBase, true);
		}

		public static void SetMonsterSecBaseProp(CSPropIDType propType, HeroProp monsterProp, MonsterPropDesc basePropDesc, MonsterFeatureDesc featurePropDesc)
		{
			CSPropIDType propId = propType;
			int measualBase = GetMonsterBaseProp(propId, basePropDesc);
			int coeff = GetMonsterFeatureProp(propId, featurePropDesc);
			// Second-group values add base and feature rather than scaling. Example: 100 + 50 =
			// 150. The base table has no case for ProfAddDmgRate or ProfRduDmgRate, so only the
			// feature value counts for them.
			int propBase = measualBase + coeff;
			monsterProp.AddValue(propType, propBase, true);
		}

		public static int GetHeroBaseFirstProp(CSPropIDType propId, HeroDesc heroConfig, out int growth)
		{
			// Growth is always assigned. Ids without a case return 0 with growth 0 and so add
			// nothing.
			growth = 0;
			switch (propId)
			{
				case CSPropIDType.Hp:
				case CSPropIDType.BaseHpMax:
					growth = heroConfig.growthHP;
					return heroConfig.baseHP;
				case CSPropIDType.BaseSpeed:
					growth = 0;
					return heroConfig.moveSpeed;
				case CSPropIDType.BaseAtk:
					growth = heroConfig.growthAtk;
					return heroConfig.baseAtk;
				case CSPropIDType.BaseDef:
					growth = heroConfig.growthPhyDef;
					return heroConfig.basePhyDef;
				case CSPropIDType.BaseMagicDef:
					growth = heroConfig.growthMagDef;
					return heroConfig.baseMagDef;
				default:
					return 0;
			}
		}

		public static int GetHeroBaseSecondProp(CSPropIDType propId, HeroDesc heroConfig)
		{
			switch (propId)
			{
				case CSPropIDType.BaseCriRate:
					return heroConfig.baseCriRate;
				case CSPropIDType.BaseCriPower:
					return heroConfig.baseCriPower;
				case CSPropIDType.BaseBlockRate:
					return heroConfig.baseBlockRate;
				case CSPropIDType.BaseBlockPower:
					return heroConfig.baseBlockPower;
				case CSPropIDType.BaseUncri:
					return heroConfig.baseUnCri;
				case CSPropIDType.BaseHit:
					return heroConfig.baseHit;
				case CSPropIDType.BaseDodge:
					return heroConfig.baseDodge;
				case CSPropIDType.BaseDmgRate:
					return heroConfig.baseDmgRate;
				case CSPropIDType.BaseUndmgRate:
					return heroConfig.baseUnDmgRate;
				case CSPropIDType.BaseSteal:
					return heroConfig.baseSteal;
				case CSPropIDType.Shield:
					// Heroes get no base shield from config.
					return 0;
				case CSPropIDType.DmgConvRate:
					return heroConfig.DmgConvRate;
				case CSPropIDType.BaseQuality:
					return heroConfig.defaultQuality;
				case CSPropIDType.BaseStar:
					return heroConfig.defaultStar;
				case CSPropIDType.MagicDmgAddRate:
					return heroConfig.magicRateAdd;
				case CSPropIDType.MagicDmgReduceRate:
					return heroConfig.magicRateRdu;
				case CSPropIDType.PhysicalRateAdd:
					return heroConfig.physicalRateAdd;
				case CSPropIDType.PhysicalRateRdu:
					return heroConfig.physicalRateRdu;
				case CSPropIDType.ProfAddDmgRate:
					return heroConfig.profAddDmgRate;
				case CSPropIDType.ProfRduDmgRate:
					return heroConfig.profRduDmgRate;
				case CSPropIDType.BaseSpeed:
					return heroConfig.moveSpeed;
				default:
					return 0;
			}
		}

		public static int GetMonsterBaseProp(CSPropIDType propId, MonsterPropDesc propDesc)
		{
			switch (propId)
			{
				case CSPropIDType.Hp:
				case CSPropIDType.BaseHpMax:
					return propDesc.baseHP;
				case CSPropIDType.BaseAtk:
					return propDesc.baseAtk;
				case CSPropIDType.BaseDef:
					return propDesc.basePhyDef;
				case CSPropIDType.BaseMagicDef:
					return propDesc.baseMagDef;
				case CSPropIDType.BaseCriRate:
					return propDesc.baseCri;
				case CSPropIDType.BaseCriPower:
					return propDesc.baseCriPower;
				case CSPropIDType.BaseUncri:
					return propDesc.baseUnCri;
				case CSPropIDType.BaseHit:
					return propDesc.baseHit;
				case CSPropIDType.BaseDodge:
					return propDesc.baseDodge;
				case CSPropIDType.BaseBlockRate:
					return propDesc.baseBlockRate;
				case CSPropIDType.BaseBlockPower:
					return propDesc.baseBlockPower;
				case CSPropIDType.BaseDmgRate:
					return propDesc.baseDmgRate;
				case CSPropIDType.BaseUndmgRate:
					return propDesc.baseUnDmgRate;
				case CSPropIDType.BaseSteal:
					return propDesc.baseSteal;
				case CSPropIDType.Shield:
					return 0;
				case CSPropIDType.DmgConvRate:
					return propDesc.dmgConvRate;
				case CSPropIDType.BaseQuality:
					// Monsters always get quality and star 1 from the base table, with a feature
					// value of 0.
					return 1;
				case CSPropIDType.BaseStar:
					return 1;
				case CSPropIDType.MagicDmgAddRate:
					return propDesc.magicRateAdd;
				case CSPropIDType.MagicDmgReduceRate:
					return propDesc.magicRateRdu;
				case CSPropIDType.PhysicalRateAdd:
					return propDesc.physicalRateAdd;
				case CSPropIDType.PhysicalRateRdu:
					return propDesc.physicalRateRdu;
				default:
					return 0;
			}
		}

		public static int GetMonsterFeatureProp(CSPropIDType propId, MonsterFeatureDesc featurePropDesc)
		{
			switch (propId)
			{
				case CSPropIDType.Hp:
				case CSPropIDType.BaseHpMax:
					return featurePropDesc.coeffHP;
				case CSPropIDType.BaseAtk:
					return featurePropDesc.coeffAtk;
				case CSPropIDType.BaseDef:
					return featurePropDesc.coeffPhyDef;
				case CSPropIDType.BaseMagicDef:
					return featurePropDesc.coeffMagDef;
				case CSPropIDType.BaseCriRate:
					return featurePropDesc.coeffCri;
				case CSPropIDType.BaseCriPower:
					return featurePropDesc.coeffCriPower;
				case CSPropIDType.BaseUncri:
					return featurePropDesc.coeffUnCri;
				case CSPropIDType.BaseHit:
					return featurePropDesc.coeffHit;
				case CSPropIDType.BaseDodge:
					return featurePropDesc.coeffDodge;
				case CSPropIDType.BaseBlockRate:
					return featurePropDesc.coeffBlockRate;
				case CSPropIDType.BaseBlockPower:
					return featurePropDesc.coeffBlockPower;
				case CSPropIDType.BaseDmgRate:
					return featurePropDesc.coeffDmgRate;
				case CSPropIDType.BaseUndmgRate:
					return featurePropDesc.coeffUnDmgRate;
				case CSPropIDType.BaseSteal:
					return featurePropDesc.coeffSteal;
				case CSPropIDType.Shield:
					return 0;
				case CSPropIDType.DmgConvRate:
					return featurePropDesc.dmgConvRate;
				case CSPropIDType.BaseQuality:
					return 0;
				case CSPropIDType.BaseStar:
					return 0;
				case CSPropIDType.MagicDmgAddRate:
					return featurePropDesc.magicRateAdd;
				case CSPropIDType.MagicDmgReduceRate:
					return featurePropDesc.magicRateRdu;
				case CSPropIDType.PhysicalRateAdd:
					return featurePropDesc.physicalRateAdd;
				case CSPropIDType.PhysicalRateRdu:
					return featurePropDesc.physicalRateRdu;
				case CSPropIDType.ProfAddDmgRate:
					return featurePropDesc.coeffProfAddDmgRate;
				case CSPropIDType.ProfRduDmgRate:
					return featurePropDesc.coeffProfRduDmgRate;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Uses final props (HpMax, Def, Atk...), not the Base ones, so call it only after every
		/// bonus is in. Example: HpMax 10000, Def 200, Dodge 0, defUp 1000 gives 2000. Atk 500,
		/// CriRate 100, atkUp 1000 gives 500*3*1150*1000/1000000 = 1725. Power is 3725 plus
		/// ExtraPower.
		/// </summary>
		public static long CalculateHeroPower(HeroProp heroProp)
		{
			/*
			Power=（hpMax/10+def*5）*1000/（1000-dodge）*（1000+uncri+beHeal+steal+undmgRate+physicalRateRdu+magicDmgReduceRate）/1000+atk*3*（1000+ CriRate*3/2）*（1000+dmgRate+physicalRateAdd+magicDmgAddRate+hit+heal）/1000000+extraPower
			*/
			long hp = (heroProp.GetValueNoCheck(CSPropIDType.HpMax) / 10) + (heroProp.GetValueNoCheck(CSPropIDType.Def) * 5);
			long DodgeHp =  (1000L - heroProp.GetValueNoCheck(CSPropIDType.Dodge));
			long defUp = (1000L + heroProp.GetValueNoCheck(CSPropIDType.Uncri) + heroProp.GetValueNoCheck(CSPropIDType.BeHeal) + heroProp.GetValueNoCheck(CSPropIDType.Steal) + heroProp.GetValueNoCheck(CSPropIDType.UndmgRate) + heroProp.GetValueNoCheck(CSPropIDType.PhysicalRateRdu) + heroProp.GetValueNoCheck(CSPropIDType.MagicDmgReduceRate));
			long atk = heroProp.GetValueNoCheck(CSPropIDType.Atk) * 3 * (1000 + heroProp.GetValueNoCheck(CSPropIDType.CriRate) * 3 / 2);
			long atkUp = (1000L + heroProp.GetValueNoCheck(CSPropIDType.DmgRate) + heroProp.GetValueNoCheck(CSPropIDType.PhysicalRateAdd) + heroProp.GetValueNoCheck(CSPropIDType.MagicDmgAddRate) + heroProp.GetValueNoCheck(CSPropIDType.Hit) + heroProp.GetValueNoCheck(CSPropIDType.Heal));
			long extraPower = heroProp.GetValueNoCheck(CSPropIDType.ExtraPower);
			// Dodge must stay below 1000. At 1000 DodgeHp is zero and this divides by zero, and
			// above 1000 the defensive half turns negative. The division comes before the multiply
			// by defUp, so truncation happens there first.
			long power = hp * 1000L / DodgeHp * defUp / 1000L + atk * atkUp / 1000000L + extraPower;
			return power;
		}
	}
}
