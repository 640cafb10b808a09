using ProtoCSClass;

namespace GameLogic{
	internal class SpellEffectAddCommanderEnergy:SpellEffectOnTarget{
		protected override void DoEffectInner(BattleObj battle,BattleHero caster,BattleHero target,SpellCastParam castParam,int hitIdx,EffectDesc desc){
			// The spell id stays 0 when the cast has no spell object.
			int spellId=0;
			if(castParam.spellObj!=null)
				spellId=castParam.spellObj.DescId;
			BattleEnergySvc.AddCommanderEnergy(battle,spellId,caster,desc.param1,CommanderEnergyChangeReason.EffectChange);
		}
	}
}
