using System;
using System.Collections.Generic;
using Sog;

/// <summary>
/// Holds spawn-group rows indexed by groupId, then index. In key-only mode a row's other columns
/// are read from m_tf on its first request.
/// </summary>
internal class MainlandSpawnGroupDescMgr : IConfigManager
{
    /// <summary>
    /// Line is set only in key-only mode. ReadAlready marks Item as fully read.
    /// </summary>
    public class ItemData
    {
        public MainlandSpawnGroupDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    private static readonly object syslock = new object();
    private static MainlandSpawnGroupDescMgr _instance;

    /// <summary>
    /// The double-checked lock ensures only one instance is created, even on a first access from
    /// two threads.
    /// </summary>
    public static MainlandSpawnGroupDescMgr Instance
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
                            new MainlandSpawnGroupDescMgr();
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
    /// Cache of groups already built by GetGroup. A groupId appears here only after all its rows
    /// were read.
    /// </summary>
    protected SortedList<int, SortedList<int, MainlandSpawnGroupDesc>>
        m_ItemDescTable =
            new SortedList<int, SortedList<int, MainlandSpawnGroupDesc>>();

    public SortedList<int, SortedList<int, MainlandSpawnGroupDesc>> ItemTable
    {
        get
        {
            // Unequal counts mean some groups are not cached yet. For example, with 3 groups and 1
            // cached, GetGroup builds the other 2.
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
        // The first unreadable or duplicate row stops loading and returns false. The rows added
        // before it stay in the table.
        while (m_tf.Next())
        {
            ItemData itemData = new ItemData();
            itemData.Item = new MainlandSpawnGroupDesc();
            MainlandSpawnGroupDesc item = itemData.Item;
            if (!item.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error(
                    "Failed to init TabManager:{0}, read line error, line: {1}",
                    ToString(), m_tf.CurrentLine);
                m_ErrorCount++;
                return false;
            }
            // A new groupId gets an empty inner list. A known groupId fails only if its index is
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

    public MainlandSpawnGroupDesc GetConfig(int key1, int key2)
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
        // ReadAlready is set before reading, so a row is read at most once. Later calls return
        // Item without rereading.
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

    public int GetCountKey1(int key1)
    {
        int ret = 0;
        SortedList<int, MainlandSpawnGroupDesc> group = GetGroup(key1);
        if (group != null)
        {
            ret = group.Count;
        }
        return ret;
    }

    /// <summary>
    /// Builds and caches a group on first request, reading every unread row in it. Returns null for
    /// an unknown groupId.
    /// </summary>
    public SortedList<int, MainlandSpawnGroupDesc> GetGroup(int key1)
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
        SortedList<int, MainlandSpawnGroupDesc> sortedList =
            new SortedList<int, MainlandSpawnGroupDesc>();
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
