using System;
using System.Collections.Generic;
using Sog;

/// <summary>
/// Two-level table of intensify rows. key1 is intensifyCode and key2 is equipmentLv. With
/// m_readKeyOnly set, Init reads only the keys, and a row is read in full the first time it is
/// requested.
/// </summary>
class EquipmentIntensifyDescMgr : IConfigManager
{
    static EquipmentIntensifyDescMgr _instance;
    static readonly object syslock = new object();
    public static EquipmentIntensifyDescMgr Instance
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
                        _instance = new EquipmentIntensifyDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Holds every row, whether read or not.
    /// </summary>
    protected SortedList<int, SortedList<int, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();
    /// <summary>
    /// Cache filled only by GetGroup. A key1 appears here only after all of its rows have been
    /// read.
    /// </summary>
    protected SortedList<int, SortedList<int, EquipmentIntensifyDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, EquipmentIntensifyDesc>>();
    
    TabTextFile m_tf;
    
    public SortedList<int, SortedList<int, EquipmentIntensifyDesc>> ItemTable
    {
        get
        {
            // Unequal counts mean some groups were never built. Building them forces every
            // remaining row to be read.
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
        public EquipmentIntensifyDesc Item;
        /// <summary>
        /// The row to seek back to. It is set only when Init ran in key-only mode.
        /// </summary>
        public int Line;
        public bool ReadAlready;
    }

    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        // Both tables are cleared so a second Init keeps no rows or cached groups from the
        // previous file.
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();
        // Kept after Init because lazy reads seek back into this same reader.
        m_tf = new TabTextFile(fileName, fileContent);
        while (m_tf.Next())
        {
            var item = new ItemData();
            item.Item = new EquipmentIntensifyDesc();
            var tabItem = item.Item;
            if (!tabItem.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(),
                    m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }
            // A new group is empty, so only an existing key1 can hold a duplicate. A duplicate
            // pair ends Init with false and leaves earlier rows in the table.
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

    public EquipmentIntensifyDesc GetConfig(int key1, int key2)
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
            // The reader is shared, so it is moved to this row's line before reading.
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

    /// <summary>
    /// Returns 0 for an unknown key1. Otherwise it builds the group, which reads all of its rows.
    /// </summary>
    public int GetCountKey1(int key1)
    {
        int count = 0;
        SortedList<int, EquipmentIntensifyDesc> subTable = GetGroup(key1);
        if (subTable != null)
        {
            count = subTable.Count;
        }
        return count;
    }
    /// <summary>
    /// Returns the rows of key1 in ascending key2 order, for example levels 1, 2, 3, or null for an
    /// unknown key1. The list stays cached until the next Init.
    /// </summary>
    public SortedList<int, EquipmentIntensifyDesc> GetGroup(int key1)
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
        var tmpList = new SortedList<int, EquipmentIntensifyDesc>();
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
    /// Checks keys only and never triggers a row read.
    /// </summary>
    public bool Has(int key1, int key2)
    {
        return m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2);
    }
}

class EquipmentIntensifyDesc
{
    public int intensifyCode { get; protected set; }
    public static readonly string _KEY_intensifyCode = "intensifyCode";
    public int equipmentLv { get; protected set; }
    public static readonly string _KEY_equipmentLv = "equipmentLv";
    public int upNeedExp { get; protected set; }
    public static readonly string _KEY_upNeedExp = "upNeedExp";
    public int upNeedGoldRate { get; protected set; }
    public static readonly string _KEY_upNeedGoldRate = "upNeedGoldRate";
    public int skillLv { get; protected set; }
    public static readonly string _KEY_skillLv = "skillLv";


    public EquipmentIntensifyDesc()
    {
    }
    
    public int GetKey1()
    {
        return intensifyCode;
    }

    public int GetKey2()
    { 
        return equipmentLv;
    }

    /// <summary>
    /// Both keys are read before the key-only return because the manager files each row by that
    /// pair.
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        intensifyCode = txf.Get<int>(_KEY_intensifyCode);
        equipmentLv = txf.Get<int>(_KEY_equipmentLv);
        if (readKeyOnly)
        {
            return true;
        }

        upNeedExp = txf.Get<int>(_KEY_upNeedExp);
        upNeedGoldRate = txf.Get<int>(_KEY_upNeedGoldRate);
        skillLv = txf.Get<int>(_KEY_skillLv);
        return true;
    }
}
