using System;
using System.Collections.Generic;
using Sog;

/// <summary>
/// Singleton table of PropTipTypeDesc rows keyed by PropID; rows may be parsed lazily from the kept
/// text file.
/// </summary>
internal class PropTipTypeDescMgr : Sog.IConfigManager
{
	private static PropTipTypeDescMgr _instance;
	private static readonly object syslock = new object();

	private TabTextFile m_tf;

	public static PropTipTypeDescMgr Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (syslock)
				{
					if (_instance == null)
					{
						_instance = new PropTipTypeDescMgr();
					}
				}
			}
			return _instance;
		}
	}

	public class ItemData
	{
		public PropTipTypeDesc Item;
		public int Line;
		public bool ReadAlready = false;
	}

	protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();

	public SortedList<int, PropTipTypeDesc> ItemTable
	{
		get
		{
			// This is filled only while empty, so it is rebuilt after each Init. In key-only mode,
			// rows not yet fetched hold just their key.
			if (m_ItemDescTable.Count == 0)
			{
				foreach (var data in m_ItemTable)
				{
					m_ItemDescTable.Add(data.Key, data.Value.Item);
				}
			}
			return m_ItemDescTable;
		}
	}

	protected SortedList<int, PropTipTypeDesc> m_ItemDescTable = new SortedList<int, PropTipTypeDesc>();

	/// <summary>
	/// Bad rows and repeated keys are logged, counted in m_ErrorCount and skipped, so the first row
	/// for a key wins. It still returns true.
	/// </summary>
	public override bool Init(String fileName, String fileContent)
	{
		m_ErrorCount = 0;
		m_ItemTable.Clear();
		m_ItemDescTable.Clear();

		m_tf = new TabTextFile(fileName, fileContent);
		while (m_tf.Next())
		{
			ItemData itemData = new ItemData();
			itemData.Item = new PropTipTypeDesc();

			var item = itemData.Item;
			if (!item.ReadItem(m_tf, m_readKeyOnly))
			{
				TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
				m_ErrorCount++;
			}
			else if (m_ItemTable.ContainsKey(item.GetKey1()))
			{
				TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", ToString(), item.GetKey1(), m_tf.CurrentLine);
				m_ErrorCount++;
			}
			else
			{
				m_ItemTable.Add(item.GetKey1(), itemData);
				if (m_readKeyOnly)
				{
					itemData.Line = m_tf.CurrentLine;
				}
				else
				{
					itemData.ReadAlready = true;
				}
			}
		}
		return true;
	}

	public PropTipTypeDesc GetConfig(int key)
	{
		ItemData itemData;
		if (!m_ItemTable.TryGetValue(key, out itemData))
		{
			return null;
		}
		if (itemData.ReadAlready)
		{
			return itemData.Item;
		}

		m_tf.SetCurrentLine(itemData.Line);
		// The flag is set before parsing, so a row is parsed at most once, even when that read
		// fails.
		itemData.ReadAlready = true;
		if (!itemData.Item.ReadItem(m_tf, false))
		{
			TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
			return null;
		}

		return itemData.Item;
	}
}
