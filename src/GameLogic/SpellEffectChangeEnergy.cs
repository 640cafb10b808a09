using ProtoCSClass;

namespace GameLogic{
	internal class SpellEffectChangeEnergy:SpellEffectOnTarget{
		protected override void DoEffectInner(BattleObj battle,BattleHero caster,BattleHero target,SpellCastParam castParam,int hitIdx,EffectDesc desc){
			if(AIScriptBattle._logLevel<=BattleConst.LLTrace)
				battle.Trace("SpellEffectChangeEnergy.DoEffectInner caster {0}-{1} target {2}-{3} add:{4}",caster.objId,caster.DescId,target.objId,target.DescId,desc.param1);

			int change=desc.param1;
			change+=GetExEnergy(target,castParam,desc);

			// param2 of 1 changes only the reason tag reported with the change.
			if(desc.param2==1)
				BattleEnergySvc.ChangeEnergy(target,change,ChgEnergyReason.Unknow);
			else
				BattleEnergySvc.ChangeEnergy(target,change,ChgEnergyReason.SkillEffect);
		}

		/// <summary>
		/// Extra energy chosen by param3: 1 scales param5 by the layers of buff param4, 2 by the
		/// trigger spell's damaged non-summon targets beyond param4. Any other value gives 0. A
		/// positive param6 caps the result.
		/// </summary>
		private int GetExEnergy(BattleHero target,SpellCastParam castParam,EffectDesc desc){
			int exEnergy=0;
			switch(desc.param3){
			case 1:
			{
				//目标拥有某个buff,计算层数
				BattleBuff buff=SpellBuffSvc.GetBuff(target,desc.param4);
				if(buff!=null)
					exEnergy=desc.param5*buff.Layer;
			}
				break;
			case 2:
			{
				//触发效果需要有triggerSpell
				if(castParam.effectTrigger!=null && castParam.effectTrigger.triggerSpellCastParam!=null){
					BattleSpell triggerSpell=castParam.effectTrigger.triggerSpellCastParam.SrcSpell;
					//目标数量
					if(triggerSpell!=null && triggerSpell.totalDmgTargets.Count>desc.param4){
						int totalTargetCount=0;
						foreach(var target2 in triggerSpell.totalDmgTargets.Values){
							if(target2.hero.heroType!=HeroType.Summon){
								totalTargetCount++;
							}
						}

						// With 5 non-summon targets, param4 2 and param5 100, this gives 300.
						if(totalTargetCount>desc.param4)
							exEnergy=desc.param5*(totalTargetCount-desc.param4);
					}
				}
			}
				break;
			}

			if(desc.param6>0 && exEnergy>desc.param6)
				exEnergy=desc.param6;

			return exEnergy;
		}
	}
}
