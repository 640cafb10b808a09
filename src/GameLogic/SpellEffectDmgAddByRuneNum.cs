using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 伤害根据属性符文数量提升
    /// </summary>
    class SpellEffectDmgAddByRuneNum : SpellEffectOnTarget
    {
        protected override void DoEffectInner(
            BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            EffectDesc desc1 = new EffectDesc
            {
                effectType = (int)EffectType.Damage,
                param1 = desc.param1,
                param2 = desc.param2,
                param3 = desc.param3,
            };

            HurtDataOne hurt = SpecialDmg.GetHurtDate(battle, caster, target, castParam, desc1);

            // param4 is the rune id and param5 the per-mille bonus per rune.
            int addRate = GetAddRate(caster, desc.param4, desc.param5);

            // Example: 3 runes at rate 100 give 300, so damage ×1.3. No runes give 0 and no
            // change.
            long result = hurt.damage * (1000 + addRate) / 1000;

            hurt.damage = (int)result;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectDmgAddByRuneNum.DoEffectInner caster:{0}-{1} target:{2}-{3}  addRate:{4}", caster.objId, caster.DescId, target.objId, target.DescId, addRate);
            }

            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hurt);
            battle.NotifyHurtOutput(hurt);
        }

        //根据符文数量增加伤害
        private int GetAddRate(BattleHero hero, int runeID, int rate)
        {
            // The bonus grows linearly with the rune value, with no cap here.
            int runeNum = BattleSpellRuneSvc.GetRuneValue(hero, runeID);
            return rate * runeNum;
        }
    }
}
