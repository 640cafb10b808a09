using ProtoCSClass;
using Sog;

namespace GameLogic{
	internal class SpellEffectCreateBulletPosDir:SpellEffectBase{
		#region effect CreateBullet
		public override void DoEffect(BattleObj battle,BattleHero caster,BattleHero target,SpellCastParam castParam,int hitIdx,EffectDesc desc){
			if(AIScriptBattle._logLevel<=BattleConst.LLTrace)
				battle.Trace("SpellEffectCreateBulletPosDir.DoEffect caster {0}-{1} target {2}-{3} hitIdx {4}",
					caster.objId,caster.DescId,target.objId,target.DescId,hitIdx);

			// Bullet type, speed, angle and distance come from the hero's spell param1, which must
			// have a valid bullet type.
			BattleSpell spell=BattleSpellSvc.GetHeroSpell(caster,desc.param1);
			if(spell==null || spell.bulletType==SpellBulletType.None){
				battle.Error("SpellEffectCreateBulletPosDir.DoEffect caster {0}-{1} error spell {2}",
					caster.objId,caster.DescId,desc.param1);
				return;
			}

			// param3 1 uses the target's position and facing. Otherwise the caster's are used.
			BattleHero dg=caster;
			if(desc.param3==1)
				dg=target;
			
			int createType=desc.param2;
			int forwardDist=desc.param4;
			int bulletSpeed=spell.bulletSpeed;
			Fixed64Vector3 dir=GameUtils.FacingToVec3(dg.facing);
			Fixed64Vector3 offsetDir=GameUtils.RotateAboutPoint2DDegrees(dir,Fixed64Vector3.zero,-spell.bulletCreateAngle);
			Fixed64 distance=(Fixed64)spell.bulletCreateDis/1000;
			Fixed64 forwardPos=(Fixed64)forwardDist/1000;
			Fixed64Vector3 createPos=dg.MapActor.WorldPos+offsetDir*distance;
			Fixed64Vector3 runOut=createPos+dir*forwardPos;
			EffectTarget runOutPos=new EffectTarget();
			runOutPos.posX=(int)(runOut.x*1000);
			runOutPos.posZ=(int)(runOut.z*1000);

			// A fresh cast with its own sequence number fires the bullet, carrying over only
			// transParam from the triggering cast.
			SpellCastParam newCastParam=new SpellCastParam(battle.GenCastSpellSeq());
			newCastParam.caster=caster;
			newCastParam.spellObj=spell;
			newCastParam.transParam=castParam.transParam;
			newCastParam.casterPosOnStart=caster.GetPosition();

			// param2 goes in the hit index slot.
			BattleSpellBulletControl.CreateBullet(battle,caster,spell.bulletType,bulletSpeed,createPos,runOutPos,spell,newCastParam,createType,0);
		}
		#endregion
	}
}
