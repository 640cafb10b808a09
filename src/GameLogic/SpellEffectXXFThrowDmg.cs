using System;
using System.Linq;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    class SpellEffectXXFThrowDmg : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            //由扔而触发的伤害+buff
            var dmgAll = desc.param1;
            var buffId = desc.param2;
            var buffTime = desc.param3;
            // 1000 minus the caster's GetHpRate.
            var hpRate = 1000 - caster.GetHpRate();
            // Division runs first and truncates: 350 / 100 * 50 gives 150, not 175.
            var rate = hpRate / desc.param4 * desc.param5;
            if (desc.param6 > 0)
                rate = Math.Min(desc.param6, rate);

            // Example: damage 2000 with rate 150 gives 1700; buff time shrinks by the same share.
            var dmgNow = dmgAll * (1000 - rate) / 1000;
            var buffTimeNow = buffTime * (1000 - rate) / 1000;
            var dmgDesc = new EffectDesc();
            dmgDesc.effectType = (int)EffectType.Damage;
            dmgDesc.param2 = (int)DamageType.Magic;
            dmgDesc.param3 = dmgNow;
            var dmg1 = BattleDamageCalc.CalcDamage(battle, caster, target, castParam, dmgDesc);
            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, dmg1);
            battle.NotifyHurtOutput(dmg1);
            var selfBuff = castParam.spellObj as BattleBuff;
            // When the spell object is a buff owned by the target, buff id 121 is used instead.
            if (selfBuff != null&&selfBuff.owner.objId==target.objId)
            {
                buffId = 121;
            }
            SpellBuffCreator.CreateBuff(battle, caster, target, buffId, 1, 1, buffTimeNow, castParam, hitIdx);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectXXFThrowDmg.DoEffectInner caster {0}-{1} target {2}-{3} dmg:{4}-{5} buffTime:{6}-{7}-{8} hpRate:{9}", caster.objId, caster.DescId
                    , target.objId, target.DescId,dmgAll,dmgNow,buffId,buffTime,buffTimeNow,hpRate);
            }
        }
    }
}
