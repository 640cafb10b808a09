namespace GameLogic
{
    class SpellEffectAddBuffTimeByCond : SpellEffectOnTarget
    {
        private enum AddBuffTimeCondType
        {
            CasterBuffLayer = 1,    // 技能释放者的buff层级
            TargetBuffLayer = 2,    // 伤害目标的buff层级
        }

        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (target.IsDead()) return;

            SpellBuffDesc spellBuffDesc = SpellBuffDescMgr.Instance.GetConfig(desc.param4, desc.param5);
            if(spellBuffDesc == null)
            {
                battle.Error("SpellEffectAddBuffTimeByCond.DoEffectInner caster {0}-{1} target {2}-{3} buff {4} lv {5} not exist",
                                caster.objId, caster.DescId, target.objId, target.DescId, desc.param4, desc.param5);
                return;
            }

            // The base is the configured duration of buff param4 at level param5.
            int baseDuration = spellBuffDesc.duration;

            AddBuffTimeCondType type = (AddBuffTimeCondType)desc.param1;
            int buffId = desc.param2;
            // Adds param6 per layer of buff param2 on the caster or the target. For example, base
            // 3000, param6 500 and 3 layers give 4500. Other condition types keep the base.
            switch (type)
            {
                case AddBuffTimeCondType.CasterBuffLayer:
                    {
                        baseDuration += desc.param6 * SpellBuffSvc.GetBuffLayer(caster, buffId);
                    }
                    break;
                case AddBuffTimeCondType.TargetBuffLayer:
                    {
                        baseDuration += desc.param6 * SpellBuffSvc.GetBuffLayer(target, buffId);
                    }
                    break;
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAddBuffTimeByCond.DoEffectInner caster {0}-{1} target {2}-{3} buff {4} time {5}",
                            caster.objId, caster.DescId, target.objId, target.DescId, spellBuffDesc.id, baseDuration);
            }

            // A non-positive total, which negative param6 can produce, adds no buff.
            if (baseDuration > 0)
            {
                SpellEffectAddBuff.AddBuff(battle, caster, target, spellBuffDesc.id, spellBuffDesc.level, 1, baseDuration, castParam, hitIdx);
            }
        } 
    }
}
