namespace GameLogic
{
    /// 添加标记，可先清除已有的同类标记
    class SpellEffectAddSign : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddSign.DoEffectInner caster {0}-{1} target {2}-{3} add sign {4} time {5}",
                            caster.objId, caster.DescId, 
                            target.objId, target.DescId, desc.param2, desc.param3);
            }

            SignCreateType signCreateType = (SignCreateType)desc.param1;

            uint creatorId = BattleSignSvc.GetSignCreatorId(battle, castParam, signCreateType);
            // Nothing is added when no creator could be resolved.
            if (creatorId == 0)
            {
                battle.Error("SpellEffectAddSign.DoEffectInner caster {0}-{1} GetSignCreatorId failed",
                            caster.objId, caster.DescId);

                return;
            }

            BattleHero signOwner = target;
            // signCreateType=Target时 标记加在施法者身上
            if(signCreateType == SignCreateType.Target)
            {
                signOwner = caster;
            }

            int signId = desc.param2;
            int duration = desc.param3;

            // param4 1 clears all signs signId on the owner, 2 clears only those from other
            // creators, and any other value keeps them. Clearing runs before AddSign so the new
            // sign is not among those cleared.
            if (desc.param4 == 1)
            {
                BattleSignSvc.ClearSign(signOwner, signId);
            }
            else if(desc.param4 == 2)
            {
                BattleSignSvc.ClearOtherCreatorSign(signOwner, signId, creatorId);
            }

            BattleSignSvc.AddSign(signOwner, signCreateType, creatorId, signId, duration);
        }
    }
}
