using System;
using System.Collections.Generic;
using Sog;

/// <summary>
/// Singleton table of RaceDamageCounterDesc rows, one per race. Rows loaded key-only are parsed on
/// their first GetConfig.
/// </summary>
internal class RaceDamageCounterDescMgr : Sog.IConfigManager
{
	private static RaceDamageCounterDescMgr _instance;
	private static readonly object syslock = new object();

	private TabTextFile m_tf;

	public static RaceDamageCounterDescMgr Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (syslock)
				{
					// The instance is rechecked under the lock so two threads that both saw null
					// create only one instance.
					if (_instance == null)
					{
						_instance = new RaceDamageCounterDescMgr();
					}
				}
			}
			return _instance;
		}
	}

	public class ItemData
	{
		public RaceDamageCounterDesc Item;
		public int Line;
		public bool ReadAlready = false;
	}

	protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();

	public SortedList<int, RaceDamageCounterDesc> ItemTable
	{
		get
		{
			// This is rebuilt only when empty. Entries are the same Item objects as in
			// m_ItemTable, so later lazy reads show through.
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

	protected SortedList<int, RaceDamageCounterDesc> m_ItemDescTable = new SortedList<int, RaceDamageCounterDesc>();

	public override bool Init(String fileName, String fileContent)
	{
		m_ErrorCount = 0;
		m_ItemTable.Clear();
		m_ItemDescTable.Clear();

		m_tf = new TabTextFile(fileName, fileContent);
		while (m_tf.Next())
		{
			ItemData itemData = new ItemData();
			itemData.Item = new RaceDamageCounterDesc();

			var item = itemData.Item;
			// A failed or duplicate row is logged and skipped, so the first row for a race wins.
			// Init still returns true.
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

	public RaceDamageCounterDesc GetConfig(int key)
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
		itemData.ReadAlready = true;
		if (!itemData.Item.ReadItem(m_tf, false))
		{
			TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
			return null;
		}

		return itemData.Item;
	}
}
