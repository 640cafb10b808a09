using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// 满足条件时对作用目标释放指定技能
    /// </summary>
    class SpellEffectCastSpellByCond : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectCastSpellByCond.DoEffectInner caster {0}-{1} target {2}-{3} cond {4}",
                            caster.objId, caster.DescId, target.objId, target.DescId, (SpellConditionType)desc.param2);
            }

            // param2 of 0 skips the condition check, so the spell is always cast.
            if (desc.param2 > 0 && !SpellConditionSvc.CheckCasterTargetCondition(battle, caster, target, desc.param2, desc.param3, desc.param4, castParam))
            {
                return;
            }

            int descId = desc.param1;
            // The new spell inherits the current cast's level unless param5 sets one.
            int spellLv = castParam.SpellLevel;
            if (desc.param5 > 0)
            {
                spellLv = desc.param5;
            }

            BattleSpell newSpell = BattleSpellSvc.GetOrCreateValidHeroSpell(battle, caster, descId, spellLv);
            if(newSpell == null)
            {
                battle.Error("SpellEffectCastSpellByCond.DoEffectInner caster {0}-{1} create spell {2} failed",
                                            caster.objId, caster.DescId, descId);
                return;
            }

            // 构建技能效果
            EffectTrigger effectTrigger = BattleSpellSvc.CreateEffectTrigger(caster, target, castParam, hitIdx);

            // 构建激发法术参数
            SpellCastParam newCastParam = new SpellCastParam(battle.GenCastSpellSeq());
            newCastParam.caster = caster;
            newCastParam.spellObj = newSpell;
            newCastParam.effectTrigger = effectTrigger;
            newCastParam.selectTarget = target;
            // 以目标站位作为施法位置
            newCastParam.selectPosition = new Vector3IntFloat() { x = target.posX, z = target.posZ };
            // The start position is the target's spot as well, not the caster's own position.
            newCastParam.casterPosOnStart = newCastParam.selectPosition;
            // transParam is shared with the triggering cast.
            newCastParam.transParam = castParam.transParam;

            // 原生AI英雄施放主动技能前置处理
            if (caster.aiData._moving)
            {
                // Movement is stopped and any spell in progress is interrupted first, so the new
                // cast takes over the caster.
                AIHeroMoveSvc.StopMove(caster, true);
            }
            caster.SetAIAction(HeroActionType.Attacking);
            if (caster.spellCastingInst._castingSpell != null)
            {
                BattleSpellControl.InterruptSpell(battle, caster, SpellInterruptEvent.SystemInterrup, caster);
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectCastSpellByCond.DoEffectInner caster new spell {0}", newCastParam.SpellId);
            }

            // 技能开启移动施法后 指定方向技能校正方向
            if (caster.NeedTurnOnMoveAttack() && newSpell.castOrientation == SpellCastOrientation.Target &&
                newCastParam.caster != newCastParam.selectTarget && newCastParam.selectPosition != newCastParam.caster.GetPosition())
            {
                // With move attack on, a targeted spell would keep the movement facing, so the
                // caster turns toward the target's spot. This is skipped when aiming at itself or
                // at its own position, where there is no direction to face.
                Fixed64 faceFacing = GameUtils.Vec3ToFacing((newCastParam.selectPosition.ToFixed64() - caster.MapActor.WorldPos).Normalized);
                caster.MapActor.SetFacing(faceFacing);
                caster.facing = (int)faceFacing;
                caster.MapActor.SetAlignWithTarget(newCastParam.selectPosition.ToFixed64());
            }

            BattleSpellSvc.CastSpell(battle, newCastParam);
        }        
    }
}
