using System;
using System.Collections.Generic;
using Sog;

/// <summary>
/// Two-level table keyed by id, then level. Rows are unique by the pair, and several levels may
/// share an id.
/// </summary>
internal class SpellBuffDescMgr : Sog.IConfigManager
{
	private static SpellBuffDescMgr _instance;
	private static readonly object syslock = new object();

	private TabTextFile m_tf;

	public static SpellBuffDescMgr Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (syslock)
				{
					if (_instance == null)
					{
						_instance = new SpellBuffDescMgr();
					}
				}
			}
			return _instance;
		}
	}

	public class ItemData
	{
		public SpellBuffDesc Item;
		public int Line;
		public bool ReadAlready = false;
	}

	protected SortedList<int, SortedList<int, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();

	protected SortedList<int, SortedList<int, SpellBuffDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, SpellBuffDesc>>();

	public SortedList<int, SortedList<int, SpellBuffDesc>> ItemTable
	{
		get
		{
			// The counts differ while some id groups are not yet cached. Only the missing groups
			// are built, and each one forces a full read of its rows.
			if (m_ItemDescTable.Count != m_ItemTable.Count)
			{
				foreach (var data in m_ItemTable)
				{
					if (!m_ItemDescTable.ContainsKey(data.Key))
					{
						GetGroup(data.Key);
					}
				}
			}
			return m_ItemDescTable;
		}
	}

	public override bool Init(String fileName, String fileContent)
	{
		m_ErrorCount = 0;
		m_ItemTable.Clear();
		m_ItemDescTable.Clear();

		m_tf = new TabTextFile(fileName, fileContent);
		while (m_tf.Next())
		{
			ItemData itemData = new ItemData();
			itemData.Item = new SpellBuffDesc();

			var item = itemData.Item;
			if (!item.ReadItem(m_tf, m_readKeyOnly))
			{
				TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
				m_ErrorCount++;
				// Unlike the single-key tables, the first bad or duplicate row aborts loading with
				// false. Rows added before it stay in the table.
				return false;
			}
			if (!m_ItemTable.ContainsKey(item.GetKey1()))
			{
				m_ItemTable.Add(item.GetKey1(), new SortedList<int, ItemData>());
			}
			else if (m_ItemTable[item.GetKey1()].ContainsKey(item.GetKey2()))
			{
				TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", ToString(), item.GetKey1(), item.GetKey2(), m_tf.CurrentLine);
				m_ErrorCount++;
				return false;
			}

			m_ItemTable[item.GetKey1()].Add(item.GetKey2(), itemData);
			if (m_readKeyOnly)
			{
				itemData.Line = m_tf.CurrentLine;
			}
			else
			{
				itemData.ReadAlready = true;
			}
		}
		return true;
	}

	public SpellBuffDesc GetConfig(int key1, int key2 = 1)
	{
		SortedList<int, ItemData> items = null;
		m_ItemTable.TryGetValue(key1, out items);
		if (items == null)
		{
			return null;
		}

		ItemData itemData = null;
		items.TryGetValue(key2, out itemData);
		if (itemData == null)
		{
			return null;
		}

		if (itemData.ReadAlready)
		{
			return itemData.Item;
		}

		m_tf.SetCurrentLine(itemData.Line);
		// The flag is set before parsing, so each row is parsed at most once, even when the read
		// fails.
		itemData.ReadAlready = true;
		if (!itemData.Item.ReadItem(m_tf, false))
		{
			TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
			return null;
		}

		return itemData.Item;
	}

	public int GetCountKey1(int key1)
	{
		int ret = 0;
		// This builds and caches the group as a side effect, parsing every level of key1.
		var group = GetGroup(key1);
		if (group != null)
		{
			ret = group.Count;
		}
		return ret;
	}

	public SortedList<int, SpellBuffDesc> GetGroup(int key1)
	{
		SortedList<int, ItemData> items = null;
		m_ItemTable.TryGetValue(key1, out items);
		if (items == null)
		{
			return null;
		}

		// A cached group is returned as is; each id's list is built once after Init.
		if (m_ItemDescTable.ContainsKey(key1))
		{
			return m_ItemDescTable[key1];
		}

		SortedList<int, SpellBuffDesc> list = new SortedList<int, SpellBuffDesc>();
		foreach (var itemData in items)
		{
			if (!itemData.Value.ReadAlready)
			{
				GetConfig(key1, itemData.Key);
			}
			list.Add(itemData.Key, itemData.Value.Item);
		}
		m_ItemDescTable.Add(key1, list);

		return list;
	}

	public bool Has(int key1, int key2)
	{
		// This looks only at the key index and never parses the row.
		return m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2);
	}
}
