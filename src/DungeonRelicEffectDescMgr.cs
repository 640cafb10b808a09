using System;
using System.Collections.Generic;

/// <summary>
/// Table of relic effects indexed by reclicType, then by level. Rows can be read lazily, and
/// per-reclicType groups are built once and cached.
/// </summary>
internal class DungeonRelicEffectDescMgr : Sog.IConfigManager
{
	private static DungeonRelicEffectDescMgr _instance;

	private static readonly object syslock = new object();

	private Sog.TabTextFile m_tf;

	/// <summary>
	/// Outer key is GetKey1 and inner key is GetKey2. This holds every row, read or not.
	/// </summary>
	protected SortedList<int, SortedList<int, DungeonRelicEffectDescMgr.ItemData>> m_ItemTable = new SortedList<int, SortedList<int, DungeonRelicEffectDescMgr.ItemData>>();

	/// <summary>
	/// Cache of groups built by GetGroup. Each key here also exists in m_ItemTable, which ItemTable
	/// relies on.
	/// </summary>
	protected SortedList<int, SortedList<int, DungeonRelicEffectDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, DungeonRelicEffectDesc>>();

	public DungeonRelicEffectDescMgr()
	{
	}

	/// <summary>
	/// Clears both tables so a reload cannot serve stale rows or cached groups. Stops at the first
	/// bad or duplicate row and returns false. Rows added before that stay in the tables.
	/// </summary>
	public override bool Init(string fileName, string fileContent)
	{
		this.m_ErrorCount = 0;
		this.m_ItemTable.Clear();
		this.m_ItemDescTable.Clear();
		// m_tf stays alive after loading because lazy reads seek back into it by stored line.
		this.m_tf = new Sog.TabTextFile(fileName, fileContent);
		while (this.m_tf.Next())
		{
			DungeonRelicEffectDescMgr.ItemData itemData = new DungeonRelicEffectDescMgr.ItemData();
			itemData.Item = new DungeonRelicEffectDesc();
			DungeonRelicEffectDesc item = itemData.Item;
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
			// A newly created inner list is empty, so a duplicate can only occur once key1 has
			// been seen before.
			if (!this.m_ItemTable.ContainsKey(item.GetKey1()))
			{
				this.m_ItemTable.Add(item.GetKey1(), new SortedList<int, DungeonRelicEffectDescMgr.ItemData>());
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
				// In key-only mode, remember where the row is so GetConfig can read the rest
				// later.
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
	/// Returns null when either key is missing or the lazy read fails. The first call for a
	/// key-only row reads it fully.
	/// </summary>
	public DungeonRelicEffectDesc GetConfig(int key1, int key2)
	{
		SortedList<int, DungeonRelicEffectDescMgr.ItemData> sortedList;
		this.m_ItemTable.TryGetValue(key1, out sortedList);
		if (sortedList == null)
		{
			return null;
		}
		DungeonRelicEffectDescMgr.ItemData itemData;
		sortedList.TryGetValue(key2, out itemData);
		if (itemData == null)
		{
			return null;
		}
		if (itemData.ReadAlready)
		{
			return itemData.Item;
		}
		// Moves the shared cursor, so Line must refer to the file loaded by the latest Init.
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
	/// Builds and caches the whole group, reading any unread rows, just to count it. Returns 0 for
	/// an unknown key1.
	/// </summary>
	public int GetCountKey1(int key1)
	{
		int result = 0;
		SortedList<int, DungeonRelicEffectDesc> group = this.GetGroup(key1);
		if (group != null)
		{
			result = group.Count;
		}
		return result;
	}

	/// <summary>
	/// Returns the cached list on later calls. Callers get the shared instance, so changes they
	/// make are seen by everyone.
	/// </summary>
	public SortedList<int, DungeonRelicEffectDesc> GetGroup(int key1)
	{
		SortedList<int, DungeonRelicEffectDescMgr.ItemData> sortedList;
		this.m_ItemTable.TryGetValue(key1, out sortedList);
		if (sortedList == null)
		{
			return null;
		}
		if (this.m_ItemDescTable.ContainsKey(key1))
		{
			return this.m_ItemDescTable[key1];
		}
		SortedList<int, DungeonRelicEffectDesc> group = new SortedList<int, DungeonRelicEffectDesc>();
		foreach (KeyValuePair<int, DungeonRelicEffectDescMgr.ItemData> pair in sortedList)
		{
			if (!pair.Value.ReadAlready)
			{
				// Forces a full read so the group never holds a row with only its keys filled.
				this.GetConfig(key1, pair.Key);
			}
			group.Add(pair.Key, pair.Value.Item);
		}
		this.m_ItemDescTable.Add(key1, group);
		return group;
	}

	/// <summary>
	/// Checks keys only and never reads row data.
	/// </summary>
	public bool Has(int key1, int key2)
	{
		return this.m_ItemTable.ContainsKey(key1) && this.m_ItemTable[key1].ContainsKey(key2);
	}

	public SortedList<int, SortedList<int, DungeonRelicEffectDesc>> ItemTable
	{
		get
		{
			// Equal counts mean every key1 already has a cached group, so no rows need reading.
			if (this.m_ItemDescTable.Count != this.m_ItemTable.Count)
			{
				foreach (KeyValuePair<int, SortedList<int, DungeonRelicEffectDescMgr.ItemData>> pair in this.m_ItemTable)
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

	public static DungeonRelicEffectDescMgr Instance
	{
		get
		{
			if (DungeonRelicEffectDescMgr._instance == null)
			{
				// The second null check inside the lock keeps two racing threads from each
				// creating an instance.
				lock (DungeonRelicEffectDescMgr.syslock)
				{
					if (DungeonRelicEffectDescMgr._instance == null)
					{
						DungeonRelicEffectDescMgr._instance = new DungeonRelicEffectDescMgr();
					}
				}
			}
			return DungeonRelicEffectDescMgr._instance;
		}
	}

	/// <summary>
	/// One table row plus what lazy loading needs: Line is set only in key-only mode, and
	/// ReadAlready is set once the full row is read.
	/// </summary>
	public class ItemData
	{
		public ItemData()
		{
		}

		public DungeonRelicEffectDesc Item;

		public int Line;

		public bool ReadAlready;
	}
}
