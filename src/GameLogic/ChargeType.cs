using System.Collections.Concurrent;

namespace GameLogic
{
    /// <summary>
    /// Starts at 1, so a zero value matches no charge type.
    /// </summary>
    internal enum ChargeType
    {
        PushBackEnemy = 1,      // 冲锋，推动敌人
        PushAroundEnemy = 2,    // 冲锋并环绕击退敌人
        PositionBehindTarget = 3,   // 停留在目标敌人后方
        PushFriendStopEnemy = 4,    // 冲锋，推动友人或敌
    }

}
