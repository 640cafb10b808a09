using ProtoCSClass;

namespace GameLogic
{
    //! 伤害反弹
    //param1 反弹类型  1：反弹受到的伤害值  2反弹吸到的血
    //param2 类型含义 1：物理 2魔法 3 fix值
    //param3 反弹比例 /1000
    //param4 异常类型
    //param5 顶替从param相关逻辑
    //param6 顶替参数
    internal class BuffEffectConditionBackHurt : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // A rebound needs the triggering hero as its target, so nothing happens without one.
            if (castParam.effectTrigger == null || castParam.effectTrigger.triggerCaster == null)
                return;

            long value = 0;
            // param1 chooses what to reflect: 1 is the damage taken, 2 is the HP drained. Any
            // other value leaves 0 and returns below.
            if (desc.param1 == 1)
            {
                value = castParam.effectTrigger.eventValue;
            }
            else if (desc.param1 == 2)
            {
                value = castParam.effectTrigger.eventValue2;
            }
            // The ratio is per mille. For example, 1200 with param3 500 reflects 600. A result of
            // zero or less, including ratio 0, reflects nothing.
            value = value * desc.param3 / 1000;
            if (value <= 0)
                return;

            // Roles are swapped from the triggering event: the buff owner hits back at the hero
            // who triggered it.
            BattleHero caster = buff.owner;
            BattleHero target = castParam.effectTrigger.triggerCaster;

            if (caster.isDead || target.isDead)
                return;

            if (!SpellConditionSvc.CheckCasterTargetCondition(battle, caster, target, desc.param4, desc.param5, desc.param6, null))
                return;

            HurtDataOne hd = new HurtDataOne()
            {
                attackId = caster.objId,
                targetId = target.objId,
                damage = value,
                damageType = desc.param2,
                spellId = buff.SpellId,
                spellLv = buff.Level,
                hurtType = 0,
                type = 1001,
                hitIdx = 1,
            };
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDmgByDef.DoEffectInner caster:{0}-{1} target:{2}-{3}  dmg:{4}"
                            , caster.objId, caster.DescId, target.objId, target.DescId
                            , value);
            }
            BattleHeroSvc.OnDamageRebound(battle, caster, target, castParam, hd);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
        }
    }
}
