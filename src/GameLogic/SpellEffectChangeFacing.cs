using ProtoCSClass;

namespace GameLogic{
	internal class SpellEffectChangeFacing:SpellEffectOnTarget{
		protected override void DoEffectInner(BattleObj battle,BattleHero caster,BattleHero target,SpellCastParam castParam,int hitIdx,EffectDesc desc){
			if(AIScriptBattle._logLevel<=BattleConst.LLTrace)
				battle.Trace("SpellEffectChangeFacing.DoEffectInner caster {0}-{1} target {2}-{3}",
					caster.objId,caster.DescId,target.objId,target.DescId);

			// Only casters that turn during move-attack are turned, toward the target's own
			// in-view target rather than the target. A target with none turns nobody.
			if(caster.NeedTurnOnMoveAttack() && target.aiData._targetInView != null)
				caster.MapActor.SetAlignWithTarget(target.aiData._targetInView.MapActor.WorldPos);
		}
	}
}
