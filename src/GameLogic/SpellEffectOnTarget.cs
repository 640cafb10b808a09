using System.Collections.Generic;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Base for hero-targeted effects. The hero overload forwards to DoEffectInner and the position
    /// overload does nothing. DoEffect is not virtual, so subclasses hook in only through
    /// DoEffectInner.
    /// </summary>
    internal abstract class SpellEffectOnTarget : IEffect
    {
        protected abstract void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc);
        public void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            DoEffectInner(battle, caster, target, castParam, hitIdx, effectDesc);
        }
        public void DoEffect(BattleObj battle, BattleHero caster, int posX, int posZ, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
        }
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
