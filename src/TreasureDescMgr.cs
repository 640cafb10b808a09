using System.Collections.Generic;
using Sog;

/// <summary>
/// Treasure rows keyed by treasureId. A row that fails to read, or repeats a key, is logged,
/// counted in m_ErrorCount and skipped. Init still returns true, and the first row seen for a key
/// is kept.
/// </summary>
class TreasureDescMgr : IConfigManager
{
    private static readonly object syslock = new object();

    private static TreasureDescMgr _instance;

    public static TreasureDescMgr Instance
    {
        get
        {
            if(_instance == null)
            {
                lock( syslock )
                {
                    if(_instance == null)
                    {
                        _instance = new TreasureDescMgr();

                    }
                }
            }
            return _instance;
        }
    }

    public class ItemData
    {
        public TreasureDesc Item;
        public int Line;
        public bool ReadAlready;

    }

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();
    protected SortedList<int, TreasureDesc> m_ItemDescTable = new SortedList<int, TreasureDesc>();
    private TabTextFile m_tf;

    /// <summary>
    /// Filled once, on the first call that finds it empty. It holds the same item objects as
    /// m_ItemTable and does not parse rows loaded with keys only.
    /// </summary>
    public SortedList<int, TreasureDesc> ItemTable
    {
        get
        {
            if(m_ItemDescTable.Count == 0)
            {
                foreach(KeyValuePair<int, ItemData> kv in m_ItemTable)
                {
                    m_ItemDescTable.Add(kv.Key, kv.Value.Item);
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
            ItemData data = new ItemData();
            data.Item = new TreasureDesc();
			TreasureDesc item = data.Item;

            if (!item.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                m_ErrorCount++;
                continue;
            }

            if (m_ItemTable.ContainsKey(item.GetKey1()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", ToString(), item.GetKey1(), m_tf.CurrentLine);
                m_ErrorCount++;
                continue;
            }

            m_ItemTable.Add(item.GetKey1(), data);
            if (m_readKeyOnly)
                data.Line = m_tf.CurrentLine;
            else
                data.ReadAlready = true;
        }

        return true;
    }

    /// <summary>
    /// Returns null for an unknown key or a failed deferred read. The first lookup of a key-only
    /// row parses it from the line saved at load.
    /// </summary>
    public TreasureDesc GetConfig(int key)
    {
        ItemData itemData;
        if (!m_ItemTable.TryGetValue(key, out itemData))
            return null;

        if (itemData.ReadAlready)
            return itemData.Item;

        // Marked before reading, so a failed read is not retried.
        m_tf.SetCurrentLine(itemData.Line);
        itemData.ReadAlready = true;

        if (!itemData.Item.ReadItem(m_tf, false))
        {
            TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
            return null;
        }

        return itemData.Item;
    }

}
