using Sog;

internal partial class PropTipTypeDesc
{
	public int PropID { get; protected set; }
	public int TipType { get; protected set; }

	public static readonly string _KEY_PropID = "PropID";
	public static readonly string _KEY_TipType = "TipType";
}

internal partial class PropTipTypeDesc
{
	public int GetKey1()
	{
		return PropID;
	}

	/// <summary>
	/// In key-only mode only PropID is read; TipType stays 0 until GetConfig parses the row.
	/// </summary>
	public bool ReadItem(TabTextFile txf, bool readKeyOnly)
	{
		PropID = txf.Get<int>(_KEY_PropID);

		if (readKeyOnly)
		{
			return true;
		}

		TipType = txf.Get<int>(_KEY_TipType);

		return true;
	}
}
