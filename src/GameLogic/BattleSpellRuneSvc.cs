using ProtoCSClass;
namespace GameLogic
{
	//技能符文系统
	static class BattleSpellRuneSvc
	{
		/// <summary>
		/// Returns the first matching entry, or 0 when the hero has no such rune.
		/// </summary>
		public static int GetRuneValue(BattleHero hero, int runeId)
		{
			foreach (var rune in hero.spellRuneInfo.spellRuneList)
			{
				if (runeId == rune.id)
					return rune.value;
			}
			return 0;
		}

		public static void AddRune(BattleHero hero, int runeId, int value)
		{
			ProtoCSClass.IDValue32IL runeValue = null;
			foreach (var rune in hero.spellRuneInfo.spellRuneList)
			{
				if (runeId == rune.id)
				{
					runeValue = rune;
					break;
				}
			}
			// A missing rune is created at 0 before the change is applied.
			if (runeValue == null)
			{
				runeValue = new ProtoCSClass.IDValue32IL() { id = runeId, value = 0 };
				hero.spellRuneInfo.spellRuneList.Add(runeValue);
			}
			runeValue.value += value;
			// Clamped at 0. For example, 3 plus -5 stores 0, and the output reports the clamped
			// value.
			if (runeValue.value < 0)
				runeValue.value = 0;
			if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
				hero.Battle.Trace("BattleSpellRuneSvc.AddRune hero {0} add rune {1} value {2} new value {3}", hero.objId, runeId, value, runeValue.value);
			if (AIScriptBattle.needJsonOutput)
			{
				ChangeSpellRuneOutput output = new ChangeSpellRuneOutput();
				output.heroObjId = hero.objId;
				output.runeId = runeId;
				output.newValue = runeValue.value;
				hero.Battle.NotifyOutput(BattleIOType.ChangeSpellRune, SerializeObj.Serialize(output));
			}
		}
	}
}
