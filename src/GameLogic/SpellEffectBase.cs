using System.Collections.Generic;
using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Default no-op effect. Both DoEffect overloads do nothing and both target selectors return
    /// null, so subclasses override only what they use.
    /// </summary>
    internal abstract class SpellEffectBase : IEffect
    {
        public virtual void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
        }
        public virtual void DoEffect(BattleObj battle, BattleHero caster, int posX, int posZ, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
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
