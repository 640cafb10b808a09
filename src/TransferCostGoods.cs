using System;

/// <summary>
/// Plain cost entry holding type, id and count, with no checks.
/// </summary>
internal class TransferCostGoods
{
	public int Type { get; set; }

	public int Id { get; set; }

	public int Num { get; set; }

	public TransferCostGoods()
	{
	}
}
