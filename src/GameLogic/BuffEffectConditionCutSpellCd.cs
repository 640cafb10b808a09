using System.Collections.Generic;


namespace GameLogic
{
    /// <summary>
    /// One CD cut entry on a hero, keyed by effectSeq in the rate or time map.
    /// </summary>
    class CutSpellParam
    {
        public int effectSeq;  //唯一标识
        public int cutValue;   //减免数值
        public CutSpellFuncType funcType;
        public int checkParam; //法术类型
        public int conditionType;
        public int conParam1;
        public int conParam2;
    }


    // 效果：155 条件中断法术CD
    class BuffEffectConditionCutSpellCd : BuffEffectBase
    {
        /// <summary>
        /// param1 picks the map (rate or time cut); any other value logs an error and adds nothing.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args,SpellCastParam castParam, int hitIdx, EffectDesc desc)
        { 
            BattleHero hero = buff.owner;
            Dictionary<long, CutSpellParam> param1 ; 
            switch ((CutSpellFuncType)desc.param1)
            {
                case CutSpellFuncType.PointSpellCutRate:
                    param1 = hero.cutSpellCdRateMap;
                    break;
                case CutSpellFuncType.PointSpellCutTime:
                    param1 = hero.cutSpellCdTimeMap;
                    break;
                default:
                    battle.Error("BuffEffectConditionCutSpellCd.DoEffectInner buff:{0}-{1} func:{2} error", buff.objId, buff.DescId, desc.param1);
                    return;
            }

            // A re-run first drops this buff's previous entry, so each buff holds at most one
            // entry.
            if(args.arg1 != 0)
            {
                param1.Remove((int)args.arg1);
            }

            // Each apply takes a fresh sequence number; a clash with an existing key aborts
            // without adding.
            var effectSeq = battle.GenCastSpellSeq();
            if(param1.ContainsKey(effectSeq))
            {
                battle.Error("BuffEffectConditionCutSpellCd.DoEffectInner error key:{0} buff:{1}", effectSeq, buff.DescId);
                return;
            }

            CutSpellParam param = new CutSpellParam()
            {
                effectSeq = effectSeq,
                funcType = (CutSpellFuncType)desc.param1,
                cutValue = desc.param2,
                checkParam = desc.param3,
                conditionType = desc.param4,
                conParam1 = desc.param5,
                conParam2 = desc.param6,
            };
            param1.Add(effectSeq, param);
            // The key is kept in arg1 for removal; 0 means no entry.
            args.arg1 = effectSeq;

            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectConditionCutSpellCd.DoEffectInner hero:{0}-{1} buff:{2}-{3} param:{4}-{5}-{6}",
                hero.objId, hero.DescId, buff.objId, buff.DescId, desc.param1, desc.param2, desc.param2);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            // arg1 0 or below means nothing was registered.
            if(args.arg1 <= 0)
            {
                return;
            }

            BattleHero hero = buff.owner;
            Dictionary<long, CutSpellParam> param1;
            // Must pick the same map as DoEffectInner, since the key only exists there.
            switch ((CutSpellFuncType)desc.param1)
            {
                case CutSpellFuncType.PointSpellCutRate:
                    param1 = hero.cutSpellCdRateMap;
                    break;
                case CutSpellFuncType.PointSpellCutTime:
                    param1 = hero.cutSpellCdTimeMap;
                    break;
                default:
                    return;
            }
            param1.Remove(args.arg1);

            if(AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectConditionCutSpellCd.RemoveEffectInner hero:{0}-{1} buff:{2}-{3} ",
                hero.objId, hero.DescId, buff.objId, buff.DescId);
            }
        }

        /// <summary>
        /// checkParam 0 matches any spell, otherwise only that spell id. conditionType 0 cuts with
        /// no condition; otherwise the condition is checked with the caster as both caster and
        /// target.
        /// </summary>
        public static bool CheckParam(BattleHero caster, BattleSpell spell, CutSpellParam param)
        {
            // 检测条件
            if (param.checkParam == spell.DescId || param.checkParam == 0)
            {
                // 满足条件：可以出发减免CD
                if (param.conditionType == 0)
                {
                    // 无条件、直接减免CD
                    return true;
                }
                else
                {
                    // 检测条件
                    return SpellConditionSvc.CheckCasterTargetCondition(caster.Battle,caster, caster, param.conditionType, param.conParam1, param.conParam2);
                }
            }
            return false;
        }
    }
}
