using System;
using System.Collections;
using System.Collections.Generic;
using Sog;


/*表名：CommanderHeroCardDesc
主键信息要公开 供外部使用，不要隐藏
 * cardId  heroId  type  idx  effect:Array(record) 
Key1生成器 cardId */

internal class CommanderHeroCardDescMgr : IConfigManager
{
    private static readonly object syslock = new object();

    private static CommanderHeroCardDescMgr _instance;

    /// <summary>
    /// Held for lazy reads, since GetConfig seeks back to each row's recorded line in this file.
    /// </summary>
    private TabTextFile m_tf;

    public static CommanderHeroCardDescMgr Instance
    {
        get
        {
            // Double-checked: the outer test avoids locking once the instance is created, and the
            // inner one keeps racing callers to a single instance.
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new CommanderHeroCardDescMgr();
                    }
                }
            }

            return _instance;
        }
    }

    public class ItemData
    {
        public CommanderHeroCardDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();
    public SortedList<int, CommanderHeroCardDesc> ItemTable
	{
        get
        {
            // check from static cache first
            if (m_ItemDescTable.Count == 0) // need to build it
            {
                // Filled only when the cache is empty, so it reflects the index at its first
                // access after Init, ordered by cardId.
                foreach (KeyValuePair<int, ItemData> itemKv in m_ItemTable)
                {
                    m_ItemDescTable.Add(itemKv.Key, itemKv.Value.Item);
                }
            }
            return m_ItemDescTable;
        }
    }
    protected SortedList<int, CommanderHeroCardDesc> m_ItemDescTable = new SortedList<int, CommanderHeroCardDesc>();
	
	public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        // Reset alongside the index, otherwise ItemTable would keep returning cards from the
        // previous load.
        m_ItemDescTable.Clear();
        m_tf = new TabTextFile(fileName, fileContent);
		while (m_tf.Next())
		{
			var item = new ItemData { Item = new CommanderHeroCardDesc() };
			var bean = item.Item;
            if (!bean.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;
                continue;
            }
            // For a duplicate cardId the earlier row is kept. The later one is logged, counted in
            // m_ErrorCount and dropped.
            if (m_ItemTable.ContainsKey(bean.GetKey1()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", ToString(), bean.GetKey1(), m_tf.CurrentLine);
                ++m_ErrorCount;
                continue;
            }
            m_ItemTable.Add(bean.GetKey1(), item);

            // In key-only mode the line number is what lets GetConfig parse this row on demand.
            if (m_readKeyOnly)
                item.Line = m_tf.CurrentLine;
            else
                item.ReadAlready = true;
		}
        return true;
    }
	
    public CommanderHeroCardDesc GetConfig(int key)
    {
		ItemData itemData;
		var retVal = m_ItemTable.TryGetValue(key, out itemData);
        // An unknown cardId yields null.
        if (!retVal)
            return null;
        if (itemData.ReadAlready)
            return itemData.Item;

        // read data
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
