using System.Collections.Generic;

/// <summary>
/// Table of equipment rows with a single key. Unlike the two-key managers, loading skips bad rows
/// instead of stopping.
/// </summary>
internal class EquipmentDescMgr : Sog.IConfigManager
{
	private static EquipmentDescMgr _instance;

	private static readonly object syslock = new object();

	private Sog.TabTextFile m_tf;

	protected SortedList<int, EquipmentDescMgr.ItemData> m_ItemTable = new SortedList<int, EquipmentDescMgr.ItemData>();

	protected SortedList<int, EquipmentDesc> m_ItemDescTable = new SortedList<int, EquipmentDesc>();

	public EquipmentDescMgr()
	{
	}

	/// <summary>
	/// An unreadable or duplicate row is logged, counted in m_ErrorCount and skipped, and the next
	/// row is read. Returns true on every path, so callers must check m_ErrorCount.
	/// </summary>
	public override bool Init(string fileName, string fileContent)
	{
		this.m_ErrorCount = 0;
		this.m_ItemTable.Clear();
		this.m_ItemDescTable.Clear();
		this.m_tf = new Sog.TabTextFile(fileName, fileContent);
		while (this.m_tf.Next())
		{
			EquipmentDescMgr.ItemData itemData = new EquipmentDescMgr.ItemData();
			itemData.Item = new EquipmentDesc();
			EquipmentDesc item = itemData.Item;
			if (!item.ReadItem(this.m_tf, this.m_readKeyOnly))
			{
				Sog.TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", new object[]
				{
					this.ToString(),
					this.m_tf.CurrentLine
				});
				this.m_ErrorCount++;
			}
			else if (this.m_ItemTable.ContainsKey(item.GetKey1()))
			{
				Sog.TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", new object[]
				{
					this.ToString(),
					item.GetKey1(),
					this.m_tf.CurrentLine
				});
				this.m_ErrorCount++;
			}
			else
			{
				this.m_ItemTable.Add(item.GetKey1(), itemData);
				if (this.m_readKeyOnly)
				{
					itemData.Line = this.m_tf.CurrentLine;
				}
				else
				{
					itemData.ReadAlready = true;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Returns null for an unknown key or a failed lazy read.
	/// </summary>
	public EquipmentDesc GetConfig(int key)
	{
		EquipmentDescMgr.ItemData itemData;
		if (!this.m_ItemTable.TryGetValue(key, out itemData))
		{
			return null;
		}
		if (itemData.ReadAlready)
		{
			return itemData.Item;
		}
		// Seeks the shared reader back to the row's stored line before reading it fully.
		this.m_tf.SetCurrentLine(itemData.Line);
		itemData.ReadAlready = true;
		if (!itemData.Item.ReadItem(this.m_tf, false))
		{
			Sog.TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", new object[]
			{
				this.ToString(),
				this.m_tf.CurrentLine
			});
			return null;
		}
		return itemData.Item;
	}

	public SortedList<int, EquipmentDesc> ItemTable
	{
		get
		{
			// Filled only once, from every row in m_ItemTable, the first time the table is
			// requested after a load.
			if (this.m_ItemDescTable.Count == 0)
			{
				foreach (KeyValuePair<int, EquipmentDescMgr.ItemData> pair in this.m_ItemTable)
				{
					this.m_ItemDescTable.Add(pair.Key, pair.Value.Item);
				}
			}
			return this.m_ItemDescTable;
		}
	}

	public static EquipmentDescMgr Instance
	{
		get
		{
			if (EquipmentDescMgr._instance == null)
			{
				// The second null check inside the lock keeps one instance even if two threads
				// race here.
				lock (EquipmentDescMgr.syslock)
				{
					if (EquipmentDescMgr._instance == null)
					{
						EquipmentDescMgr._instance = new EquipmentDescMgr();
					}
				}
			}
			return EquipmentDescMgr._instance;
		}
	}

	public class ItemData
	{
		public ItemData()
		{
		}

		public EquipmentDesc Item;

		public int Line;

		public bool ReadAlready;
	}
}
