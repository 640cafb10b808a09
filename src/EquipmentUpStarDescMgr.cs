using System;
using System.Collections.Generic;
using Sog;

/// <summary>
/// Two-level table of up-star rows, grouped by the row's GetKey1 and ordered by GetKey2. In
/// key-only mode Init records each row's line, and GetConfig reads the row on its first request.
/// </summary>
class EquipmentUpStarDescMgr : IConfigManager
{
    static EquipmentUpStarDescMgr _instance;
    static readonly object syslock = new object();
    public static EquipmentUpStarDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                // The second null check under the lock stops two threads that both saw null from
                // building two instances.
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new EquipmentUpStarDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    protected SortedList<int, SortedList<int, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();
    /// <summary>
    /// Filled only by GetGroup. A key1 is present only after all of its rows have been read.
    /// </summary>
    protected SortedList<int, SortedList<int, EquipmentUpStarDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, EquipmentUpStarDesc>>();
    
    TabTextFile m_tf;
    
    public SortedList<int, SortedList<int, EquipmentUpStarDesc>> ItemTable
    {
        get
        {
            // Unequal counts mean unbuilt groups. Building them reads every remaining row.
            if (m_ItemDescTable.Count != m_ItemTable.Count)
            {
                foreach (var kvp in m_ItemTable)
                {
                    if (!m_ItemDescTable.ContainsKey(kvp.Key))
                    {
                        GetGroup(kvp.Key);
                    }
                }
            }
            return m_ItemDescTable;
        }
    }

 public class ItemData
    {
        public EquipmentUpStarDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        // Cleared so a second Init keeps nothing from the previous file.
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();
        // Kept because lazy reads seek back into this reader.
        m_tf = new TabTextFile(fileName, fileContent);
        while (m_tf.Next())
        {
            var item = new ItemData();
            item.Item = new EquipmentUpStarDesc();
            var tabItem = item.Item;
            if (!tabItem.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(),
                    m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }
            // A duplicate pair ends Init with false, and earlier rows remain in the table.
            if (!m_ItemTable.ContainsKey(tabItem.GetKey1()))
            {
                m_ItemTable.Add(tabItem.GetKey1(), new SortedList<int, ItemData>());
            }
            else if (m_ItemTable[tabItem.GetKey1()].ContainsKey(tabItem.GetKey2()))
            {

                TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", ToString(),
                    tabItem.GetKey1(), tabItem.GetKey2(), m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }
            m_ItemTable[tabItem.GetKey1()].Add(tabItem.GetKey2(), item);

            if (m_readKeyOnly)
            {
                item.Line = m_tf.CurrentLine;
            }
            else
            {
                item.ReadAlready = true;
            }
        }
        return true;
    }

    public EquipmentUpStarDesc GetConfig(int key1, int key2)
    {
        SortedList<int, ItemData> subTable;
        m_ItemTable.TryGetValue(key1, out subTable);
        if (subTable == null)
        {
            return null;
        }
        ItemData item;
        subTable.TryGetValue(key2, out item);
        if (item == null)
        {
            return null;
        }

        if (item.ReadAlready)
        {
            return item.Item;
        }
        else
        {
            // The shared reader must be moved to this row before reading.
            m_tf.SetCurrentLine(item.Line);
            item.ReadAlready = true;
            if (!item.Item.ReadItem(m_tf, false))
            {
                TraceLog.Error(
                    "Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(),
                    m_tf.CurrentLine);
                return null;
            }
            return item.Item;
        }
    }

    public int GetCountKey1(int key1)
    {
        int count = 0;
        SortedList<int, EquipmentUpStarDesc> subTable = GetGroup(key1);
        if (subTable != null)
        {
            count = subTable.Count;
        }
        return count;
    }
    /// <summary>
    /// Returns null for an unknown key1. Otherwise it reads any unread rows and caches the list
    /// until the next Init.
    /// </summary>
    public SortedList<int, EquipmentUpStarDesc> GetGroup(int key1)
    {
        SortedList<int, ItemData> subTable;
        m_ItemTable.TryGetValue(key1, out subTable);
        if (subTable == null)
        {
            return null;
        }
        if (m_ItemDescTable.ContainsKey(key1))
        {
            return m_ItemDescTable[key1];
        }
        var tmpList = new SortedList<int, EquipmentUpStarDesc>();
        foreach (var kvp in subTable)
        {
            if (!kvp.Value.ReadAlready)
            {
                GetConfig(key1, kvp.Key);
            }
            tmpList.Add(kvp.Key, kvp.Value.Item);
        }
        m_ItemDescTable.Add(key1, tmpList);
        return tmpList;
    }
    
    /// <summary>
    /// Checks keys only, without reading rows.
    /// </summary>
    public bool Has(int key1, int key2)
    {
        return m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2);
    }
}
