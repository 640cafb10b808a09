using ProtoCSClass;

namespace GameLogic
{
    //! 翔龙天魂 在被攻击到c次之后,甩一次修炼
    //! args.arg1 小火箭次数
    //! args.arg2 是否已经放了召唤
    internal class BuffEffectXianglongSuper : BuffEffectBase
    {
        /// <summary>
        /// Works in two phases during the caster's cast. The first exec with summons alive records
        /// their count as the hits needed and destroys each living summon's magic field. Once no
        /// summons remain and enough hits have landed, it summons once through effect 22.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero caster = buff.caster;
            // Outside a cast there is no hit counter or select target to work with.
            if (caster.spellCastingInst._castingSpell == null)
            {
                return;
            }

            int summonCount = BattleHeroExt.GetSelfSummonCount(caster);
            // arg1 == 0 makes the first phase run once. Later calls while summons are still alive
            // do nothing.
            if (summonCount > 0 && args.arg1 == 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectXianglongSuper.DoEffectInner hero {0} buff {1} caster {2}, exec first"
                                , buff.owner.objId, buff.DescId, buff.caster.objId);
                }
                args.arg1 = summonCount;
                caster.spellCastingInst._needHitCount = (int)args.arg1;
                foreach (BattleHero summon in caster.summons)
                {
                    if (!summon.IsDead())
                    {
                        BattleMagicFieldSvc.DestroyMagicField(summon);
                    }
                }
            }
            else if (summonCount == 0 && args.arg2 == 0)
            {
                if (caster.spellCastingInst._castingSpell == null)
                {
                    return;
                }
                // Waits until the hits reach the recorded summon count. For example, 3 summons
                // need 3 hits.
                if (caster.spellCastingInst._hittedCount < caster.spellCastingInst._needHitCount)
                {
                    return;
                }
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("BuffEffectXianglongSuper.DoEffectInner hero {0} buff {1} caster {2}, summon on end"
                                , buff.owner.objId, buff.DescId, buff.caster.objId);
                }
                // Set before summoning so that later calls skip this branch for this buff
                // instance.
                args.arg2 = 1;
                BattleHero selectTarget = caster.spellCastingInst._castParam.selectTarget;
                SpellEffectMagicField summonBattleEffect = (SpellEffectMagicField)EffectMgr.Instance.GetEffect(22);
                // param2..param4 of this desc feed the magic field's params, with param2 negated.
                // param6 carries the summon count recorded in the first phase.
                EffectDesc tDesc = new EffectDesc()
                {
                    param1 = desc.param2,
                    param2 = -desc.param3,
                    param3 = 0,
                    param4 = desc.param4,
                    param6 = (int)args.arg1,
                };
                summonBattleEffect.DoEffect(battle, caster, selectTarget, castParam, 1, tDesc);
            }
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectXianglongSuper.RemoveEffectInner hero {0} buff {1} caster {2}"
                            , buff.owner.objId, buff.DescId, buff.caster.objId);
            }
        }
    }
}
