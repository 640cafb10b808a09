using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Singleton table of MainlandSpawnDesc rows keyed by mainlandId. In key-only mode Init stores only
/// keys and line numbers, and GetConfig reads a row in full on first request.
/// </summary>
class MainlandSpawnDescMgr : Sog.IConfigManager
{
    private static readonly object syslock = new object();
    private static MainlandSpawnDescMgr _instance;

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();
    protected SortedList<int, MainlandSpawnDesc> m_ItemDescTable = new SortedList<int, MainlandSpawnDesc>();

    public static MainlandSpawnDescMgr Instance
    {
        get
        {
            if (null == _instance)
            {
                lock (syslock)
                {
                    if (null == _instance)
                    {
                        _instance = new MainlandSpawnDescMgr();
                    }
                }
            }

            return _instance;
        }
    }

    public System.Collections.Generic.SortedList<int, MainlandSpawnDesc> ItemTable
    {
        get
        {
            // Built from m_ItemTable in key order the first time it is used. Init clears it, so it
            // is rebuilt after a reload.
            if (0 == m_ItemDescTable.Count)
            {
                foreach (KeyValuePair<int, ItemData> kv in m_ItemTable)
                {
                    m_ItemDescTable.Add(kv.Key, kv.Value.Item);
                }
            }
            return m_ItemDescTable;
        }
    }

    public class ItemData
    {
        public MainlandSpawnDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    /// <summary>
    /// Kept after Init because rows read lazily later seek back into this file.
    /// </summary>
    private Sog.TabTextFile m_tf;

    public override bool Init(string fileName, string fileContent)
    {
        // Bad rows and repeated mainlandIds are logged, counted in m_ErrorCount and skipped. The
        // first row wins, and Init still returns true.
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();
        m_tf = new Sog.TabTextFile(fileName, fileContent);
        while (m_tf.Next())
        {
            ItemData itemdata = new ItemData();
            itemdata.Item = new MainlandSpawnDesc();
            MainlandSpawnDesc item = itemdata.Item;

            if (!item.ReadItem(m_tf, m_readKeyOnly))
            {
                Sog.TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}",
                    ToString(), m_tf.CurrentLine);
                m_ErrorCount++;
                continue;
            }

            if (m_ItemTable.ContainsKey(item.GetKey1()))
            {
                Sog.TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}",
                    ToString(), item.GetKey1(), m_tf.CurrentLine);
                m_ErrorCount++;
                continue;
            }
            m_ItemTable.Add(item.GetKey1(), itemdata);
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

    public MainlandSpawnDesc GetConfig(int key)
    {
        ItemData itemdata;
        if (!m_ItemTable.TryGetValue(key, out itemdata))
        {
            return null;
        }
        if (itemdata.ReadAlready)
        {
            return itemdata.Item;
        }
        // Seeks back to the stored line. ReadAlready is set before the read, so GetConfig never
        // reads this row from the file again.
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
}
