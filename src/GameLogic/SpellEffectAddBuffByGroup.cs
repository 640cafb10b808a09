using SkillSystem;
namespace GameLogic
{
    // 根据配置的Buff组按顺序添加Buff
    class SpellEffectAddBuffByGroup : SpellEffectAddBuff
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            int spellId = 0;
            SpellBuffGroupDesc buffGroupConfig = SpellBuffGroupDescMgr.Instance.GetConfig(desc.param1);
            if (buffGroupConfig == null)
            {
                battle.Error("SpellEffectAddBuffByGroup.DoEffectInner invalid groupId {0}", desc.param1);
                return;
            }
            else if (desc.param2 == 1)      // 按顺序挑选目标身上第一个缺失的Buff
            {
                // Walks the group in its configured order and takes the first buff the target
                // lacks. If the target already has every buff in the group, spellId stays 0 and
                // nothing is added.
                for (int i = 0; i < buffGroupConfig.num; i++)
                {
                    if (SpellBuffSvc.GetBuff(target, buffGroupConfig.spellId[i]) == null)
                    {
                        spellId = buffGroupConfig.spellId[i];
                        break;
                    }
                }
            }
            // 继承当前buff的攻击者
            if (desc.param3 == 1)
            {
                // This only applies when the effect runs from a buff. For any other spell object,
                // the attacker already on castParam is left unchanged.
                BattleBuff curBuff = castParam.spellObj as BattleBuff;
                if (curBuff != null)
                {
                    castParam.newBuffAttacker = curBuff.attacker;
                }
            }
            // buff等级取param4
            int buffLv = 1;
            if (desc.param4 > 0)
            {
                buffLv = desc.param4;
            }
            // spellId is still 0 when param2 is not 1 or when no buff in the group is missing.
            if (spellId > 0)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace("SpellEffectAddBuffByGroup.DoEffectInner caster {0}-{1} target {2}-{3} buffDescId {4}",
                                caster.objId, caster.DescId, target.objId, target.DescId, spellId);
                }

                AddBuff(battle, caster, target, spellId, buffLv, 1, 0, castParam, hitIdx);
            }
        }
    }
}
