using Sog;

namespace GameLogic
{
    internal class FlyByTwoBowObj:FlyAction
    {
        public Fixed64Vector3 centerA;
        public Fixed64Vector3 centerB;
        public int beginAngleA;//转过来后的初始角度
        public int beginAngleB;//转过来后的初始角度
        public Fixed64 radius;//半径
        public int intervalAngle;
        public int addAngle;
        public int nowAngle;
        /// <summary>
        /// nowAngle is in thousandths of a degree, and each tick adds addAngle to it.
        /// </summary>
        public void OnTick()
        {
            nowAngle += addAngle;
        }
        public Fixed64Vector3 GetNowPos()
        {
            // The first intervalAngle degrees run around centerA from beginAngleA, and the rest
            // run around centerB from beginAngleB. For example, nowAngle 95000 with intervalAngle
            // 90 gives beginAngleB + 5. Exactly intervalAngle still stays on A.
            int tempAngle = nowAngle / 1000;
            Fixed64Vector3 centerPos;
            if (tempAngle > intervalAngle)
            {
                tempAngle = beginAngleB+ tempAngle- intervalAngle;
                centerPos = centerB;
            }
            else
            {
                tempAngle = beginAngleA + tempAngle;
                centerPos = centerA;
            }
            Fixed64Vector3 addPos = new Fixed64Vector3(ILMath.Cos(tempAngle), 0, ILMath.Sin(tempAngle));
            // Cos and Sin come back scaled by 1000, so this leaves a unit direction that radius
            // then stretches.
            addPos /= (Fixed64)1000;
            return centerPos + addPos * radius;
        }
    }
    internal class FlyByOvalObj : FlyAction
    {
        public int centrePosX;
        public int centrePosZ;
        public int rotateAngle;//椭圆旋转的角度
        public int nowFrame;
        public int perFrameAddAngle;//每帧改变的椭圆角度
        public int baseAffset;//椭圆起始点
        public int angleAffset;//相对旋转后的椭圆起始点 偏移角度
        public int longAxis;//长轴
        public int shortAxis;//短轴
        public void OnTick()
        {
            nowFrame++;
            // Degrees swept so far, capped at one full turn so the object ends back at baseAffset
            // and stays there. For example, perFrameAddAngle 1500 at frame 10 gives 15, and with
            // baseAffset 350 angleAffset becomes 5.
            int intervalAngle=perFrameAddAngle*nowFrame / 1000;
            if (intervalAngle > 360)
            {
                intervalAngle = 360;
            }
            angleAffset = (intervalAngle+baseAffset )% 360;

          
        }
        public Fixed64Vector3 GetNowPos()
        {
            int sinPart = ILMath.Sin(angleAffset);
            // The distance from the centre at this angle comes from both axes. The point is then
            // placed along angleAffset turned by rotateAngle.
            int tempAFlip = ILMath.GetAngle(ILMath.Cos(angleAffset) * shortAxis, sinPart * longAxis, 0, 0);
            int longDis = longAxis * ILMath.Cos(tempAFlip) / 1000;
            int shortDis = shortAxis * ILMath.Sin(tempAFlip) / 1000;
            int nowDis = BattleMapSvc.GetDistance(longDis, shortDis, 0, 0);
            int nowAngle = (angleAffset + rotateAngle) % 360;
            int x = centrePosX + nowDis * ILMath.Cos(nowAngle) / 1000;
            int z = centrePosZ + nowDis * ILMath.Sin(nowAngle) / 1000;
            // Coordinates are in thousandths, so dividing by 1000 gives world units.
            return new Fixed64Vector3(x, 0, z) / (Fixed64)1000;
        }
    }
}
