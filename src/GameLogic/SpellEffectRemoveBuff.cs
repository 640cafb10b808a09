
namespace GameLogic
{
    /// <summary>
    /// 移除某个效果,配置1：buffid
    /// </summary>
    class SpellEffectRemoveBuff : SpellEffectOnTarget
    {
        /// <summary>
        /// param1 picks the mode: 1 removes buff id param2, 2 removes every buff of group param2, 3
        /// removes buffs by kind (param2 1 positive, 2 negative). Any other param1 does nothing.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero effectTarget, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            var target = effectTarget;
            // param5 == 1 strips the caster instead of the hit target.
            if (desc.param5 == 1)
            {
                target = caster;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectRemoveBuff.DoEffectInner caster {0}-{1} target {2}-{3}",
                    caster.objId, caster.DescId, target.objId, target.DescId);
            }

            // param4 == 1 also removes buffs configured as notDispelling; otherwise those are kept
            // and only traced.
            var ignoreNotDispelling = desc.param4 == 1;

			if (desc.param1 == 1)
			{
				var buffCfg = SpellBuffDescMgr.Instance.GetConfig(desc.param2);
				if (buffCfg != null)
				{
                    if (buffCfg.notDispelling == 0 || ignoreNotDispelling)
                    {
                        // In modes 1 and 2, param3 is handed to RemoveBuff as its layer argument.
                        SpellBuffSvc.RemoveBuff(battle, target, desc.param2, desc.param3, ProtoCSClass.BuffRemoveEvent.SpellRemove, castParam.SpellId, 1);
                    }
                    else if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    {
                        battle.Trace("SpellEffectRemoveBuff.DoEffectInner buff {0} can not dispell", buffCfg.id);
                    }
				}
			}
			else if (desc.param1 == 2)//删除组id
			{
				var groupCfg = SpellBuffGroupDescMgr.Instance.GetConfig(desc.param2);
				if (groupCfg == null)
				{
					// An unknown group aborts the effect with an error, but an unknown buff id, in
					// mode 1 or inside a group, is skipped silently.
					battle.Error("SpellEffectRemoveBuff.DoEffectInner invalid groupId {0}", desc.param2);
					return ;
				}
			
				for (int i = 0; i < groupCfg.num; ++i)
				{
					var buffCfg = SpellBuffDescMgr.Instance.GetConfig(groupCfg.spellId[i]);
					if (buffCfg != null)
					{
                        if (buffCfg.notDispelling == 0 || ignoreNotDispelling)
                        {
                            SpellBuffSvc.RemoveBuff(battle, target, groupCfg.spellId[i], desc.param3, ProtoCSClass.BuffRemoveEvent.SpellRemove, castParam.SpellId, 1);
                        }
                        else if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        {
                            battle.Trace("SpellEffectRemoveBuff.DoEffectInner buff {0} can not dispell", buffCfg.id);
                        }
					};
				}

			}
			else if (desc.param1 == 3)//根据类型删除参数param2
			{
                // Candidates are collected during the scan and removed afterwards, never inside
                // the foreach over target.buffList.
                var list = new System.Collections.Generic.List<BattleBuff>();
                foreach (var buff in target.buffList)
                {
                    // Buffs already marked for removal are neither counted nor removed again.
                    if (buff.needRemove)
                    {
                        continue;
                    }

                    if (desc.param2 == 1
                        && buff.buffType == ProtoCSClass.BuffType.Positive
                        && (buff.notDispelling == 0 || ignoreNotDispelling))
                    {
                        list.Add(buff);
                    }
                    else if (desc.param2 == 2 && SpellBuffSvc.IsNegativeBuff(buff.buffType)
                              && (buff.notDispelling == 0 || ignoreNotDispelling))
                    {
                        list.Add(buff);
                    }
                }
                // param3 caps how many buffs go, and 0 means no cap. E.g. 5 candidates with param3
                // 2: two are picked at random; with param3 0 or 7: all five go.
                var removeLimit = desc.param3 == 0 || list.Count <= desc.param3 ? list.Count : desc.param3;
                if (removeLimit < list.Count)
                {
                    for (var i = 0; i < removeLimit; ++i)
                    {
                        if (list.Count == 0)
                        {
                            break;
                        }
                        var index = battle.Random.Next(list.Count);
                        SpellBuffSvc.RemoveBuffObj(battle, target, list[index], 0, ProtoCSClass.BuffRemoveEvent.SpellRemove, castParam.SpellId, 1);
                        list.RemoveAt(index);
                    }
                }
                else
                {
                    for (int i = 0; i < list.Count; ++i)
                    {
                        SpellBuffSvc.RemoveBuffObj(battle, target, list[i], 0, ProtoCSClass.BuffRemoveEvent.SpellRemove, castParam.SpellId, 1);
                    }
                }
			}
        }
    }
}
