using ProtoCSClass;
using Sog;

namespace GameLogic{
	/// <summary>
	/// param1 bullet type, param2 speed, param3 1 spawns from castParam.bullet's position, param4
	/// spawn distance in thousandths, param5 spawn angle, param6 bullet hit index.
	/// </summary>
	internal class SpellEffectCreateBullet:SpellEffectBase{
		#region effect CreateBullet
		public override void DoEffect(BattleObj battle,BattleHero caster,BattleHero target,SpellCastParam castParam,int hitIdx,EffectDesc desc){
			if(AIScriptBattle._logLevel<=BattleConst.LLTrace)
				battle.Trace("SpellEffectCreateBullet.DoEffect caster {0}-{1} target {2}-{3} hitIdx {4}",
					caster.objId,caster.DescId,target.objId,target.DescId,hitIdx);

			if(!(castParam.spellObj is BattleSpell)){
				battle.Error("SpellEffectCreateBullet.DoEffect caster {0}-{1} need BattleSpell",
					caster.objId,caster.DescId);
				return;
			}
			
			SpellBulletType bulletType=(SpellBulletType)desc.param1;
			int bulletSpeed=desc.param2;
			int createPosType=desc.param3;
			int createDistance=desc.param4;
			int createAngle=desc.param5;
			int bulletHitIndex=desc.param6;
			
			// These values are written onto the spell object itself, so the spell carries them
			// after this effect.
			BattleSpell spell=(BattleSpell)(castParam.spellObj);
			spell.bulletType=bulletType;
			spell.bulletSpeed=bulletSpeed;
			
			spell.bulletCreateAngle=createAngle;
			spell.bulletCreateDis=createDistance;
			spell.ReboundSrcHero=target.objId;
			
			EffectTarget effectTarget=TargetSelectSvc.BattleHeroToEffectTarget(target);
			Fixed64Vector3 castPos=caster.MapActor.WorldPos;
			if(createPosType==1){
				//使用会落点，castParam传递
				if(castParam.bullet==null){
					battle.Error("SpellEffectCreateBullet.DoEffect caster {0}-{1} need castParam.bullet info",
						caster.objId,caster.DescId);
					return;
				}
				castPos=castParam.bullet._pos;
			}

			Fixed64Vector3 createPos=null;
			if(createDistance>0){
				// A hero target's live position overrides the stored point.
				Fixed64Vector3 dstPos=GameUtils.IntFloatToFixedPos(effectTarget.posX,effectTarget.posZ);
				if(effectTarget.hero!=null)
					dstPos=effectTarget.hero.MapActor.WorldPos;
				
				// createDistance is in thousandths, so 1500 spawns 1.5 units away.
				Fixed64 distance=(Fixed64)createDistance/1000;
				Fixed64Vector3 dir=(dstPos-castPos).Normalized;
				if(spell.bulletCreateAngle!=0){
					// The direction is rotated by the negated angle around the origin.
					dir=GameUtils.RotateAboutPoint2DDegrees(dir,Fixed64Vector3.zero,-createAngle);
				}
				createPos=castPos+dir*distance;
				if(AIScriptBattle._logLevel<=BattleConst.LLTrace)
					battle.Trace("SpellEffectCreateBullet.DoEffect casterPos {0} create dir {1} dist {2} create pos {3}",
						castPos,dir,distance,createPos);
			}else{
				createPos=castPos+Fixed64Vector3.zero; //copy data
				if(AIScriptBattle._logLevel<=BattleConst.LLTrace)
					battle.Trace("SpellEffectCreateBullet.DoEffect create on caster pos {0}",
					             createPos);
			}
			// Only hit index 2 of related desc id 505 passes the extra id. Every other case passes
			// 0.
			if(caster.RelatedHeroDescId == 505 && hitIdx == 2)
				BattleSpellBulletControl.CreateBullet(battle,caster,bulletType,bulletSpeed,createPos,effectTarget,spell,castParam,bulletHitIndex,5051079);
			else
				BattleSpellBulletControl.CreateBullet(battle,caster,bulletType,bulletSpeed,createPos,effectTarget,spell,castParam,bulletHitIndex,0);
		}
		#endregion

		/// <summary>
		/// Ground-point version: there is no hero target, and the bullet fields are not written
		/// onto the spell.
		/// </summary>
		public override void DoEffect(BattleObj battle,BattleHero caster,int posX,int posZ,SpellCastParam castParam,int hitIdx,EffectDesc desc){
			if(!(castParam.spellObj is BattleSpell)){
				battle.Error("SpellEffectCreateBullet.DoEffect caster {0}-{1} need BattleSpell",
				             caster.objId,caster.DescId);
				return;
			}
			SpellBulletType bulletType=(SpellBulletType)desc.param1;
			int bulletSpeed=desc.param2;
			int createPosType=desc.param3;
			int createDistance=desc.param4;
			int createAngle=desc.param5;
			int bulletHitIndex=desc.param6;
			
			EffectTarget effectTarget=new EffectTarget();
			effectTarget.hero=null;
			effectTarget.posX=posX;
			effectTarget.posZ=posZ;
			
			Fixed64Vector3 castPos=caster.MapActor.WorldPos;
			if(createPosType==1){
				//使用会落点，castParam传递
				if(castParam.bullet==null){
					battle.Error("SpellEffectCreateBullet.DoEffect caster {0}-{1} need castParam.bullet info",
					             caster.objId,caster.DescId);
					return;
				}
				castPos=castParam.bullet._pos;
			}
			
			Fixed64Vector3 createPos=null;
			if(createDistance>0){
				Fixed64Vector3 dstPos=GameUtils.IntFloatToFixedPos(effectTarget.posX,effectTarget.posZ);
				
				Fixed64 distance=(Fixed64)createDistance/1000;
				Fixed64Vector3 dir=(dstPos-castPos).Normalized;
				if(createAngle!=0){
					dir=GameUtils.RotateAboutPoint2DDegrees(dir,Fixed64Vector3.zero,-createAngle);
				}
				createPos=castPos+dir*distance;
			}else{
				createPos=castPos+Fixed64Vector3.zero; //copy data
			}
			CreateBulletToPos(battle,caster,bulletType,bulletSpeed,createPos,posX,posZ,castParam,bulletHitIndex);
		}

		/// <summary>
		/// Fires at a ground point with no hero. castParam.spellObj must be a BattleSpell, because
		/// the cast is not checked here.
		/// </summary>
		public static void CreateBulletToPos(BattleObj battle,BattleHero caster,
		                                    SpellBulletType bulletType,int bulletSpeed,Fixed64Vector3 createPos,
		                                    int posX,int posZ,
		                                    SpellCastParam castParam,int bulletHitIndex){
			BattleSpell spell=(BattleSpell)(castParam.spellObj);
			EffectTarget effectTarget=new EffectTarget();
			effectTarget.hero=null;
			effectTarget.posX=posX;
			effectTarget.posZ=posZ;

			BattleSpellBulletControl.CreateBullet(battle,caster,bulletType,bulletSpeed,createPos,effectTarget,spell,castParam,bulletHitIndex,0);
		}
	}
}
