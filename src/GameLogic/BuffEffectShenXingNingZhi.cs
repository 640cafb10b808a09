using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// On a death trigger the caster gains desc.param4 TotalAtkSpeedRate. Otherwise, while
    /// buff.execCount is below desc.param3, buff desc.param1 is created on the owner and buff
    /// desc.param2 on the caster.
    /// </summary>
    class BuffEffectShenXingNingZhi : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero caster = buff.caster;
            if (castParam.effectTrigger != null && castParam.effectTrigger.isDeathTrigger)
            {
                int addSpeedRate = 0;
                if (buff.execCount < desc.param3)
                {
                    addSpeedRate = desc.param4;
                }
                else
                {
                    addSpeedRate = desc.param4;
                }
                // RemoveEffectInner does not subtract this, so each death trigger stacks another
                // desc.param4 onto the caster.
                caster.AddProp(CSPropIDType.TotalAtkSpeedRate, addSpeedRate);
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectShenXingNingZhi.DoEffectInner hero {0} buff {1} caster {2}, owner is die, addSpeedRate {3} to caster",
                        buff.owner.objId, buff.DescId, caster.objId, addSpeedRate);
                }
            }
            else if (buff.execCount < desc.param3)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectShenXingNingZhi.DoEffectInner hero {0} buff {1} caster {2} execCount {3}",
                        buff.owner.objId, buff.DescId, caster.objId, buff.execCount);
                }
                // Each creation checks only its own target, so the caster's buff is still created
                // after the owner has died.
                if (!buff.owner.isDead)
                {
                    SpellBuffCreator.CreateBuff(battle, caster, buff.owner, desc.param1, 1, 1, 0, castParam, hitIdx);
                }
                if (!caster.isDead)
                {
                    SpellBuffCreator.CreateBuff(battle, caster, caster, desc.param2, 1, 1, 0, castParam, hitIdx);
                }
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectShenXingNingZhi.RemoveEffectInner hero {0} buff {1} caster {2}",
                    buff.owner.objId, buff.DescId, buff.caster.objId);
            }
        }
    }
}
