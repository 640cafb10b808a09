/// <summary>
/// 升级奖励
/// </summary>
class UpgradeReward
{
    /// <summary>
    /// Filled in place by MainCityBaseDesc.ReadItem, one instance per reward slot.
    /// </summary>
    public int type { get; set; }

    public int id { get; set; }

    public int value { get; set; }
}
