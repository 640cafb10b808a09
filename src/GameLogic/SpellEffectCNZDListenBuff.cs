namespace GameLogic
{
    /// <summary>
    /// buff尸爆
    /// </summary>
    class SpellEffectCNZDListenBuff : SpellEffectOnTarget
    {
        /// <summary>
        /// Adds buff param1 (update mode param2, layers param3 defaulting to 1, param4 passed
        /// through) to a hero chosen by param5. The trigger's eventValue is recorded on that buff.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectCNZD .DoEffectInner caster {0}-{1}",
                    caster.objId, caster.DescId);
            }

            // Only runs from an event trigger; without one nothing is added.
            if (castParam.effectTrigger == null)
            {
                return;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectCNZDListenBuff.DoEffectInner caster {0}-{1} target {2}-{3}",
                    caster.objId, caster.DescId, target.objId, target.DescId);
            }

            int buffLayer = desc.param3 > 0 ? desc.param3 : 1;

            //检测目标类型
            BattleHero effectTarget = null;

            // A param5 value outside 0 to 2 selects no hero, so nothing is added.
            switch (desc.param5)
            {
                case 0: //原施法目标 1号目标
                    effectTarget = target;
                    break;
                case 1: //1号效果施法者
                    effectTarget = caster;
                    break;
                case 2: //触发源头施法者
                    if (castParam.effectTrigger != null && castParam.effectTrigger.triggerCaster != null)
                    {
                        effectTarget = castParam.effectTrigger.triggerCaster;
                    }
                    break;
            }
            if (effectTarget != null)
            {
                //召唤物为 身上增加buff
                BattleBuff buff = SpellEffectAddBuff.AddBuff(battle, caster, effectTarget, desc.param1, buffLayer, (E_BuffUpdateMode)desc.param2, desc.param4, castParam, hitIdx);
                // AddBuff can return null, and then no value is stored.
                if (buff != null)
                {
                    //检测施法目标自身是不是 BattleBuff
                    if (castParam.effectTrigger != null)
                    {
                        //将过量的治疗量 存储到 buff中
                        buff.createEventParam = castParam.effectTrigger.eventValue;
                    }
                }
            }
        }
    }
}
