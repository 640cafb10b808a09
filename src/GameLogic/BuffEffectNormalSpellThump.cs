using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// normal spell thump
    /// @param1 odds of percent 
    /// @param2 odds param
    /// @param3 target hp rate multi limit
    /// @param4 param 1
    /// @param5 param 2
    /// @param6 param 3
    /// </summary>
    class BuffEffectNormalSpellThump : BuffEffectBase
    {
        /// <summary>
        /// Adds up to two normal-spell damage influences. Both are keyed by this buff's instance id
        /// and told apart by index 0 and 1.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            //chance
            DamageInfluenceNode dmgInfluence = new DamageInfluenceNode()
            {
                buffId = buff.DescId,
                buffObjId = buff.objId,
                index = 0,
                cond = (int)SpellConditionType.OddsDoubleByHpRate,
                condParam1 = desc.param1,
                condParam2 = desc.param3,
                param1 = EffectType.DmgRateEx,
                param2 = desc.param2
            };
            BattleHeroSvc.AddDamageInfluence(buff.owner, DamageInfluenceType.norSpellProp, dmgInfluence);

            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectThump.DoEffectInner Odds hero {0}-{1} buff {2} param {3}-{4}", buff.owner.objId, buff.owner.DescId, buff.DescId, desc.param1, desc.param2);
            }
            
            //target hp rate
            if (desc.param4 > 0)
            {
                // param4 above zero only switches this second entry on. Its condition uses target
                // hp rate with -1 and param5, and its value is param6.
                dmgInfluence = new DamageInfluenceNode()
                {
                    buffId = buff.DescId,
                    buffObjId = buff.objId,
                    index = 1,
                    cond = (int)SpellConditionType.TargetHpRate,
                    condParam1 = -1,
                    condParam2 = desc.param5,
                    param1 = EffectType.DmgRateEx,
                    param2 = desc.param6
                };
                BattleHeroSvc.AddDamageInfluence(buff.owner, DamageInfluenceType.norSpellProp, dmgInfluence);

                if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectThump.DoEffectInner TargetHpRate hero {0}-{1} buff {2} param {3}-{4}", buff.owner.objId, buff.owner.DescId, buff.DescId, desc.param5, desc.param6);
                }
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            // Index 0 is always added, so it is always removed.
            BattleHeroSvc.RemoveDamageInfluence(buff.owner, DamageInfluenceType.norSpellProp, buff.objId, 0);
            // Repeats the param4 test from apply, so index 1 is removed exactly when apply added
            // it.
            if (desc.param4 > 0)
            {
                BattleHeroSvc.RemoveDamageInfluence(buff.owner, DamageInfluenceType.norSpellProp, buff.objId, 1);
            }
            
            if(AIScriptBattle._logLevel <= (int) BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectThump.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
        }
    }
}
