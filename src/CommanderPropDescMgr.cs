using System;
using System.Collections;
using System.Collections.Generic;
using Sog;


/*表名：CommanderPropDesc
主键信息要公开 供外部使用，不要隐藏
 * commanderId  level  addProps:Array(record) 
Key2生成器 commanderId  level
*/

internal class CommanderPropDescMgr : IConfigManager
{
    private static readonly object syslock = new object();

    private static CommanderPropDescMgr _instance;

    private TabTextFile m_tf;

    public static CommanderPropDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new CommanderPropDescMgr();
                    }
                }
            }

            return _instance;
        }
    }

    public class ItemData
    {
        public CommanderPropDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    /// <summary>
    /// Two-level index: commanderId, then level. The same level may appear under different
    /// commanders; only a repeated pair counts as a duplicate.
    /// </summary>
    protected SortedList<int, SortedList<int, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();
    public SortedList<int, SortedList<int, CommanderPropDesc>> ItemTable
	{
        get
        {
            // A count mismatch means some commander's group is not built yet. Each missing group
            // is built through GetGroup, which fully reads its rows.
            if (m_ItemDescTable.Count != m_ItemTable.Count)
            {
                foreach (KeyValuePair<int, SortedList<int, ItemData>> itemKv in m_ItemTable)
                {
                    if (!m_ItemDescTable.ContainsKey(itemKv.Key))
                        GetGroup(itemKv.Key);
                }
            }
            return m_ItemDescTable;
        }
    }
    protected SortedList<int, SortedList<int, CommanderPropDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, CommanderPropDesc>>();
	
	public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        // Cleared with the index so groups cached from a previous load are not returned.
        m_ItemDescTable.Clear();
        m_tf = new TabTextFile(fileName, fileContent);
		while (m_tf.Next())
		{
            var item = new ItemData { Item = new CommanderPropDesc() };
            CommanderPropDesc bean = item.Item;
            // Unlike the single-key tables, the first bad or duplicate row stops Init with false,
            // leaving only the rows before it indexed.
            if (!bean.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }
             
            if (!m_ItemTable.ContainsKey(bean.GetKey1()))
            {
                m_ItemTable.Add(bean.GetKey1(), new SortedList<int, ItemData>());
            }
            else if (m_ItemTable[bean.GetKey1()].ContainsKey(bean.GetKey2()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", ToString(), bean.GetKey1(), bean.GetKey2(), m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }
            m_ItemTable[bean.GetKey1()].Add(bean.GetKey2(), item);

            if (m_readKeyOnly)
                item.Line = m_tf.CurrentLine;
            else
                item.ReadAlready = true;
            
            
		}
        return true;
    }
	
    public CommanderPropDesc GetConfig(int key1, int key2)
    {
		SortedList<int, ItemData> itemGrp;

        // SortedList.TryGetValue sets the out value to null when the key is missing, so the null
        // test covers unknown keys.
        m_ItemTable.TryGetValue(key1, out itemGrp);
        if (itemGrp == null)
        {
            return null;
        }

        ItemData itemData;
        itemGrp.TryGetValue(key2, out itemData);
        if (itemData == null)
        {
            return null;
        }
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

	/// <summary>
	/// Returns 0 for an unknown commander. Counting builds the group, so every row under it is
	/// fully read.
	/// </summary>
	public int GetCountKey1(int key1)
	{
	int c = 0;
	var g = GetGroup(key1);
        if(g != null)
            c = g.Count;
	return c;
    }


	/// <summary>
	/// Returns null for an unknown commander. The first call reads all rows of the group and caches
	/// the list, and later calls return that same list. For commander 101 with levels 1, 2 and 3,
	/// the list holds three entries keyed 1, 2 and 3.
	/// </summary>
	public SortedList<int, CommanderPropDesc> GetGroup(int key1)
    {
		SortedList<int, ItemData> itemGrp;
        m_ItemTable.TryGetValue(key1, out itemGrp);

		if(itemGrp == null)
		{
			return null;
		}

		// check from static cache first
        if (m_ItemDescTable.ContainsKey(key1))
            return m_ItemDescTable[key1];
    
		// build and save to static cache
		var retGrp = new SortedList<int, CommanderPropDesc>();
		foreach (KeyValuePair<int, ItemData> itemPr in itemGrp)
		{
			if (!itemPr.Value.ReadAlready)
				GetConfig(key1, itemPr.Key);
            // The list holds the same objects GetConfig returns, so group and single lookups share
            // instances.
            retGrp.Add(itemPr.Key, itemPr.Value.Item);
        }
        m_ItemDescTable.Add(key1, retGrp);
		
        return retGrp;
    }

    /// <summary>
    /// Checks keys only; the row is not read.
    /// </summary>
    public bool Has(int key1, int key2)
    {
        return m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2);
    }
}
