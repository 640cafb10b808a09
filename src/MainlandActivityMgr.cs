using System;
using Sog;
using System.Collections.Generic;
using System.Collections;


/// <summary>
/// Table of MainlandActivity rows keyed by Type, then difficult. In key-only mode Init parses just
/// the keys, and the rest of a row is parsed on its first lookup.
/// </summary>
class MainlandActivityMgr : IConfigManager
{
    #region Singleton 

    private static readonly object syslock = new object();

    private static MainlandActivityMgr _instance;
    public static MainlandActivityMgr Instance
    {
        get
        {
            // The outer test skips the lock once the instance exists. The inner test stops two
            // threads from both constructing one.
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new MainlandActivityMgr();
                    }
                }
            }
            return _instance;
        }
    }

    #endregion

    public class ItemData
    {
        public MainlandActivity Item;
        public int Line;
        public bool ReadAlready;
    }

    /// <summary>
    /// Maps key1 to key2 to a row holder. Init fills it, and Has reads only this table.
    /// </summary>
    protected SortedList<int, SortedList<int, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();
    /// <summary>
    /// Cache of groups built by GetGroup. A group appears here only after all of its rows are fully
    /// read.
    /// </summary>
    protected SortedList<int, SortedList<int, MainlandActivity>> m_ItemDescTable = new SortedList<int, SortedList<int, MainlandActivity>>();
    /// <summary>
    /// Kept after Init because lazy reads seek back into this same file.
    /// </summary>
    private TabTextFile m_tf;

    public SortedList<int, SortedList<int, MainlandActivity>> ItemTable
    {
        get
        {
            // Equal counts mean every group is already cached.
            if (m_ItemDescTable.Count != m_ItemTable.Count)
            {
                foreach (KeyValuePair<int, SortedList<int, MainlandActivityMgr.ItemData>> kv in m_ItemTable)
                {
                    if (!m_ItemDescTable.ContainsKey(kv.Key))
                    {
                        this.GetGroup(kv.Key);
                    }
                }
            }
            return m_ItemDescTable;
        }
    }

    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        // Clearing both tables lets Init run again on new content without leftovers.
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();
        m_tf = new TabTextFile(fileName, fileContent);
        while (m_tf.Next())
        {
            ItemData d = new ItemData();
            d.Item = new MainlandActivity();
            MainlandActivity p = d.Item;
            if (!p.ReadItem(m_tf, m_readKeyOnly))
            {
                Sog.TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", this.ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }
            // A new group is empty, so duplicates need checking only when key1 already exists. For
            // rows (2,1),(2,3),(2,1) the third fails, and Init returns false with the first two
            // kept.
            if (!m_ItemTable.ContainsKey(p.GetKey1()))
            {
                m_ItemTable.Add(p.GetKey1(), new SortedList<int, ItemData>());
            }
            else
            {
                if (m_ItemTable[p.GetKey1()].ContainsKey(p.GetKey2()))
                {
                    Sog.TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", this.ToString(), p.GetKey1(), p.GetKey2(), m_tf.CurrentLine);
                    ++m_ErrorCount;
                    return false;
                }
            }
            m_ItemTable[p.GetKey1()].Add(p.GetKey2(), d);
            if (m_readKeyOnly)
            {
                // Only rows that were not fully read need their line kept for the later seek.
                d.Line = m_tf.CurrentLine;
            }
            else
            {
                d.ReadAlready = true;
            }
        }
        return true;
    }
    /// <summary>
    /// Returns null when either key is absent.
    /// </summary>
    public MainlandActivity GetConfig(int key1, int key2)
    {
        SortedList<int, ItemData> table;
        m_ItemTable.TryGetValue(key1, out table);
        if (table == null)
        {
            return null;
        }
        ItemData it;
        table.TryGetValue(key2, out it);
        if (it == null)
        {
            return null ;
        }
        if (it.ReadAlready)
        {
            return it.Item;
        }
        // All lazy reads share one reader, so it is moved to the row's line before each read.
        m_tf.SetCurrentLine(it.Line);
        it.ReadAlready = true;
        if (!it.Item.ReadItem(m_tf, false))
        {
            Sog.TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", this.ToString(), m_tf.CurrentLine);
            return null;
        }
        return it.Item;
    }

    public int GetCountKey1(int key1)
    {
        int nrt = 0;
        // An unknown key1 gives no group and a count of 0.
        SortedList<int, MainlandActivity> table = this.GetGroup(key1);
        if (table != null)
        {
            nrt = table.Count;
        }
        return nrt;
    }
    public SortedList<int, MainlandActivity> GetGroup(int key1)
    {
        SortedList<int, ItemData> table;
        m_ItemTable.TryGetValue(key1, out table);
        if (table == null)
        {
            return null;
        }
        // This returns the cached list itself, so a caller's changes are seen by later callers.
        if (m_ItemDescTable.ContainsKey(key1))
        {
            return m_ItemDescTable[key1];
        }
        SortedList<int, MainlandActivity> res = new SortedList<int, MainlandActivity>();
        foreach (KeyValuePair<int, ItemData> kv in table)
        {
            // Every row is fully read before the group is cached.
            if (!kv.Value.ReadAlready)
            {
                GetConfig(key1, kv.Key);
            }
            res.Add(kv.Key, kv.Value.Item);
        }
        m_ItemDescTable.Add(key1, res);
        return res;
    }


    /// <summary>
    /// Checks keys only, without reading the rest of the row.
    /// </summary>
    public bool Has(int key1, int key2)
    {
        return m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2);
    }
}
