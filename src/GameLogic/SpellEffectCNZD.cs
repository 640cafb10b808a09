using ProtoCSClass;
using System.Collections.Generic;
using Sog;

namespace GameLogic
{
    //令英魂自爆，对周围n格范围内的所有敌方单位造成m%英魂最大生命值的伤害
    //（本回合内该英魂死亡时，也会触发）。
    class SpellEffectCNZD : SpellEffectOnTarget
    {
        /// <summary>
        /// Explodes the caster summon. It damages every living enemy of its creator within param5
        /// of the caster, using the creator for the calculation, and then kills the caster.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectCNZD .DoEffectInner caster {0}-{1}",
                    caster.objId, caster.DescId);
            }

            // Without a spell object nothing happens, and the summon does not die.
            if (castParam.spellObj == null)
            {
                return;
            }

            //自身施法者血量百分比作为百分比伤害
            long hpRate = 0;

            //检测施法目标自身是不是 BattleBuff
            BattleBuff spellObj = castParam.spellObj as BattleBuff;
            // createEventParam can hold the trigger eventValue that SpellEffectCNZDListenBuff
            // stores on the buff it adds.
            if (spellObj != null && spellObj.createEventParam > 0)
            {
                //读取 buff中存储的过量治疗量
                hpRate = spellObj.createEventParam;
            }

            //creator
            BattleHero creator = caster.creator;
            // Without a creator there is no damage and no self-kill.
            if (creator == null)
            {
                return;
            }

            //攻击范围内的所有敌人
            List<BattleHero> canAttackHeros = new List<BattleHero>();

            List<BattleHero> enemys = BattleHeroSvc.GetAliveEnemy(battle, creator);
            foreach (BattleHero enemy in enemys)
            {
                // The caster itself is excluded. The range circle counts as touching when it
                // overlaps the enemy's model radius.
                if (enemy.objId != caster.objId && ILMath.IsCollisionCircleCircle(caster.posX, caster.posZ, desc.param5, enemy.posX, enemy.posZ, enemy.ModelRadius))
                {
                    canAttackHeros.Add(enemy);
                }
            }

            if (canAttackHeros.Count > 0)
            {
                for (int i = 0; i < canAttackHeros.Count; i++)
                {
                    BattleHero target_1 = canAttackHeros[i];

                    //计算伤害
                    HurtDataOne hitData = BattleDamageCalc.CalcDamage(battle, creator, target_1, castParam, desc);
                    if (hpRate > 0)
                    {
                        // param4 is in thousandths of the stored value: 500 with a stored 2000
                        // adds 1000 damage.
                        long addHurt = (desc.param4 * hpRate) / Fixed64.kOneThousand;

                        //天谴之怒（每个英魂死亡时自爆）英魂死亡时对周围敌人的伤害增加玩家回合内治疗者治疗的过量治疗量的50%的生命值。
                        hitData.damage += addHurt;
                    }

                    //触发 OnHurt 
                    BattleHeroSvc.OnHurt(battle, creator, target_1, castParam, hitIdx, hitData);

                    battle.NotifyHurtOutput(hitData);
                }
            }

            //令英魂自爆
            BattleHeroSvc.OnHeroDie(battle, caster, caster, castParam, hitIdx, true);
        }
    }
}
