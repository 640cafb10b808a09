using ProtoCSClass;
namespace GameLogic
{
	//一些技能修正
	static class BattleSpellModify
	{
		/// <summary>
		/// Decides in CreateSpell whether a spell's effect desc needs its own instance.
		/// </summary>
		public static bool SpellEffectHasModifyEffect(SpellEffectDesc desc)
		{
			for (int i = 0; i < desc.effectNum; i++)
			{
				if (desc.effectDesc[i].effectType == (int)EffectType.ModifySpellEffect)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the change actually applied after the cap. maxValue of 0 or less means no cap,
		/// and there is no lower bound. For example, 80 plus 30 with max 100 sets 100 and returns
		/// 20. A value already at 120 plus 5 with max 100 drops to 100 and returns -20.
		/// </summary>
		public static int ModifySpellEffect(BattleObj battle, SpellEffectDesc desc, int modifyEffectIndex, SpellEffectDescModifyType modifyType, int value, int maxValue)
		{
			// An out-of-range index logs and changes nothing; callers get 0 as the change.
			if (desc.effectDesc.Length <= modifyEffectIndex)
			{
				battle.Error("BattleSpellModify.ModifySpellEffect spell {0} modifyEffectIndex {1} > desc.effectDesc.Length {2}", desc.id, modifyEffectIndex, desc.effectDesc.Length);
				return 0;
			}
			EffectDesc e = desc.effectDesc[modifyEffectIndex];
			if (e == null)
			{
				battle.Error("BattleSpellModify.ModifySpellEffect spell {0} modifyEffectIndex {1} effect is null", desc.id, modifyEffectIndex);
				return 0;
			}
			int oldValue = 0;
			int realChangeValue = 0;
			switch (modifyType)
			{
				case SpellEffectDescModifyType.Effect_param1:
					oldValue = e.param1;
					e.param1 += value;
					if(maxValue > 0)
					{
						if (e.param1 > maxValue)
							e.param1 = maxValue;
					}
					realChangeValue = e.param1 - oldValue;
					break;
				case SpellEffectDescModifyType.Effect_param2:
					oldValue = e.param2;
					e.param2 += value;
					if (maxValue > 0)
					{
						if (e.param2 > maxValue)
							e.param2 = maxValue;
					}
					realChangeValue = e.param2 - oldValue;
					break;
				case SpellEffectDescModifyType.Effect_param3:
					oldValue = e.param3;
					e.param3 += value;
					if (maxValue > 0)
					{
						if (e.param3 > maxValue)
							e.param3 = maxValue;
					}
					realChangeValue = e.param3 - oldValue;
					break;
				case SpellEffectDescModifyType.Effect_param4:
					oldValue = e.param4;
					e.param4 += value;
					if (maxValue > 0)
					{
						if (e.param4 > maxValue)
							e.param4 = maxValue;
					}
					realChangeValue = e.param4 - oldValue;
					break;
				case SpellEffectDescModifyType.Effect_param5:
					oldValue = e.param5;
					e.param5 += value;
					if (maxValue > 0)
					{
						if (e.param5 > maxValue)
							e.param5 = maxValue;
					}
					realChangeValue = e.param5 - oldValue;
					break;
				case SpellEffectDescModifyType.Effect_param6:
					oldValue = e.param6;
					e.param6 += value;
					if (maxValue > 0)
					{
						if (e.param6 > maxValue)
							e.param6 = maxValue;
					}
					realChangeValue = e.param6 - oldValue;
					break;
				case SpellEffectDescModifyType.Effect_areaParam1:
					oldValue = e.areaParam1;
					e.areaParam1 += value;
					if (maxValue > 0)
					{
						if (e.areaParam1 > maxValue)
							e.areaParam1 = maxValue;
					}
					realChangeValue = e.areaParam1 - oldValue;
					break;
				case SpellEffectDescModifyType.Effect_areaParam2:
					oldValue = e.areaParam2;
					e.areaParam2 += value;
					if (maxValue > 0)
					{
						if (e.areaParam2 > maxValue)
							e.areaParam2 = maxValue;
					}
					realChangeValue = e.areaParam2 - oldValue;
					break;
			}
			// Unlisted modify types leave the desc untouched and return 0.
			return realChangeValue;
		}
		public static int GetSpellCriModifyRate(BattleObj battle, BattleHero caster, SpellCastParam castParam, BattleHero target)
		{
			// Sums criRateAdd over every entry matching this spell; condType 0 is unconditional.
			// For example, matching entries of 500 and 300 where the 300 entry's condition fails
			// give 500.
			if (caster.spellExt.criModifyList.Count == 0)
				return 0;
            int ret = 0;
            foreach (var criModify in caster.spellExt.criModifyList)
            {
                if (SpellExtraEffectSvc.CheckSpell(criModify.spellId, castParam.spellObj))
                {
                    if (criModify.condType > 0)
                    {
                        if (SpellConditionSvc.CheckCasterTargetCondition(battle, caster, target, criModify.condType, criModify.condParam1, criModify.condParam2, castParam))
                        {
                            ret += criModify.criRateAdd;
                        }
                    }
                    else
                        ret += criModify.criRateAdd;
                }
            }
            return ret;
		}
	}
}
