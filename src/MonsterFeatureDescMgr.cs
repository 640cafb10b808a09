using System.Collections;
using System.Collections.Generic;
using Sog;

class MonsterFeatureDescMgr : IConfigManager
{
    /// <summary>
    /// Per-row slot. Line is the text line to seek back to for a deferred parse. ReadAlready tells
    /// whether Item holds every column or only its key.
    /// </summary>
    public class ItemData
    {
        public MonsterFeatureDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();
    protected SortedList<int, MonsterFeatureDesc> m_ItemDescTable = new SortedList<int, MonsterFeatureDesc>();

    /// <summary>
    /// Built from m_ItemTable on first use and cached until Init clears it. In key-only mode, rows
    /// not yet fetched through GetConfig appear here holding only their key.
    /// </summary>
    public SortedList<int, MonsterFeatureDesc> ItemTable
    {
        get
        {
            if (m_ItemDescTable.Count == 0)
            {
                foreach (var kvp in m_ItemTable)
                {
                    m_ItemDescTable.Add(kvp.Key, kvp.Value.Item);
                }
            }
            return m_ItemDescTable;
        }
    }
    private static readonly object syslock = new object();
    private static MonsterFeatureDescMgr _instance = null;
    private TabTextFile m_tf;
    /// <summary>
    /// Double-checked lock. The outer test skips locking once the instance exists, and the inner
    /// test stops two threads from both constructing it.
    /// </summary>
    public static MonsterFeatureDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new MonsterFeatureDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// A row that fails to read or repeats an earlier key is logged, counted in m_ErrorCount and
    /// skipped, so the first row for a key wins. The method still returns true.
    /// </summary>
    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();
        // Kept in a field because GetConfig seeks back into it for deferred rows.
        m_tf = new TabTextFile(fileName, fileContent);
        while (m_tf.Next())
        {
            ItemData data = new ItemData();
            data.Item = new MonsterFeatureDesc();
            MonsterFeatureDesc item = data.Item;

            if (!item.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", this.ToString(), m_tf.CurrentLine);
                m_ErrorCount++;
            }
            else if (m_ItemTable.ContainsKey(item.GetKey1()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", this.ToString(), item.GetKey1(), m_tf.CurrentLine);
                m_ErrorCount++;
            }
            else
            {
                m_ItemTable.Add(item.GetKey1(), data);
                if (m_readKeyOnly)
                {
                    data.Line = m_tf.CurrentLine;
                }
                else
                {
                    data.ReadAlready = true;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Returns null for an unknown key. A deferred row is parsed on first request, and the flag is
    /// set before the read, so the line is never parsed twice.
    /// </summary>
    public MonsterFeatureDesc GetConfig(int key)
    {
        ItemData data;
        if (!m_ItemTable.TryGetValue(key, out data))
        {
            return null;
        }

        if (data.ReadAlready)
        {
            MonsterFeatureDesc item = data.Item;
            return item;
        }
        else
        {
            m_tf.SetCurrentLine(data.Line);
            data.ReadAlready = true;
            MonsterFeatureDesc item = data.Item;
            if (!item.ReadItem(m_tf, false))
            {
                TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", this.ToString(), m_tf.CurrentLine);
                return null;
            }
            return item;
        }
    }
}
