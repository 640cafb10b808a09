using System.Linq;

namespace GameLogic
{
    /// <summary>
    /// Links the target to one random living ally. The target takes damage, and a state buff
    /// records the ally in dmgTransferList with param6 as its value. With no ally, it falls back to
    /// damage using param4 and buff param5.
    /// </summary>
    class SpellEffectLHJS : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            var chainHero = GetChainHero(battle, target);
            if (chainHero == null)
            {
                DoEffectOnFail(battle, caster, target, castParam, hitIdx, desc);
                return;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectLHJS.DoEffectInner caster {0}-{1} target {2}-{3} showBuff {4} stateBuff {5} chainHero {6}-{7}", caster.objId, caster.DescId, target.objId, target.DescId, LHJSShowBuffId, LHJSStateBuffId, chainHero.objId, chainHero.DescId);
            }
            // The damage desc takes param1 as its param2 and param2 as its param3. The fail path
            // uses param4 as param3 instead.
            var damageEffectDesc = new EffectDesc();
            damageEffectDesc.effectType = 1;
            damageEffectDesc.param2 = desc.param1;
            damageEffectDesc.param3 = desc.param2;
            var dmgData = BattleDamageCalc.CalcDamage(battle, caster, target, castParam, damageEffectDesc);
            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, dmgData);
            battle.NotifyHurtOutput(dmgData);

            // A target killed by this hit gets no link.
            if (target.isDead)
            {
                return;
            }
            // 挂上 被链目标身上一个buff 用于显示
            // 被链目标身上的附加buff上也挂一个buff  用于处理被链目标身上的状态
            var param6Buff = SpellBuffDescMgr.Instance.GetConfig(desc.param3, 1);
            var buffTime = param6Buff != null ? param6Buff.duration : 0;
            // This is set before the buffs below are added, so they are created with the target as
            // newBuffAttacker.
            castParam.newBuffAttacker = target;
            var showBuff = SpellEffectAddBuff.AddBuff(battle, caster, chainHero, LHJSShowBuffId, 1, 1, buffTime, castParam);
            if (showBuff == null)
            {
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Error("SpellEffectLHJS.DoEffectInner add dmg Buff {0} failed", LHJSShowBuffId);
                }
                return;
            }
            // The param3 buff is added with time 0, not with buffTime.
            SpellEffectAddBuff.AddBuff(battle, caster, target, desc.param3, castParam.SpellLevel, 1, 0, castParam);


            var stateBuff = SpellEffectAddBuff.AddBuff(battle, caster, target, LHJSStateBuffId, 1, 1, buffTime, castParam);
            if (stateBuff == null)
            {
                return;
            }
            // Recasting on a target already linked to another ally moves the link. The old ally's
            // show buff and the old dmgTransferList entry are removed, so a state buff points to
            // one ally at a time.
            if (stateBuff.dmgTransferHeroId > 0 && stateBuff.dmgTransferHeroId != chainHero.objId)
            { // 把之前的伤害分摊对象里的buff移除
                var oldTransferHero = BattleHeroSvc.GetHeroByObjID(battle, stateBuff.dmgTransferHeroId);
                if (oldTransferHero != null)
                {
                    SpellBuffSvc.RemoveBuff(battle, oldTransferHero, LHJSShowBuffId, 0, ProtoCSClass.BuffRemoveEvent.SpellRemove, castParam.SpellId);
                }
                for (var i = 0; i < target.dmgTransferList.Count; ++i)
                {
                    if (target.dmgTransferList[i].id == (int)stateBuff.dmgTransferHeroId)
                    {
                        target.dmgTransferList.RemoveAt(i);
                        break;
                    }
                }
            }
            stateBuff.dmgTransferHeroId = chainHero.objId;
            // An existing entry for the same ally keeps its old value. param6 applies only to a
            // new entry.
            var hv = target.dmgTransferList.FirstOrDefault(h => h.id == (int)chainHero.objId);
            if (hv == null)
            {
                hv = new ProtoCSClass.IDValue32IL() { id = (int)chainHero.objId, value = desc.param6 };
                target.dmgTransferList.Add(hv);
            }
        }

        private void DoEffectOnFail(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectLHJS.DoEffectInner caster {0}-{1} target {2}-{3} showBuff {4} stateBuff {5} no chain hero", caster.objId, caster.DescId, target.objId, target.DescId, LHJSShowBuffId, LHJSStateBuffId);
            }
            var damageEffectDesc = new EffectDesc();
            damageEffectDesc.effectType = 1;
            damageEffectDesc.param2 = desc.param1;
            damageEffectDesc.param3 = desc.param4;
            var dmgData = BattleDamageCalc.CalcDamage(battle, caster, target, castParam, damageEffectDesc);
            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, dmgData);
            battle.NotifyHurtOutput(dmgData);
            SpellEffectAddBuff.AddBuff(battle, caster, target, desc.param5, castParam.SpellLevel, 1, 0, castParam);
        }

        private BattleHero GetChainHero(BattleObj battle, BattleHero target)
        {
            var friendHeroList = BattleHeroSvc.GetAliveFriendNoSelf(battle, target);
            if (friendHeroList.Count == 0)
            {
                return null;
            }
            // The ally is chosen with battle.Random, so this draw is part of the shared random
            // sequence.
            var index = battle.Random.Next(friendHeroList.Count);
            return friendHeroList[index];
        }

        private static readonly int LHJSStateBuffId = 118;
        private static readonly int LHJSShowBuffId = 116;
    }
}
