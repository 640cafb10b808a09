using ProtoCSClass;
using Sog;

namespace GameLogic{
	internal class SpellEffectForwardCreateBullet:SpellEffectCreateBullet{
		#region effect CreateBullet
		public override void DoEffect(BattleObj battle,BattleHero caster,BattleHero target,SpellCastParam castParam,int hitIdx,EffectDesc desc){
			if(AIScriptBattle._logLevel<=BattleConst.LLTrace)
				battle.Trace("SpellEffectForwardCreateBullet.DoEffect caster {0}-{1} target {2}-{3} hitIdx {4}",
					caster.objId,caster.DescId,target.objId,target.DescId,hitIdx);

			// When param6 is positive and the caster turns on move-attack and passes the area
			// condition, it first faces a living enemy, so the facing read below is the new one.
			if(desc.param6>0 && caster.NeedTurnOnMoveAttack() && SpellConditionSvc.CheckCasterTargetCondition(battle,caster,target,60,desc.areaParam1,desc.areaParam2,castParam)){
				var enemies=BattleHeroSvc.GetAliveEnemy(caster.Battle,caster);
				if(enemies.Count>0){
					TargetFilterSvc.FilterTarget(battle,caster,castParam.spellObj,TargetFliterType.DistanceNear,0,enemies);
					caster.MapActor.SetAlignWithTarget(enemies[0].MapActor.WorldPos);
				}
			}

			if(!(castParam.spellObj is BattleSpell)){
				battle.Error("SpellEffectForwardCreateBullet.DoEffectInner caster {0}-{1} need BattleSpell",
					caster.objId,caster.DescId);
				return;
			}

			int forwardDistance=desc.param1;
			int bulletSpeed=desc.param2;
			int createPosType=desc.param3;
			int createDistance=desc.param4;
			int createAngle=desc.param5;
			// Even hit indices mirror the angle, so alternate hits spawn on opposite sides.
			if(hitIdx % 2 == 0){
				createAngle *= -1;
			}
			
			BattleSpell spell=(BattleSpell)(castParam.spellObj);

			spell.bulletType=SpellBulletType.DestroyAfterHitTarget;
			spell.bulletSpeed=bulletSpeed;
			spell.bulletCreateAngle=createAngle;
			spell.bulletCreateDis=createDistance;

			Fixed64Vector3 dir=GameUtils.FacingToVec3(caster.facing);
			Fixed64Vector3 offsetDir=GameUtils.RotateAboutPoint2DDegrees(dir,Fixed64Vector3.zero,-spell.bulletCreateAngle);
			Fixed64 distance=(Fixed64)createDistance/1000;
			Fixed64 forwardPos=(Fixed64)forwardDistance/1000;
			// The bullet spawns param4/1000 out along the rotated facing, then runs param1/1000
			// along the unrotated facing. For example, 5000 runs 5 units past the spawn point.
			Fixed64Vector3 createPos=caster.MapActor.WorldPos+offsetDir*distance;
			Fixed64Vector3 runOut=createPos+dir*forwardPos;
			EffectTarget runOutPos=new EffectTarget();
			runOutPos.posX=(int)(runOut.x*1000);
			runOutPos.posZ=(int)(runOut.z*1000);

			// param3 goes in the hit index slot.
			BattleSpellBulletControl.CreateBullet(battle,caster,spell.bulletType,bulletSpeed,createPos,runOutPos,spell,castParam,createPosType,0);
		}
		#endregion
	}
}
