using Sog;

/// <summary>
/// One upgrade cost entry, filled from one upInstituteCost_N column set.
/// </summary>
class UpInstituteCost
{
    public int type { get; set; }
    public int id { get; set; }
    public int value { get; set; }
}
