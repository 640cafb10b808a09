using ProtoCSClass;
#if LOGIC_SERVER
using System.Diagnostics;
using System;
#else

#endif
using Sog;

namespace GameLogic
{
	internal class ChargeInfo
	{
		public ChargeType chargeType;
		public int effectRadius;// 冲撞路径上影响半径
		public int buffId;//碰撞buffId
		public int buffLevel;//碰撞buffLevel
		public int speed;//冲撞的速度
		public int param;// 其他的rarg
	}
	
	internal class SpellEffectCharge : SpellEffectBase
	{
		public override void DoEffect (BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
		{
			if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
				battle.Trace ("SpellEffectCharge.DoEffectInner caster {0}-{1} charge to target {2}-{3}", 
					caster.objId, caster.DescId, target.objId, target.DescId);

			if (battle.booSpace.bOpen && BattleMapSvc.IsInBossSpace (caster) != BattleMapSvc.IsInBossSpace (target)) {
				if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
					battle.Trace ("SpellEffectCharge.DoEffectInner caster {0}-{1}， target {2}-{3}" + " not in the same space ", 
						caster.objId, caster.DescId, target.objId, target.DescId);
				return;
			}
			
			ChargeInfo info=new ChargeInfo();
			info.chargeType = (ChargeType)effectDesc.param1;
			info.effectRadius = effectDesc.param2;
			info.buffId = effectDesc.param3;
			info.buffLevel = effectDesc.param4;
			info.speed = effectDesc.param5;
			info.param = effectDesc.param6;
			
			Fixed64Vector3 curPos = caster.MapActor.WorldPos;
			int distance = (int)BattleMapSvc.GetDistance (caster, target);
			switch (info.chargeType) {
			case ChargeType.PositionBehindTarget:
				distance += System.Math.Max (info.param, caster.ModelRadius + target.ModelRadius);
				break;
			case ChargeType.PushFriendStopEnemy:
				distance = info.param;
				break;
			default:
				distance -= (caster.ModelRadius + target.ModelRadius); // 去掉碰撞半径
				break;
			}
			
			if (distance < 0) {
				// 已经看到对象，但是距离太近，原地冲撞
				AIHeroMoveSvc.StartCharge (caster, caster, curPos, castParam.SpellId, castParam.SpellLevel, info);
				return;
			}

			Fixed64Vector3 dir;
			if(caster.objId==target.objId)
				dir=GameUtils.FacingToVec3(caster.facing);
			else
			 	dir = (target.MapActor.WorldPos - curPos).Normalized;
			Fixed64Vector3 targetPos = curPos + dir * distance / 1000;

			if (!AIMapSvc.IsValidPos(battle._game, targetPos, battle.polygonVertex)) {
				while (distance > 0) {
					distance -= 200;
					targetPos = curPos + dir * distance / 1000;
					if (AIMapSvc.IsValidPos(battle._game, targetPos, battle.polygonVertex))
						break;
				}
			}
			
			if (!AIMapSvc.IsValidPos(battle._game, targetPos, battle.polygonVertex)) {
				if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
					battle.Trace ("SpellEffectCharge.DoEffectInner caster {0}-{1} charge to can not find valid targetPos, use caster pos {2} ",
						caster.objId, caster.DescId, curPos);
				targetPos = curPos;
			}
			AIHeroMoveSvc.StartCharge (caster, caster, targetPos, castParam.SpellId, castParam.SpellLevel, info);
		}

		public override void DoEffect (BattleObj battle, BattleHero caster, int posX,int posZ, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
		{
			if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
				battle.Trace ("SpellEffectCharge.DoEffectInner caster {0}-{1} charge to pos {2} ", 
					caster.objId, caster.DescId, castParam.selectPosition);
			
			ChargeInfo info=new ChargeInfo();
			info.chargeType = (ChargeType)effectDesc.param1;
			info.effectRadius = effectDesc.param2;
			info.buffId = effectDesc.param3;
			info.buffLevel = effectDesc.param4;
			info.speed = effectDesc.param5;
			info.param = effectDesc.param6;
			
			BattleSpell spell = (BattleSpell)(castParam.spellObj);
			Fixed64 spellDistance = (Fixed64)BattleSpellSvc.GetSpellMaxDist(caster, spell) / 1000;
			Fixed64Vector3 targetPos = GameUtils.IntFloatToFixedPos(posX, posZ);
			Fixed64Vector3 curPos = caster.MapActor.WorldPos;
			
			Fixed64Vector3 dir = (targetPos - curPos).Normalized;
			Fixed64Vector3 destPos = curPos + dir * spellDistance;
			if (!AIMapSvc.IsValidPos(battle._game, destPos, battle.polygonVertex)) {
				while (spellDistance > 0) {
					spellDistance -= (Fixed64)0.2;
					destPos = curPos + dir * spellDistance;
					if (AIMapSvc.IsValidPos(battle._game, destPos, battle.polygonVertex))
						break;
				}
			}
			
			if (!AIMapSvc.IsValidPos(battle._game, destPos, battle.polygonVertex)) {
				if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
					battle.Trace ("SpellEffectCharge.DoEffectInner caster {0}-{1} charge to can not find valid targetPos, use caster pos {2} ",
					              caster.objId, caster.DescId, curPos);
				destPos = curPos;
			}
			AIHeroMoveSvc.StartCharge (caster, caster, destPos, castParam.SpellId, castParam.SpellLevel, info);
		}
	}
}
