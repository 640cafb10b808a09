using Sog;

namespace GameLogic
{
	class SpellEffectKnockBack : SpellEffectOnTarget
	{
		protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
		{
			if (AIScriptBattle._logLevel <= BattleConst.LLTrace){
				battle.Trace("SpellEffectKnockBack.DoEffectInner caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId, target.objId, target.DescId);
			}

			// param1 is the push distance. At 0 it is a knock-down, checked against down immunity.
			// Above 0 it is a forced move, checked against forced-move immunity.
			if(desc.param1 == 0 && HeroStateSvc.ImmuneBeDown(target)){// 打飞技能是否被免疫
				if (AIScriptBattle._logLevel <= BattleConst.LLTrace){
					battle.Trace("SpellEffectKnockBack.DoEffectInner caster {0}-{1} target {2}-{3} skip effect by ImmuneBeDown state", caster.objId, caster.DescId, target.objId, target.DescId);
				}
				return;
			}
			if(desc.param1 > 0 && HeroStateSvc.ImmuneBeForceMove(target)){// 强制移动技能是否被免疫
				if (AIScriptBattle._logLevel <= BattleConst.LLTrace){
					battle.Trace("SpellEffectKnockBack.DoEffectInner caster {0}-{1} target {2}-{3} skip effect by ImmuneBeForceMove state", caster.objId, caster.DescId, target.objId, target.DescId);
				}
				return;
			}

			Fixed64Vector3 dir = Fixed64Vector3.forward;
			//方向类型0普通(target)1施法者正前方2施法者侧方3targetPos
			if (desc.param3 == 0){
				// Uses the caster's facing when both stand on the same spot, since a zero vector
				// cannot be normalised.
				if ((target.MapActor.WorldPos - caster.MapActor.WorldPos).IsZero()){
					dir = GameUtils.FacingToVec3(caster.facing);
				}else{
					dir = (target.MapActor.WorldPos - caster.MapActor.WorldPos).Normalized;
				}
			}else if (desc.param3 == 1){
				dir = GameUtils.FacingToVec3(caster.facing);
			}else if (desc.param3 == 2){
				// Pushes toward the side the target is on: +90 when its bearing is above the
				// caster's facing, otherwise -90, then wrapped into 0-359. Facing 30 gives 300.
				int facing = caster.facing - 90;
				if ((int)(long)GameUtils.Vec3ToFacing(target.MapActor.WorldPos - caster.MapActor.WorldPos) > caster.facing)
					facing = caster.facing + 90;
				facing = (facing + 360) % 360;
				dir = GameUtils.FacingToVec3(facing);
			}else if (desc.param3 == 3){
				int diffX = target.posX - castParam.selectPosition.x;
				int diffZ = target.posZ - castParam.selectPosition.z;
				// A target standing on the selected position is pushed forward instead, to avoid
				// normalising a zero vector.
				if (diffX == 0 && diffZ == 0)
					dir = Fixed64Vector3.forward;
				else
					dir = new Fixed64Vector3(diffX, 0, diffZ);
				dir = dir.Normalized;
			}
			//判断路径上的阻挡
			Fixed64Vector3 endPos = AIHeroMoveSvc.CalcValidKnockBackTargetPos(target, dir, desc.param1);
			AIHeroMoveSvc.StartKnockBack(caster, castParam.spellObj, target, endPos, 
				desc.param2, castParam.SpellId, castParam.SpellLevel);
			SpellBuffEvent.OnKnockback(battle, caster, target, castParam, hitIdx, castParam.AttackerId);
		}
	}
}
