namespace GameLogic
{
    /// <summary>
    /// 设置画蛋成功的蛋
    /// </summary>
    class SpellEffectSetPaintedEggSuccess : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster,
         BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // param1 <= 0 does nothing.
            if (desc.param1 <= 0)
            {
                return;
            }

            // Only the egg chosen for this battle can be recorded; a mismatch is logged and
            // ignored.
            if (battle.initBattleData.PaintedEggId != desc.param1)
            {
                battle.Error("SpellEffectSetPaintedEggSuccess error eggid {0} {1}",
                    desc.param1, battle.initBattleData.PaintedEggId);
                return;
            }

            battle.battleStats.SuccessEggId = desc.param1;
        }
    }
}
