
namespace GameLogic
{
    /// <summary>
    /// 检查buff层数,如果buff超过这个层数,就删除buff（用于魂戈效果）
    /// param1 : 要删除的buff id
    /// param2 : buff上限层数
    /// param3 : 要检查层数的buff id
    /// </summary>
    class SpellEffectRemoveBuff1ByBuff2Layer : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            int buffLayer = SpellBuffSvc.GetBuffLayer(target, desc.param3);
            // Removes (param2 minus the layers of buff param3) layers of buff param1. E.g. param2
            // 5 with 3 layers removes 2; with 5 or more layers, or param2 <= 0, nothing is
            // removed.
            int removeLayer = desc.param2 > 0 ? desc.param2 - buffLayer : 0;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectRemoveBuff1ByBuff2Layer.DoEffectInner buff 2 {0} layer {1} buff 1 {2} removeLayer {3}",
                    desc.param3, buffLayer, desc.param1, removeLayer);
            }
            if (removeLayer <= 0)
            {
                return;
            }

            // Any positive param4 also removes a buff configured as notDispelling.
            var ignoreNotDispelling = desc.param4 > 0;

            var buffCfg = SpellBuffDescMgr.Instance.GetConfig(desc.param1);
            if (buffCfg != null)
            {
                if (buffCfg.notDispelling == 0 || ignoreNotDispelling)
                {
                    SpellBuffSvc.RemoveBuff(battle, target, desc.param1, removeLayer, ProtoCSClass.BuffRemoveEvent.SpellRemove, castParam.SpellId, 1);
                }
                else if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectRemoveBuff1ByBuff2Layer.DoEffectInner buff {0} can not dispell", buffCfg.id);
                }
            }
        }
    }
}
