using System.Collections.Generic;
using System.Diagnostics;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// 子弹系统: 子弹每帧更新fly位置/方向, 发出飞行中子弹创建/位置 output
    /// 子弹结算: 子弹碰到目标完成技能效果结算
    /// </summary>
    static class BattleSpellBulletControl
    {
        /// 伤害要等子弹飞到单位身边才作用
        public static void UpdateBullet(BattleObj battle, BattleHero hero)
        {
            // Bullets are owned by the hero that fired them, so each hero's update moves only its
            // own bullets.
            BattleSpellCastingInst spellCast = hero.spellCastingInst;
            if (spellCast._bulletList.Count == 0)
                return;
            // Iterate backwards so RemoveAt on the current index does not shift bullets that have
            // not been visited yet.
            for (int bulletIndex = spellCast._bulletList.Count - 1; bulletIndex >= 0; bulletIndex--)
            {
                BattleBulletObj bullet = spellCast._bulletList[bulletIndex];
                // A bullet expires when its time left reaches exactly zero after this update.
                BattleLogicUpdate.UpdateTimeLeft(ref bullet._attackLeftTime);

                // 能找到bullet attackTarget可能已被移除
                if (bullet._attackLeftTime == 0)
                {
                    // An expired bullet is removed with no hit effect; this also covers targets
                    // that were removed before the bullet arrived.
                    spellCast._bulletList.RemoveAt(bulletIndex);
                    NotifyDestroyBullet(battle, hero, bullet);
                }
                else
                {
                    // By default the bullet aims at the stored select position. Only follow
                    // bullets track the hero's current position, and only while the hero reference
                    // is set.
                    Fixed64Vector3 attackTargetPos = GameUtils.IntFloatToFixedPos(bullet._attackTarget.posX, bullet._attackTarget.posZ);
                    if (bullet._isFollowTarget && bullet._attackTarget.hero != null)
                        attackTargetPos = bullet._attackTarget.hero.MapActor.WorldPos;

                    // 更新子弹飞行
                    // 更新子弹朝向飞行方向
                    Fixed64Vector3 flyDir = (attackTargetPos - bullet._pos).Normalized;
                    // Direction and velocity are recomputed every tick, so a follow bullet homes
                    // in on a moving target.
                    bullet._flyVelocity = flyDir * bullet._bulletSpeed;
                    bullet._facing = GameUtils.Vec3ToFacing(flyDir);

                    // 为了便捷运算, 把一帧拆分成FlyFrameCount段
                    // 每FlyFrameCount段做一次子弹攻击区域的检测
                    const int FlyFrameCount = 1;

                    Fixed64 logicTime = GameTime.LogicTimeBulletFixed64;
                    for (int flyIter = 0; flyIter < FlyFrameCount; flyIter++)
                    {
                        // FlyFrameCount is 1, so this is one step per tick. Raising it without
                        // dividing logicTime would multiply the distance covered per tick.
                        bullet._pos = bullet._pos + bullet._flyVelocity * logicTime;
                        if (bullet._isPunctureDamage)
                        {
                            Vector3IntFloat curBulletPos = GameUtils.FixedToIntFloat(bullet._pos);
                            // Puncture bullets apply the spell at every step position with no
                            // target hero, so the effect repeats along the whole path.
                            BulletHitTargetOnPos(battle, hero, bullet, null, curBulletPos.x, curBulletPos.z);
                        }
                        bullet._totalFrame++;
                        // The comparison is in squared distance so no square root is needed. It
                        // must be compared against _hitDistanceSqr, not the plain radius.
                        if ((bullet._pos - attackTargetPos).SqrMagnitude < bullet._hitDistanceSqr)
                        {
                            // Only non-puncture bullets hit on arrival; puncture bullets already
                            // applied their effect on the way and are just destroyed.
                            if (!bullet._isPunctureDamage)
                                BulletHitTargetOnPos(battle, hero, bullet, bullet._attackTarget.hero, bullet._attackTarget.posX, bullet._attackTarget.posZ);
                            // After removal the bullet must not be touched again; the break
                            // prevents a second RemoveAt on the same index.
                            spellCast._bulletList.RemoveAt(bulletIndex);
                            NotifyDestroyBullet(battle, hero, bullet);
                            break;
                        }
                    }
                }
            }
        }

        /// 技能释放效果hit发生, 创建子弹
        public static void CreateBullet(BattleHero hero, BattleSpell spell, SpellCastParam castParam, int hitIndex)
        {
            // None creates nothing. Every other bullet type goes through the per-target creation
            // path.
            switch (spell.bulletType)
            {
                case SpellBulletType.None:
                    break;
                default:
                    CreateBulletToTarget(hero, spell, castParam, hitIndex);
                    return;
            }
        }

        static void CreateBulletToTarget(BattleHero hero, BattleSpell spell, SpellCastParam castParam, int hitIndex)
        {
            BattleObj battle = hero.Battle;
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                BattleLogExtension.Trace(battle, "BattleSpellBulletControl.CreateBulletToTarget hero {0} " +
                   "spell {1}", hero.objId, spell.DescId);

            // One bullet is created per attack target in the cast.
            foreach (EffectTarget attackTarget in castParam.attackTargetList)
            {
                Fixed64Vector3 targetPos = GameUtils.IntFloatToFixedPos(attackTarget.posX, attackTarget.posZ);
                if (attackTarget.hero != null)
                    targetPos = attackTarget.hero.MapActor.WorldPos;
                
                // 从水平角度创建
                Fixed64Vector3 createDir = GameUtils.RotateAboutPoint2DDegrees((targetPos - castParam.caster.MapActor.WorldPos).Normalized, Fixed64Vector3.zero, (Fixed64)(-spell.bulletCreateAngle));
                // Distances are configured in thousandths; for example, 1500 gives a spawn offset
                // of 1.5.
                Fixed64 createDist = (Fixed64)spell.bulletCreateDis / 1000;
                Fixed64Vector3 createPos = castParam.caster.MapActor.WorldPos + createDir * createDist;
                if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                    BattleLogExtension.Trace(battle, "BattleSpellBulletControl.CreateBulletToTarget casterPos {0} create dir {1} dist {2} create pos {3}",
                       castParam.caster.MapActor.WorldPos, createDir, createDist, createPos);
                CreateBullet(battle, hero, spell.bulletType, spell.bulletSpeed, createPos, attackTarget, spell, castParam, hitIndex);
            }
        }

        // --------------------------------------------------------------------

        public static BattleBulletObj CreateBullet(BattleObj battle, BattleHero caster, 
            SpellBulletType bulletType, int bulletSpeed, 
            Fixed64Vector3 createPos, EffectTarget attackTarget, BattleSpell spell, SpellCastParam castParam, int hitIndex,
            int notifyId = 0)
        {
            // Builds the bullet, adds it to the caster's bullet list and reports its creation. A
            // positive notifyId replaces the spell id reported to clients.
            BattleBulletObj bullet = new BattleBulletObj();
            bullet._bulletType = bulletType;
            bullet._objId = battle._game._aiOjbectMgr.GenNextObjId();
            bullet._attackTarget = attackTarget;
            bullet._spell = spell;
            bullet._hitIndex = hitIndex;
            bullet._srcHero = caster;
            // 留存一份子弹内部使用的cast param
            SpellCastParam newParam = new SpellCastParam(castParam.CastSeq);
            newParam.spellObj = spell;
            newParam.caster = castParam.caster;
            newParam.casterPosOnStart = castParam.casterPosOnStart;
            newParam.isHeroCastManualSpell = castParam.isHeroCastManualSpell;
            newParam.effectTrigger = null;
            newParam.transParam = castParam.transParam;
            newParam.selectPosition = new Vector3IntFloat(attackTarget.posX, 0, attackTarget.posZ);
            newParam.selectTarget = attackTarget.hero;
            newParam.attackTargetList = new List<EffectTarget>();
            newParam.attackTargetList.Add(attackTarget);
            bullet._castParam = newParam;
            bullet._bulletSpeedInt = bulletSpeed;
            // The integer speed is kept for position sync. The fixed-point speed is in whole
            // units; for example, 6000 becomes 6.
            bullet._bulletSpeed = (Fixed64)bulletSpeed / 1000;
            Fixed64Vector3 targetPos = GameUtils.IntFloatToFixedPos(attackTarget.posX, attackTarget.posZ);
            if (attackTarget.hero != null)
                targetPos = attackTarget.hero.MapActor.WorldPos;
            bullet._pos = createPos;
            // 把子弹位置设置到计算出来的起始参数
            Fixed64Vector3 flyDir = (targetPos - createPos).Normalized;
            bullet._flyVelocity = flyDir * bullet._bulletSpeed;
            bullet._facing = GameUtils.Vec3ToFacing(flyDir);
            // 近身范围
            Fixed64 hitDis = (Fixed64)0.5;
            if (attackTarget.hero != null)
            {
                hitDis = (Fixed64)(attackTarget.hero.ModelRadius < 500 ? 500 : attackTarget.hero.ModelRadius);
                hitDis /= 1000;
            }
            bullet._hitDistanceSqr = hitDis * hitDis;
            // This is a lifetime cap, so a bullet that never gets close enough is still removed.
            // The same value is reported to clients as flyTime.
            bullet._attackLeftTime = 4000;

            // 贯穿需要继续
            if (bulletType == SpellBulletType.SingleToTarget)
            {
                bullet._isFollowTarget = true;
                bullet._isPunctureDamage = false;
            }
            else if (bulletType == SpellBulletType.PunctureToTarget)
            {
                bullet._isFollowTarget = false;
                bullet._isPunctureDamage = true;
                bullet._isDestroyAfterHit = false;
            }
            else if (bulletType == SpellBulletType.DestroyAfterHitTarget)
            {
                bullet._isFollowTarget = false;
                bullet._isPunctureDamage = true;
                bullet._isDestroyAfterHit = true;
            }
            
            // Once added here, the bullet is moved by UpdateBullet for the caster and included in
            // the caster's position sync.
            caster.spellCastingInst._bulletList.Add(bullet);
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                BattleLogExtension.Trace(battle, "BattleSpellBulletControl.CreateBullet hero {0} spell {1} one bullet {2} pos {3} fly to target {4} speed {5} bulletType {6}",
                     caster.objId, spell.DescId, bullet._bulletType, bullet._pos, attackTarget.hero != null ? attackTarget.hero.objId : 0U, bulletSpeed, bulletType);
            if (AIScriptBattle.needJsonOutput)
            {
                SpellBulletCreateOutput output = new SpellBulletCreateOutput();
                output.heroObjId = caster.objId;
                output.spellId = spell.DescId;
                output.spellLv = spell.Level;
                output.spellCastSeq = castParam.CastSeq;
                output.bulletType = (int)bulletType;
                output.bulletSpeed = bulletSpeed;
                if (notifyId > 0)
                    output.spellId = notifyId;
                // 子弹信息
                BulletInfo bulletInfo = new BulletInfo();
                bulletInfo.bulletObjId = bullet._objId;
                bulletInfo.flyTime = bullet._attackLeftTime;
                // Positions are scaled by 1000 and truncated for output; for example, 1.2345
                // becomes 1234.
                bulletInfo.posX = (int)(bullet._pos.x * 1000);
                bulletInfo.posZ = (int)(bullet._pos.z * 1000);
                bulletInfo.facing = (int)bullet._facing;
                bulletInfo.target.selectPosX = attackTarget.posX;
                bulletInfo.target.selectPosZ = attackTarget.posZ;
                if (attackTarget.hero != null)
                    bulletInfo.target.selectTargetId = attackTarget.hero.objId;
                output.bulletList.Add(bulletInfo);
                battle.NotifyOutput(BattleIOType.SpellBulletCreate, SerializeObj.Serialize(output));
            }
            return bullet;
        }

        /// <summary>
        /// Applies the spell effect at a hit point. Dead hero targets are skipped unless the spell
        /// may hit dead targets. Position-only hits (null hero) are never skipped.
        /// </summary>
        static void BulletHitTargetOnPos(BattleObj battle, BattleHero hero, BattleBulletObj bullet, BattleHero attackTargetHero, int posX, int posZ)
        {
            // 死亡目标不再结算
            bool needCheckDead = true;
            if (bullet._spell != null)
            {
                if (BattleSpellSvc.SpellNeedAttackDeadTarget(bullet._spell, null))
                    needCheckDead = false;
            }
            if (needCheckDead)
            {
                if (attackTargetHero != null && attackTargetHero.isDead)
                {
                    if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                        BattleLogExtension.Trace(battle, "BattleSpellBulletControl.BulletHitTargetOnPos hero {0} spell {1} hit target {2}, target dead", hero.objId, bullet._spell.DescId, attackTargetHero.objId);
                    return;
                }
            }

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                BattleLogExtension.Trace(battle, "BattleSpellBulletControl.BulletHitTargetOnPos hero {0} spell {1} hit target {2} index {3}", 
                    hero.objId, bullet._spell.DescId, attackTargetHero != null ? attackTargetHero.objId : 0U, bullet._hitIndex);
            // 技能击中单位
            if (AIScriptBattle.needJsonOutput)
            {
                SpellHitOutput output = new SpellHitOutput();
                output.heroObjId = hero.objId;
                output.spellId = bullet._spell.DescId;
                output.spellLv = bullet._spell.Level;
                output.spellCastSeq = bullet._castParam.CastSeq;
                output.hitIndex = bullet._hitIndex;
                SelectSpellTarget curSelectTarget = new SelectSpellTarget();
                curSelectTarget.selectPosX = posX;
                curSelectTarget.selectPosZ = posZ;
                if (attackTargetHero != null)
                    curSelectTarget.selectTargetId = attackTargetHero.objId;
                output.targetList.Add(curSelectTarget);
                battle.NotifyOutput(BattleIOType.SpellHit, SerializeObj.Serialize(output));
            }
            // 瞬时效果
            bullet._castParam.bullet = bullet;
            bullet._castParam.selectPosition.x = posX;
            bullet._castParam.selectPosition.z = posZ;
            BattleSpellSvc.DoSpellEffect(battle, bullet._spell, bullet._castParam, bullet._hitIndex, 0u);
        }

        /// <summary>
        /// Only reports the removal; callers must take the bullet out of the list themselves.
        /// </summary>
        public static void NotifyDestroyBullet(BattleObj battle, BattleHero hero, BattleBulletObj bullet)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
                BattleLogExtension.Trace(battle, "BattleSpellBulletControl.NotifyDestroyBullet hero {0} bullet {1}", hero.objId, bullet._objId);

            // 子弹销毁
            if (AIScriptBattle.needJsonOutput)
            {
                SpellBulletDestroyOutput output = new SpellBulletDestroyOutput();
                output.bulletObjId = bullet._objId;
                output.casterObjId = bullet._castParam.CasterId;
                output.spellId = bullet._spell.DescId;
                output.spellLv = bullet._spell.Level;
                output.posX = (int)(bullet._pos.x * 1000);
                output.posZ = (int)(bullet._pos.z * 1000);
                battle.NotifyOutput(BattleIOType.SpellBulletDestroy, SerializeObj.Serialize(output));
            }
        }

        /// 每次同步单位位置时带上飞行中的子弹
        public static void SyncBulletPos(ActorPosSync posSync, BattleHero hero, OneActorPos heroActorPos)
        {
            BattleSpellCastingInst spellCast = hero.spellCastingInst;
            if (spellCast._bulletList.Count == 0)
                return;
            // Each bullet is reported as its own actor and inherits the owning hero's speed modify
            // rate.
            for (int bulletIndex = spellCast._bulletList.Count - 1; bulletIndex >= 0; bulletIndex--)
            {
                BattleBulletObj bullet = spellCast._bulletList[bulletIndex];
                OneActorPos actorPos = new OneActorPos();
                actorPos.actorObjId = bullet._objId;
                actorPos.posX = (int)(bullet._pos.x * 1000);
                actorPos.posZ = (int)(bullet._pos.z * 1000);
                actorPos.facing = (int)bullet._facing;
                actorPos.moveSpeed = bullet._bulletSpeedInt;
                actorPos.updateSpeedModifyRate = heroActorPos.updateSpeedModifyRate;
                actorPos.action = 1; // 子弹走runLoop
                posSync.actorPosList.Add(actorPos);
            }
        }

        /// 死亡移除所有子弹
        public static void RemoveAllBullet(BattleObj battle, BattleHero hero)
        {
            // Every bullet is dropped with no hit effect; clients get a destroy output for each
            // one.
            BattleSpellCastingInst spellCast = hero.spellCastingInst;
            if (spellCast._bulletList.Count == 0)
                return;
            for (int bulletIndex = spellCast._bulletList.Count - 1; bulletIndex >= 0; bulletIndex--)
            {
                BattleBulletObj bullet = spellCast._bulletList[bulletIndex];
                BattleLogicUpdate.UpdateTimeLeft(ref bullet._attackLeftTime);
                spellCast._bulletList.RemoveAt(bulletIndex);
                NotifyDestroyBullet(battle, hero, bullet);
            }
        }
    } // end class BattleSpellBulletControl
}
