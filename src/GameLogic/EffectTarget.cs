using ProtoCSClass;

namespace GameLogic
{
    // 效果目标类型
    // 指定目标的效果时才有意义
    internal class EffectTarget
    {
        /// <summary>
        /// Decides whether hero or posX/posZ describe the target.
        /// </summary>
        public EffectTargetType targetType;

        public BattleHero hero;

        // 当目标是位置时的数据
        public int posX;      // 目标位置
        public int posZ;      // 目标位置
    }
}
