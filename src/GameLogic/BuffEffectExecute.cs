using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Registers a relativeProp damage influence on the owner with cond 2; desc.param1 to param5
    /// are copied into condParam1 and param1 to param4.
    /// </summary>
    class BuffEffectExecute : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectExecute.DoEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }
            // A nonzero execCount makes this call refuse to register again.
            if (args.execCount !=0)
            {
                battle.Error("BuffEffectExecute.DoEffectInner hero {0} buff {1} already effect", buff.owner.objId, buff.DescId);
                return;
            }

            DamageInfluenceNode data = new DamageInfluenceNode();
            data.buffId = buff.DescId;
            data.buffObjId = buff.objId;
            data.index = args.index;
            data.cond = 2;
            data.condParam1 = desc.param1;
            data.param1 = desc.param2;
            data.param2 = desc.param3;
            data.param3 = desc.param4;
            data.param4 = desc.param5;
            BattleHeroSvc.AddDamageInfluence(buff.owner, DamageInfluenceType.relativeProp, data);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectExecute.RemoveEffectInner hero {0} buff {1}", buff.owner.objId, buff.DescId);
            }
            // Removal uses the same buff objId and args.index pair that was stored in data.
            BattleHeroSvc.RemoveDamageInfluence(buff.owner, DamageInfluenceType.relativeProp, buff.objId, args.index);
        }
    }
}
