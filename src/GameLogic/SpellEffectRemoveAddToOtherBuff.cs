using System.Collections.Generic;


namespace GameLogic
{
    /// <summary>
    /// Strips buffs this target has put on other heroes: param1 1 takes buff id param2, 2 takes
    /// every buff of group param2. param3 is the layer count handed to RemoveBuff.
    /// </summary>
    class SpellEffectRemoveAddToOtherBuff : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectRemoveSelfAddToOtherBuff.DoEffectInner buff {0}-{1} removeLayer {2} force {3}",
                    desc.param1, desc.param2, desc.param3, desc.param4);
            }

            var buffIdList = new List<int>();
            if (desc.param1 == 1)
            {
                buffIdList.Add(desc.param2);
            }
            else if (desc.param1 == 2)
            {
                var groupCfg = SpellBuffGroupDescMgr.Instance.GetConfig(desc.param2);
                if (groupCfg != null)
                {
                    for (int i = 0; i < groupCfg.num; ++i)
                    {
                        buffIdList.Add(groupCfg.spellId[i]);
                    }
                }
            }

            //筛选
            for (int i = buffIdList.Count - 1; i >= 0; --i)
            {
                // Walked backwards so RemoveAt does not shift entries not yet checked. Unknown ids
                // are dropped, and so are notDispelling ones unless param4 is nonzero.
                var buffCfg = SpellBuffDescMgr.Instance.GetConfig(buffIdList[i]);
                if (buffCfg == null || (buffCfg.notDispelling == 1 && desc.param4 == 0))
                {
                    buffIdList.RemoveAt(i);
                }
            }

            var count = target.addOthersBuff.Count;
            if (buffIdList.Count == 0 || count == 0)
            {
                return;
            }

            for (var i = 0; i < count; ++i)
            {
                var buff = target.addOthersBuff[i];
                if (buff.needRemove)
                {
                    continue;
                }

                if (buffIdList.Contains(buff.DescId))
                {
                    // Removed from buff.owner, the hero carrying the buff, not from target.
                    SpellBuffSvc.RemoveBuff(battle, buff.owner, buff.DescId, desc.param3, ProtoCSClass.BuffRemoveEvent.SpellRemove, castParam.SpellId, 1);
                }
            }
        }
    }
}
