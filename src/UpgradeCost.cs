/// <summary>
/// 升级消耗
/// </summary>
class UpgradeCost
{
    /// <summary>
    /// Filled in place by MainCityBaseDesc.ReadItem, one instance per cost slot.
    /// </summary>
    public int type { get; set; }

    public int id { get; set; }

    public int value { get; set; }
}
