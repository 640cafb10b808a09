
namespace GameLogic
{
    /// 战斗全局印记 
    /// 只加作用目标身上的标记，目标身上有指定buff时数量翻倍
    class SpellEffectAddGlobalSign : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            // The trace shows the configured count, before any doubling.
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddGlobalSign.DoEffectInner caster {0}-{1} target {2}-{3} add sign {4} count {5}",
                                caster.objId, caster.DescId, target.objId, target.DescId, desc.param1, desc.param2);
            }

            int signCount = desc.param2;
            // param3 of 0 turns off the doubling. Otherwise, holding buff param3 doubles the
            // count, so 3 becomes 6.
            if(desc.param3 > 0 && SpellBuffSvc.GetBuff(target, desc.param3) != null)
            {
                signCount += signCount;
            }

            BattleGlobalSignSvc.AddSign(battle, target, desc.param1, signCount);
        }
    }
}
