using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Gives the owner a damage absorption record with immunity set. The owner holds at most one
    /// such record, so a newer buff replaces an older one and only logs the replacement.
    /// </summary>
    class BuffEffectAbsorbDmgAndImmune : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero caster = buff.caster;
            BattleHero target = buff.owner;

            if(target.absorbDmgInfo != null)
            {
                battle.Debug("BuffEffectConditionAbsorbDmgToSave.DoEffectInner old absorbDmgInfo cover {0}", target.absorbDmgInfo.absorbDmgToSaveBuff.DescId, buff.DescId);
            }

            // A fresh record is built each time, so the absorbed amount and its cap always start
            // at zero and nothing carries over from a replaced buff.
            target.absorbDmgInfo = new AbsorbDmgInfo();
            AbsorbDmgInfo adInfo = target.absorbDmgInfo;
            adInfo.absorbDmgToSaveBuff = buff;
            adInfo.absorbDmgToSaveRate = desc.param1;
            adInfo.absorbDmgValue = 0;
            adInfo.absorbDmgMax = 0;
            adInfo.absorbDmgType = desc.param2;
            adInfo.absorbDmgParam1 = desc.param3;
            adInfo.conditionType = desc.param4;
            adInfo.conditionParam1 = desc.param5;
            adInfo.conditionParam2 = desc.param6;
            adInfo.immuneDmg = true;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectConditionAbsorbDmgToSave.DoEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5} AbsorbDmgToSaveRate {6}", caster.objId, caster.DescId, target.objId, target.DescId, buff.objId, buff.DescId, adInfo.absorbDmgToSaveRate);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            BattleHero caster = buff.caster;
            BattleHero target = buff.owner;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectConditionAbsorbDmgToSave.RemoveEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5}", caster.objId, caster.DescId, target.objId, target.DescId, buff.objId, buff.DescId);
            }

            // Ends both absorption and immunity at once, since both live in this one record.
            target.absorbDmgInfo = null;
        }
    }
}
