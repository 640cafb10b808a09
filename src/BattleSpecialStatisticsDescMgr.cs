//-----------------------------------------------------------------------------
// AUTO GEN BY "TabToCSharpSortedList"
//-----------------------------------------------------------------------------
using System.Collections.Generic;
using System;
using Sog;

//表头如下：
//HeroId	idx	recordID	type	param1	param2	param3	param4	param5	param6
//人物id	序号	表id	类型	数值1	数值2	数值3	数值4	数值5	数值6
internal class BattleSpecialStatisticsDescMgr : IConfigManager
{
    /// <summary>
    /// Rows grouped by HeroId, then by idx. Each entry keeps its file line for a later full read.
    /// </summary>
    protected SortedList<int, SortedList<int, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();
    /// <summary>
    /// Cache of fully read groups, one per HeroId. GetGroup fills it and Init clears it.
    /// </summary>
    protected SortedList<int, SortedList<int, BattleSpecialStatisticsDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, BattleSpecialStatisticsDesc>>();
    private static object syslock = new object();
    private static BattleSpecialStatisticsDescMgr _instance = null;
    /// <summary>
    /// Kept after Init because lazy reads seek back into it. The next Init replaces it.
    /// </summary>
    private TabTextFile m_tf;

    public static BattleSpecialStatisticsDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new BattleSpecialStatisticsDescMgr();
                    }
                }
            }
            return _instance;
        }
    }
    
    public class ItemData
    {
        public BattleSpecialStatisticsDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    public SortedList<int, SortedList<int, BattleSpecialStatisticsDesc>> ItemTable
    {
        get
        {
            // The counts differ while some HeroId group is not yet cached. Building that group
            // reads all of its rows.
            if( m_ItemDescTable.Count != m_ItemTable.Count)
            {
                foreach(var itr in m_ItemTable)
                {
                    if(!m_ItemDescTable.ContainsKey(itr.Key))
                    {
                        GetGroup(itr.Key);
                    }
                }
            }
            return m_ItemDescTable;
        }
    }

    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();

        m_tf = new TabTextFile(fileName, fileContent);
        while (m_tf.Next())
        {
            ItemData itemData = new ItemData();
            itemData.Item = new BattleSpecialStatisticsDesc();
            BattleSpecialStatisticsDesc ins = itemData.Item;

            // A read error or a repeated (HeroId, idx) pair makes Init return false at once,
            // keeping only the rows read so far.
            if (!ins.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }
            if (!m_ItemTable.ContainsKey(ins.GetKey1()))
            {
                m_ItemTable.Add(ins.GetKey1(), new SortedList<int, ItemData>());
            }
            else if (m_ItemTable[ins.GetKey1()].ContainsKey(ins.GetKey2()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", ToString(), ins.GetKey1(), ins.GetKey2(), m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }
            m_ItemTable[ins.GetKey1()].Add(ins.GetKey2(), itemData);

            // In key-only mode the line is saved for GetConfig. Otherwise the row is already
            // complete.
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
    public BattleSpecialStatisticsDesc GetConfig(int key1, int key2)
    {
        SortedList<int, ItemData> itemDataTable;
        m_ItemTable.TryGetValue(key1, out itemDataTable);
        // Returns null when either HeroId or idx is unknown.
        if (itemDataTable == null) return null;

        ItemData itemData;
        itemDataTable.TryGetValue(key2, out itemData);
        if (itemData == null) return null;
        if (itemData.ReadAlready)
            return itemData.Item;
        // Seeks the shared reader to the saved line, which moves it for every other caller too.
        m_tf.SetCurrentLine(itemData.Line);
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
        int n = 0;
        // An unknown HeroId gives 0. A known one has its whole group read and cached.
        SortedList<int, BattleSpecialStatisticsDesc> itemDataTable = GetGroup(key1);
        if (null != itemDataTable)
        {
            n = itemDataTable.Count;
        }
        return n;
    }
    public SortedList<int, BattleSpecialStatisticsDesc> GetGroup(int key1)
    {
        SortedList<int, ItemData> itemDataTable;
        m_ItemTable.TryGetValue(key1, out itemDataTable);
        if (null == itemDataTable) return null;

        // Returns the cached list itself, so changes made by a caller persist.
        if (m_ItemDescTable.ContainsKey(key1))
        {
            return m_ItemDescTable[key1];
        }

        // Example: idx 0, 1 and 2 under HeroId 10 give a list keyed 0, 1, 2, in key order.
        SortedList<int, BattleSpecialStatisticsDesc> erray = new SortedList<int, BattleSpecialStatisticsDesc>();
        foreach (KeyValuePair<int, ItemData> itr in itemDataTable)
        {
            if (!itr.Value.ReadAlready)
            {
                GetConfig(key1, itr.Key);
            }
            erray.Add(itr.Key, itr.Value.Item);
        }
        m_ItemDescTable.Add(key1, erray);

        return erray;
    }
    public bool Has(int key1, int key2)
    {
        // Checks keys only; no row is read.
        return (m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2));
    }
    // GEN BY 1KeyTabTemplate datamgr    , 1keyMgrメソッドを追加する場所
}
