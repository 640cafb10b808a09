using Sog;

namespace GameLogic
{
    /// <summary>
    /// 投掷指定对象绕行
    /// </summary>
    class SpellEffectFlyByCircle : SpellEffectOnTarget
    {
        /// <summary>
        /// Flies the caster along two circular arcs, one on each side of the caster–target line,
        /// each spanning fovAngle.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam,
            int hitIdx, EffectDesc desc)
        {
            //最大飞行帧数
            int maxFrame = desc.param1;
            if (maxFrame <= 0)
            {
                return;
            }

            //绕行张角
            int fovAngle = desc.param2;
            // A zero, negative or over-180 angle is clamped to 180.
            if (fovAngle <= 0 || fovAngle > 180)
            {
                fovAngle = 180;
            }

            long dist = BattleMapSvc.GetDistance(caster, target);
            Fixed64Vector3 toLine3 = (target.MapActor.WorldPos - caster.MapActor.WorldPos).Normalized;

            // param3 sets a minimum distance used for the arc size.
            if (dist < desc.param3)
            {
                dist = desc.param3;
            }

            //解方程用的系数 cosA
            int cosfns = ILMath.Cos(fovAngle / 2);
            //解方程用的系数 sinA
            int sinfns = ILMath.Sin(fovAngle / 2);

            //半焦距距离  / 半焦距距离
            Fixed64 halfc = (Fixed64)dist / Fixed64.kTwoThousand;

            // The arc centres sit halfc * cos / sin off the chord midpoint and the radius is halfc
            // / sin. At 180 degrees cos is 0, so both centres are at the midpoint with radius
            // halfc.
            Fixed64 lineParam = halfc * cosfns / sinfns;

            //两个椭圆情况下， 旋转角度 X 轴角度
            int rotateAngle = ILMath.GetAngle(caster.posX, caster.posZ, target.posX, target.posZ);
            //两个椭圆情况下， 椭圆中心角度 Y轴角度
            int centreAngle = rotateAngle + 90;

            //方向起始点
            Fixed64Vector3 offset = target.MapActor.WorldPos - toLine3 * halfc;

            // A unit vector perpendicular to the line; the trig values are in thousandths, hence
            // the division.
            Fixed64Vector3 tg1 = new Fixed64Vector3(ILMath.Cos(centreAngle), 0, ILMath.Sin(centreAngle));
            tg1 /= (Fixed64)Fixed64.kOneThousand;


            FlyByTwoBowObj flyBy = new FlyByTwoBowObj();

            //后续代码计算条件， 椭圆为 1：1
            flyBy.radius = halfc * Fixed64.kOneThousand / sinfns;

            //两个椭圆的中心
            flyBy.centerA = offset + tg1 * lineParam;
            // The two centres mirror each other across the caster–target line.
            flyBy.centerB = offset - tg1 * lineParam;

            //扫描起始点 下方的椭圆 角度为 rotateAngle - 90 - fovAngle/2
            flyBy.beginAngleA = rotateAngle - 90 - fovAngle / 2;
            //正方向的椭圆 角度为 rotateAngle + 90 - fovAngle/2
            flyBy.beginAngleB = rotateAngle + 90 - fovAngle / 2;

            //每一侧扫描的角度范围 此处以 180到-180度为为角度 粗略计算
            flyBy.intervalAngle = fovAngle;

            //typeParam 是 目的帧索引， 投掷要保证最大飞行帧数
            flyBy.addAngle = Fixed64.kTwoThousand * fovAngle / maxFrame;

            // addAngle is 2000 * fovAngle / maxFrame: 180 degrees over 60 frames gives 6000.
            AIHeroMoveSvc.StartFly(caster, caster, castParam.spellObj, flyBy, maxFrame * 33);

        }

    }
}
