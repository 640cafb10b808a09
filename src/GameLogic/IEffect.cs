using System.Collections.Generic;

namespace GameLogic
{
    internal interface IEffect
    {
        // 选择效果目标
        List<BattleHero> SelectEffectTargetList(BattleObj battle, SpellCastParam castParam, BattleSpell spell, EffectDesc effectDesc);
        /// <summary>
        /// This overload selects targets for a buff, using the buff and its args instead of a
        /// spell.
        /// </summary>
        List<BattleHero> SelectEffectTargetList(BattleObj battle, SpellCastParam castParam, BattleBuff buff, EffectArgs args, EffectDesc effectDesc);

        // 执行技能效果
        void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc);
        /// <summary>
        /// This overload aims the effect at a map position rather than a hero.
        /// </summary>
        void DoEffect(BattleObj battle, BattleHero caster, int posX, int posZ, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc);
    }

    // buff效果是由释放者释放在自身的
    internal interface IBuffEffect : IEffect
    {
        void RemoveEffect(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc effectDesc);
        /// <summary>
        /// Removes rmLayer layers, while RemoveEffect removes the whole effect.
        /// </summary>
        void RemoveEffectByLayer(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc effectDesc, int rmLayer);
    }


}
