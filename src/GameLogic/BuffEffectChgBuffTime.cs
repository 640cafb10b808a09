using ProtoCSClass;


namespace GameLogic
{
    // buff效果类型
    //132 添加正负/效益-负面BUFF时长调节
    class BuffEffectChgBuffTime : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args,SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Applies once per buff; arg1 to arg3 keep the desc values so removal undoes exactly
            // what was added.
            if (args.execCount != 0)
            {
                if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectChgBuffTime.DoEffectInner hero {0}-{1} buff {2} can only exec 1 time", buff.owner.objId, buff.owner.DescId, buff.DescId);
                }
                return;
            }
            args.arg1 = desc.param1;
            args.arg2 = desc.param2;
            args.arg3 = desc.param3;
            int curValue;
            // arg2 1 selects the positive buff fields and any other value the negative ones. arg1
            // 1 selects the add fields and any other value the beAdd fields. For example, param3
            // 500 on a positive/add buff takes addPositiveBuffTime from 0 to 500, and removal
            // brings it back to 0.
            if (args.arg2 == 1)
            {
                // 正面buff
                if (args.arg1 == 1)
                {
                    // 添加增益buff
                    buff.owner.spellExt.addPositiveBuffTime += (int)args.arg3;
                    curValue = buff.owner.spellExt.addPositiveBuffTime;
                }
                else
                {
                    // 承受增益buff
                    buff.owner.spellExt.beAddPositiveBuffTime += (int)args.arg3;
                    curValue = buff.owner.spellExt.beAddPositiveBuffTime;
                }
            }
            else
            {
                // 负面buff
                if (args.arg1 == 1)
                {
                    // 添加减益buff
                    buff.owner.spellExt.addNegativeBuffTime += (int)args.arg3;
                    curValue = buff.owner.spellExt.addNegativeBuffTime;
                }
                else
                {
                    // 承受减益buff
                    buff.owner.spellExt.beAddNegativeBuffTime += (int)args.arg3;
                    curValue = buff.owner.spellExt.beAddNegativeBuffTime;
                }
            }
            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectChgBuffTime.DoEffectInner hero {0}-{1} buff {2} caster {3}-{4} addType {5} buffType {6} chgTime {7} newTime {8}", buff.owner.objId, buff.owner.DescId, buff.DescId,buff.caster.objId,buff.caster.DescId, args.arg1, (BuffType)args.arg2, args.arg3, curValue);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            int curValue = 0;
            // arg3 0 means nothing was added (never applied, already removed, or a zero change),
            // so nothing is subtracted.
            if (args.arg3 != 0)
            {
                if (args.arg2 == 1)
                {
                    // 正面buff
                    if (args.arg1 == 1)
                    {
                        // 添加增益buff
                        buff.owner.spellExt.addPositiveBuffTime -= (int)args.arg3;
                        curValue = buff.owner.spellExt.addPositiveBuffTime;
                    }
                    else
                    {
                        // 承受增益buff
                        buff.owner.spellExt.beAddPositiveBuffTime -= (int)args.arg3;
                        curValue = buff.owner.spellExt.beAddPositiveBuffTime;
                    }
                }
                else
                {
                    // 负面buff
                    if (args.arg1 == 1)
                    {
                        // 添加减益buff
                        buff.owner.spellExt.addNegativeBuffTime -= (int)args.arg3;
                        curValue = buff.owner.spellExt.addNegativeBuffTime;
                    }
                    else
                    {
                        // 承受减益buff
                        buff.owner.spellExt.beAddNegativeBuffTime -= (int)args.arg3;
                        curValue = buff.owner.spellExt.beAddNegativeBuffTime;
                    }
                }

                // Cleared so a repeated removal cannot subtract twice.
                args.arg1 = 0;
                args.arg2 = 0;
                args.arg3 = 0;
            }

            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectChgBuffTime.RemoveEffectInner hero {0}-{1} buff {2} caster {3}-{4} addType {5} buffType {6} chgTime {7} newTime {8}", buff.owner.objId, buff.owner.DescId, buff.DescId,buff.caster.objId,buff.caster.DescId, args.arg1, (BuffType)args.arg2, args.arg3, curValue);
            }
        }
    }
}
