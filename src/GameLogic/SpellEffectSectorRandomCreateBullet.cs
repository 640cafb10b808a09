using System;
using System.Collections.Generic;
using ProtoCSClass;
using Sog;

namespace GameLogic{
	internal class SpellEffectSectorRandomCreateBullet:SpellEffectCreateBullet{
		#region effect CreateBullet
		public override void DoEffect(BattleObj battle,BattleHero caster,BattleHero target,SpellCastParam castParam,int hitIdx,EffectDesc desc){
			// param1 bullet count, param2 speed, param3 hit index, param4 stand check type, param5
			// half sector angle, param6 max range in thousandths.
			int posCount=desc.param1;
			int bulletSpeed=desc.param2;
			int bulletHitIndex=desc.param3;
			int posType=desc.param4;
			if(posCount<=0){
				battle.Error("SpellEffectSectorRandomCreateBullet.DoEffect caster {0}-{1} count error",
					caster.objId,caster.DescId);
				return ;
			}
			List<SummomPosObj> randPosList=new List<SummomPosObj>();
			List<SummomPosObj> tempList=new List<SummomPosObj>();
			//扇形区域，区域可以均分为degreeAperture度的射线，每个射线按distanceStep分格，统计射线形成的位置点
			const int degreeAperture=30;
			Fixed64 distanceStep=(Fixed64)500/1000;
			Fixed64 baseDistance=distanceStep;
			Fixed64 maxDistanceLimit=(Fixed64)desc.param6/1000;
			for(int sectorDegree=-desc.param5;sectorDegree<=desc.param5;sectorDegree+=degreeAperture){
				Fixed64Vector3 dir=GameUtils.RotateAboutPoint2DDegrees(GameUtils.FacingToVec3(caster.facing),Fixed64Vector3.zero,-sectorDegree);
				for(baseDistance=distanceStep;baseDistance<=maxDistanceLimit;baseDistance+=distanceStep){
					var posV=caster.MapActor.WorldPos+baseDistance*dir;
					if(AIHeroMoveSvc.PosValidCanStand(caster.Battle,posType,posV)){
						tempList.Add(new SummomPosObj((int)(posV.x*1000 ),(int)(posV.z*1000)));
					}
				}
			}
			// Few enough candidates are all used, in ray order.
			if(tempList.Count <= posCount){
				randPosList = tempList;
			}else{
				// Random picks are removed from the pool so no point repeats.
				while(randPosList.Count < posCount && tempList.Count > 0){
					int randIndex = caster.Battle.Random.Next(tempList.Count-1);
					randPosList.Add(tempList[randIndex]);
					tempList.RemoveAt(randIndex);
				}
			}
			// When too few points stand, the error is logged and only the found points are fired
			// at.
			if(randPosList.Count < posCount)
			{
				battle.Error("SpellEffectSectorRandomCreateBullet.DoEffect caster {0}-{1} count:{2}-{3} less",
				             caster.objId,caster.DescId,randPosList.Count,posCount);
			}
			posCount = Math.Min(randPosList.Count,posCount);
			BattleSpell spell=(BattleSpell)(castParam.spellObj);
			spell.bulletType=SpellBulletType.SingleToTarget;
			spell.bulletSpeed=bulletSpeed; 

			for(int t=0;t<posCount;t++){
				// Every bullet starts at the caster and flies to its chosen point.
				SpellEffectCreateBullet.CreateBulletToPos(battle,caster,spell.bulletType,bulletSpeed,caster.MapActor.WorldPos,randPosList[t].x,randPosList[t].z,castParam,bulletHitIndex);
			}
		}
		#endregion
	}
}
