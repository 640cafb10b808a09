using System;
using System.Collections.Generic;

/// <summary>
/// Table of enchant suit bonuses indexed by suitID, then by suitIndex. Rows can be read lazily, and
/// per-suitID groups are built once and cached.
/// </summary>
internal class EquipEnchantSuitDescMgr : Sog.IConfigManager
{
	private static EquipEnchantSuitDescMgr _instance;

	private static readonly object syslock = new object();

	private Sog.TabTextFile m_tf;

	protected SortedList<int, SortedList<int, EquipEnchantSuitDescMgr.ItemData>> m_ItemTable = new SortedList<int, SortedList<int, EquipEnchantSuitDescMgr.ItemData>>();

	protected SortedList<int, SortedList<int, EquipEnchantSuitDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, EquipEnchantSuitDesc>>();

	public EquipEnchantSuitDescMgr()
	{
	}

	/// <summary>
	/// Clears both tables before reading, so cached groups from a previous load are dropped.
	/// Returns false at the first unreadable or duplicate row and leaves earlier rows in place.
	/// </summary>
	public override bool Init(string fileName, string fileContent)
	{
		this.m_ErrorCount = 0;
		this.m_ItemTable.Clear();
		this.m_ItemDescTable.Clear();
		// Kept after loading, because GetConfig seeks back into this file for rows read key-only.
		this.m_tf = new Sog.TabTextFile(fileName, fileContent);
		while (this.m_tf.Next())
		{
			EquipEnchantSuitDescMgr.ItemData itemData = new EquipEnchantSuitDescMgr.ItemData();
			itemData.Item = new EquipEnchantSuitDesc();
			EquipEnchantSuitDesc item = itemData.Item;
			if (!item.ReadItem(this.m_tf, this.m_readKeyOnly))
			{
				Sog.TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", new object[]
				{
					this.ToString(),
					this.m_tf.CurrentLine
				});
				this.m_ErrorCount++;
				return false;
			}
			if (!this.m_ItemTable.ContainsKey(item.GetKey1()))
			{
				this.m_ItemTable.Add(item.GetKey1(), new SortedList<int, EquipEnchantSuitDescMgr.ItemData>());
			}
			else if (this.m_ItemTable[item.GetKey1()].ContainsKey(item.GetKey2()))
			{
				Sog.TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", new object[]
				{
					this.ToString(),
					item.GetKey1(),
					item.GetKey2(),
					this.m_tf.CurrentLine
				});
				this.m_ErrorCount++;
				return false;
			}
			this.m_ItemTable[item.GetKey1()].Add(item.GetKey2(), itemData);
			if (this.m_readKeyOnly)
			{
				// The stored line is where GetConfig resumes the full read.
				itemData.Line = this.m_tf.CurrentLine;
			}
			else
			{
				itemData.ReadAlready = true;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns null for a missing suitID or suitIndex, or when the lazy read fails.
	/// </summary>
	public EquipEnchantSuitDesc GetConfig(int key1, int key2)
	{
		SortedList<int, EquipEnchantSuitDescMgr.ItemData> sortedList;
		this.m_ItemTable.TryGetValue(key1, out sortedList);
		if (sortedList == null)
		{
			return null;
		}
		EquipEnchantSuitDescMgr.ItemData itemData;
		sortedList.TryGetValue(key2, out itemData);
		if (itemData == null)
		{
			return null;
		}
		if (itemData.ReadAlready)
		{
			return itemData.Item;
		}
		// Repositions the shared reader, so the stored line is only meaningful for the current
		// m_tf.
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

	/// <summary>
	/// Counting goes through GetGroup, so it reads and caches the whole group. Returns 0 for an
	/// unknown suitID.
	/// </summary>
	public int GetCountKey1(int key1)
	{
		int result = 0;
		SortedList<int, EquipEnchantSuitDesc> group = this.GetGroup(key1);
		if (group != null)
		{
			result = group.Count;
		}
		return result;
	}

	/// <summary>
	/// Built once per suitID from fully read rows. Later calls return the same cached list.
	/// </summary>
	public SortedList<int, EquipEnchantSuitDesc> GetGroup(int key1)
	{
		SortedList<int, EquipEnchantSuitDescMgr.ItemData> sortedList;
		this.m_ItemTable.TryGetValue(key1, out sortedList);
		if (sortedList == null)
		{
			return null;
		}
		if (this.m_ItemDescTable.ContainsKey(key1))
		{
			return this.m_ItemDescTable[key1];
		}
		SortedList<int, EquipEnchantSuitDesc> group = new SortedList<int, EquipEnchantSuitDesc>();
		foreach (KeyValuePair<int, EquipEnchantSuitDescMgr.ItemData> pair in sortedList)
		{
			if (!pair.Value.ReadAlready)
			{
				this.GetConfig(key1, pair.Key);
			}
			group.Add(pair.Key, pair.Value.Item);
		}
		this.m_ItemDescTable.Add(key1, group);
		return group;
	}

	public bool Has(int key1, int key2)
	{
		return this.m_ItemTable.ContainsKey(key1) && this.m_ItemTable[key1].ContainsKey(key2);
	}

	public SortedList<int, SortedList<int, EquipEnchantSuitDesc>> ItemTable
	{
		get
		{
			// The cache only receives keys from m_ItemTable, so equal counts mean every group is
			// built.
			if (this.m_ItemDescTable.Count != this.m_ItemTable.Count)
			{
				foreach (KeyValuePair<int, SortedList<int, EquipEnchantSuitDescMgr.ItemData>> pair in this.m_ItemTable)
				{
					if (!this.m_ItemDescTable.ContainsKey(pair.Key))
					{
						this.GetGroup(pair.Key);
					}
				}
			}
			return this.m_ItemDescTable;
		}
	}

	public static EquipEnchantSuitDescMgr Instance
	{
		get
		{
			if (EquipEnchantSuitDescMgr._instance == null)
			{
				// The inner null check stops a second instance when two threads pass the outer
				// check together.
				lock (EquipEnchantSuitDescMgr.syslock)
				{
					if (EquipEnchantSuitDescMgr._instance == null)
					{
						EquipEnchantSuitDescMgr._instance = new EquipEnchantSuitDescMgr();
					}
				}
			}
			return EquipEnchantSuitDescMgr._instance;
		}
	}

	/// <summary>
	/// ReadAlready marks a fully read row. Line is only set when loading read keys only.
	/// </summary>
	public class ItemData
	{
		public ItemData()
		{
		}

		public EquipEnchantSuitDesc Item;

		public int Line;

		public bool ReadAlready;
	}
}
