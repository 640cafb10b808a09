using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Absorb state held on one hero while an AbsorbDmgToSave buff is active. absorbDmgMax is 0
    /// unless the buff's param4 is 1.
    /// </summary>
    class AbsorbDmgInfo
    {
        public BattleBuff absorbDmgToSaveBuff;
        public int absorbDmgToSaveRate;
        
        public long absorbDmgValue;
        public long absorbDmgMax;

        public int absorbDmgType;
        public int absorbDmgParam1;

        public int conditionType;
        public int conditionParam1;
        public int conditionParam2;

        public bool immuneDmg;

        /// <summary>
        /// Passes the stored condition type and params straight to SpellConditionSvc.
        /// </summary>
        public static bool CheckCanAbsorbDmg(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, AbsorbDmgInfo absorbDmgInfo)
        {
            if (SpellConditionSvc.CheckCasterTargetCondition(battle, caster, target, 
                absorbDmgInfo.conditionType, absorbDmgInfo.conditionParam1, absorbDmgInfo.conditionParam2, castParam))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// None accepts every source. CanAbsorbSpellId accepts only hits whose spell object has
        /// DescId equal to absorbDmgParam1. A null cast, a null spell object or an unknown type is
        /// rejected.
        /// </summary>
        public static bool CheckCanAddDmg(BattleObj battle, BattleHero caster, 
            BattleHero target, SpellCastParam castParam, AbsorbDmgInfo absorbDmgInfo)
        {
            switch (absorbDmgInfo.absorbDmgType)
            {
                case DmgToSaveType.None:
                    {
                        return true;
                    }
                case DmgToSaveType.CanAbsorbSpellId:
                    {
                        if (castParam == null || castParam.spellObj == null)
                        {
                            return false;
                        }

                        return castParam.spellObj.DescId == absorbDmgInfo.absorbDmgParam1;
                    }
            }

            return false;
        }
    }

    /// <summary>
    /// Stores damage absorption settings on the buff owner. param1 is the rate, param2 the filter
    /// type, param3 the filter id, and param4 with param5 control the cap.
    /// </summary>
    class BuffEffectAbsorbDmgToSave : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero caster = buff.caster;
            BattleHero target = buff.owner;

            if (target.absorbDmgInfo != null)
            {
                battle.Debug("BuffEffectAbsorbDmgToSave.DoEffectInner old absorbDmgInfo cover {0}"
                 , target.absorbDmgInfo.absorbDmgToSaveBuff.DescId, buff.DescId);
            }

            // A newer buff of this kind replaces the hero's existing absorb state outright; stored
            // amounts are not carried over.
            target.absorbDmgInfo = new AbsorbDmgInfo();
            AbsorbDmgInfo absorbDmgInfo = target.absorbDmgInfo;
            absorbDmgInfo.absorbDmgToSaveBuff = buff;
            absorbDmgInfo.absorbDmgToSaveRate = desc.param1;
            absorbDmgInfo.absorbDmgValue = 0;
            absorbDmgInfo.absorbDmgMax = 0;
            absorbDmgInfo.absorbDmgType = desc.param2;
            absorbDmgInfo.absorbDmgParam1 = desc.param3;
            absorbDmgInfo.immuneDmg = false;
            
            if(desc.param4 == 1)
            {         
                // The cap is a per-mille share of the caster's attack. For example, Atk 2000 with
                // param5 1500 gives 2000 * 1500 / 1000 = 3000.
                long absorbDmgMax = caster.GetPropNoCheck(CSPropIDType.Atk) * desc.param5 / 1000L;
                absorbDmgInfo.absorbDmgMax = absorbDmgMax;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAbsorbDmgToSave.DoEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5} AbsorbDmgToSaveRate {6}", caster.objId, caster.DescId, target.objId, target.DescId, buff.objId, buff.DescId, absorbDmgInfo.absorbDmgToSaveRate);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            BattleHero caster = buff.caster;
            BattleHero target = buff.owner;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectAbsorbDmgToSave.RemoveEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5}", caster.objId, caster.DescId, target.objId, target.DescId, buff.objId, buff.DescId);
            }

            // Clears the owner's absorb state whichever buff set it last.
            target.absorbDmgInfo = null;
        }
    }
}
