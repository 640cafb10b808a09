using ProtoCSClass;

namespace GameLogic{
	internal class SpellEffectConvBuff:SpellEffectOnTarget{
		protected override void DoEffectInner(BattleObj battle,BattleHero caster,BattleHero target,SpellCastParam castParam,int hitIdx,EffectDesc desc){
			if(AIScriptBattle._logLevel<=BattleConst.LLTrace)
				battle.Trace("SpellEffectConvBuff.DoEffectInner caster {0}-{1} target {2}-{3} buff {4} conv buff {5}",
					caster.objId,caster.DescId,target.objId,target.DescId,desc.param1,desc.param2);
			
			BattleBuff buff=SpellBuffSvc.GetBuff(target,desc.param1);
			if(buff==null){
				if(AIScriptBattle._logLevel<=BattleConst.LLTrace)
					battle.Trace("SpellEffectConvBuff.DoEffectInner target {0} buff {1} not exist",
						target.objId,desc.param1);
				return;
			}
			int convBuffId=desc.param2;
			// The new buff keeps the source buff's level.
			int buffLevel=buff.Level;
			
			// Layers scale by param3 per mille, truncated. 5 layers at 300 gives 1, and at 100
			// gives 0, which converts nothing.
			int buffLayer=buff.Layer*desc.param3/1000;
			if(buffLayer<=0){
				if(AIScriptBattle._logLevel<=BattleConst.LLTrace)
					battle.Trace("SpellEffectConvBuff.DoEffectInner target {0} buff {1} layer {2} conv rate {3} new buff layer is 0",
						target.objId,desc.param1,buff.Layer,desc.param3);
				return;
			}
			ISpellObj removeSrcSpellObj=castParam.spellObj;
			// param4 0 removes every layer of the source buff before the new one is made. Any
			// other value keeps it.
			if(desc.param4==0)
				SpellBuffSvc.RemoveBuffObj(battle,target,buff,buff.Layer,BuffRemoveEvent.SpellRemove,removeSrcSpellObj.DescId,1,null);
			
			SpellBuffCreator.CreateBuff(battle,
			                            caster,target,convBuffId,buffLevel,
			                            buffLayer,desc.param5,
			                            castParam,hitIdx);
			if(AIScriptBattle._logLevel<=BattleConst.LLTrace)
				battle.Trace("SpellEffectConvBuff.DoEffectInner new buff {0} layer {1} level {2}",convBuffId,buffLayer,buffLevel);
		}
	}
}
