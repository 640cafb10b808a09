namespace GameLogic
{
    class SpellEffectFieldLastManualPos : SpellEffectMagicField
    {
        /// <summary>
        /// Summons at the caster's last manual position through the position overload.
        /// </summary>
        public override void DoEffect(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc effectDesc)
        {
            var posX = 0;
            var posZ = 0;
            if (caster.lastManualPos != null)
            {
                posX = caster.lastManualPos.x;
                posZ = caster.lastManualPos.z;
            }
            // A missing position or one at (0, 0) logs an error and summons nothing, so the origin
            // can never be used as a summon point.
            if (posX == 0 && posZ == 0)
            {
                battle.Error("SpellEffectFieldLastManualPos.DoEffect Pos error {0}-{1}", posX, posZ);
                return;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectFieldLastManualPos.DoEffect Pos {0}-{1}", posX, posZ);
            }
            DoEffect(battle, caster, posX, posZ, castParam, hitIdx, effectDesc);
        }
    }
}
