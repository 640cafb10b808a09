using ProtoCSClass;

namespace GameLogic
{
	internal class SpellEffectKill : SpellEffectOnTarget
	{
		protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
		{
			if (AIScriptBattle._logLevel <= BattleConst.LLTrace){
				battle.Trace("SpellEffectKill.DoEffectInner caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId, target.objId, target.DescId);
			}
			// HP is read before it is zeroed. It feeds both the reported damage and the life-steal
			// amount.
			long oldHp = target.GetHp();
			target.SetHp(0);

			//通知杀死技能的目标的伤害
			if (desc.param2 > 0){
				var hurtDate = new HurtDataOne(){
					attackId = caster.objId,
					targetId = target.objId,
					hitIdx = hitIdx,
					effectPosX = target.posX,
					effectPosZ = target.posZ,
					damage = -oldHp,
					chgHp = -oldHp,
					newHp = 0,
					initMaxhp = target.GetInitHpMax(),
					maxHp = target.GetPropNoCheck(CSPropIDType.HpMax),
					grepHp = target.GetPropNoCheck(CSPropIDType.GrepHp),
					newShield = target.GetPropNoCheck(CSPropIDType.Shield),
					spellId = castParam.spellObj.SpellId,
					spellLv = castParam.spellObj.Level,
					type = (int)CSOpType.Hurt,
				};
				battle.NotifyHurtOutput(hurtDate);
			}

			//控制隐藏目标
			if (desc.param3 > 0){
				battle.NotifyHeroHideState(target.objId, (int)CSHeroHideState.ActiveDisable);
			}

			// A param4 of 1 keeps the body. Any other value destroys it.
			bool destory = desc.param4 != 1;
			BattleHeroSvc.OnHeroDie(battle, target, caster, castParam, hitIdx, destory);

			//技能吸血，移到kill之后，这样表现先播target die, 再播吸血回血特效
			if (desc.param1 > 0){
				// Life steal in thousandths of the target's HP before death: 500 on a 4000-HP
				// target heals 2000.
				long healHp = oldHp * desc.param1 / 1000;
				var ev = new HurtDataOne(){
					attackId = caster.objId,
					targetId = caster.objId,
					hitIdx = hitIdx,
					damage = (int)healHp,
					hurtType = 1,
					spellId = castParam.spellObj.SpellId,
					spellLv = castParam.spellObj.Level,
					type = (int)CSOpType.Hurt,
				};
				if (AIScriptBattle._logLevel <= BattleConst.LLTrace){
					battle.Trace("SpellEffectKill.DoEffectInner caster {0}-{1} spell {2} target {3} heal {4}", 
					caster.objId, caster.DescId, castParam.spellObj.DescId, target.DescId, healHp);
				}
				BattleHeroSvc.OnHeal(battle, caster, caster, castParam, hitIdx, ev);
				battle.NotifyHurtOutput(ev);
			}
		}
	}
}
