

namespace GameLogic
{
    // buff效果类型
    //129
    class BuffEffectAddSpellDist : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args,SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // Applies once per buff; later executions would otherwise add param2 to the owner's
            // distance again.
            if (args.execCount != 0)
            {
                if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectAddSpellDist.DoEffectInner hero {0}-{1} buff {2} can only exec 1 time", buff.owner.objId, buff.owner.DescId, buff.DescId);
                }
                return;
            }
            // param1 1 adds flat distance and 2 adds to the rate; any other value changes nothing,
            // and removal does nothing for it either.
            if (desc.param1 == 1)
            {
                buff.owner.spellExt.addRemoteSpellMaxDist += desc.param2;
            }
            else if(desc.param1 == 2)
            {
                buff.owner.spellExt.addRemoteSpellMaxDistRate += desc.param2;
            }
            // Removal subtracts these stored values, not the ones in desc.
            args.arg1 = desc.param1;
            args.arg2 = desc.param2;

            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddSpellDist.DoEffectInner hero {0}-{1} buff {2} new dist {3} rate {4}", buff.owner.objId, buff.owner.DescId, buff.DescId, buff.owner.spellExt.addRemoteSpellMaxDist, buff.owner.spellExt.addRemoteSpellMaxDistRate);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (args.arg1 == 1)
            {
                buff.owner.spellExt.addRemoteSpellMaxDist -= (int)args.arg2;
            }
            else if (args.arg1 == 2)
            {
                buff.owner.spellExt.addRemoteSpellMaxDistRate -= (int)args.arg2;
            }
            // Cleared so a second removal subtracts nothing.
            args.arg1 = 0;
            args.arg2 = 0;

            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAddSpellDist.RemoveEffectInner hero {0}-{1} buff {2} new dist {3} rate {4}", buff.owner.objId, buff.owner.DescId, buff.DescId, buff.owner.spellExt.addRemoteSpellMaxDist, buff.owner.spellExt.addRemoteSpellMaxDistRate);
            }
        }
    }
}
