using ProtoCSClass;

namespace GameLogic
{
    //! 用施法者的 防御力 的一定比例造成额外伤害
    //param1-param3 伤害参数
    //param4 防御力系数(/1000)
    //param5 伤害对象 0:buff拥有者 1:触发者
    internal class BuffEffectDmgByDef : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Only the three base damage params are copied into a fresh desc with effectType 1.
            // param4 and param5 are used here and never reach the base calculation.
            EffectDesc newEffectDesc = new EffectDesc()
            {
                effectType = 1,
                param1 = desc.param1,
                param2 = desc.param2,
                param3 = desc.param3,
            };
            BattleHero caster = buff.caster;
            BattleHero target = buff.owner;
            // With param5 == 1 the hit goes to whoever triggered the buff. With no trigger caster
            // there is nobody to hit, so it logs an error and deals no damage.
            if (desc.param5 == 1)
            {
                if (castParam.effectTrigger != null && castParam.effectTrigger.triggerCaster != null)
                {
                    target = castParam.effectTrigger.triggerCaster;
                }
                else
                {
                    battle.Error("BuffEffectDmgByDef.DoEffectInner not effectTrigger.triggerCaster buff:{0}", buff.DescId);
                    return;
                }
            }

            HurtDataOne hd = SpecialDmg.GetHurtDate(battle, caster, target, castParam, newEffectDesc);
            // The caster's defence is scaled per mille and added on top of the base hit. For
            // example, Def 800 with param4 250 adds 800 * 250 / 1000 = 200.
            long extraDmg = caster.GetProp(CSPropIDType.Def) * desc.param4 / 1000;
            hd.damage += (int)extraDmg;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDmgByDef.DoEffectInner caster:{0}-{1} target:{2}-{3}  extraDmg:{4}"
                            , caster.objId, caster.DescId, target.objId, target.DescId
                            , extraDmg);
            }
            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hd);
            battle.NotifyHurtOutput(hd);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
        }
    }
}
