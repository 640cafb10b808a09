using Sog;

namespace GameLogic
{
    /// <summary>
    /// 投掷指定对象绕行
    /// </summary>
    class SpellEffectFlyByCircleA : SpellEffectOnTarget
    {
        /// <summary>
        /// Flies the caster around an oval whose long axis spans the caster and the target, with
        /// the centre at their midpoint.
        /// </summary>
        protected override void DoEffectInner(BattleObj battle, BattleHero caster, BattleHero target, SpellCastParam castParam,
            int hitIdx, EffectDesc desc)
        {
            //最大飞行帧数
            int maxFrame = desc.param1;
            //最少飞行帧数 绕两次
            int runFrame = maxFrame - 2;
            // param1 must exceed 2, or there is no flight.
            if (runFrame <= 0)
            {
                return;
            }
            //绕飞行卡点离心率
            int longRate = desc.param2;
            //绕飞行最低距离
            int lowerDist = desc.param3;

            FlyByOvalObj flyByOval = new FlyByOvalObj();

            //计算旋转角度 X轴0度 逆时针
            flyByOval.rotateAngle = ILMath.GetAngle(caster.posX, caster.posZ, target.posX, target.posZ);
            //计算补偿角度
            flyByOval.baseAffset = 180;
            //椭圆长轴 距离的一半
            flyByOval.longAxis = (int)BattleMapSvc.GetDistance(caster, target) / 2;
            //飞出方向上的椭圆圆心坐标
            flyByOval.centrePosX = (caster.posX + target.posX) / 2;
            flyByOval.centrePosZ = (caster.posZ + target.posZ) / 2;

            //检测最低距离
            if (lowerDist > 0 && flyByOval.longAxis < lowerDist)
            {
                // When the oval is too short, the long axis becomes lowerDist and the centre moves
                // out along the aim direction, so the oval still starts at the caster.
                flyByOval.longAxis = lowerDist;
                flyByOval.centrePosX = caster.posX + flyByOval.longAxis * ILMath.Cos(flyByOval.rotateAngle) / Fixed64.kOneThousand;
                flyByOval.centrePosZ = caster.posZ + flyByOval.longAxis * ILMath.Sin(flyByOval.rotateAngle) / Fixed64.kOneThousand;
            }

            //椭圆短轴
            flyByOval.shortAxis = flyByOval.longAxis * longRate / Fixed64.kOneThousand;

            //无表现情况下 正常情况下 徐福 绕 2圈
            flyByOval.perFrameAddAngle = 360 * Fixed64.kOneThousand / runFrame;

            // One full turn in thousandths of a degree is split over runFrame frames: 28 frames
            // gives 12857 per frame. The duration is maxFrame * 33, e.g. 30 frames gives 990.
            AIHeroMoveSvc.StartFly(caster, caster, castParam.spellObj, flyByOval, maxFrame * 33);
        }
    }
}
