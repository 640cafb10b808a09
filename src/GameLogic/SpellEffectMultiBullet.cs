using ProtoCSClass;
using Sog;

namespace GameLogic
{
    /// <summary>
    /// [心先]发射多颗子弹,以目标方向为中心向两边错开.
    /// </summary>
    internal class SpellEffectMultiBullet : SpellEffectOnTarget
    {
        /// <summary>
        /// Fires bulletNum bullets in a fan centred on the caster-to-target direction, spaced
        /// bulletOffAngle degrees apart. Each aims at a point 20000 thousandths from the start
        /// position. A bulletNum of zero or less fires nothing.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target,
            SpellCastParam castParam, int hitIdx, EffectDesc desc)
        {
            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectMultiBullet.DoEffectInner caster {0}-{1} target {2}-{3} hitIdx {4}",
                    caster.objId, caster.DescId, target.objId, target.DescId, hitIdx);
            }

            BattleSpell spellObj = castParam.spellObj as BattleSpell;

            if (spellObj == null)
            {
                battle.Error("SpellEffectMultiBullet.DoEffectInner caster {0}-{1} need BattleSpell",
                    caster.objId, caster.DescId);
                return;
            }

            SpellBulletType bulletType = (SpellBulletType)desc.param1;
            int bulletSpeed = desc.param2;
            int bulletNum = desc.param3;
            int bulletCreateDis = desc.param4;
            int bulletOffAngle = desc.param5;
            int sendHitIdx = desc.param6;

            // These bullet settings are written onto the shared spell object, not kept local to
            // this effect.
            spellObj.bulletType = bulletType;
            spellObj.bulletSpeed = bulletSpeed;
            spellObj.bulletCreateDis = bulletCreateDis;

            Fixed64Vector3 toTargetDir = (target.MapActor .WorldPos - caster.MapActor.WorldPos).Normalized;

            Fixed64Vector3 startPos =
                caster.MapActor.WorldPos + bulletCreateDis * toTargetDir / 1000;
            int targetDis = 20000;

            if (AIScriptBattle._logLevel <= BattleConst.LLTrace)
            {
                battle.Trace("SpellEffectMultiBullet.DoEffectInner casterPos {0} create dir {1} dist {2} create pos {3}",
                    caster.MapActor.WorldPos, toTargetDir, bulletCreateDis, startPos);
            }

            Fixed64Vector3 targetPos = startPos + targetDis * toTargetDir / 1000;
            // Integer division can leave the fan off-centre. Five bullets at 10 give +20, +10, 0,
            // -10, -20, but four at 15 give 22, 7, -8, -23.
            int firstAng = (bulletNum - 1) * bulletOffAngle / 2;
            Fixed64Vector3 firstTargetPos = targetPos.RotateAboutPoint2DDegrees(startPos, firstAng);
            EffectTarget firstEffectTarget ;

            int i;

            for (i = 0; i < bulletNum; ++i)
            {
                if (i == 0)
                {
                    firstEffectTarget = new EffectTarget();
                    firstEffectTarget.posX = (int) (firstTargetPos.x * 1000);
                    firstEffectTarget.posZ = (int) (firstTargetPos.z * 1000);
                }
                else
                {
                    // Each aim point is rotated from the first point rather than from the previous
                    // one, so rounding does not build up.
                    Fixed64Vector3 eachTargetPos = firstTargetPos.RotateAboutPoint2DDegrees
                        (startPos, -bulletOffAngle * i);

                    firstEffectTarget = new EffectTarget();
                    firstEffectTarget.posX = (int) (eachTargetPos.x * 1000);
                    firstEffectTarget.posZ = (int) (eachTargetPos.z * 1000);
                }

                BattleSpellBulletControl.CreateBullet(battle, caster, bulletType, bulletSpeed,
                    startPos, firstEffectTarget, spellObj, castParam, sendHitIdx);
            }
        }
    }
}
