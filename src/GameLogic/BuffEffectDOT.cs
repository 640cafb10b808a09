using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Damage over time computed from the caster's prop snapshot in casterPropCache rather than the
    /// caster's live props.
    /// </summary>
    class BuffEffectDOT : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDOT.DoEffectInner hero {0} buff {1} caster {2}", buff.owner.objId, buff.DescId, buff.caster.objId);
            }

            // A tick is skipped when there is no snapshot, or when the snapshot belongs to a
            // different hero than the caster.
            if (buff.casterPropCache == null)
            {
                battle.Error("BuffEffectDOT.DoEffectInner hero {0} buff {1} no DamageCalcParam", buff.owner.objId, buff.DescId);
                return;
            }
            if (buff.caster.objId != buff.casterPropCache.heroObjId)
            {
                battle.Error("BuffEffectDOT.DoEffectInner hero {0} buff {1} caster {2} not DamageCalcParam caster {3}", buff.owner.objId, buff.DescId, buff.caster.objId, buff.casterPropCache.heroObjId);
                return;
            }

            var caster = buff.caster;
            var target = buff.owner;

            HurtDataOne hurt;

            // 需要刷新
            if (args.damageCalcParamSeq != buff.casterPropCache.seq)
            {
                // The full calculation runs only when the snapshot seq differs from the cached
                // one. dmgCalcNpc is loaded with the snapshot, and the single-layer result is
                // cached in args.
                BattleDamageCalc.SetHeroPropByDmgParam(battle.dmgCalcNpc, buff.casterPropCache);
                hurt = BattleDamageCalc.CalcDamage(battle, battle.dmgCalcNpc, buff.owner, castParam, desc, null);
                args.dotDamage = hurt.damage;
                args.dotCount = 1;
                args.damageCalcParamSeq = buff.casterPropCache.seq;
            }
            else
            {
                // Same seq: the cached per-tick damage is reused without recalculating.
                hurt = new HurtDataOne();
                hurt.targetId = buff.owner.objId;
                hurt.damage = args.dotDamage;
                hurt.damageType = desc.param2;
                hurt.lostHpType = desc.param1;
                hurt.type = 1001;
                hurt.hitIdx = 1;
            }
            
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDOT.DoEffectInner dmg {0} dmgCount {1} buff layer {2}", args.dotDamage, args.dotCount, buff.Layer);
            }
            hurt.isDot = 1;
            // Layers are applied after caching, so the cache always holds single-layer damage,
            // e.g. 400 * 3 layers = 1200.
            if (buff.Layer > 1)
            {
                hurt.damage = hurt.damage * buff.Layer;
            }
            BattleHeroSvc.OnHurt(battle, buff.caster, buff.owner, castParam, hitIdx, hurt);
            battle.NotifyHurtOutput(hurt);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDOT.RemoveEffectInner hero {0} buff {1} caster {2}", buff.owner.objId, buff.DescId, buff.caster.objId);
            }
        }
    }
}
