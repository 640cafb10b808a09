using ProtoCSClass;

//法术作用添加buff
//param1 buffId
//param2 buffLevel
//param3 初始的印记数
//param4 持续时间ms
//param5 指定buff添加者
//param6 buff的attacker
namespace GameLogic
{
    internal class SpellEffectAddBuff : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddBuff.DoEffectInner caster {0}-{1} target {2}-{3}"
                            , caster.objId, caster.DescId, target.objId, target.DescId);
            }
            // param3 of 0 or less still adds one layer.
            int addLayer = desc.param3 > 0 ? desc.param3 : 1;

            BattleHero hero = null;
            // param5 chooses who receives the buff: 0 the target, 1 the caster, 2 the trigger's
            // caster, 3 the trigger's target, 4 the owner of the casting buff. Other values, or a
            // missing trigger or buff, leave hero null and nothing is added.
            switch (desc.param5)
            {
                case 0:
                    hero = target;
                    break;
                case 1:
                    hero = caster;
                    break;
                case 2:
                    if (castParam.effectTrigger != null && castParam.effectTrigger.triggerCaster != null)
                    {
                        hero = castParam.effectTrigger.triggerCaster;
                    }
                    break;
                case 3:
                    if (castParam.effectTrigger != null && castParam.effectTrigger.triggerTarget != null)
                    {
                        hero = castParam.effectTrigger.triggerTarget;
                    }
                    break;
                case 4:
                    {
                        BattleBuff buff = castParam.spellObj as BattleBuff;
                        if (buff != null)
                        {
                            hero = buff.owner;
                        }
                        break;
                    }
            }

            // param6 overrides newBuffAttacker on the shared castParam: 1 the target, 2 the
            // casting buff's owner, 3 the bullet's source hero. Other values leave it as it is.
            // The change persists for later effects that read this castParam.
            switch (desc.param6)
            {
                case 1://target
                    castParam.newBuffAttacker = target;
                    break;
                case 2://buff holder
                    BattleBuff buffHolder = castParam.spellObj as BattleBuff;
                    if (buffHolder != null)
                    {
                        castParam.newBuffAttacker = buffHolder.owner;
                    }
                    break;
                case 3:
                    if (castParam != null && castParam.bullet != null && castParam.bullet._srcHero != null)
                    {
                        castParam.newBuffAttacker = castParam.bullet._srcHero;
                    }
                    break;
            }
            // A dead receiver gets nothing. The caster stays the adder whoever receives the buff.
            if (hero != null && !hero.isDead)
            {
                AddBuff(battle, caster, hero, desc.param1, desc.param2, addLayer, desc.param4, castParam, hitIdx);
            }
        }

        /// <summary>
        /// Shared helper for subclasses. It returns the new buff, or null when there is no desc for
        /// the id and level. CreateBuff is given desc.level rather than buffLevel.
        /// </summary>
        public static BattleBuff AddBuff(BattleObj battle, BattleHero caster, BattleHero target, int buffId, 
            int buffLevel, int addLayer, int duration, SpellCastParam castParam, int hitIdx = 1)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddBuff.AddBuff target {0}-{1} buff {2} add layer {3} duration {4}"
                            , target.objId, target.DescId, buffId, addLayer, duration);
            }
            SpellBuffDesc desc = SpellBuffSvc.GetBuffDescDynamicLevel(buffId, buffLevel);
            if (desc == null)
            {
                battle.Error("SpellEffectAddBuff.AddBuff buff {0} level {1} no SpellBuffDesc", buffId, buffLevel);
                return null;
            }

            BattleBuff buff = SpellBuffCreator.CreateBuff(battle, caster, target
                                                          , buffId, desc.level
                                                          , addLayer, duration, castParam, hitIdx);
            return buff;
        }

        /// <summary>
        /// For callers that name an update mode instead of a level: adds the buff at level 1 (or
        /// the nearest configured level); None is the only update mode.
        /// </summary>
        public static BattleBuff AddBuff(BattleObj battle, BattleHero caster, BattleHero target, int buffId,
            int addLayer, E_BuffUpdateMode updateMode, int duration, SpellCastParam castParam, int hitIdx)
        {
            return AddBuff(battle, caster, target, buffId, 1, addLayer, duration, castParam, hitIdx);
        }
    }
}
