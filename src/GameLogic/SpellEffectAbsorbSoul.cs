using System.Collections.Generic;
using ProtoCSClass;

namespace GameLogic
{
    // 法术特殊效果
    // 翼人女王R,吸取的灵魂数量>0的表现
    // 根据设定目标对施法者造成伤害
    // 根据吸取的灵魂数目对施法目标造成一定比例的治疗效果
    internal class SpellEffectAbsorbSoul : SpellEffectOnTarget
    {
        /// <summary>
        /// A target whose DescId equals param1 is a soul. It is consumed outright, and the caster
        /// heals param2 per mille of its max HP. Any other target takes normal damage, and the
        /// caster heals param4 per mille of that damage.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (target.DescId == desc.param1)
            {
                DoEffectSoul(battle, castParam, hitIdx, desc, target);
            }
            else
            {
                DoEffectOther(battle, castParam, hitIdx, desc, target);
            }
        }

        // 灵魂
        private void DoEffectSoul(BattleObj battle, SpellCastParam castParam, int hitIdx, EffectDesc desc, BattleHero target)
        {
            // The caster comes from castParam, not from the caster argument of DoEffectInner.
            BattleHero caster = castParam.caster;
            BattleSpell spell = castParam.spellObj as BattleSpell;
            //特效扣血
            long damage = target.GetHp();
            // HP is set to 0 directly instead of going through OnHurt. The death is raised
            // explicitly by OnHeroDie at the end.
            target.SetHp(0);  

            HurtDataOne hdEffect = new HurtDataOne();
            hdEffect.attackId     = caster.objId;
            hdEffect.targetId     = target.objId;
            hdEffect.hitIdx       =  hitIdx;
            hdEffect.effectPosX   =  target.posX;
            hdEffect.effectPosZ   =  target.posZ;
            hdEffect.damage       =  -damage;
            hdEffect.chgHp        =  -damage;
            hdEffect.newHp        =  0; 
            hdEffect.initMaxhp    =  target.GetInitHpMax();
            hdEffect.maxHp        =  target.GetPropNoCheck(CSPropIDType.HpMax);
            hdEffect.grepHp       =  target.GetPropNoCheck(CSPropIDType.GrepHp);
            hdEffect.newShield    =  target.GetPropNoCheck(CSPropIDType.Shield);
            hdEffect.spellId      =  castParam.spellObj.SpellId;
            hdEffect.spellLv      =  castParam.spellObj.Level;
            hdEffect.type         =  1001;

            // 治疗施法者
            long healValue = caster.prop.GetValueNoCheck(CSPropIDType.HpMax) * desc.param2 / 1000;

            HurtDataOne hd = new HurtDataOne()
            {
                attackId = caster.objId,
                targetId = caster.objId,
                hitIdx = hitIdx,
                damage = (int)healValue,
                hurtType = 1,
                spellId = castParam.spellObj.SpellId,
                spellLv = castParam.spellObj.Level,
                type = 1001,
            };
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAbsorbSoul.DoEffectSoul caster {0}-{1} spell {2} target {3} heal {4}"
                            , caster.objId, caster.DescId, spell.DescId, target.DescId, healValue);
            }
            BattleHeroSvc.OnHeal(battle, caster, caster, castParam, hitIdx, hd);
            battle.NotifyHurtOutput(hd);
            // The soul dies only after the caster's heal has been applied and reported.
            BattleHeroSvc.OnHeroDie(battle, target, caster, castParam, hitIdx, true);
        }

        // 其他
        private void DoEffectOther(BattleObj battle, SpellCastParam castParam, int hitIdx, EffectDesc desc, BattleHero target)
        {
            BattleHero caster = castParam.caster;
            BattleSpell spell = castParam.spellObj as BattleSpell;

            // The heal uses hdDamage.damage as read after OnHurt. For example, 2000 damage with
            // param4 100 heals 200, and 0 damage heals 0.
            HurtDataOne hdDamage = BattleDamageCalc.CalcDamage(battle, caster, target, castParam, desc, null);
            BattleHeroSvc.OnHurt(battle, caster, target, castParam, hitIdx, hdDamage);
            long damage = 0;
            damage += hdDamage.damage;

            long healValue = damage * desc.param4 / 1000;
            HurtDataOne hd = new HurtDataOne()
            {
                attackId = caster.objId,
                targetId = caster.objId,
                hitIdx = hitIdx,
                damage = healValue,
                hurtType = 1,
                spellId = castParam.spellObj.SpellId,
                spellLv = castParam.spellObj.Level,
                type = 1001,
            };
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectAbsorbSoul.DoEffectOther caster {0}-{1} spell {2} target {3} damage {4} heal {5} "
                            , caster.objId, caster.DescId, spell.DescId, target.DescId, damage, healValue);
            }
            BattleHeroSvc.OnHeal(battle, caster, caster, castParam, hitIdx, hd);
            battle.NotifyHurtOutput(hd);
        }

        /// <summary>
        /// When param1 &gt; 0, living friendly heroes with DescId param1 (souls) come first and
        /// enemies are appended after them. The second pass filters the whole list, so souls must
        /// also be in the map and overlap the areaParam1 circle around the caster.
        /// </summary>
        public override List<BattleHero> SelectEffectTargetList(BattleObj battle, SpellCastParam castParam, BattleSpell spell, EffectDesc effectDesc)
        {
            BattleHero caster = castParam.caster;
            List<BattleHero> targetList = new List<BattleHero>();
            // param1 of 0 or below means no souls are added, only enemies.
            if (effectDesc.param1 > 0)
            {
                targetList.AddRange(BattleHeroSvc.GetFriend(battle, caster));
                for (int i = targetList.Count - 1; i >= 0; --i)
                {
                    var target = targetList[i];
                    if (target.IsDead() || target.DescId != effectDesc.param1)
                    {
                        targetList.RemoveAt(i);
                    }
                }
            }
            targetList.AddRange(BattleHeroSvc.GetEnemy(battle, caster));
            for (int i = targetList.Count - 1; i >= 0; --i)
            {
                var target = targetList[i];
                if (target.IsDead() || !target.MapActor.IsInMap())
                {
                    targetList.RemoveAt(i);
                }
                else
                {
                    if (!Sog.ILMath.IsCollisionCircleCircle(caster.posX, caster.posZ, effectDesc.areaParam1, target.posX, target.posZ, target.ModelRadius))
                    {
                        targetList.RemoveAt(i);
                    }
                }
            }
            // Trimming removes from the end, so enemies are dropped before souls. targetNumMax of
            // 0 or below means no cap.
            if (effectDesc.targetNumMax > 0)
            {
                while (targetList.Count > effectDesc.targetNumMax)
                {
                    targetList.RemoveAt(targetList.Count - 1);
                }
            }
            return targetList;
        }
    }
}
