using System;
using ProtoCSClass;


namespace GameLogic
{
    //根据真气消耗上限上buff，后续减少时会删除对应lv的buff
    //param1: 满格真气定义上限
    //param2: buffid
    //param3：buff lv
    //param4：0 战斗始终； 1 回合间
    class SpellEffectAddBuffByZhenQiRate : SpellEffectOnTarget
    {

        protected override void DoEffectInner(
            BattleObj battle,
            BattleHero caster,
            BattleHero target,
            SpellCastParam castParam,
            int hitIdx,
            EffectDesc desc)
        {
			//真气消耗上限
            long max = caster.GetPropNoCheck(CSPropIDType.ZhenQiMax);

            //真气值
			long zhenqi = caster.GetPropNoCheck(CSPropIDType.ZhenQi);

            // Guards the division below, because a zero step would throw.
            if(max <= 0 || desc.param1 <= 0)
            {
                battle.Error("SpellEffectAddBuffByZhenQiRate.DoEffectInner castet {0}-{1} target {2}-{3} max :{4} or desc1:{5} is erroe",
                    caster.objId, caster.DescId, target.objId, target.DescId, max, desc.param1);
                return;
            }
            // Size of one layer in gauge points: max 1000 with param1 250 gives 250. A caster
            // gauge of 620 then gives layer 2. If max * param1 is under 1000 the step truncates to
            // 0 and the effect does nothing.
            long screenZhenqi = max * desc.param1 / 1000;
            if (screenZhenqi <= 0)
            {
                return;
            }
            // The layer count comes from the caster's gauge but is applied to the target's buff.
            long layer = zhenqi / screenZhenqi;

            int id = desc.param2;
            int lv = desc.param3;

            int mode = desc.param4;

            BattleBuff buff = SpellBuffSvc.GetBuff(target, id);
            if(buff == null)
            {
                // With no buff present, a layer count of 0 creates nothing.
                if(layer > 0)
                {
                    SpellBuffCreator.CreateBuff(battle, caster, target, id, lv, (int)layer, mode,
                        castParam, hitIdx);
                }
            }
            else
            {
                // Only the gap between the wanted layers and the current layers is added or
                // removed, so repeated casts keep the buff in step with the gauge. For example, 2
                // wanted against 5 present removes 3.
                int addCount = (int)layer - buff.Layer;

                if (addCount > 0)
                 {
                     SpellBuffCreator.CreateBuff(battle, caster, target, id, lv, addCount, mode,
                         castParam, hitIdx);
                 }
                 else if (addCount < 0)
                 {
                 	SpellBuffSvc.RemoveBuff(battle,
                 		 target, id, Math.Abs(addCount), BuffRemoveEvent.SpellRemove, castParam.SpellId, 1);
                 }
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddBuffByZhenQiRate.DoEffectInner castet {0}-{1} target {2}-{3} add buff {4}-{5}-{6}-{7}",
                     caster.objId, caster.DescId, target.objId, target.DescId, id, lv, layer, mode);
            }
        }
    }
}
