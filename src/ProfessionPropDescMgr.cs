using System;
using System.Collections;
using System.Collections.Generic;
using Sog;

class ProfessionPropDescMgr : IConfigManager
{
    public class ItemData
    {
        public ProfessionPropDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    /// <summary>
    /// Rows grouped by type (key1), then by id (key2).
    /// </summary>
    protected SortedList<int, SortedList<int, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();
    protected SortedList<int, SortedList<int, ProfessionPropDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, ProfessionPropDesc>>();

    public SortedList<int, SortedList<int, ProfessionPropDesc>> ItemTable
    {
        get
        {
            // Groups enter m_ItemDescTable only through GetGroup, which adds only key1 values
            // present in m_ItemTable, so unequal counts mean some group is still uncached. Filling
            // them parses every deferred row in those groups.
            if (m_ItemDescTable.Count != m_ItemTable.Count)
            {
                foreach (var kvp in m_ItemTable)
                {
                    if (!m_ItemDescTable.ContainsKey(kvp.Key))
                        GetGroup(kvp.Key);
                }
            }
            return m_ItemDescTable;
        }
    }
    private static readonly object syslock = new object();
    private static ProfessionPropDescMgr _instance = null;
    private TabTextFile m_tf;
    public static ProfessionPropDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new ProfessionPropDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Unlike the single-key managers, the first unreadable row or repeated (type, id) pair stops
    /// loading and returns false. Rows read before it stay in the table.
    /// </summary>
    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();
        m_tf = new TabTextFile(fileName, fileContent);
        while (m_tf.Next())
        {
            ItemData data = new ItemData();
            data.Item = new ProfessionPropDesc();
            ProfessionPropDesc item = data.Item;

            if (!item.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", this.ToString(), m_tf.CurrentLine);
                m_ErrorCount++;
                return false;
            }

            // A newly added key1 cannot hold a duplicate, so only an existing group needs the key2
            // check.
            if (!m_ItemTable.ContainsKey(item.GetKey1()))
            {
                m_ItemTable.Add(item.GetKey1(), new SortedList<int, ItemData>());
            }
            else if (m_ItemTable[item.GetKey1()].ContainsKey(item.GetKey2()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", this.ToString(), item.GetKey1(), item.GetKey2(), m_tf.CurrentLine);
                m_ErrorCount++;
                return false;
            }
            m_ItemTable[item.GetKey1()].Add(item.GetKey2(), data);
            if (m_readKeyOnly)
            {
                data.Line = m_tf.CurrentLine;
            }
            else
            {
                data.ReadAlready = true;
            }
        }
        return true;
    }

    /// <summary>
    /// TryGetValue leaves the out value null on a miss, so the null checks cover both unknown keys.
    /// A deferred row is parsed once, on first request.
    /// </summary>
    public ProfessionPropDesc GetConfig(int key1, int key2)
    {
        SortedList<int, ItemData> subTable;
        m_ItemTable.TryGetValue(key1, out subTable);
        if (subTable == null)
        {
            return null;
        }

        ItemData data;
        subTable.TryGetValue(key2, out data);
        if (data == null)
        {
            return null;
        }

        if (data.ReadAlready)
        {
            ProfessionPropDesc item = data.Item;
            return item;
        }
        else
        {
            m_tf.SetCurrentLine(data.Line);
            data.ReadAlready = true;
            ProfessionPropDesc item = data.Item;
            if (!item.ReadItem(m_tf, false))
            {
                TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", this.ToString(), m_tf.CurrentLine);
                return null;
            }
            return item;
        }
    }
    /// <summary>
    /// Builds and caches the whole group, parsing any deferred rows, just to count them. Returns 0
    /// for an unknown key1.
    /// </summary>
    public int GetCountKey1(int key1)
    {
        int count = 0;
        SortedList<int, ProfessionPropDesc> list1 = GetGroup(key1);
        if (list1 != null)
        {
            count = list1.Count;
        }
        return count;
    }

    /// <summary>
    /// Cached per key1, so later calls return the same list instance with the rows as they were at
    /// first build.
    /// </summary>
    public SortedList<int, ProfessionPropDesc> GetGroup(int key1)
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

        SortedList<int, ProfessionPropDesc> res = new SortedList<int, ProfessionPropDesc>();
        foreach (var o in subTable)
        {
            if(!o.Value.ReadAlready)
                GetConfig(key1, o.Key);
            res.Add(o.Key, o.Value.Item);
        }
        m_ItemDescTable.Add(key1, res);
        return res;
    }

    /// <summary>
    /// Checks keys only and never parses a row.
    /// </summary>
    public bool Has(int key1, int key2)
    {
        return m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2);
    }
}
