using ProtoCSClass;
namespace GameLogic
{
    /// <summary>
    /// Sets the owner's HurtAddGrepHpRate to param1 while the buff lasts.
    /// </summary>
    class BuffEffectHurtAddGrayHp : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            var target = buff.owner;
            #region BuffEffect作用KF-20240029-60135-神奇水晶(玩法院)-300级运营探索世界专场—探索27
            // The rate is assigned, not added, and removal writes 0 regardless of any other buff
            // with this effect.
            target.SetProp(CSPropIDType.HurtAddGrepHpRate, desc.param1);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectHurtAddGrayHp.DoEffectInner target {0}-{1} buff {2}-{3} AddGrayHpRate {4}", target.objId, target.DescId, buff.objId,
                    buff.DescId, desc.param1);
            }
            #endregion

        }
        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            var target = buff.owner;

            #region BuffEffect作用KF-20240029-60135-神奇水晶(玩法院)-300级运营探索世界专场—探索27
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectHurtAddGrayHp.RemoveEffectInner target {0}-{1} buff {2}-{3}", target.objId, target.DescId, buff.objId,
                    buff.DescId);
            }
            target.SetProp(CSPropIDType.HurtAddGrepHpRate, 0);
            #endregion
        }
    }
}
