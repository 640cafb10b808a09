using System.Linq;

namespace GameLogic
{
    /// <summary>
    /// 介绍 4
    /// 对身边的己方单位增加buff
    /// </summary>
    class SpellEffectDDYZAddBuff : SpellEffectOnTarget
    {
        /// <summary>
        /// Targets the caster's first living summon whose DescId equals param1, not the passed
        /// target. The layer count falls back to 1 when param2 is not positive.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            //检测目标
            BattleHero target_1 = null;

            //目标召唤物
            target_1 = caster.summons.FirstOrDefault(h => h.IsDead() == false && h.DescId == desc.param1);
            if (target_1 == null)
            {
                battle.Error("SpellEffectDDYZ.DoEffectInner caster {0}-{1} can not get target:{2}", caster.objId, caster.DescId, desc.param1);
                return;
            }

            //buff层数
            int layer = desc.param2 > 0 ? desc.param2 : 1;

            // param4 is the default buff. If the summon already carries param5 or param6, that
            // buff is added instead. The first live match in list order decides.
            int addBuffId = desc.param4;

            //检测buff
            for (int i = 0; i < target_1.buffList.Count; i++)
            {
                BattleBuff buff = target_1.buffList[i];
                // Buffs that are waiting for removal do not count as carried.
                if (buff.needRemove)
                {
                    continue;
                }
                //检测buff
                if (buff.DescId == desc.param4)
                {
                    break;
                }
                else if (desc.param5 > 0 && buff.DescId == desc.param5)
                {
                    addBuffId = desc.param5;
                    break;
                }
                else if (desc.param6 > 0 && buff.DescId == desc.param6)
                {
                    addBuffId = desc.param6;
                    break;
                }
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectDDYZ.DoEffectInner caster {0}-{1} taget {2}-{3} addbuff {4}",
                    caster.objId, caster.DescId, target_1.objId, target_1.DescId, addBuffId);
            }

            // Passes param3 through, with update mode None.
            SpellBuffCreator.CreateBuff(battle, caster, target_1, addBuffId, layer, E_BuffUpdateMode.None, desc.param3, castParam, hitIdx);
        }
    }
}
