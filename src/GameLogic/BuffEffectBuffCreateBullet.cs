using System;
using System.Collections.Generic;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// Buff效果 创建投射物
    /// </summary>
    class BuffEffectBuffCreateBullet: BuffEffectBase
    {
        /// <summary>
        /// Fires the buff caster's spell named by param1 as a bullet. param2 picks the start hero,
        /// param3 the targeting mode, param4 the start offset, param5 the battle time and param6
        /// the search radius for mode 3.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            //技能数据
            BattleSpell spell = BattleSpellSvc.GetHeroSpell(buff.caster, desc.param1);
            // A spell with bulletType 0 cannot produce a bullet, so it is logged and nothing is
            // fired.
            if (spell == null || spell.bulletType == 0)
            {
                battle.Error("BuffEffectBuffCreateBullet.DoEffectInner caster {0}-{1} error spell {2}", buff.caster.objId, buff.caster.DescId, desc.param1);
                return;
            }

            BattleHero caster = buff.caster;
            //目标
            BattleHero target = null;

            // Bullets start at the buff caster unless param2 is 1, in which case they start at the
            // buff owner.
            BattleHero starHero = buff.caster;
            //投射物起始坐标点 1施法者 2目标
            if (desc.param2 == 1)
            {
                starHero = buff.owner;
            }

            // param3 modes: 1 the hero that set off the trigger, 2 the buff owner, 3 a random
            // enemy near the owner, 4 every living enemy. Any other value leaves target null, so
            // nothing is fired.
            switch (desc.param3)
            {
                case 1:
                    if (castParam.effectTrigger != null && castParam.effectTrigger.triggerCaster != null)
                    {
                        target = castParam.effectTrigger.triggerCaster;
                    }
                    break;
                case 2:
                    target = buff.owner;
                    break;
                case 3:
                    List<BattleHero> enemys = BattleHeroSvc.GetAliveEnemy(battle, buff.caster);
                    // Walks backwards so that RemoveAt does not skip the entry after a removed
                    // one.
                    for (int i = enemys.Count - 1; i >= 0; --i)
                    {
                        long dist = BattleMapSvc.GetDistanceSqr(buff.owner, enemys[i]);
                        // Squared distances avoid a square root. The enemy's model radius widens
                        // the range: param6 500 with radius 100 keeps enemies within 600, a limit
                        // of 360000.
                        long limitDist = (desc.param6 + enemys[i].ModelRadius) * (desc.param6 + enemys[i].ModelRadius);
                        if (dist > limitDist)
                        {
                            enemys.RemoveAt(i); continue;
                        }
                    }
                    if (enemys.Count > 1)
                    {
                        int rand = battle.Random.Next(enemys.Count - 1);
                        target = enemys[rand];
                    }
                    else if (enemys.Count == 1)
                    {
                        target = enemys[0];
                    }
                    break;
                // Mode 4 fires one bullet per enemy and returns, bypassing the single-target path
                // below.
                case 4: //全体敌人
                    foreach (BattleHero enemy in BattleHeroSvc.GetAliveEnemy(battle, buff.caster))
                    {
                        CreateBulletToTarget(battle, desc, starHero, caster, enemy, spell);
                    }
                    return;
            }

            // Modes 1 and 3 can find nobody, and then no bullet is fired.
            if (target == null)
            {
                return;
            }

            CreateBulletToTarget(battle, desc, starHero, caster, target, spell);
        }

        /// <summary>
        /// On removal, clears the owner's stored data that is keyed by this buff's objId.
        /// </summary>
        protected override void RemoveEffectInner(BattleObj battle, BattleBuff buff, EffectArgs args, EffectDesc desc)
        {
            DmgSepllCastCommon.CleanOldInfo(buff.owner, buff.objId);

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("BuffEffectXLZLEffectB.RemoveEffectInner hero {0} buff {1}",
                    buff.owner.objId, buff.DescId);
            }
        }

        /// <summary>
        /// 构建投射物到目标
        /// </summary>
        private static void CreateBulletToTarget(BattleObj battle, EffectDesc desc,
            BattleHero starHero, BattleHero caster,
            BattleHero target, BattleSpell spell)
        {
            // The offset is in thousandths along the rotated direction. 500 moves the start half a
            // unit from the start hero.
            int xOffset = desc.param4; //投射物起始坐标偏移量
            int battleTime = desc.param5; //战斗时间

            Sog.Fixed64Vector3 position = starHero.MapActor.WorldPos;
            if (xOffset > 0)
            {
                //投射物偏移位置
                Sog.Fixed64Vector3 toLine = (target.MapActor.WorldPos - starHero.MapActor.WorldPos);
                // If the start hero and the target share a position, the direction has no length,
                // so the start hero's facing is used instead of normalizing a zero vector.
                if (toLine.IsZero())
                {
                    //表示面朝向
                    toLine = Sog.GameUtils.FacingToVec3(starHero.facing);
                }
                else
                {
                    toLine = toLine.Normalized;
                }

                // Turns the aim direction by the negative bulletCreateAngle around the origin,
                // giving the direction of the start offset.
                Sog.Fixed64Vector3 offsetPoint = Sog.GameUtils.RotateAboutPoint2DDegrees(toLine, Sog.Fixed64Vector3.zero, -spell.bulletCreateAngle);

                //投射物起始坐标点
                position += offsetPoint * xOffset / Fixed64.kOneThousand;
            }
            else
            {
                // With no offset, the start keeps the hero's x and z but drops its height to 0.
                position = new Sog.Fixed64Vector3(position.x, 0, position.z);
            }


            EffectTarget effectTarget = TargetSelectSvc.BattleHeroToEffectTarget(target);
            // Each bullet gets a new cast sequence and its own cast param, with the buff caster as
            // caster.
            SpellCastParam castParam = new SpellCastParam(battle.GenCastSpellSeq()) { caster = caster, spellObj = spell };
            BattleSpellBulletControl.CreateBullet(battle, caster, spell.bulletType, spell.bulletSpeed, position,
                    effectTarget, spell, castParam, battleTime, 0);
        }
    }
}
