namespace GameLogic
{
    //! 若对目标buff达到一定层数，指定目标附加buff
    //!@param1 buffId
    //!@param2 添加buffId
    //!@param3 取层数来源，> 0 施法者, <= 0 目标
    //!@param4 添加目标来源， > 0 施法者, <= 0 目标
    internal class SpellEffectAddBuffByALayer : SpellEffectAddBuff
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            int buffId = desc.param1;
            int addBuffId = desc.param2;
            BattleHero layerSource = desc.param3 > 0 ? caster : target;
            BattleHero addTarget = desc.param4 > 0 ? caster : target;
            // Nothing is added unless the layer source currently carries buff param1.
            BattleBuff buff = SpellBuffSvc.GetBuff(layerSource, buffId);
            if (buff == null)
                return;
            int buffLayer = buff.Layer;
            // param5 > 0 multiplies the layers by the casting spell's layer. For example, 3 layers
            // at spell layer 2 add 6 layers of param2. param6 is the new buff's level, and
            // duration is always 0.
            if(desc.param5 > 0)
            {
                buffLayer *= castParam.spellObj.Layer;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddBuffByTargetNum.DoEffectInner caster {0}-{1} target {2}-{3} buffLayer {4}"
                            , caster.objId, caster.DescId, addTarget.objId, addTarget.DescId, buffLayer);
            }
            AddBuff(battle, caster, addTarget, addBuffId, desc.param6, buffLayer, 0, castParam, hitIdx);
        }
    }
}
