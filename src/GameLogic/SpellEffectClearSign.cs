using ProtoCSClass;

namespace GameLogic{
	internal class SpellEffectClearSign:SpellEffectOnTarget{
		protected override void DoEffectInner(BattleObj battle,BattleHero caster,BattleHero target,SpellCastParam castParam,int hitIdx,EffectDesc desc){
			if(AIScriptBattle._logLevel<=BattleConst.LLTrace)
				battle.Trace("SpellEffectClearSign.DoEffectInner caster {0}-{1} target {2}-{3} add sign {4} time {5}",
					caster.objId,caster.DescId,target.objId,target.DescId,desc.param2,desc.param3);

			SignCreateType signType=(SignCreateType)desc.param1;
			uint signCreaterId=BattleSignSvc.GetSignCreatorId(battle,castParam,signType);
			// A creator id of 0 means none was found, so nothing is cleared.
			if(signCreaterId==0){
				battle.Error("SpellEffectClearSign.DoEffectInner caster {0}-{1} GetSignCreatorId failed",
					caster.objId,caster.DescId);
				return;
			}
			int signId=desc.param2;
			BattleHero heroForSign=target;
			// Target-type signs sit on the caster, so they are cleared there. Other types are
			// cleared from the target.
			if(signType==SignCreateType.Target){
				heroForSign=caster;
			}
			BattleSignSvc.ClearSign(heroForSign,signId,signCreaterId);
		}
	}
}
