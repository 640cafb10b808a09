namespace GameLogic
{
	class SpellEffectConditionInterruptSpell : SpellEffectOnTarget
	{
		protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
		{
			if (AIScriptBattle._logLevel <= BattleConst.LLTrace){
				battle.Trace("SpellEffectConditionInterruptSpell.DoEffectInner caster {0}-{1} target {2}-{3} hitIdx {4}", caster.objId, caster.DescId, target.objId, target.DescId, hitIdx);
			}
			var success = SpellConditionSvc.CheckCasterTargetCondition(battle, caster, target, desc.param1, desc.param2, desc.param3, castParam);
			//成立时打断param4指定的英雄释放其当前技能
			var interruptTarget = target;
			// A param4 of 1 interrupts the caster instead. Any other value interrupts the target.
			if (desc.param4 == 1)
				interruptTarget = caster;
			if (success){
				BattleSpellControl.InterruptSpell(battle, interruptTarget, SpellInterruptEvent.SystemInterrup, caster);
			}
		}
	}
}
