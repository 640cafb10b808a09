using System.Collections.Generic;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
  internal static class TargetFilterSvc
  {
    private static List<BattleHero> m_filterDirection = new List<BattleHero>();
    private static int m_maxFliterCount = 12;
    /// <summary>
    /// Sized from m_maxFliterCount once, at type initialisation. Raising the count afterwards would
    /// let FilterDirectionByCaster index past the end.
    /// </summary>
    private static BattleHero[] m_cache = new BattleHero[m_maxFliterCount];

    public static void FilterTarget(
      BattleObj battle,
      BattleHero caster,
      ISpellObj spellObj,
      TargetFliterType fliterType,
      int fliterParam1,
      List<BattleHero> targetList)
    {
      // Each rule only reorders or trims, so an empty or single-entry list needs no work. The
      // meaning of fliterParam1 depends on the rule.
      if (fliterType == TargetFliterType.None || targetList.Count <= 1)
        return;
      // List.Sort is unstable. Heroes that compare equal under any rule here may end up in any
      // order.
      switch (fliterType)
      {
        case TargetFliterType.DistanceNear:
          TargetFilterSvc.FilterDistanceNear(caster, targetList);
          break;
        case TargetFliterType.DistanceFar:
          TargetFilterSvc.FilterDistanceFar(caster, targetList);
          break;
        case TargetFliterType.HpLess:
          TargetFilterSvc.FilterHpLess(caster, targetList);
          break;
        case TargetFliterType.HpMore:
          TargetFilterSvc.FilterHpMore(caster, targetList);
          break;
        case TargetFliterType.HpRateLess:
          TargetFilterSvc.FilterHpRateLess(caster, targetList);
          break;
        case TargetFliterType.HpRateMore:
          TargetFilterSvc.FilterHpRateMore(caster, targetList);
          break;
        case TargetFliterType.PropHigh:
          TargetFilterSvc.FilterPropHigh(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.PropLow:
          TargetFilterSvc.FilterPropLow(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.EnemyNumAroundMore:
          TargetFilterSvc.FilterEnemyNumAroundMore(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.BackLineHero:
          TargetFilterSvc.FilterBackLineHero(caster, targetList);
          break;
        case TargetFliterType.MidLineHero:
          TargetFilterSvc.FilterMidLineHero(caster, targetList);
          break;
        case TargetFliterType.FrontLineHero:
          TargetFilterSvc.FilterFrontLineHero(caster, targetList);
          break;
        case TargetFliterType.SameLineHero:
          TargetFilterSvc.FilterSameLineHero(caster, targetList);
          break;
        case TargetFliterType.TopPosition:
          TargetFilterSvc.FilterTopPosition(caster, targetList);
          break;
        case TargetFliterType.DebuffNumMore:
          TargetFilterSvc.FilterDebuffNumMore(caster, targetList);
          break;
        case TargetFliterType.Random:
          TargetFilterSvc.FilterRandom(caster, targetList);
          break;
        case TargetFliterType.NoBuff:
          TargetFilterSvc.FilterNoBuff(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.HasBuff:
          TargetFilterSvc.FilterHasBuff(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.TestAreaTargetMore:
          TargetFilterSvc.FilterTestAreaTargetMore(caster, targetList, spellObj);
          break;
        case TargetFliterType.MeleePropHigh:
          TargetFilterSvc.FilterMeleePropHigh(targetList, fliterParam1);
          break;
        case TargetFliterType.CreateTime:
          TargetFilterSvc.FilterCreateTime(targetList, fliterParam1);
          break;
        case TargetFliterType.NotEnemyPointSummon:
          // This rule uses a fixed search radius of 2500, and fliterParam1 is the summon
          // description id.
          TargetFilterSvc.FilterNotEnemyPointSummon(caster, targetList, fliterParam1, 2500);
          break;
        case TargetFliterType.BeControl:
          TargetFilterSvc.FilterBeControl(caster, targetList);
          break;
        case TargetFliterType.DistanceFarWhenHavEnemy:
          TargetFilterSvc.FilterDistanceFarWhenHavEnemy(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.HasBuffAndCaster:
          TargetFilterSvc.FilterHasBuffAndCaster(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.PositionByCaster:
          TargetFilterSvc.FilterPositionByCaster(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.SpecialRNBManual:
          TargetFilterSvc.FilterSpecialRNBManual(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.SpecialBoomTZB:
          TargetFilterSvc.FilterSpecialBoomTZB(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.NoGroupBuffAtkHight:
          TargetFilterSvc.FilterNoGroupBuffAtkHight(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.HasBuffNoneRandom:
          TargetFilterSvc.FilterHasBuffNoneRandom(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.HasGroupsAnyBuff:
          TargetFilterSvc.FilterHasGroupsAnyBuff(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.HasGroupsBuffHighAtk:
          TargetFilterSvc.FilterHasGroupsBuffHighAtk(caster, targetList, fliterParam1);
          break;
        case TargetFliterType.CreatorAiTarget:
          TargetFilterSvc.FilterCreatorAiTarget(caster, targetList);
          break;
        case TargetFliterType.BuffLayerLow:
          TargetFilterSvc.FilterBuffLayerLow(targetList, fliterParam1);
          break;
      }
    }

    /// <summary>
    /// Squared distance keeps the same order as distance without taking a root. Nearest comes
    /// first.
    /// </summary>
    private static void FilterDistanceNear(BattleHero caster, List<BattleHero> targetList) => targetList.Sort((t1, t2) => BattleMapSvc.GetDistanceSqr(caster, t1).CompareTo(BattleMapSvc.GetDistanceSqr(caster, t2)));

    private static void FilterDistanceFar(BattleHero caster, List<BattleHero> targetList) => targetList.Sort((t1, t2) => BattleMapSvc.GetDistanceSqr(caster, t2).CompareTo(BattleMapSvc.GetDistanceSqr(caster, t1)));

    private static void FilterHpLess(BattleHero caster, List<BattleHero> targetList) => targetList.Sort((t1, t2) => t1.GetHp().CompareTo(t2.GetHp()));

    private static void FilterHpMore(BattleHero caster, List<BattleHero> targetList) => targetList.Sort((t1, t2) => t2.GetHp().CompareTo(t1.GetHp()));

    private static void FilterHpRateLess(BattleHero caster, List<BattleHero> targetList) => targetList.Sort((t1, t2) => t1.GetHpRate().CompareTo(t2.GetHpRate()));

    private static void FilterHpRateMore(BattleHero caster, List<BattleHero> targetList) => targetList.Sort((t1, t2) => t2.GetHpRate().CompareTo(t1.GetHpRate()));

    private static void FilterPropHigh(BattleHero caster, List<BattleHero> targetList, int propId) => targetList.Sort((t1, t2) => t2.GetProp((CSPropIDType) propId).CompareTo(t1.GetProp((CSPropIDType) propId)));

    private static void FilterPropLow(BattleHero caster, List<BattleHero> targetList, int propId) => targetList.Sort((t1, t2) => t1.GetProp((CSPropIDType) propId).CompareTo(t2.GetProp((CSPropIDType) propId)));

    /// <summary>
    /// Most enemies within the radius of the target comes first. The counts are recomputed on every
    /// comparison.
    /// </summary>
    private static void FilterEnemyNumAroundMore(BattleHero caster, List<BattleHero> targetList, int radius) => targetList.Sort((t1, t2) =>
    {
      int enemyAroundTarget1 = TargetFilterSvc.GetEnemyAroundTarget(caster.Battle, caster, t1, radius);
      return TargetFilterSvc.GetEnemyAroundTarget(caster.Battle, caster, t2, radius).CompareTo(enemyAroundTarget1);
    });

    private static int GetEnemyAroundTarget(
      BattleObj battle,
      BattleHero hero,
      BattleHero target,
      int radius)
    {
      return BattleHeroSvc.GetEnemyAroundPos(battle, hero, target.posX, target.posZ, radius);
    }

    private static void FilterBackLineHero(BattleHero caster, List<BattleHero> targetList) => targetList.Sort((t1, t2) =>
    {
      int num1 = BattleLinePosSvc.IsBackLine(t1) ? 0 : 1;
      int num2 = BattleLinePosSvc.IsBackLine(t2) ? 0 : 1;
      return num1.CompareTo(num2);
    });

    private static void FilterMidLineHero(BattleHero caster, List<BattleHero> targetList) => targetList.Sort((t1, t2) =>
    {
      int num1 = BattleLinePosSvc.IsMidLine(t1) ? 0 : 1;
      int num2 = BattleLinePosSvc.IsMidLine(t2) ? 0 : 1;
      return num1.CompareTo(num2);
    });

    private static void FilterFrontLineHero(BattleHero caster, List<BattleHero> targetList) => targetList.Sort((t1, t2) =>
    {
      int num1 = BattleLinePosSvc.IsFrontLine(t1) ? 0 : 1;
      int num2 = BattleLinePosSvc.IsFrontLine(t2) ? 0 : 1;
      return num1.CompareTo(num2);
    });

    private static void FilterSameLineHero(BattleHero caster, List<BattleHero> targetList)
    {
      int linePos = caster.heroInfo.LineupPos;
      targetList.Sort((t1, t2) =>
      {
        int num1 = BattleLinePosSvc.IsSameLine(t1, caster) ? 0 : 1;
        int num2 = BattleLinePosSvc.IsSameLine(t2, caster) ? 0 : 1;
        if (num1 != num2)
          return num1.CompareTo(num2);
        int num3 = System.Math.Abs(t1.heroInfo.LineupPos - linePos);
        int num4 = System.Math.Abs(t2.heroInfo.LineupPos - linePos);
        // Same-line targets come first. Then targets closer in lineup position to the caster come
        // first, and a tie goes to the lower position. Caster at 3 with targets at 2 and 4: both
        // are 1 away, so 2 comes first.
        return num3 != num4 ? num3.CompareTo(num4) : t1.heroInfo.LineupPos.CompareTo(t2.heroInfo.LineupPos);
      });
    }

    private static void FilterTopPosition(BattleHero caster, List<BattleHero> targetList) => targetList.Sort((t1, t2) =>
    {
      // Side-1 heroes have posZ negated before the ascending sort, so for them the largest posZ
      // comes first. Each target uses its own side, not the caster's.
      int num1 = t1.initSide == 1 ? -t1.posZ : t1.posZ;
      int num2 = t2.initSide == 1 ? -t2.posZ : t2.posZ;
      return num1.CompareTo(num2);
    });

    private static void FilterDebuffNumMore(BattleHero caster, List<BattleHero> targetList) => targetList.Sort((t1, t2) => SpellBuffSvc.GetDeBuffNum(t2).CompareTo(SpellBuffSvc.GetDeBuffNum(t1)));

    private static void FilterRandom(BattleHero caster, List<BattleHero> targetList)
    {
      if (targetList.Count <= 1)
        return;
      List<BattleHero> battleHeroList1 = new List<BattleHero>(targetList.Count);
      battleHeroList1.AddRange((IEnumerable<BattleHero>) targetList);
      targetList.Clear();
      while (battleHeroList1.Count > 1)
      {
        // Each pick draws from the battle's shared random generator, once per entry except the
        // last. Four targets use three draws, so changing the draw count shifts every later roll.
        int index = caster.Battle.Random.Next(battleHeroList1.Count);
        BattleHero battleHero = battleHeroList1[index];
        battleHeroList1.RemoveAt(index);
        targetList.Add(battleHero);
      }
      if (battleHeroList1.Count != 1)
        return;
      targetList.Add(battleHeroList1[0]);
    }

    private static void FilterNoBuff(BattleHero caster, List<BattleHero> targetList, int buffId) => targetList.Sort((t1, t2) =>
    {
      int num1 = SpellBuffSvc.GetBuff(t1, buffId) != null ? 1 : 0;
      int num2 = SpellBuffSvc.GetBuff(t2, buffId) != null ? 1 : 0;
      return num1.CompareTo(num2);
    });

    private static void FilterHasBuff(BattleHero caster, List<BattleHero> targetList, int buffId) => targetList.Sort((t1, t2) =>
    {
      int num1 = SpellBuffSvc.GetBuff(t1, buffId) != null ? 1 : 0;
      int num2 = SpellBuffSvc.GetBuff(t2, buffId) != null ? 1 : 0;
      return num2.CompareTo(num1);
    });

    private static void FilterHasBuffAndCaster(BattleHero caster, List<BattleHero> targetList, int buffId) => targetList.Sort((t1, t2) =>
    {
      BattleBuff buff1 = SpellBuffSvc.GetBuff(t1, buffId);
      BattleBuff buff2 = SpellBuffSvc.GetBuff(t2, buffId);
      // The caster's creator is only checked when both heroes carry the buff. Buffs cast by the
      // creator go first, and otherwise heroes with the buff go first.
      if (caster.creator != null && buff1 != null && buff2 != null)
      {
        int num1 = buff1.caster == caster.creator ? 1 : 0;
        int num2 = buff2.caster == caster.creator ? 1 : 0;
        return num2.CompareTo(num1);
      }
      int num3 = buff1 != null ? 1 : 0;
      int num4 = buff2 != null ? 1 : 0;
      return num4.CompareTo(num3);
    });

    /// <summary>
    /// Keeps only the target whose cast hits the most heroes. This works only for real spells; any
    /// other spell object leaves the list untouched.
    /// </summary>
    private static void FilterTestAreaTargetMore(
      BattleHero caster,
      List<BattleHero> targetList,
      ISpellObj spellObj)
    {
      if (spellObj.Type != SpellObjType.Spell)
        return;
      BattleSpell spell = (BattleSpell) spellObj;
      int num1 = 0;
      BattleHero battleHero = (BattleHero) null;
      foreach (BattleHero target in targetList)
      {
        int bySelectTarget = TargetFilterSvc.GetTestAreaTargetNumBySelectTarget(caster, target, spell);
        // Strict comparison, so on a tie the earlier target in the list wins.
        if (bySelectTarget > num1)
        {
          battleHero = target;
          num1 = bySelectTarget;
        }
      }
      // If no target hits anyone, the list is left as it was rather than emptied.
      if (battleHero == null)
        return;
      targetList.Clear();
      targetList.Add(battleHero);
    }

    private static void FilterMeleePropHigh(List<BattleHero> targetList, int propId) => targetList.Sort((t1, t2) =>
    {
      long prop1 = t1.GetProp((CSPropIDType) propId);
      long prop2 = t2.GetProp((CSPropIDType) propId);
      // When either hero has a range type of 0 or less, only the prop is compared, highest first.
      // Otherwise the lower range type comes first, then the higher prop.
      return (int) t1.rangeType <= 0 || (int) t2.rangeType <= 0 ? prop2.CompareTo(prop1) : (t1.rangeType == t2.rangeType ? prop2.CompareTo(prop1) : ((int) t1.rangeType).CompareTo((int) t2.rangeType));
    });

    private static void FilterCreateTime(List<BattleHero> targetList, int isLess) => targetList.Sort((t1, t2) =>
    {
      // By default a higher objId comes first. A positive isLess reverses this.
      int num = t2.objId.CompareTo(t1.objId);
      if (isLess > 0)
        num = -1 * num;
      return num;
    });

    private static void FilterNotEnemyPointSummon(
      BattleHero caster,
      List<BattleHero> targetList,
      int descId,
      int radius)
    {
      uint num = 0;
      if (caster.aiData != null && caster.aiData._targetInView != null && !caster.aiData._targetInView.IsDead())
        num = caster.aiData._targetInView.objId;
      targetList.Sort((t1, t2) =>
      {
        // Zero summons near t1 scores 1 here. The count is recomputed on every comparison.
        int num1 = TargetFilterSvc.GetEnemyCreateSummonNum(t1, descId, radius) != 0 ? 0 : 1;
        int summonNum = TargetFilterSvc.GetEnemyCreateSummonNum(t2, descId, radius);
        int num2 = summonNum != 0 ? 0 : 1;
        int num3 = num > 0U && (int) t1.objId == (int) num ? 1 : 0;
        int num4 = num > 0U && (int) t2.objId == (int) num ? 1 : 0;
        // Sorts descending by a score where being free of nearby enemy summons is worth 2 and
        // being the caster's living AI target is worth 1. So a non-target with no summons (2)
        // comes before the AI target with summons (1).
        return (num4 + (num2 << 1)).CompareTo(num3 + (num1 << 1));
      });
    }

    private static void FilterDistanceFarWhenHavEnemy(
      BattleHero caster,
      List<BattleHero> targetList,
      int radius)
    {
      targetList.Sort((t1, t2) =>
      {
        // Targets with at least one enemy around them come first, then the farthest from the
        // caster.
        int num1 = TargetFilterSvc.GetEnemyAroundTarget(caster.Battle, caster, t1, radius) <= 0 ? 0 : 1;
        int enemyAroundTarget = TargetFilterSvc.GetEnemyAroundTarget(caster.Battle, caster, t2, radius);
        int num2 = enemyAroundTarget <= 0 ? 0 : 1;
        if (num1 != num2)
          return num2.CompareTo(num1);
        long num3 = BattleMapSvc.GetDistanceSqr(caster, t1);
        return BattleMapSvc.GetDistanceSqr(caster, t2).CompareTo(num3);
      });
    }

    private static void FilterBeControl(BattleHero caster, List<BattleHero> targetList)
    {
      uint num = 0;
      if (caster.aiData != null && caster.aiData._targetInView != null && !caster.aiData._targetInView.IsDead())
        num = caster.aiData._targetInView.objId;
      targetList.Sort((t1, t2) =>
      {
        int num1 = HeroStateSvc.IsInControlState(t1) ? 1 : 0;
        int num2 = HeroStateSvc.IsInControlState(t2) ? 1 : 0;
        int num3 = num > 0U && (int) t1.objId == (int) num ? 1 : 0;
        int num4 = num > 0U && (int) t2.objId == (int) num ? 1 : 0;
        // Same scoring as the summon rule: being under control is worth 2 and being the AI target
        // is worth 1, highest first.
        return (num4 + (num2 << 1)).CompareTo(num3 + (num1 << 1));
      });
    }

    private static int GetTestAreaTargetNumBySelectTarget(
      BattleHero caster,
      BattleHero target,
      BattleSpell spell)
    {
      SpellCastParam spellParam = new SpellCastParam(0)
      {
        caster = caster,
        spellObj = (ISpellObj) spell
      };
      CastSpellTarget spellTarget = new CastSpellTarget()
      {
        heroId = target.objId,
        posX = target.posX,
        posZ = target.posZ
      };
      // For free-position or free-direction casts the hero id is cleared, so the check and the hit
      // count use only the target's position.
      if (spell.castPosType == SpellCastPosType.AnyPosition || spell.castPosType == SpellCastPosType.AnyDirection)
        spellTarget.heroId = 0U;
      // A non-zero result from the cast check counts as zero hits.
      return BattleSpellSvc.CheckSpellCastTarget(caster.Battle, caster, spell, spellTarget, spellParam) == 0 ? BattleSpellSvc.SelectEffectTargetForView(caster.Battle, caster, spellParam).Count : 0;
    }

    private static int GetEnemyCreateSummonNum(BattleHero target, int descId, int radius)
    {
      List<BattleHero> pointHero = TargetSelectSvc.GetNearPointHero(target, descId, radius);
      // Walks backwards so RemoveAt does not skip the next entry. Only summons whose creator is
      // not friendly to the target remain.
      for (int index = pointHero.Count - 1; index >= 0; --index)
      {
        BattleHero battleHero = pointHero[index];
        if (battleHero.creator == null)
          pointHero.RemoveAt(index);
        else if (BattleHeroSvc.CheckIsFriend(battleHero.creator, target))
          pointHero.RemoveAt(index);
      }
      return pointHero.Count;
    }

    private static void FilterPositionByCaster(
      BattleHero caster,
      List<BattleHero> targetList,
      int type)
    {
      targetList.Sort((t1, t2) =>
      {
        // Here the caster's side decides the negation. Type 1 sorts ascending and any other value
        // sorts descending.
        int num1 = caster.initSide == 2 ? -t1.posZ : t1.posZ;
        int num2 = caster.initSide == 2 ? -t2.posZ : t2.posZ;
        return type == 1 ? num1.CompareTo(num2) : num2.CompareTo(num1);
      });
    }

    private static void FilterSpecialRNBManual(
      BattleHero caster,
      List<BattleHero> targetList,
      int type)
    {
      targetList.Sort((t1, t2) =>
      {
        int num1 = BattleLinePosSvc.IsMidLine(t1) ? 1 : 0;
        int num2 = BattleLinePosSvc.IsMidLine(t2) ? 1 : 0;
        if (num1 != num2)
          return num2.CompareTo(num1);
        // Mid-line heroes come first. Among them higher Atk comes first, and among the rest lower
        // HP rate comes first.
        return num1 == 1 ? t2.GetPropNoCheck(CSPropIDType.Atk).CompareTo(t1.GetPropNoCheck(CSPropIDType.Atk)) : t1.GetHpRate().CompareTo(t2.GetHpRate());
      });
    }

    public static void SortSynergyFriendTZB(BattleHero caster, List<BattleHero> heroes)
    {
      if (heroes.Count <= 1)
        return;
      // Heroes on the caster's line come first, then higher Atk.
      heroes.Sort((t1, t2) =>
      {
        int num1 = BattleLinePosSvc.IsSameLine(caster, t1) ? 1 : 0;
        int num2 = BattleLinePosSvc.IsSameLine(caster, t2) ? 1 : 0;
        return num1 != num2 ? num2.CompareTo(num1) : t2.GetPropNoCheck(CSPropIDType.Atk).CompareTo(t1.GetPropNoCheck(CSPropIDType.Atk));
      });
    }

    public static void FilterSpecialBoomTZB(
      BattleHero caster,
      List<BattleHero> targetList,
      int type)
    {
      if (type == 1)
      {
        List<BattleHero> battleHeroList = AIHeroTargetSelect.HeroSelectNearHero(caster, false, true, false);
        TargetFilterSvc.SortSynergyFriendTZB(caster, battleHeroList);
        uint num = 0;
        // Falls back to the caster's own AI target. The target of the first friend after sorting
        // replaces it when that friend has one it can select.
        if (caster.aiData._targetInView != null)
          num = caster.aiData._targetInView.objId;
        if (battleHeroList.Count > 0)
        {
          BattleHero canSelectAiTarget = battleHeroList[0].GetCanSelectAiTarget();
          if (canSelectAiTarget != null)
            num = canSelectAiTarget.objId;
        }
        // Only moves the chosen id to the front. The order of the rest is not defined.
        targetList.Sort((t1, t2) =>
        {
          int num1 = (int) t1.objId == (int) num ? 1 : 0;
          int num2 = (int) t2.objId == (int) num ? 1 : 0;
          return num2.CompareTo(num1);
        });
      }
      else
        TargetFilterSvc.SortSynergyFriendTZB(caster, targetList);
    }

    public static void FilterNoGroupBuffAtkHight(
      BattleHero caster,
      List<BattleHero> targetList,
      int groupId)
    {
      targetList.Sort((t1, t2) =>
      {
        bool flag1 = SpellBuffSvc.CheckHaveGroupBuff(t1, groupId);
        bool flag2 = SpellBuffSvc.CheckHaveGroupBuff(t2, groupId);
        int num1 = flag1 ? 0 : 1;
        int num2 = flag2 ? 0 : 1;
        // Heroes without the group buff come first, then higher Atk.
        if (num1 != num2)
          return num2.CompareTo(num1);
        long propNoCheck1 = t1.GetPropNoCheck(CSPropIDType.Atk);
        return t2.GetPropNoCheck(CSPropIDType.Atk).CompareTo(propNoCheck1);
      });
    }

    public static void FilterHasBuffNoneRandom(
      BattleHero caster,
      List<BattleHero> targetList,
      int buffId)
    {
      if (targetList.Count <= 1)
        return;
      List<BattleHero> battleHeroList1 = new List<BattleHero>();
      List<BattleHero> battleHeroList2 = new List<BattleHero>();
      List<BattleHero> battleHeroList3 = new List<BattleHero>(targetList.Count);
      battleHeroList3.AddRange((IEnumerable<BattleHero>) targetList);
      targetList.Clear();
      // Draws once per entry, the last one included. The shuffled heroes that have the buff come
      // first, followed by the shuffled heroes without it.
      while (battleHeroList3.Count > 0)
      {
        int index = caster.Battle.Random.Next(battleHeroList3.Count);
        BattleHero battleHero = battleHeroList3[index];
        battleHeroList3.RemoveAt(index);
        if (SpellBuffSvc.GetBuff(battleHero, buffId) != null)
          battleHeroList1.Add(battleHero);
        else
          battleHeroList2.Add(battleHero);
      }
      targetList.AddRange((IEnumerable<BattleHero>) battleHeroList1);
      targetList.AddRange((IEnumerable<BattleHero>) battleHeroList2);
    }

    public static void FilterHasGroupsAnyBuff(
      BattleHero caster,
      List<BattleHero> targetList,
      int groupId)
    {
      targetList.Sort((t1, t2) =>
      {
        int num1 = SpellBuffSvc.CheckHaveGroupBuff(t1, groupId) ? 1 : 0;
        int num2 = SpellBuffSvc.CheckHaveGroupBuff(t2, groupId) ? 1 : 0;
        return num2.CompareTo(num1);
      });
    }

    public static void FilterHasGroupsBuffHighAtk(
      BattleHero caster,
      List<BattleHero> targetList,
      int groupId)
    {
      targetList.Sort((t1, t2) =>
      {
        int num1 = SpellBuffSvc.CheckHaveGroupBuff(t1, groupId) ? 1 : 0;
        int num2 = SpellBuffSvc.CheckHaveGroupBuff(t2, groupId) ? 1 : 0;
        if (num1 != num2)
          return num2.CompareTo(num1);
        long propNoCheck1 = t1.GetPropNoCheck(CSPropIDType.Atk);
        return t2.GetPropNoCheck(CSPropIDType.Atk).CompareTo(propNoCheck1);
      });
    }

    public static void FilterCreatorAiTarget(BattleHero caster, List<BattleHero> targetList)
    {
      // Leaves the order unchanged unless the creator is alive and has a living AI target.
      if (caster.creator == null || caster.creator.IsDead() || (caster.creator.aiData._targetInView == null || caster.creator.aiData._targetInView.IsDead()))
        return;
      uint targetObjId = caster.creator.aiData._targetInView.objId;
      targetList.Sort((t1, t2) =>
      {
        int num1 = (int) t1.objId == (int) targetObjId ? 1 : 0;
        int num2 = (int) t2.objId == (int) targetObjId ? 1 : 0;
        return num2.CompareTo(num1);
      });
    }

    /// <summary>
    /// Tests the spell from evenly spaced directions around the caster. A negative param skips this
    /// and runs the plain area test on the real targets. On return the list holds one cached dummy
    /// hero pointing the best way, or is empty when more than one direction was tried and none hit
    /// anything.
    /// </summary>
    public static void FilterDirectionByCaster(
      BattleHero caster,
      ISpellObj spellObj,
      List<BattleHero> targetList,
      int fliterParam1)
    {
      if (caster == null)
        return;
      TargetFilterSvc.m_filterDirection.Clear();
      if (fliterParam1 < 0)
      {
        TargetFilterSvc.FilterTestAreaTargetMore(caster, targetList, spellObj);
      }
      else
      {
        // Zero means the default of 8 directions. The cap keeps the index inside m_cache.
        if (fliterParam1 == 0)
          fliterParam1 = 8;
        else if (fliterParam1 > TargetFilterSvc.m_maxFliterCount)
          fliterParam1 = TargetFilterSvc.m_maxFliterCount;
        // Whole degrees between directions. With 8 directions the step is 45, giving angles 0, 45,
        // …, 315. With 12 it is 30. With 7 it is 51, so the last gap is 54 degrees instead of 51.
        int num1 = 360 / fliterParam1;
        for (int index = 0; index < fliterParam1; ++index)
        {
          // The dummy heroes are static and reused across calls, and so is m_filterDirection. A
          // returned dummy is overwritten by the next call, and calls must not overlap.
          BattleHero battleHero = TargetFilterSvc.m_cache[index];
          if (battleHero == null)
          {
            TargetFilterSvc.m_cache[index] = new BattleHero((BattleObj) null);
            battleHero = TargetFilterSvc.m_cache[index];
          }
          battleHero.Battle = caster.Battle;
          int angle = index * num1;
          int num2 = Sog.ILMath.Cos(angle);
          int num3 = Sog.ILMath.Sin(angle);
          // X takes the sine and Z the cosine, so angle 0 points along +Z from the caster.
          battleHero.posX = caster.posX + num3;
          battleHero.posZ = caster.posZ + num2;
          TargetFilterSvc.m_filterDirection.Add(battleHero);
        }
        TargetFilterSvc.FilterTestAreaTargetMore(caster, TargetFilterSvc.m_filterDirection, spellObj);
        // When only one direction is tried, the list always has one entry, even if that direction
        // hits nothing. If the spell object is not a Spell, several directions stay in the list
        // and the target list is cleared.
        if (TargetFilterSvc.m_filterDirection.Count == 1)
        {
          targetList.Clear();
          targetList.AddRange((IEnumerable<BattleHero>) TargetFilterSvc.m_filterDirection);
        }
        else
          targetList.Clear();
      }
    }

    /// <summary>
    /// Lowest layer count of the buff comes first.
    /// </summary>
    public static void FilterBuffLayerLow(List<BattleHero> targetList, int buffId) => targetList.Sort((t1, t2) =>
    {
      int buffLayer1 = SpellBuffSvc.GetBuffLayer(t1, buffId);
      return buffLayer1.CompareTo(SpellBuffSvc.GetBuffLayer(t2, buffId));
    });
  }
}
