using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Singleton table of MainlandPosGroupDesc rows under a two-level key: id, then side.
/// m_ItemDescTable caches fully read groups by id.
/// </summary>
class MainlandPosGroupDescMgr : Sog.IConfigManager
{
    private static readonly object syslock = new object();
    private static MainlandPosGroupDescMgr _instance;
    protected SortedList<int, SortedList<int, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();
    protected SortedList<int, SortedList<int, MainlandPosGroupDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, MainlandPosGroupDesc>>();

    public static MainlandPosGroupDescMgr Instance
    {
        get
        {
            if (null == _instance)
            {
                lock (syslock)
                {
                    if (null == _instance)
                    {
                        _instance = new MainlandPosGroupDescMgr();
                    }
                }
            }

            return _instance;
        }
    }

    public System.Collections.Generic.SortedList<int, System.Collections.Generic.SortedList<int, MainlandPosGroupDesc>> ItemTable
    {
        get
        {
            // The counts differ while some ids have no cached group yet. Only those ids are built,
            // through GetGroup, which also reads any unread rows.
            if (m_ItemDescTable.Count != m_ItemTable.Count)
            {
                foreach (KeyValuePair<int, SortedList<int, ItemData>> kv in m_ItemTable)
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

    public class ItemData
    {
        public MainlandPosGroupDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    private Sog.TabTextFile m_tf;

    /// <summary>
    /// Unlike the single-key tables, a bad row or a repeated (id, side) pair ends Init with false.
    /// The rows read so far stay in the tables.
    /// </summary>
    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();
        m_tf = new Sog.TabTextFile(fileName, fileContent);
        while (m_tf.Next())
        {
            ItemData itemdata = new ItemData();
            itemdata.Item = new MainlandPosGroupDesc();
            MainlandPosGroupDesc item = itemdata.Item;

            if (!item.ReadItem(m_tf, m_readKeyOnly))
            {
                Sog.TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}",
                    ToString(), m_tf.CurrentLine);
                m_ErrorCount++;
                return false;
            }
            // The first row for an id creates its inner list. After that, a repeat can only be a
            // duplicate side of an existing id.
            if (!m_ItemTable.ContainsKey(item.GetKey1()))
            {
                m_ItemTable.Add(item.GetKey1(), new SortedList<int, ItemData>());
            }
            else if (m_ItemTable[item.GetKey1()].ContainsKey(item.GetKey2()))
            {
                Sog.TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}",
                    ToString(), item.GetKey1(), item.GetKey2(), m_tf.CurrentLine);
                m_ErrorCount++;
                return false;
            }
            m_ItemTable[item.GetKey1()].Add(item.GetKey2(), itemdata);
            // The line number is stored only when the row will be read in full later.
            if (m_readKeyOnly)
            {
                itemdata.Line = m_tf.CurrentLine;
            }
            else
            {
                itemdata.ReadAlready = true;
            }
        }
        return true;
    }
    public MainlandPosGroupDesc GetConfig(int key1, int key2)
    {
        SortedList<int, ItemData> info1;
        // TryGetValue leaves info1 null when the id is missing, so null here means an unknown key.
        m_ItemTable.TryGetValue(key1, out info1);

        if (null == info1)
        {
            return null;
        }

        ItemData itemdata;
        info1.TryGetValue(key2, out itemdata);

        if (null == itemdata)
        {
            return null;
        }

        if (itemdata.ReadAlready)
        {
            return itemdata.Item;
        }

        // Seeks back to the stored line. The row is marked as read before the read, so it is read
        // from the file at most once.
        m_tf.SetCurrentLine(itemdata.Line);
        itemdata.ReadAlready = true;
        if (!itemdata.Item.ReadItem(m_tf, false))
        {
            Sog.TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}",
                ToString(), m_tf.CurrentLine);
            return null;
        }
        return itemdata.Item;
    }

    /// <summary>
    /// Returns the number of sides for an id, or 0 for an unknown id. As a side effect it reads and
    /// caches the whole group.
    /// </summary>
    public int GetCountKey1(int key1)
    {
        int count = 0;
        SortedList<int, MainlandPosGroupDesc> result = this.GetGroup(key1);
        if (result != null)
        {
            count = result.Count;
        }
        return count;
    }

    /// <summary>
    /// Returns the cached group for an id. On the first call it builds the group, fully reading
    /// each unread row. Returns null for an unknown id, and later calls return the same list.
    /// </summary>
    public SortedList<int, MainlandPosGroupDesc> GetGroup(int key1)
    {
        SortedList<int, ItemData> info1;
        m_ItemTable.TryGetValue(key1, out info1);
        if (null == info1)
        {
            return null;
        }
        if (m_ItemDescTable.ContainsKey(key1))
        {
            return m_ItemDescTable[key1];
        }
        SortedList<int, MainlandPosGroupDesc> rlt = new SortedList<int, MainlandPosGroupDesc>();
        foreach (KeyValuePair<int, ItemData> kv2 in info1)
        {
            if (!kv2.Value.ReadAlready)
            {
                this.GetConfig(key1, kv2.Key);
            }
            rlt.Add(kv2.Key, kv2.Value.Item);
        }
        m_ItemDescTable.Add(key1, rlt);
        return rlt;
    }

    /// <summary>
    /// Checks the keys only and never reads the row.
    /// </summary>
    public bool Has(int key1, int key2)
    {
        bool flag = m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2);
        return flag;
    }
}
