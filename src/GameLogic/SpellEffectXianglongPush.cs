using System.Collections.Generic;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    class XianglongPushObject
    { 
    }

    /// <summary>
    /// 将领域/怪弹出
    /// </summary>
    class SpellEffectXianglongPush : SpellEffectOnTarget
    {
        private const int PushSignId = 3120041;//被推过的目标加个标记，避免被弹出后又被推一次，导致无法脱离推力
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectXianglongPush.DoEffectInner caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId
                    , target.objId, target.DescId);
            }
            
            // The sector radius grows with the hit index: param1 = 500 at hit 3 gives 1500, and
            // hit 0 gives radius 0. param2 is the angle.
            var result = SelectTargetList(battle, caster, castParam, desc.param1*hitIdx, desc.param2);
            foreach (var hero in result)
            {
                // The mark is keyed to this caster's objId, so a push from another caster is not
                // blocked.
                BattleSignSvc.AddSign(hero, SignCreateType.Caster, caster.objId, PushSignId, 2000);    //推动后2000毫秒移除标记，可以换回来了
                var targetPos = hero.MapActor.WorldPos;
                var casterPos = caster.MapActor.WorldPos;
                // Each unit is pushed straight away from the caster.
                var foceDir = (targetPos - casterPos).Normalized;
                int validDis;
                Fixed64Vector3 validPos;
                // Magic fields are not knocked back. Their AI is told to move up to param4 away
                // instead.
                if (hero.heroType == HeroType.MagicField)
                {
                    validDis = desc.param4;
                    validPos = AIHeroMoveSvc.CalcValidKnockBackTargetPos(hero, foceDir, validDis);
                    //计算弹出的持续时间：移动距离 / 移动速度
                    var moveTime = (int)((validPos - hero.MapActor.WorldPos).Magnitude * 1000 * 1000) / hero.GetMoveSpeed();
                    hero.aiData._magicFieldMoveType = MagicFieldMoveType.MoveToTarget;
                    hero.aiData._targetMovePos = validPos;
                    //设置动态结界
                    if (desc.param5 > 0)
                    {
                        // The param5 buff lasts exactly as long as the field's move.
                        SpellBuffCreator.CreateBuff(battle, caster, hero, desc.param5, castParam.SpellLevel, 1, (int)moveTime, castParam, hitIdx);
                    }
                }
                else
                {
                    // Immune units stay in place but still take the damage below.
                    if (!HeroStateSvc.ImmuneBeForceMove(hero))
                    {
                        validDis = desc.param3;
                        validPos = AIHeroMoveSvc.CalcValidKnockBackTargetPos(hero, foceDir, validDis);
                        AIHeroMoveSvc.StartKnockBack(caster, castParam.spellObj, hero, validPos, 300, castParam.SpellId, castParam.SpellLevel);
                        SpellBuffEvent.OnKnockback(battle, caster, hero, castParam, hitIdx, castParam.AttackerId);
                        SpellBuffCreator.CreateBuff(battle, caster, hero, 111, 1, 1, 1000, castParam, hitIdx);//击飞时增加一个免击飞的Buff
                    }
                    //伤害计算
                    if (desc.param6 > 0)
                    {
                        // A one-off physical damage desc with param6 as the amount; magic fields
                        // never take it.
                        var dmgDesc = new EffectDesc();
                        dmgDesc.effectType = (int)EffectType.Damage;
                        dmgDesc.param2 = (int)DamageType.Phy;
                        dmgDesc.param3 = desc.param6;
                        var dmg1 = BattleDamageCalc.CalcDamage(battle, caster, hero, castParam, dmgDesc);
                        BattleHeroSvc.OnHurt(battle, caster, hero, castParam, hitIdx, dmg1);
                        battle.NotifyHurtOutput(dmg1);
                    }
                }
            }
        }

        /// <summary>
        /// 收集目标
        /// </summary>
        /// <param name="battle"></param>
        /// <param name="caster"></param>
        /// <returns></returns>
        private List<BattleHero> SelectTargetList(BattleObj battle, BattleHero caster, SpellCastParam castParam, int radius, int angle)
        {
            // Candidates are living enemies plus the caster's own magic fields, except those
            // moving round their owner.
            var heros = new List<BattleHero>();
            heros.AddRange(BattleHeroSvc.GetAliveEnemy(battle, caster));
            foreach (var item in caster.summons)
            {
                if (item.heroType == HeroType.MagicField&& item.aiData._magicFieldMoveType != MagicFieldMoveType.MoveRoundOwner)
                {
                    heros.Add(item);
                }
            }
            //移除被推过的
            for (var i = heros.Count - 1; i >= 0; i--)
            {
                // Units this caster pushed within the last 2000 ms are left out.
                if (AlreadyPushed(caster, heros[i]))
                {
                    heros.RemoveAt(i);
                }
            }
            // The sector points from the caster along its facing, one unit ahead.
            var casterDir = GameUtils.FacingToVec3(caster.facing);
            var toPos = caster.MapActor.WorldPos + casterDir;
            var tarPos = GameUtils.FixedToIntFloat(toPos);
            TargetSelectSvc.SelectSector(battle, caster, null, tarPos, radius, angle, heros);
            // This is the same list passed to SelectSector.
            return heros;
        }

        private bool AlreadyPushed(BattleHero caster,BattleHero hero)
        {
            // Only marks made by this caster count.
            return BattleSignSvc.GetSign(hero, caster.objId, PushSignId) != null;
        }

    }
}
