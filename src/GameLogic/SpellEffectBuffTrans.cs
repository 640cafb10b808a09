namespace GameLogic
{
    // buff传递：将当前buff按原等级和层数传递给目标，传递次数上限为param1，新buff持续时间为param3
    class SpellEffectBuffTrans : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleBuff oldBuff = castParam.spellObj as BattleBuff;
            if(oldBuff == null)
            {
                battle.Error("SpellEffectBuffTrans.DoEffectInner spell:{0} is not buff", castParam.spellObj.DescId);
                return;
            }

            // The transfer count is arg1 in the current buff's effect args and counts the hops
            // that led to this buff.
            EffectArgs transArg = BattleSpellSvc.CreateEffectArgsIfNull(battle, oldBuff, 
                desc.GetEffectIdx(oldBuff.spellEffectDesc), desc.effectType);
           
            
            // Stops once the chain has reached param1 transfers.
            if (transArg.arg1 >= desc.param1)
            {
                if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectBuffTrans.DoEffectInner caster:{0}-{1} transNum:{2}>={3}",
                            caster.objId, caster.DescId,transArg.arg1,desc.param1);
                }
                return;
            }

            // The new buff's attacker is the old buff's owner, while its caster stays the original
            // caster.
            castParam.newBuffAttacker = oldBuff.owner;
            BattleBuff newBuff = SpellBuffCreator.CreateBuff(battle, oldBuff.caster, target, oldBuff.DescId, oldBuff.Level, oldBuff.Layer, desc.param3, castParam, hitIdx);
            if (newBuff == null)
            {
                battle.Error("SpellEffectBuffTrans.DoEffectInner spell:{0} create newBuff:{1}-{2}-{3} fail"
                            , castParam.spellObj.DescId,oldBuff.DescId,oldBuff.Level,oldBuff.Layer );
                return;
            }

            newBuff.ReboundSrcHero = newBuff.owner.objId;

            EffectArgs newTransArg = BattleSpellSvc.CreateEffectArgsIfNull(battle, newBuff, desc.GetEffectIdx(newBuff.spellEffectDesc), desc.effectType);
            // The count moves forward by one per hop. Starting at 0 with param1 3, exactly three
            // transfers happen.
            newTransArg.arg1 = transArg.arg1 +1;

            // 累加伤害治疗修正
            newBuff.DmgHealReviseRate += oldBuff.DmgHealReviseRate + desc.param2;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectBuffTrans.DoEffectInner caster:{0}-{1} target:{2}-{3}  bufftime:{4} buff:{5}-{6}-{7}",
                            caster.objId, caster.DescId, target.objId, target.DescId, desc.param3,
                            oldBuff.DescId, oldBuff.Level, oldBuff.Layer);
            }
        }
    }
}
