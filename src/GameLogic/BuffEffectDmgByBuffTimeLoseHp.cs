using ProtoCSClass;
namespace GameLogic
{
    /// <summary>
    /// Each run deals a per-mille share of the HP the owner has lost since the buff was added.
    /// </summary>
    class BuffEffectDmgByBuffTimeLoseHp : BuffEffectBase
    {
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (buff.owner.IsDead())
            {
                return;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectRealDmgBuffTimeLoseHp.DoEffectInner hero {0}-{1} buff {2} layer {3} creating:{4} now:{5}", buff.owner.objId, buff.owner.DescId, buff.DescId, buff.Layer, buff.ownerLostHpOnBuffAdd, buff.owner.lostHp);
            }

            // e.g. lost HP 8000 now and 5000 when added, with param3 300, gives 900. If the owner
            // has healed below the snapshot, this is 0 or less and nothing is dealt.
            var realVal = (buff.owner.lostHp - buff.ownerLostHpOnBuffAdd) * desc.param3 / 1000;
            if (realVal <= 0)
            {
                return;
            }

            var caster = buff.caster;
            var target = buff.owner;

            // No damage formula is run here; the computed value goes straight to OnHurt.
            HurtDataOne hdOne = new HurtDataOne();
            hdOne.attackId = caster.objId;
            hdOne.targetId = target.objId;
            hdOne.spellId = buff.DescId;
            hdOne.spellLv = buff.Level;
            hdOne.damage = realVal;
            hdOne.damageType = desc.param2;
            hdOne.lostHpType = desc.param1;
            hdOne.hurtType = 0;
            hdOne.type = 1001;
            hdOne.hitIdx = 1;
            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hdOne);
            battle.NotifyHurtOutput(hdOne);
        }

        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectRealDmgBuffTimeLoseHp.RemoveEffectInner hero {0}-{1} buff {2}", buff.owner.objId, buff.owner.DescId, buff.DescId);
            }
        }
    }
}
