using System.Collections.Generic;
using Sog;

/// <summary>
/// Spawn positions keyed by posId alone. Unlike the two-key managers, a bad or duplicate row is
/// logged and skipped rather than ending the load.
/// </summary>
internal class MainlandSpawnPosDescMgr : IConfigManager
{
    public class ItemData
    {
        public MainlandSpawnPosDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    private static readonly object syslock = new object();
    private static MainlandSpawnPosDescMgr _instance;

    public static MainlandSpawnPosDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new MainlandSpawnPosDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    protected SortedList<int, ItemData> m_ItemTable
        = new SortedList<int, ItemData>();

    protected SortedList<int, MainlandSpawnPosDesc> m_ItemDescTable
            =
            new SortedList<int, MainlandSpawnPosDesc>();

    public SortedList<int, MainlandSpawnPosDesc> ItemTable
    {
        get
        {
            // Filled only once, while empty, straight from m_ItemTable without going through
            // GetConfig. In key-only mode, unread rows therefore hold only posId.
            if (m_ItemDescTable.Count == 0)
            {
                foreach (KeyValuePair<int, ItemData> item in m_ItemTable)
                {
                    m_ItemDescTable.Add(item.Key, item.Value.Item);
                }
            }
            return m_ItemDescTable;
        }
    }

    private TabTextFile m_tf;

    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();
        m_tf = new TabTextFile(fileName, fileContent);
        // A duplicate posId keeps the first row. Init returns true however many rows failed, so
        // m_ErrorCount is the only count of them.
        while (m_tf.Next())
        {
            ItemData itemData = new ItemData();
            itemData.Item = new MainlandSpawnPosDesc();
            MainlandSpawnPosDesc item = itemData.Item;
            if (!item.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error(
                    "Failed to init TabManager:{0}, read line error, line: {1}",
                    ToString(), m_tf.CurrentLine);
                m_ErrorCount++;
            }
            else if (m_ItemTable.ContainsKey(item.GetKey1()))
            {
                TraceLog.Error(
                    "Failed to init TabManager:{0}, multi key:{1}, line: {2}",
                    ToString(), item.GetKey1(), m_tf.CurrentLine);
                m_ErrorCount++;
            }
            else
            {
                m_ItemTable.Add(item.GetKey1(), itemData);
                if (m_readKeyOnly)
                {
                    itemData.Line = m_tf.CurrentLine;
                }
                else
                {
                    itemData.ReadAlready = true;
                }
            }
        }
        return true;
    }

    public MainlandSpawnPosDesc GetConfig(int key)
    {
        ItemData itemData;
        if (!m_ItemTable.TryGetValue(key, out itemData))
        {
            return null;
        }
        if (itemData.ReadAlready)
        {
            return itemData.Item;
        }
        // ReadAlready is set before reading, so a row is read at most once, even if that read
        // fails.
        m_tf.SetCurrentLine(itemData.Line);
        itemData.ReadAlready = true;
        if (!itemData.Item.ReadItem(m_tf, false))
        {
            TraceLog.Error(
                    "Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}",
                    ToString(), m_tf.CurrentLine);
            return null;
        }
        return itemData.Item;
    }
}
