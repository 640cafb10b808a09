using System;
using System.Linq;

namespace GameLogic
{
	static class BattleSpellReplaceSvc
	{
		//检测是否有替换技能，如果有返回替换技能，没有返回null
		public static BattleSpell CheckGetRepalceSpell(BattleObj battle, BattleHero caster, BattleSpell spell)
		{
			// Conditions are OR'ed, and the first passing one wins. Entries with Type 0 are
			// ignored, so with no passing condition the original spell is used.
			if (spell.replaceSpellId <= 0)
				return null;
			bool success = false;
			BattleSpell spell1;
			for (int i = 0; i < spell.replaceSpellCond.Length; i++)
			{
				var cond = spell.replaceSpellCond[i];
				if (cond.Type > 0 && CheckCondition(battle, caster, (SpellReplaceCondType)cond.Type, cond.Param1, cond.Param2))
				{
					if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
						battle.Trace("BattleSpellReplaceSvc.CheckGetRepalceSpell spellId {0}, cond {1} {2} {3} success, use replaceSpellId {4}", spell.DescId, (SpellReplaceCondType)cond.Type, cond.Param1, cond.Param2, spell.replaceSpellId);
					success = true;
					break;
				}
			}
			if (!success)
				return null;
			//如果技能书没有这个技能则学习
			spell1 = BattleSpellSvc.GetHeroSpell(caster, spell.replaceSpellId);
			if (spell1 == null)
			{
				// The replacement is learned on first use, at replaceSpellLv or else the current
				// spell's level. It stays in allSpellMap afterwards.
				int spellLv = spell.replaceSpellLv > 0 ? spell.replaceSpellLv : spell.Level;
				spell1 = BattleSpellInitSvc.AddSpell(caster, spell.replaceSpellId, spellLv);
				if (spell1 == null)
				{
					battle.Error("BattleSpellReplaceSvc.CheckGetRepalceSpell AddSpell spellId {0} level {1} fail", spell.replaceSpellId, spellLv);
					return null;
				}
			}
			if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
				battle.Trace("BattleSpellReplaceSvc.CheckGetRepalceSpell old spell {0} new spell {1}", spell.DescId, spell.replaceSpellId);
			return spell1;
		}

		static bool CheckCondition(BattleObj battle, BattleHero caster, SpellReplaceCondType condType, int param1, int param2)
		{
			switch (condType)
			{
				case SpellReplaceCondType.ConsumeRune:
					return CheckConsumeRune(caster, param1, param2);
				case SpellReplaceCondType.BuffExist:
					return CheckBuffExist(caster, param1, param2);
				case SpellReplaceCondType.DescIdGE:
					return CheckDescIdGE(caster, param1, param2);
				case SpellReplaceCondType.SummonCount:
					return CheckSummonCount(caster, param1, param2);
			}
			// Unknown condition types never pass.
			return false;
		}
		static bool CheckConsumeRune(BattleHero caster, int param1, int param2)
		{
			// This only compares; nothing is deducted here. param1 of 0 or less always passes, and
			// a rune never added counts as 0.
			if (param1 > 0 && BattleSpellRuneSvc.GetRuneValue(caster, param1) < param2)
				return false;
			return true;
		}
		static bool CheckBuffExist(BattleHero caster, int param1, int param2)//caster的buff存在，存在层数大于param2
		{
			BattleBuff buff = SpellBuffSvc.GetBuff(caster, param1);
			// Passes when the buff has at least param2 layers.
			if (buff == null || buff.Layer < param2)
				return false;
			return true;
		}
		static bool CheckDescIdGE(BattleHero caster, int param1, int param2)//场上所有descId == param1的英雄（含自己）的数目 >= param2
		{
			// Counts living creatures in the whole battle, the caster included.
			return caster.Battle.creatures.Sum(h => { if (h.DescId != param1 || h.isDead) return 0; return 1; }) >= param2;
		}
		static bool CheckSummonCount(BattleHero caster, int param1, int param2)//caster召唤的 BattleHero 的个数大于等于param2（param1==0时，召唤的类型不限），注意死亡的个数！
		{
			int count = 0;
			foreach (BattleHero summon in caster.summons)
			{
				if (summon.IsDead())
					continue;
				if (param1 == 0 || summon.DescId == param1)
					count++;
			}
			return count >= param2;
		}
	}
}
