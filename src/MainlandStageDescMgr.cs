using System;
using System.Collections.Generic;
using Sog;

/// <summary>
/// Stage rows indexed by mainlandId, then stage. This uses the same lazy-read scheme as the
/// spawn-group manager.
/// </summary>
internal class MainlandStageDescMgr : IConfigManager
{
    /// <summary>
    /// Line is set only in key-only mode. ReadAlready marks Item as fully read.
    /// </summary>
    public class ItemData
    {
        public MainlandStageDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    private static readonly object syslock = new object();
    private static MainlandStageDescMgr _instance;

    /// <summary>
    /// The double-checked lock ensures only one instance is created, even on a first access from
    /// two threads.
    /// </summary>
    public static MainlandStageDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance =
                            new MainlandStageDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    protected SortedList<int, SortedList<int, ItemData>> m_ItemTable
        =
        new SortedList<int, SortedList<int, ItemData>>();

    /// <summary>
    /// Cache filled by GetGroup. A mainlandId appears here only after all its stages were read.
    /// </summary>
    protected SortedList<int, SortedList<int, MainlandStageDesc>>
        m_ItemDescTable =
            new SortedList<int, SortedList<int, MainlandStageDesc>>();

    public SortedList<int, SortedList<int, MainlandStageDesc>> ItemTable
    {
        get
        {
            // Unequal counts mean some groups are uncached. For example, 4 mainlands with 2 cached
            // makes GetGroup build the other 2.
            if (m_ItemDescTable.Count != m_ItemTable.Count)
            {
                foreach (KeyValuePair<int, SortedList<int, ItemData>> item in
                    m_ItemTable)
                {
                    if (!m_ItemDescTable.ContainsKey(item.Key))
                    {
                        GetGroup(item.Key);
                    }
                }
            }
            return m_ItemDescTable;
        }
    }

    /// <summary>
    /// Kept after Init so that lazy reads can move its cursor back to a stored line.
    /// </summary>
    private TabTextFile m_tf;

    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();
        m_tf = new TabTextFile(fileName, fileContent);
        // The first unreadable or duplicate row ends loading with false. Rows already added stay
        // in the table.
        while (m_tf.Next())
        {
            ItemData itemData = new ItemData();
            itemData.Item = new MainlandStageDesc();
            MainlandStageDesc item = itemData.Item;
            if (!item.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error(
                    "Failed to init TabManager:{0}, read line error, line: {1}",
                    ToString(), m_tf.CurrentLine);
                m_ErrorCount++;
                return false;
            }
            // A new mainlandId gets an empty inner list. A known one fails only if its stage is
            // already taken.
            if (!m_ItemTable.ContainsKey(item.GetKey1()))
            {
                m_ItemTable.Add(item.GetKey1(),
                    new SortedList<int, ItemData>());
            }
            else if (m_ItemTable[item.GetKey1()].ContainsKey(item.GetKey2()))
            {
                TraceLog.Error(
                    "Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}",
                    ToString(), item.GetKey1(), item.GetKey2(),
                    m_tf.CurrentLine);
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

    public MainlandStageDesc GetConfig(int key1, int key2)
    {
        SortedList<int, ItemData> item;
        m_ItemTable.TryGetValue(key1, out item);
        if (item == null)
        {
            return null;
        }
        ItemData ret;
        item.TryGetValue(key2, out ret);
        if (ret == null)
        {
            return null;
        }
        if (ret.ReadAlready)
        {
            return ret.Item;
        }
        // Marked read before the read, so a row is read at most once. Later calls return Item as
        // it stands.
        m_tf.SetCurrentLine(ret.Line);
        ret.ReadAlready = true;
        if (!ret.Item.ReadItem(m_tf, false))
        {
            TraceLog.Error(
                "Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}",
                ToString(), m_tf.CurrentLine);
            return null;
        }
        return ret.Item;
    }

    /// <summary>
    /// Returns 0 for an unknown mainlandId. It forces a full read of that group.
    /// </summary>
    public int GetCountKey1(int key1)
    {
        int ret = 0;
        SortedList<int, MainlandStageDesc> group = GetGroup(key1);
        if (group != null)
        {
            ret = group.Count;
        }
        return ret;
    }

    /// <summary>
    /// Builds and caches the group on first request. Returns null for an unknown mainlandId.
    /// </summary>
    public SortedList<int, MainlandStageDesc> GetGroup(int key1)
    {
        SortedList<int, ItemData> item;
        m_ItemTable.TryGetValue(key1, out item);
        if (item == null)
        {
            return null;
        }
        if (m_ItemDescTable.ContainsKey(key1))
        {
            return m_ItemDescTable[key1];
        }
        SortedList<int, MainlandStageDesc> sortedList =
            new SortedList<int, MainlandStageDesc>();
        foreach (KeyValuePair<int, ItemData> item2 in item)
        {
            if (!item2.Value.ReadAlready)
            {
                GetConfig(key1, item2.Key);
            }
            // Item is added even when GetConfig returned null for it.
            sortedList.Add(item2.Key, item2.Value.Item);
        }
        m_ItemDescTable.Add(key1, sortedList);
        return sortedList;
    }

    /// <summary>
    /// Checks keys only, so it never triggers a row read.
    /// </summary>
    public bool Has(int key1, int key2)
    {
        return m_ItemTable.ContainsKey(key1) &&
               m_ItemTable[key1].ContainsKey(key2);
    }
}
