using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// Base for effects applied by a buff to its owner. DoEffect checks the source and finds the
    /// per-effect EffectArgs before handing off to DoEffectInner.
    /// </summary>
    abstract class BuffEffectBase : IBuffEffect, IEffect
    {
        protected abstract void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc);

        protected abstract void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc);

        public void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            ISpellObj spellObj = castParam.spellObj;
            // Both checks are kept: one on the declared Type and one on the runtime class, so a
            // mismatched object is logged rather than cast blindly.
            if (spellObj.Type != SpellObjType.Buff)
            {
                battle.Error("BuffEffectBase.DoEffect spellObj {0} {1} not buff", spellObj.DescId, spellObj.Type);
                return;
            }

            BattleBuff buff = spellObj as BattleBuff;
            if (buff == null)
            {
                battle.Error("BuffEffectBase.DoEffect spellObj {0} not BattleBuff", spellObj.DescId);
                return;
            }

            // A buff effect applies only to the buff's owner; calls aimed at any other hero are
            // rejected.
            if (target.objId != buff.owner.objId)
            {
                battle.Error("BuffEffectBase.DoEffect buff {0} target {1} not buff owner {2}", spellObj.DescId, target.objId, buff.owner.objId);
                return;
            }

            int effectIdx = effectDesc.GetEffectIdx(spellObj.spellEffectDesc);
            // Returns the buff's args for this effect index, creating them on first use. Null
            // means the index does not fit the buff's effect list.
            EffectArgs args = BattleSpellSvc.CreateEffectArgsIfNull(battle, buff, effectIdx, effectDesc.effectType);
            if (args == null)
            {
                battle.Error("BuffEffectBase.DoEffect buff {0} invalid effectIdx {1}", spellObj.DescId, effectIdx);
                return;
            }

            DoEffectInner(battle, buff, args, castParam, hitIdx, effectDesc);
        }

        /// <summary>
        /// Position-targeted casts have no effect for buff effects.
        /// </summary>
        public void DoEffect(BattleObj battle, BattleHero caster, int posX, int posZ, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
        }

        public void RemoveEffect(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc effectDesc)
        {
            RemoveEffectInner(battle, buff, args, effectDesc);
        }

        public void RemoveEffectByLayer(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc effectDesc, int rmLayer)
        {
            RemoveEffectByLayerInner(battle, buff, args, effectDesc, rmLayer);
        }

        /// <summary>
        /// By default, removing layers changes nothing; subclasses override this when the effect
        /// scales with layers.
        /// </summary>
        protected virtual void RemoveEffectByLayerInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc, int rmLayer)
        {
        }

        /// <summary>
        /// Null by default, meaning the handler picks no targets of its own.
        /// </summary>
        public virtual List<BattleHero> SelectEffectTargetList(BattleObj battle, SpellCastParam castParam, BattleSpell spell, EffectDesc effectDesc)
        {
            return null;
        }

        public virtual List<BattleHero> SelectEffectTargetList(BattleObj battle, SpellCastParam castParam, BattleBuff buff, EffectArgs args, EffectDesc effectDesc)
        {
            return null;
        }
    }
}
