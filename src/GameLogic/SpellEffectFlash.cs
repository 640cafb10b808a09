using System;
using System.Collections.Generic;

using Sog;
using ProtoCSClass;
using GameLogic;

namespace GameLogic
{
    /// <summary>
    /// Teleports a fighter, with the mode taken from desc.param1. Mode 1 places it on a ring around
    /// the target. Mode 2 picks an enemy-free formation slot. Mode 3 places it next to the target.
    /// Only mode 3 moves the caster; the other modes move the target.
    /// </summary>
    class SpellEffectFlash : SpellEffectOnTarget
    {
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            BattleHero flashHero = target;
            if (desc.param1 == 3) {
                flashHero = caster;
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace) {
                battle.Trace("SpellEffectFlash.DoEffectInner caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId, flashHero.objId, flashHero.DescId);
            }
            var pos = GetFlashPos(battle, caster, target, desc);
            BattleMapSvc.ForceSetPosition(flashHero, pos);
            // SkillMoveEnd fires on the moved fighter every time. BeSkillMoveEnd fires only when
            // someone else moved it.
            SpellBuffEvent.ActiveBuffOnEvent(battle, flashHero, BuffEffectEvent.SkillMoveEnd, castParam.SpellId, null);
            if (caster.objId != flashHero.objId) {
                SpellBuffEvent.ActiveBuffOnEvent(battle, flashHero, BuffEffectEvent.BeSkillMoveEnd, castParam.SpellId, null);
            }
            // When desc.param5 is above 0, the moved fighter turns to face its view target, if it
            // has one.
            if (desc.param5 > 0 && flashHero.aiData._targetInView != null && flashHero.NeedTurnOnMoveAttack()) {
                flashHero.MapActor.SetAlignWithTarget(flashHero.aiData._targetInView.MapActor.WorldPos);
            }
        }

        static Fixed64Vector3 GetFlashPos(BattleObj battle, BattleHero caster, BattleHero target, EffectDesc desc)
        {
            if (desc.param1 == 1) {// 绕目标圆周移动 参数1绕行 参数2 范围起始 参数3 范围结束 
                int start = desc.param2;
                int end = desc.param3;
                // The radius range needs end greater than start. With a bad range, the target's
                // own position is returned.
                if (end <= start) {
                    battle.Error("SpellEffectFlash.GetFlashPos error param {0} {1}", start, end);
                    return target.MapActor.WorldPos;
                }
                int angle = battle.Random.Next(360);
                int radius = battle.Random.Next(start, end);
                int degreeStep = 30;
                int radiusStep = 500;
                // Makes up to 100 tries. The angle steps 30° each try, and each full turn adds 500
                // to the radius, wrapping past end back near start. Example: start 1000, end 3000,
                // radius 2800 becomes 3300, which wraps to 1300. The radius is in thousandths of a
                // map unit.
                for (int i = 0; i < 100; ++i) {
                    Fixed64Vector3 offset = GameUtils.FacingToVec3(angle);
                    Fixed64Vector3 tryPos = target.MapActor.WorldPos + offset * radius / 1000;
                    if (AIHeroMoveSvc.PosValidCanStand(battle, 0, tryPos)) {
                        return tryPos;
                    }
                    angle += degreeStep;
                    if (angle > 360) {
                        angle -= 360;
                        radius += radiusStep;
                        if (radius > end) {
                            radius = start + radius - end;
                        }
                    }
                }

            } else if (desc.param1 == 2) {// 敌方后排吸引式位移 参数1位置组 参数2 扫描距离 参数3 扫描角度 参数4 防止移动后被敌人攻击
                int posGroup = desc.param2;
                int radius = desc.param4;
                var cfg = MainlandPosGroupDescMgr.Instance.GetConfig(posGroup, caster.initSide);
                if (cfg == null) {
                    battle.Error("SpellEffectFlash.GetFlashPos can not get posGroup  {0} ", posGroup);
                    return target.MapActor.WorldPos;
                }
                // Uses at most desc.param3 slots and never more than the formation holds. The
                // check radius comes from desc.param4.
                int heightDegree = Math.Min(desc.param3, cfg.posX.Length);
                List<BattleHero> enemies = BattleHeroSvc.GetAliveEnemy(battle, caster);
                for (int k = 0; k < 10; k++) {
                    for (int i = 1; i <= heightDegree; i++) {
                        int posX = cfg.posX[i - 1];
                        int posZ = cfg.posZ[i - 1];
                        // Slots are nudged along z, alternating minus for odd i and plus for even
                        // i, by i/2 * radius/2. With radius 2000, slot 1 gets 0, slot 2 gets
                        // +1000, slot 3 gets -1000 and slot 4 gets +2000.
                        int isAdd = i % 2 == 0 ? 1 : -1;
                        int offset = i / 2 * (radius / 2);
                        posZ += isAdd * offset;
                        // A slot is taken only if no living enemy is strictly inside the radius
                        // and the caster's model fits there.
                        if (CheckAroundNoEnemy(enemies, posX, posZ, radius)) {
                            Fixed64Vector3 pos = GameUtils.IntFloatToFixedPos(posX, posZ);
                            if (AIHeroMoveSvc.PosValidCanStand(battle, caster.ModelRadius, pos)) {
                                return pos;
                            }
                        }
                    }
                }
            } else if (desc.param1 == 3) {//瞬移到指定目标附近
                // A magic field target returns its stored position. Otherwise the facing from
                // caster to target is passed to find a spot around the target.
                if (target.heroType == HeroType.MagicField) {
                    return GameUtils.IntFloatToFixedPos(target.posX, target.posZ);
                }
                int degree = (int)GameUtils.Vec3ToFacing(target.MapActor.WorldPos - caster.MapActor.WorldPos);//以目标背后的夹角90°作为法线的两个点即为击飞位置
                return AIHeroMoveSvc.CalcValidPosAroundTarget(caster, target, degree);
            }

            // Reached for an unknown mode or when no try succeeds. The target's position is used.
            battle.Error("SpellEffectFlash.GetFlashPos can not get pos  {0} ", desc.param1);
            return target.MapActor.WorldPos;
        }

        static bool CheckAroundNoEnemy(List<BattleHero> enemyList, int posX, int posZ, int checkRadius)
        {
            // Compares squared distances, so no square root is needed. An enemy exactly on the
            // radius does not block the slot.
            long r2 = checkRadius * checkRadius;
            for (int i = 0; i < enemyList.Count; i++) {
                BattleHero hero = enemyList[i];
                if (BattleMapSvc.GetDistanceSqr(hero.posX, hero.posZ, posX, posZ) < r2) {
                    return false;
                }
            }
            return true;
        }
    }
}
