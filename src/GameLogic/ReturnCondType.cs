
namespace GameLogic
{
    /// <summary>
    /// Max bounds the valid values. Each condition is checked by the strategy named beside it.
    /// </summary>
    public enum ReturnCondType
    {
        None = 0,
        TimeLimit = 1,          // 时限   - BuffEnd策略执行
        PointFriendAllDie = 2,  // 所有友方召唤物死亡 - BuffFrame策略执行
        SelfSummonAllDie = 3,   // 自身召唤物全部死亡 - BuffFrame策略执行
        Max = 4,
    }
}
