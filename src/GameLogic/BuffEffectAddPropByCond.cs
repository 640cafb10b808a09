using ProtoCSClass;

namespace GameLogic
{
    // 满足条件后才修改属性值 当不满足条件时属性值再变回原值
    internal class BuffEffectAddPropByCond : BuffEffectAddProp
    {
        /// <summary>
        /// Re-checked on every call. While the condition holds, param2 is applied once, without
        /// layer scaling. When the condition fails, the change is undone, so the prop switches on
        /// and off with the condition. arg2 equal to param2 means the change is already applied.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddPropByCond.DoEffectInner hero {0}-{1} buff {2} cond {3}", buff.owner.objId, buff.owner.DescId, buff.DescId, (SpellConditionType)desc.param3);
            }

            if (SpellConditionSvc.CheckCasterTargetCondition(battle, buff.caster, buff.owner, desc.param3, desc.param4, desc.param5, castParam))
            {
                if(args.arg2 != desc.param2)
                {
                    AddProp(battle, buff, desc.param1, desc.param2, ref args.arg1, ref args.arg2, true, true);
                    buff.owner.propIconData.OnAddProp(desc.param1, desc.param2, buff);
                    battle.NotifyHeroHeadIcon(buff.owner);
                }
            }
            else
            {
                if (args.arg2 != 0)
                {
                    ResetProp(battle, buff, ref args.arg1, ref args.arg2);
                    buff.owner.propIconData.DoRemoveBuff(buff);
                    battle.NotifyHeroHeadIcon(buff.owner);
                }
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddPropByCond.RemoveEffectInner hero {0}-{1} buff {2} prop {3}", buff.owner.objId, buff.owner.DescId, buff.DescId, (CSPropIDType)desc.param1);
            }

            ResetProp(battle, buff, ref args.arg1, ref args.arg2);
            buff.owner.propIconData.DoRemoveBuff(buff);
            battle.NotifyHeroHeadIcon(buff.owner);
        }

        /// <summary>
        /// Layer removal only logs. Only removing the whole buff undoes the change.
        /// </summary>
        protected override void RemoveEffectByLayerInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc, int rmLayer)
        {
            battle.Error("BuffEffectAddPropByCond.RemoveEffectByLayerInner Can Not Remove By Layer");
        }
    }
}
