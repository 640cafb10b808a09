using Sog;
using System.Collections.Generic;

/// <summary>
/// Stage table keyed by id, with an option to read only keys first and each full row on its first
/// lookup.
/// </summary>
class MainlandDescMgr : IConfigManager
{
	/// <summary>
	/// 单件实例
	/// </summary>
	private static readonly object syslock = new object();
	private static MainlandDescMgr _instance = null;
	public static MainlandDescMgr Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (syslock)
				{
					if (_instance == null)
					{
						_instance = new MainlandDescMgr();
					}
				}
			}

			return _instance;
		}
	}

	private TabTextFile m_tf;

	protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();
	public SortedList<int, MainlandDesc> ItemTable
	{
		get
		{
			// Built once from the current items and cleared by Init. Rows still deferred
			// contribute items holding only id.
			if (m_ItemDescTable.Count == 0)
			{
				foreach (KeyValuePair<int, ItemData> pair in m_ItemTable)
				{
					m_ItemDescTable.Add(pair.Key, pair.Value.Item);
				}
			}
			return m_ItemDescTable;
		}
	}
	protected SortedList<int, MainlandDesc> m_ItemDescTable = new SortedList<int, MainlandDesc>();

	public class ItemData
	{
		public MainlandDesc Item = null;
		public int Line = 0;
		public bool ReadAlready = false;
	}

	/// <summary>
	/// 用文件内容进行初始化
	/// </summary>
	/// <param name="fileName">不包括目录的文件名</param>
	/// <returns></returns>
	public override bool Init(string fileName, string fileContent)
	{
		m_ErrorCount = 0;
		m_ItemTable.Clear();
		m_ItemDescTable.Clear();
		m_tf = new TabTextFile(fileName, fileContent);
		while (m_tf.Next())
		{
			ItemData pData = new ItemData();
			MainlandDesc pItem = new MainlandDesc();
			pData.Item = pItem;
			if (!pItem.ReadItem(m_tf, m_readKeyOnly))
			{
				TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
				m_ErrorCount++;
				continue;
			}

			// On a duplicate id the first row wins; later ones are logged and counted.
			if (m_ItemTable.ContainsKey(pItem.GetKey1()))
			{
				TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", ToString(), pItem.GetKey1(), m_tf.CurrentLine);
				m_ErrorCount++;
				continue;
			}

			m_ItemTable.Add(pItem.GetKey1(), pData);
			if (m_readKeyOnly)
			{
				pData.Line = m_tf.CurrentLine;
			}
			else
			{
				pData.ReadAlready = true;
			}
		}

		// True even when rows were skipped; m_ErrorCount holds how many.
		return true;
	}

	public MainlandDesc GetConfig(int key)
	{
		ItemData pData = null;
		if (!m_ItemTable.TryGetValue(key, out pData))
		{
			return null;
		}

		if (pData.ReadAlready)
		{
			return pData.Item;
		}

		m_tf.SetCurrentLine(pData.Line);
		// Marked read before reading, so a row is read in full at most once.
		pData.ReadAlready = true;
		if (!pData.Item.ReadItem(m_tf, false))
		{
			TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
			return null;
		}
		return pData.Item;
	}
}
