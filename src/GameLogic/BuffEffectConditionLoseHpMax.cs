using System.Collections.Generic;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// One conditional max-HP-loss entry. It never changes after construction, and Seq identifies
    /// it for removal.
    /// </summary>
    class LoseHpMaxData
    {
        int _seq;
        int _conditionType;
        int _param1;
        int _param2;

        public int Seq { get { return _seq; } }
        public int ConditionType { get { return _conditionType; } }
        public int Param1 { get { return _param1; } }
        public int Param2 { get { return _param2; } }

        public LoseHpMaxData(int seq, int type, int param1, int param2)
        {
            _seq = seq;
            _conditionType = type;
            _param1 = param1;
            _param2 = param2;
        }
    }
    /// <summary>
    /// Adds an entry to the owner's loseHpMaxDatas and keeps its seq in args.arg1; HpMax itself is
    /// not changed here.
    /// </summary>
    class BuffEffectConditionLoseHpMax : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            var target = buff.owner;
            // A dead owner gets no entry, and arg1 stays 0, so removal does nothing.
            if (target.IsDead())
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectConditionLoseHpMax.DoEffectInner fail buff:{0} owner:{1}-{2}", buff.DescId, target.objId, target.DescId);
                }
                return;
            }
            // A nonzero arg1 means this instance already added its entry, so at most one entry
            // exists per instance.
            if (args.arg1 != 0)
            {
                battle.Error("BuffEffectConditionLoseHpMax.DoEffectInner fail buff:{0} owner:{1}-{2} arg1 is had", buff.DescId, target.objId, target.DescId);
                return;
            }
            // param1 is the condition type and param2/param3 its parameters. Removal treats a seq
            // of 0 as "no entry".
            var data = new LoseHpMaxData(battle.GenCastSpellSeq(), desc.param1, desc.param2, desc.param3);
            if (target.loseHpMaxDatas == null)
            {
                target.loseHpMaxDatas = new List<LoseHpMaxData>();
            }
            target.loseHpMaxDatas.Add(data);
            args.arg1 = data.Seq;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectConditionLoseHpMax.DoEffectInner success hero:{0}-{1} buff:{2}", target.objId, target.DescId, buff.DescId);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            var target = buff.owner;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDmgTrans.RemoveEffectInner hero {0} buff {1}", target.objId, buff.DescId);
            }
            if (target.loseHpMaxDatas == null || target.loseHpMaxDatas.Count == 0 || args.arg1 == 0)
            {
                return;
            }
            // Only the entry with this instance's seq is removed, and the loop stops at the first
            // match.
            for (var i = target.loseHpMaxDatas.Count - 1; i >= 0; i--)
            {
                if (target.loseHpMaxDatas[i].Seq == args.arg1)
                {
                    target.loseHpMaxDatas.RemoveAt(i);
                    return;
                }
            }
        }
    }
}
