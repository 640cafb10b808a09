using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 修改灰血
    /// </summary>
    class SpellEffectChangeGrayHp : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectChangeGrayHp.DoEffectInner caster {0}-{1} target {2}-{3} param {4}-{5}",
                            caster.objId, caster.DescId, target.objId, target.DescId, desc.param1, desc.param2);
            }

            // Grey health is changed only when param1 names the grey-health property. It changes
            // on the target, by param2 per mille of its current value: 2000 with param2 500 adds
            // 1000.
            if (desc.param1 == (int)CSPropIDType.GrepHp)
            {
                target.AddGrepHP(target.GetPropNoCheck(CSPropIDType.GrepHp) * desc.param2 / 1000);
            }

            // The hurt output is sent whether or not grey health changed. It carries the target's
            // current state.
            HurtDataOne hurt = MakeGrepHpData(caster, target, castParam.spellObj);

            battle.NotifyHurtOutput(hurt);
        }

        private HurtDataOne MakeGrepHpData(BattleHero caster, BattleHero target, ISpellObj spellObj)
        {
            HurtDataOne hdo = new HurtDataOne();
            hdo.attackId = caster.objId;
            hdo.targetId = target.objId;
            hdo.initMaxhp = target.GetInitHpMax();
            hdo.maxHp = target.GetHpMax();
            hdo.newHp = target.GetHp();
            hdo.grepHp = target.GetPropNoCheck(CSPropIDType.GrepHp);
            // Post-increment: this output takes the current sequence, and the target's counter
            // moves on for the next one.
            hdo.hurtSeq = target.hurtSeq++;
            hdo.newShield = target.GetShieldValue();
            hdo.effectPosX = target.posX;
            hdo.effectPosZ = target.posZ;
            hdo.spellId = spellObj.SpellId;
            hdo.spellLv = spellObj.Level;
            hdo.type = (int)CSOpType.Hurt;
            hdo.hitIdx = 1;
            return hdo;
        }
    }
}
