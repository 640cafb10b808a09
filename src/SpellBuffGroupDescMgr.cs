using System;
using System.Collections.Generic;
using Sog;
using SkillSystem;

/// <summary>
/// Singleton table of SpellBuffGroupDesc rows keyed by GetKey1, with the same lazy loading as the
/// other single-key tables.
/// </summary>
internal class SpellBuffGroupDescMgr : Sog.IConfigManager
{
	private static SpellBuffGroupDescMgr _instance;
	private static readonly object syslock = new object();

	private TabTextFile m_tf;

	public static SpellBuffGroupDescMgr Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (syslock)
				{
					if (_instance == null)
					{
						_instance = new SpellBuffGroupDescMgr();
					}
				}
			}
			return _instance;
		}
	}

	public class ItemData
	{
		public SpellBuffGroupDesc Item;
		public int Line;
		public bool ReadAlready = false;
	}

	protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();

	public SortedList<int, SpellBuffGroupDesc> ItemTable
	{
		get
		{
			// A count of zero is the only trigger, so this copy is built once after Init and holds
			// the same item objects.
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

	protected SortedList<int, SpellBuffGroupDesc> m_ItemDescTable = new SortedList<int, SpellBuffGroupDesc>();

	public override bool Init(String fileName, String fileContent)
	{
		m_ErrorCount = 0;
		m_ItemTable.Clear();
		m_ItemDescTable.Clear();

		m_tf = new TabTextFile(fileName, fileContent);
		while (m_tf.Next())
		{
			ItemData itemData = new ItemData();
			itemData.Item = new SpellBuffGroupDesc();

			var item = itemData.Item;
			// Errors are logged and counted but never stop the loop. Init returns true even when
			// every row failed.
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

	public SpellBuffGroupDesc GetConfig(int key)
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

		// A row reaches this seek only if Init stored its line in key-only mode.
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
