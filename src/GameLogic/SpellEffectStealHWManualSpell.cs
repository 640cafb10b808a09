using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// 红莲手动技能伤害并转移, 需要玩家选择友方目标
    /// </summary>
    class SpellEffectSFHWManualSpell : SpellEffectOnTarget
    {
        /// <summary>
        /// The target takes damage, then a bullet carrying that damage flies from the target to one
        /// living friend of the caster. param4 is the bullet type, param5 the speed, param6 the
        /// create angle; param3 is passed to CreateBullet.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectSFHWManualSpell.DoEffectInner caster {0}-{1} target {2}-{3} ",
                    caster.objId, caster.DescId,
                    target.objId, target.DescId);
            }

            //计算伤害
            var calcEffectDesc = new EffectDesc
            {
                effectType = desc.effectType,
                param3 = desc.param1,
            };
            // param1 is both the attack rate and calcEffectDesc.param3; param2 is the extra
            // parameter for the AddCasterZhenQiRate calculation.
            var atkParam = new BaseDamageCalParam
            {
                calType = BaseDamgeCalType.AddCasterZhenQiRate,
                atkRate = desc.param1,
                param1 = desc.param2,
            };
            var dmgData = BattleDamageCalc.CalcDamage(battle, caster, target, castParam, calcEffectDesc, atkParam);

            // Read before OnHurt; as a value copy it is unaffected by anything OnHurt does to
            // dmgData.
            var realDmg = dmgData.damage;
            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, dmgData);
            battle.NotifyHurtOutput(dmgData);


            var heroList = BattleHeroSvc.GetAliveFriend(battle, caster);
            // With no living friend, the damage has already landed but no bullet is made.
            if (heroList.Count == 0)
            {
                battle.Error("SpellEffectSFHWManualSpell.DoEffectInner no alive friend caster:{0}-{1}",
                    caster.objId, caster.DescId);
                return ;
            }

            // The list is filtered by PositionByCaster, and its first entry becomes the bullet's
            // destination.
            TargetFilterSvc.FilterTarget(battle, caster, castParam.spellObj, TargetFliterType.PositionByCaster, 0, heroList);

            var sHero = target;
            var eHero = heroList[0];
            var bPos = new Sog.Fixed64Vector3(sHero.MapActor.WorldPos);
            var bulletType = (SpellBulletType)desc.param4;
            var spd = desc.param5;
            var createAngle = desc.param6;

            // castParam.spellObj must be a BattleSpell. Its bullet fields are overwritten here and
            // stay set on that spell object.
            var spell = (BattleSpell)castParam.spellObj;

            spell.bulletType = bulletType;
            spell.bulletSpeed = spd;
            spell.bulletCreateAngle = 0;
            spell.bulletCreateDis = 0;
            spell.ReboundSrcHero = eHero.objId;

            var tarObj = TargetSelectSvc.BattleHeroToEffectTarget(eHero,EffectTargetType.None);
            var param3 = desc.param3;
            var bullet = BattleSpellBulletControl.CreateBullet(battle, caster, bulletType, spd, bPos, tarObj,
                spell, castParam, createAngle, param3);
            if(bullet != null)
            {
                // _createValue carries the damage dealt to the first target.
                bullet._createValue = realDmg;
            }
        }
    }

    /// <summary>
    /// 红莲自动技能(奶免疫一次致死伤害)
    /// </summary>
    class SpellEffectSFHWAutoSpell : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectSFHWAutoSpell.DoEffectInner caster {0}-{1} target {2}-{3} ",
                    caster.objId, caster.DescId,
                    target.objId, target.DescId);
            }

            //计算伤害
            var hp = target.GetPropNoCheck(CSPropIDType.HpMax);
            var atk = caster.GetPropNoCheck(CSPropIDType.Atk);

            // Damage is param1 thousandths of the target's HpMax, capped by param2 thousandths of
            // the caster's Atk when param2 > 0. E.g. HpMax 10000, param1 300, Atk 2000, param2
            // 800: min(3000, 1600) = 1600.
            var dmg = (int)(hp * desc.param1 / 1000);

            if (desc.param2 > 0)
            {
                var tempDmg = (int)(atk * desc.param2 / 1000);
                dmg = System.Math.Min(dmg, tempDmg);
            }


            var dmgData = new HurtDataOne
            {
                attackId = caster.objId,
                targetId = target.objId,
                damage = dmg,
                spellId = castParam.spellObj.SpellId,
                spellLv = castParam.spellObj.Level,
                hurtType = (int)CSHurtType.Hurt,
                type = (int)DamageType.Real,
                hitIdx = 0 + 1,
            };
            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, dmgData);
            battle.NotifyHurtOutput(dmgData);

            var heroList = BattleHeroSvc.GetAliveFriend(battle, caster);
            if (heroList.Count == 0)
            {
                battle.Error("SpellEffectSFHWManualSpell.DoEffectInner no alive friend caster:{0}-{1}",
                    caster.objId, caster.DescId);
                return;
            }

            //移除范围外的友方
            for (int i = heroList.Count - 1; i >= 0; --i)
            {
                // Friends at distance param3 or more are dropped; only those strictly inside stay.
                if (BattleMapSvc.GetDistanceSqr(heroList[i], target) >= desc.param3 * desc.param3)
                {
                    heroList.RemoveAt(i);
                }
            }

            //治疗
            var dmgNum = dmg * desc.param4 / 1000;
            // Each friend gets param4 thousandths of the damage. With param5 == 1 the caster's
            // Heal and the friend's BeHeal scale it, e.g. 1000 * 1200 * 1100 / 1000000 = 1320 for
            // Heal 200 and BeHeal 100.
            var heal = caster.prop.GetValueNoCheck(CSPropIDType.Heal);

            for (var i = heroList.Count - 1; i >= 0; --i)
			{
                var hero = heroList[i];

                long finalHeal = dmgNum;

                //受治疗加成
                if (desc.param5 == 1)
				{
                    var beHeal = hero.prop.GetValueNoCheck(CSPropIDType.BeHeal);
                    finalHeal = finalHeal * (1000 + heal) * (1000 + beHeal) / 1000000;
				}

                // The heal record names the damaged target as its source, while OnHeal and OnHurt
                // are given the caster.
                var healData = new HurtDataOne
                {
                    attackId = target.objId,
                    targetId = hero.objId,
                    damage = (int)finalHeal,
                    damageType = (int)DamageType.Normal,
                    hurtType = (int)CSHurtType.Heal,
                    spellId = castParam.spellObj.SpellId,
                    spellLv = castParam.spellObj.Level,
                    type = (int)DamageType.Real,
                    hitIdx = 0 + 1,
                };

                //治疗转伤害
                if (HeroStateSvc.IsInState(hero, HeroStateID.HealToDmg))
				{
                    healData.damageType = (int)DamageType.Normal;
                    BattleHeroSvc.OnHurt(battle, caster, hero, castParam, hitIdx, healData);
				}
				else
				{
                    BattleHeroSvc.OnHeal(battle, caster, hero, castParam, hitIdx, healData);
                }

                battle.NotifyHurtOutput(healData);

                if (desc.param6 > 0)
                {
                    // A positive param6 is a buff id added to each healed friend.
                    SpellEffectAddBuff.AddBuff(battle, caster, hero, desc.param6, 1, 1, 0, castParam, hitIdx);
                }

                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                {
                    battle.Trace(" SpellEffectSFHWAutoSpell.DoEffectInner caster {0}-{1} target {2}-{3} heal friend {4}-{5} ",
                        caster.objId, caster.DescId,
                        target.objId, target.DescId,
                        hero.objId, hero.DescId);
                }
            }
        }
    }
}
