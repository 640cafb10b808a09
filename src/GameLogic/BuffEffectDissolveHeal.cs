using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// Gives the buff a heal-absorbing amount when it takes effect and clears what is left when the
    /// buff is removed.
    /// </summary>
    class BuffEffectDissolveHeal : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            var caster = buff.caster;
            var target = buff.owner;
            // Only a DissolveHeal buff whose max is still 0 is set up; a nonzero max means this
            // buff already has its amount, so a second run is refused instead of overwriting it.
            if (buff.buffType != BuffType.DissolveHeal || buff.dissolveHealMax != 0)
            {
                battle.Error("BuffEffectDissolveHeal.DoEffectInner error buff {0} {1} {2}", buff.DescId, (int)buff.buffType, buff.dissolveHealMax);
                return;
            }

            long dissolveHeal = 0;
            // param1 picks the base (1 = owner max HP, 2 = caster attack) and param2 is per-mille,
            // e.g. HpMax 20000 with param2 150 gives 3000. Any other param1 leaves 0, which is
            // rejected below.
            switch (desc.param1)
            {
                case 1:
                    dissolveHeal = target.GetHpMax() * desc.param2 / 1000;
                    break;
                case 2:
                    dissolveHeal = caster.prop.GetValueNoCheck(CSPropIDType.Atk) * desc.param2 / 1000;
                    break;
            }
            if (dissolveHeal <= 0)
            {
                battle.Error("BuffEffectDissolveHeal.DoEffectInner error param {0} {1} {2}", buff.DescId, desc.param1, desc.param2);
                return;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDissolveHeal.DoEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5} dissolveHeal {6}", caster.objId, caster.DescId, target.objId, target.DescId, buff.objId, buff.DescId, dissolveHeal);
            }

            buff.dissolveHealRemain = dissolveHeal;
            buff.dissolveHealMax = dissolveHeal;
            SynShowDissolveHealChange(battle, buff, dissolveHeal);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            var caster = buff.caster;
            var target = buff.owner;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectDissolveHeal.RemoveEffectInner caster {0}-{1} target {2}-{3} buff {4}-{5}", caster.objId, caster.DescId, target.objId, target.DescId, buff.objId, buff.DescId);
            }

            // The leftover is passed as a negative change, so the shown value falls to zero.
            long startEV = -1 * buff.dissolveHealRemain;
            buff.dissolveHealRemain = 0;
            SynShowDissolveHealChange(battle, buff, startEV);
        }

        public static void SynShowDissolveHealChange(BattleObj battle, BattleBuff buff, long chgValue)
        {
            DissolveHealOutput output = new DissolveHealOutput();
            output.heroObjId = buff.owner.objId;
            output.buffObjId = buff.objId;
            output.buffId = buff.DescId;
            output.chgValue = chgValue;
            output.nowValue = buff.dissolveHealRemain;
            output.maxValue = buff.dissolveHealMax;
            battle.NotifyDissolveHealChange(output);
        }
    }
}
