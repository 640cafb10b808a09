using ProtoCSClass;
using System;


namespace GameLogic
{
    // buff效果类型
    //效果:131 给目标增加一个随机属性，点数在参数2和参数3间随机
    //param1 --- 添加的属性类型
    //param2 --- 随机最小值
    //param3 --- 随机最大值
    class BuffEffectAddPropRandom : BuffEffectAddProp
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args,SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // 随机数
            int min = desc.param2;
            int max = desc.param3;
            // Swap reversed bounds so a table entry written as max,min still gives a valid range
            // for the random draw.
            if (min > max)
            {
                int temp = max;
                max = min;
                min = temp;
            }
            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddPropRandom.DoEffectInner hero {0}-{1} buff {2} prop {3} min {4} max {5}", buff.owner.objId, buff.owner.DescId, buff.DescId,(CSPropIDType)desc.param1, min, max);
            }
            //ai随机属性 这里应用主机value
            int addValue = battle.Random.Next(min, max);
            // 加属性
            AddProp(battle, buff, desc.param1, addValue, ref args.arg1, ref args.arg2,true);
            // The rolled amount is stored per buff for the head icon, and DoRemoveBuff drops it by
            // buff on removal.
            buff.owner.propIconData.OnAddProp(desc.param1,addValue,buff);
            battle.NotifyHeroHeadIcon(buff.owner);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddPropRandom.RemoveEffectInner hero {0}-{1} buff {2} prop {3}", buff.owner.objId, buff.owner.DescId, buff.DescId, (CSPropIDType)desc.param1);
            }
            // ResetProp undoes whatever AddProp stored in arg1/arg2, so removal takes back the
            // rolled value without rolling again.
            ResetProp(battle, buff, ref args.arg1, ref args.arg2);
            buff.owner.propIconData.DoRemoveBuff(buff);
            battle.NotifyHeroHeadIcon(buff.owner);
        }

        /// <summary>
        /// Layer removal only logs an error and changes nothing; the prop stays until
        /// RemoveEffectInner runs.
        /// </summary>
        protected override void RemoveEffectByLayerInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc, int rmLayer)
        {
            battle.Error("BuffEffectAddPropRandom.RemoveEffectByLayerInner {0}", "Can Not Remove By Layer");
        }

    }
}
