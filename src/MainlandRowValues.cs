/// <summary>
/// Plain value holders; row readers overwrite these fields in place.
/// </summary>
class Condition
{
	public int type { get; set; }
	public int param { get; set; }
}

class Specified
{
	public int hero { get; set; }
	public int posId { get; set; }
}

class TreasureDrops
{
	public int id { get; set; }
	public int type { get; set; }
}

class InitEnergy
{
    public int id { get; set; }
    public int value { get; set; }
}
