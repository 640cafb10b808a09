using ProtoCSClass;

namespace GameLogic{
	internal class SpellEffectCleanSpellCd:SpellEffectOnTarget{
		protected override void DoEffectInner(BattleObj battle,BattleHero caster,BattleHero target,SpellCastParam castParam,int hitIdx,EffectDesc desc){
			if(AIScriptBattle._logLevel<=BattleConst.LLTrace)
				battle.Trace("SpellEffectCleanSpellCd.DoEffectInner caster {0}-{1} target {2}-{3}",
					caster.objId,caster.DescId,target.objId,target.DescId);
			
			// param1 is the spell id to change. 1 means the trigger spell and 0 means every spell.
			int cleanSpellId=desc.param1;
			if(desc.param1==1)
				cleanSpellId=castParam.TriggerSpellId;
			
			for(int i=0;i<target.spellList.Count;i++){
				BattleSpell spell=target.spellList[i];
				if(cleanSpellId>0){
					if(spell.DescId==cleanSpellId){
						// For a named spell, only the first match is handled. An ineligible spell
						// or one with no remaining cd ends the search.
						if(!BattleSpellCDSvc.IsNeedDealCdSpell(spell))
							return;
						
						if(spell.cd<=0)
							return;
						int cd=0;
						// param2 0 clears the remaining cd, 1 adds param3, and 2 adds param3 per
						// mille of it. For example, cd 4000 with -500 adds -2000.
						if(desc.param2==0)
							cd=-1*spell.cd;
						else if(1==desc.param2){
							cd=desc.param3;
						}
						else if(2==desc.param2){
							cd=spell.cd*desc.param3/1000;
						}
						BattleSpellCDSvc.AddSpellCD(target,spell,cd);
						return;
					}
				}else {
					if(!BattleSpellCDSvc.IsNeedDealCdSpell(spell) || spell.cd<=0)
						continue;
					int cd=0;
					if(desc.param2==0)
						cd=-1*spell.cd;
					else if(1==desc.param2){
						cd=desc.param3;
					}
					else if(2==desc.param2){
						cd=spell.cd*desc.param3/1000;
					}
					BattleSpellCDSvc.AddSpellCD(target,spell,cd);
				}
			}
		}
	}
}
