/*
 * Fires a two-segment beam at enemies. The first segment starts at the caster, points toward the
 * target and has a fixed length; its tail point is recorded. If the caster has a live summon with
 * the configured id, a second segment runs from that tail to the summon. Enemies in either segment
 * take damage, then get a buff, and the caster may buff itself. GetRectHero does the geometry and
 * GetBuffDesc maps a spell id to its buff config.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// 光束：对光束路径上的目标造成指定类型的伤害，若存在指定ID的领域，则光束从尾端延伸到该领域。
    /// </summary>
    class SpellEffectYTSWLaser : SpellEffectOnTarget
    {
        /// <summary>
        /// The target only sets the beam's direction. The first segment's length comes from
        /// areaParam2, not from the distance to the target.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            var damage = desc.param1;
            var damageType = desc.param2;
            var magciFFieldId = desc.param3;
            var laserBuff = desc.param4;
            var addMyselfBuff = desc.param5;
            var width = desc.areaParam1;
            var offset = desc.areaParam2;
            var isLaser = desc.param6 == 1;
            var heros = BattleHeroSvc.GetEnemy(battle, caster);
            // First-segment damage is built as a plain Damage effect, with the configured amount
            // in param3 and the damage type in param2.
            var effectMy = new EffectDesc() { effectType = (int)EffectType.Damage, param1 = 0, param2 = damageType, param3 = damage };
            var endPos = new Vector3IntFloat();
            // Passing endPos makes GetRectHero write the first segment's tail into it, and the
            // second segment starts there.
            var heroList1 = GetRectHero(caster.posX, caster.posZ, target.posX, target.posZ, offset, width, heros, endPos);//记录尾巴的坐标点                      
            //对第一段光束内的目标造成伤害
            for (var hi = 0; hi < heroList1.Count; hi++)
            {
                var h = heroList1[hi];
                var dmg1 = BattleDamageCalc.CalcDamage(battle, caster, h, castParam, effectMy);
                BattleHeroSvc.OnHurt(battle, caster, h, castParam, hitIdx, dmg1);
                battle.NotifyHurtOutput(dmg1);
            }
            List<BattleHero> heroList2 = null;
            // Takes the first summon that is alive, has a DescId equal to param3 and has
            // survieTime above zero. If none qualifies, the beam stays one segment and heroList2
            // stays null.
            var changeHero = caster.summons.FirstOrDefault(h => !h.IsDead() && h.DescId == magciFFieldId && h.survieTime>0);
            if (changeHero != null)
            {
                // The second segment's length is the distance from the first tail to the summon,
                // so it ends at the summon.
                offset = BattleMapSvc.GetDistance(endPos.x, endPos.z, changeHero.posX, changeHero.posZ);
                heroList2 = GetRectHero(endPos.x, endPos.z, changeHero.posX, changeHero.posZ, offset, width, heros);    //不需要拿尾巴
                if (isLaser)
                {
                        // When param6 is 1, second-segment hits use effect type 77 with param4 set
                        // to 1 instead of the plain Damage type.
                        var effect = new EffectDesc() { effectType = 77, param1 = 0, param2 = damageType, param3 = damage, param4 = 1 };
                        for (var hi = 0; hi < heroList2.Count; hi++)
                        {
                            var h = heroList2[hi];
                            var dmg1 = BattleDamageCalc.CalcDamage(battle, caster, h, castParam, effect);
                            BattleHeroSvc.OnHurt(battle, caster, h, castParam, hitIdx, dmg1);
                            battle.NotifyHurtOutput(dmg1);
                        }
                }
                else
                {
                    var effect = new EffectDesc() { effectType = (int)EffectType.Damage, param1 = 0, param2 = damageType, param3 = damage };
                    for (var hi = 0; hi < heroList2.Count; hi++)
                    {
                        var h = heroList2[hi];
                        var dmg1 = BattleDamageCalc.CalcDamage(battle, caster, h, castParam, effect);
                        BattleHeroSvc.OnHurt(battle, caster, h, castParam, hitIdx, dmg1);
                        battle.NotifyHurtOutput(dmg1);
                    }
                }
            }

            // An enemy inside both rectangles is listed twice, so it gets the buff twice and
            // counts twice below.
            var heroList = new List<BattleHero>();
            heroList.AddRange(heroList1);
            if (heroList2 != null)
            {
                heroList.AddRange(heroList2);
            }

            //施加Buff
            var buffDesc = GetBuffDesc(caster, laserBuff);
            if (buffDesc != null)
            {
                for (var hi = 0; hi < heroList.Count; hi++)
                {
                    var h = heroList[hi];
                    SpellEffectAddBuff.AddBuff(battle, caster, h, buffDesc.id, buffDesc.level, 1, 0, castParam, 1);
                }
            }
            //自己的
            var buffDescMy = GetBuffDesc(caster, addMyselfBuff);
            if (buffDescMy != null)
            {
                // The self buff needs more than one entry in the combined list, for example two
                // enemies hit, or one enemy hit in both segments.
                if (heroList.Count > 1)
                    SpellEffectAddBuff.AddBuff(battle, caster, caster, buffDescMy.id, buffDescMy.level, 1, 0, castParam, 1);
            }
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectYTSWLaser.DoEffectInner caster {0}-{1} target {2}-{3}", caster.objId, caster.DescId
                    , target.objId, target.DescId);
            }
        }

        /// <summary>
        /// 获取起点到终点矩形内的英雄
        /// </summary>
        /// <param name="startX"></param>
        /// <param name="startZ"></param>
        /// <param name="endX"></param>
        /// <param name="endZ"></param>
        /// <param name="length"></param>
        /// <param name="width"></param>
        /// <param name="enemys"></param>
        /// <returns></returns>
        private static List<BattleHero> GetRectHero(int startX, int startZ, int endX, int endZ, int length, int width, List<BattleHero> enemys, Vector3IntFloat endPos=null)
        {
            // The returned list is in the reverse of the enemies' order, because the loop walks
            // from the end.
            var heroList = new List<BattleHero>();
            var angle = ILMath.GetAngle(startX, startZ, endX, endZ);
            var cos = ILMath.Cos(angle);
            var sin = ILMath.Sin(angle);
            // The rectangle is centred halfway along its length on the line from start toward end.
            // Cos and sin are divided by 1000, so they are used as values scaled by 1000.
            var offset = length / 2;
            var centerX = startX + (offset * cos) / 1000;
            var centerZ = startZ + (offset * sin) / 1000;
            for (var hi = enemys.Count - 1; hi >= 0; hi--)
            {
                var h = enemys[hi];
                // An enemy is kept when its circle of radius ModelRadius overlaps the rotated
                // rectangle.
                if (!ILMath.IsCollisionCircleRect(h.posX, h.posZ, h.ModelRadius, centerX, centerZ, length, width, angle))
                {
                    continue;
                }
                heroList.Add(h);
            }
            if (endPos != null)
            {
                // The tail is start plus the full length along the angle. If cos is 1000 and
                // length is 2000 from x 0, the centre lands at x 1000 and the tail at x 2000.
                endPos.x = startX + (length * cos) / 1000;
                endPos.z = startZ + (length * sin) / 1000;
            }
            return heroList;
        }

        private static SpellBuffDesc GetBuffDesc(BattleHero hero, int spellId)
        {
            var spell = BattleSpellSvc.GetHeroSpell(hero, spellId);
            if (spell == null) return null;//英雄没有这个技能
            // A spell id of 123 gives buff id 12301. The buff level is the caster's level of that
            // spell.
            var buffId = spellId * 100 + 1;                                    //技能与buff的ID关系为 Buff的ID是技能ID*100+序号组成（空位是0补齐）
            return SpellBuffDescMgr.Instance.GetConfig(buffId, spell.Level);
        }
    }
}
