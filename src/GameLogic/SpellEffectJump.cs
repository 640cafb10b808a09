using Sog;

namespace GameLogic
{
	/// <summary>
	/// param1 picks the destination kind and param3 is passed through to StartJumpTo. A param5
	/// above 0 turns the caster toward the target afterwards.
	/// </summary>
	class SpellEffectJump : SpellEffectBase
	{
		public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
		{
			if (effectDesc.param1 == 0){
				DoAiTargetBySide(battle, caster, target, castParam);
				//判断路径和延迟求有效的点
				Fixed64Vector3 endPos = AIHeroMoveSvc.SelectJumpValidPos(caster, target, target.MapActor.WorldPos);
				AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, caster, endPos, 
					effectDesc.param3, true, castParam.SpellId, castParam.SpellLevel);
			}else if (effectDesc.param1 == 2){ //支援位置
				int teamPosX = target.heroInfo.PosX;
				int teamPosZ = target.heroInfo.PosZ;
				var linePos = BattleLinePosSvc.GetLinePos(battle, target.initSide, target.heroInfo.LineupPos);
				if (linePos != null){
					teamPosX = linePos.PosX;
					teamPosZ = linePos.PosZ;
				}
				Fixed64Vector3 endPos = GameUtils.IntFloatToFixedPos(teamPosX, teamPosZ);
				// Mode 2 jumps the target, not the caster, to its lineup slot. It uses the
				// heroInfo position when no line position exists.
				AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, target, endPos, 
					effectDesc.param3, true, castParam.SpellId, castParam.SpellLevel);
			}else if (effectDesc.param1 == 3){
				DoAiTargetBySide(battle, caster, target, castParam);
				//跳到敌人朝向上, Fe_FlyJump_SelectPos 表现会播在目标身后的位置上
				Fixed64Vector3 dir = target.MapActor.WorldPos - caster.MapActor.WorldPos;
				// Distance in thousandths: centre distance plus both model radii, so the caster
				// lands beyond the target. Three units apart with radii 400 and 300 gives 3700.
				int jumpDis = (int)(long)(dir.Magnitude * (Fixed64)1000) + target.ModelRadius + caster.ModelRadius;
				Fixed64Vector3 endPos = AIHeroMoveSvc.CalcValidFlyJumpTargetPos(caster, dir.Normalized, jumpDis);
				AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, caster, endPos, 
					effectDesc.param3, true, castParam.SpellId, castParam.SpellLevel);
			}else if (effectDesc.param1 == 4){
				DoAiTargetBySide(battle, caster, target, castParam);
				//在目标身边找一个有效点
				int facing = (int)(long)GameUtils.Vec3ToFacing(target.MapActor.WorldPos - caster.MapActor.WorldPos);
				Fixed64Vector3 pos = AIHeroMoveSvc.CalcValidPosAroundTarget(caster, target, facing);
				AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, caster, pos, 
					effectDesc.param3, true, castParam.SpellId, castParam.SpellLevel);
			}else if (effectDesc.param1 == 5){
				DoAiTargetBySide(battle, caster, target, castParam);
				//直接走到目标身边
				AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, caster, target.MapActor.WorldPos, 
					effectDesc.param3, true, castParam.SpellId, castParam.SpellLevel);
			}else if (effectDesc.param1 == 6){
				caster.aiData._targetInView = null;
				Fixed64Vector3 spawnPos = caster.MapActor.WorldPos;
				var mainlandPos = MainlandPosGroupDescMgr.Instance.GetConfig(effectDesc.param4, caster.initSide);
				if (mainlandPos != null){
					spawnPos = new Fixed64Vector3(mainlandPos.posX[0], 0, mainlandPos.posZ[0]);
					// Config coordinates are in thousandths, and only the first entry of the group
					// is used.
					spawnPos/=1000;
				}
				AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, caster, spawnPos, 
					effectDesc.param3, true, castParam.SpellId, castParam.SpellLevel);
			}else if (effectDesc.param1 == 7){
				var pos = caster.lastManualPos.ToFixed64();
				//玩家点击地面的坐标
				AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, caster, pos, effectDesc.param3, 
					true, castParam.SpellId, castParam.SpellLevel);
			}else if (effectDesc.param1 == 8){
				DoAiTargetBySide(battle, caster, target, castParam);
				//跳到敌人朝向上
				Fixed64Vector3 dir = target.MapActor.WorldPos - caster.MapActor.WorldPos;
				int jumpDis = effectDesc.param2;
				Fixed64Vector3 endPos = AIHeroMoveSvc.CalcValidFlyJumpTargetPos(caster, dir.Normalized, jumpDis);
				AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, caster, endPos, effectDesc.param3, true, castParam.SpellId, castParam.SpellLevel);
			}else if (effectDesc.param1 == 9){
				DoAiTargetBySide(battle, caster, target, castParam);
				//目标身边找一个有效点
				int facing = (int)(long)GameUtils.Vec3ToFacing(target.MapActor.WorldPos - caster.MapActor.WorldPos);
				Fixed64Vector3 pos = AIHeroMoveSvc.CalcValidPosAroundTarget(caster, target, facing);
				// Same as mode 4 except for the two extra StartJumpTo arguments.
				AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, caster, pos, effectDesc.param3, true, castParam.SpellId, castParam.SpellLevel, 0, true);
			}else{
				// An unhandled mode is only logged. The facing update below still runs.
				battle.Error("SpellEffectJump.DoEffect hero {0}-{1} spell {2} not handle", caster.objId, caster.DescId, castParam.SpellId);
			}
			//是否立即更新朝向
			if (effectDesc.param5 > 0 && caster != target && caster.NeedTurnOnMoveAttack()){
				caster.MapActor.SetAlignWithTarget(target.MapActor.WorldPos);
			}
		}

		/// <summary>
		/// Ground-target jump. The AI target is cleared because there is no hero to chase. Modes
		/// not listed here jump straight to the given position.
		/// </summary>
		public override void DoEffect(BattleObj battle, BattleHero caster, int posX, int posZ, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
		{
			if (AIScriptBattle._logLevel <= BattleConst.LLTrace){
				battle.Trace("SpellEffectJump.DoEffect to pos, hero {0} spell {1} change ai target to null", caster.objId, castParam.SpellId);
			}
			caster.aiData._targetInView = null;
			Fixed64Vector3 pos = GameUtils.IntFloatToFixedPos(posX, posZ);
			if (effectDesc.param1 == 0){
				//判断路径和延迟求有效的点
				pos = AIHeroMoveSvc.SelectJumpValidPos(caster, null, pos);
			}else if (effectDesc.param1 == 1){   //指定方向+距离
				//沿施法点反方向上距离施法位置distance的位置
				pos = CalcReverseDirectionJumpPos(caster, posX, posZ, effectDesc.param2);
			}else if (effectDesc.param1 == 2){ //支援位置
				int teamPosX = caster.heroInfo.PosX;
				int teamPosZ = caster.heroInfo.PosZ;
				var linePos = BattleLinePosSvc.GetLinePos(battle, caster.initSide, caster.heroInfo.LineupPos);
				if (linePos != null){
					teamPosX = linePos.PosX;
					teamPosZ = linePos.PosZ;
				}
				pos = GameUtils.IntFloatToFixedPos(teamPosX, teamPosZ);
			}else if (effectDesc.param1 == 6){
				caster.aiData._targetInView = null;
				var mainlandPos = MainlandPosGroupDescMgr.Instance.GetConfig(effectDesc.param4, caster.initSide);
				if (mainlandPos != null){
					pos = new Fixed64Vector3(mainlandPos.posX[0], 0, mainlandPos.posZ[0]);
					pos/=1000;
				}
			}else if (effectDesc.param1 == 7){ //玩家点击
				pos = caster.lastManualPos.ToFixed64();
			}else if (effectDesc.param1 == 8){ //距离
				//沿施法者指向目标点的方向跳
				Fixed64Vector3 dir = new Fixed64Vector3(posX - caster.posX, 0, posZ - caster.posZ);
				int jumpDis = effectDesc.param2;
				pos = AIHeroMoveSvc.CalcValidFlyJumpTargetPos(caster, dir.Normalized, jumpDis);
			}
			AIHeroMoveSvc.StartJumpTo(caster, castParam.spellObj, caster, pos, 
				effectDesc.param3, true, castParam.SpellId, castParam.SpellLevel);
		}

		//沿施法点反方向移动
		Fixed64Vector3 CalcReverseDirectionJumpPos(BattleHero caster, int posX, int posZ, int distance)
		{
			//施法点位置
			Fixed64Vector3 aimPos = GameUtils.IntFloatToFixedPos(posX, posZ);
			//施法者位置
			Fixed64Vector3 casterPos = caster.MapActor.WorldPos;
			//目标方向
			Fixed64Vector3 dir = (aimPos - casterPos).Normalized;
			//反方向
			dir = -dir;
			//返回目标位置
			return AIHeroMoveSvc.CalcValidFlyJumpTargetPos(caster, dir, distance);
		}

		/// <summary>
		/// A hostile target becomes the AI target, while a friendly one clears it.
		/// </summary>
		static void DoAiTargetBySide(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam)
		{
			if (!BattleHeroSvc.CheckIsFriend(caster, target)){
				if (AIScriptBattle._logLevel <= BattleConst.LLTrace){
					battle.Trace("SpellEffectJump.DoAiTargetBySide hero {0} spell {1} change ai target to {2}", caster.objId, castParam.SpellId, target.objId);
				}
				AIHeroBehavior.SetAITarget(caster, target);
			}else{
				if (AIScriptBattle._logLevel <= BattleConst.LLTrace){
					battle.Trace("SpellEffectJump.DoAiTargetBySide hero {0} spell {1} change ai target to null", caster.objId, castParam.SpellId);
				}
				caster.aiData._targetInView = null;
			}
		}
	}
}
