/*
 * Deals all of a damage-over-time buff's remaining damage at once, then removes the buff. It finds
 * the buff named by desc.param1 on the target and takes its first DOT effect that has a valid
 * index. Per-tick damage is reused from that effect unless the caster property cache has a new
 * sequence, in which case it is recalculated. The damage is scaled, applied through OnHurt,
 * reported, and the buff is removed.
 */
using ProtoCSClass;

namespace GameLogic
{
	class SpellEffectInstantTriggerDOT : SpellEffectOnTarget
	{
		protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
		{
			if (AIScriptBattle._logLevel <= BattleConst.LLTrace){
				battle.Trace("SpellEffectInstantTriggerDOT.DoEffectInner caster {0}-{1} target {2}-{3} trigger buff {4}", 
					caster.objId, caster.DescId, target.objId, target.DescId, desc.param1);
			}
			// A target without this buff is skipped silently.
			var buff = SpellBuffSvc.GetBuff(target, desc.param1);
			if (buff == null)
				return;
			
			var spellDesc = buff.spellEffectDesc;
			if (spellDesc == null){
				battle.Error("SpellEffectInstantTriggerDOT.DoEffectInner buff {0} SpellEffectDesc is null", buff.DescId);
				return;
			}

			EffectDesc dotEffectDesc = null;
			EffectArgs dotEffect = null;

			ProtoCSClass.HurtDataOne hurtDataOne = null;
			foreach(var effect in buff.EffectArgs){
				if (effect.effectType == EffectType.DOT){
					// An out-of-range index only skips this effect, so a later DOT effect can
					// still be used.
					if (effect.index < 0 || effect.index >= spellDesc.effectNum){
						battle.Error("SpellEffectInstantTriggerDOT.DoEffectInner buff {0} invalid EffectDesc index {1}", buff.DescId, effect.index);
						continue;
					}
					dotEffectDesc = spellDesc.effectDesc[effect.index];
					//这里缓存一下数据以防后面的计算修改了dot的数据
					if (effect.damageCalcParamSeq != buff.casterPropCache.seq){
						//dot buff的伤害永远是按照创建时的属性值计算的
						BattleDamageCalc.SetHeroPropByDmgParam(battle.dmgCalcNpc, buff.casterPropCache);
						// The shared dmgCalcNpc holds the buff's cached caster properties, so the
						// damage does not use the caster's current state.
						hurtDataOne = BattleDamageCalc.CalcDamage(battle, battle.dmgCalcNpc, buff.owner, castParam, dotEffectDesc, null);
						effect.dotDamage = hurtDataOne.damage;
						effect.dotCount = 1;
						// Storing the sequence lets later triggers reuse dotDamage until the cache
						// changes.
						effect.damageCalcParamSeq = buff.casterPropCache.seq;
					}
					dotEffect = effect;
					break;
				}
			}
			if (dotEffect == null){
				battle.Error("SpellEffectInstantTriggerDOT.DoEffectInner buff {0} no valid DOT effect", buff.DescId);
				return;
			}
			// With a reused damage value, the record is built here, with damage and hp-loss types
			// from the DOT effect's param2 and param1.
			if (hurtDataOne == null)
				hurtDataOne = new ProtoCSClass.HurtDataOne{
					targetId = buff.owner.objId,
					damage = dotEffect.dotDamage,
					damageType = dotEffectDesc.param2,
					lostHpType = dotEffectDesc.param1,
					type = (int)ProtoCSClass.CSOpType.Hurt,
					hitIdx = 1,
				};
			hurtDataOne.isDot = 1;
			// Settles all remaining ticks at once: per-tick damage times layers times the ticks
			// left, e.g. 50 x 3 layers x (4000 ms / 1000 ms) = 600.
			hurtDataOne.damage *= buff.Layer;
			hurtDataOne.damage *= buff.remainTime / buff.intervalConfig;

			if (AIScriptBattle._logLevel <= BattleConst.LLTrace){
				battle.Trace("SpellEffectInstantTriggerDOT.DoEffectInner buff {0} layer {1} remain time {2} damage {3}", buff.DescId,
				   buff.Layer, buff.remainTime, hurtDataOne.damage);
			}
			// Damage is credited to the buff's caster and applied to its owner, not to this
			// spell's caster.
			BattleHeroSvc.OnHurt(battle, buff.caster, buff.owner, castParam, hitIdx, hurtDataOne);
			battle.NotifyHurtOutput(hurtDataOne);
			//结算掉了把buff移除
			SpellBuffSvc.RemoveBuffObj(battle, target, buff, 0, ProtoCSClass.BuffRemoveEvent.SpellRemove, castParam.SpellId, 1);
		}
	}
}
