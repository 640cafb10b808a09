namespace GameLogic
{
    /// <summary>
    /// 根据条件添加buff
    /// </summary>
    class SpellEffectAddBuffByCond : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddBuffByCond.DoEffectInner caster {0}-{1} target {2}-{3} cond {4}",
                            caster.objId, caster.DescId, target.objId, target.DescId, (SpellConditionType)desc.param1);
            }

            // param5 is the buff used when the condition fails. A passing condition swaps in
            // param4 below.
            int buffId = desc.param5;
            int layer = desc.param6 > 0 ? desc.param6 : 1;

            int buffLv = 1;
            int buffTime = 0;
            // Only addBuff == -1 takes level and time from the config. Otherwise level 1 and time
            // 0 are passed on.
            if(desc.addBuff == -1)
            {
                buffLv = desc.addBuffLv;
                buffTime = desc.addBuffTime;
            }
               
            
            if (SpellConditionSvc.CheckCasterTargetCondition(battle, caster, target, desc.param1, desc.param2, desc.param3, castParam))
            {
                buffId = desc.param4;
            }

            // A branch configured with buff 0 adds nothing.
            if (buffId > 0)
            {
                SpellEffectAddBuff.AddBuff(battle, caster, target, buffId, buffLv, layer, buffTime, castParam, hitIdx);
            }
        }
    }
}
