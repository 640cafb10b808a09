using System.Collections.Generic;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
	/// <summary>
	/// Changes survieTime of magic fields and summons. Targets are picked by param3.
	/// </summary>
	internal class SpellEffectChangeSurvie : SpellEffectBase
	{
		#region ChangeSurvie
		public override void DoEffect (BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
		{
			if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
				battle.Trace ("SpellEffectChangeSurvie.DoEffectInner caster {0}-{1} charge to target {2}-{3}",
					caster.objId, caster.DescId, target.objId, target.DescId);

			// Other hero types are left untouched, including buff owners or attackers picked by
			// the buff overload.
			if (target.heroType != HeroType.MagicField && target.heroType != HeroType.Summon)
				return;
			// param1 picks add or set with amount param2. Any other param1 does nothing. A
			// negative param2 with Increase shortens the lifetime.
			switch (effectDesc.param1) {
			case (int)SurvieOperateType.Increase:
				target.survieTime+= (effectDesc.param2); 
				break;
			case (int)SurvieOperateType.Set:
				target.survieTime = effectDesc.param2; 
				break;
			}
		}

		/// <summary>
		/// CastetSummon takes the caster's living magic-field summons, with param4 0 matching any
		/// desc id. PointDescId takes every creature that is a magic field with desc id param4,
		/// without a death check. Other types leave the list empty.
		/// </summary>
		public override List<BattleHero> SelectEffectTargetList (BattleObj battle, SpellCastParam castParam, BattleSpell spell, EffectDesc effectDesc)
		{
			var targetList = new List<BattleHero> ();
			TargetSelectType tgtType = (TargetSelectType)effectDesc.param3;
			switch (tgtType) {
			case TargetSelectType.CastetSummon:
				foreach (var summon in castParam.caster.summons) {
					if (!summon.IsDead () && summon.heroType==HeroType.MagicField) {
						if (effectDesc.param4 == 0 || summon.DescId == effectDesc.param4) {
							targetList.Add (summon);
						}
					}
				}
				break;
			case TargetSelectType.PointDescId:
				foreach (var hero in battle.creatures) {
					if (hero.heroType == HeroType.MagicField && hero.DescId == effectDesc.param4) {
						targetList.Add (hero);
					}
				}
				break;
			}

			// A positive targetCond filters the list in place.
			if (effectDesc.targetCond > 0){
				TargetSelectSvc.SelectByTargetCond(battle,castParam.caster,effectDesc,targetList,castParam);
			}
			return targetList;
		}

		/// <summary>
		/// Same as above, plus BuffAttacker and BuffOwner, which add the buff's hero without a type
		/// check.
		/// </summary>
		public override List<BattleHero> SelectEffectTargetList(BattleObj battle,SpellCastParam castParam,BattleBuff buff,EffectArgs args,EffectDesc effectDesc)
		{
			var targetList=new List<BattleHero>();
			TargetSelectType tgtType=(TargetSelectType)effectDesc.param3;
			switch(tgtType){
			case TargetSelectType.CastetSummon:
				foreach(var summon in castParam.caster.summons){
					if(!summon.IsDead()&& summon.heroType==HeroType.MagicField ){
						if(effectDesc.param4==0 || summon.DescId==effectDesc.param4){
							targetList.Add(summon);
						}
					}
				}
				break;
			case TargetSelectType.BuffAttacker:
				targetList.Add(buff.attacker);
				break;
			case TargetSelectType.BuffOwner:
				targetList.Add(buff.owner);
				break;
			case TargetSelectType.PointDescId:
				foreach(var hero in battle.creatures){
					if(hero.heroType==HeroType.MagicField && hero.DescId==effectDesc.param4){
						targetList.Add(hero);
					}
				}
				break;
				
			}
			
			if(effectDesc.targetCond>0){
				TargetSelectSvc.SelectByTargetCond(battle,castParam.caster,effectDesc,targetList,castParam);
			}
			
			return targetList;
		}
		#endregion
	}
}
