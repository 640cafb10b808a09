using System.Collections;
using System.Collections.Generic;
using Sog;

/// <summary>
/// Keyed by monsterPropId. Each entry either holds a fully read row or the line number to parse
/// when it is first requested.
/// </summary>
class MonsterPropDescMgr : IConfigManager
{
    public class ItemData
    {
        public MonsterPropDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();
    protected SortedList<int, MonsterPropDesc> m_ItemDescTable = new SortedList<int, MonsterPropDesc>();

    /// <summary>
    /// Copied from m_ItemTable the first time it is non-empty, then returned as is until Init
    /// clears it. Deferred rows show only monsterPropId.
    /// </summary>
    public SortedList<int, MonsterPropDesc> ItemTable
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
    private static MonsterPropDescMgr _instance = null;
    private TabTextFile m_tf;
    /// <summary>
    /// The lock is taken only while the instance is still null. The second check inside it stops a
    /// duplicate construction.
    /// </summary>
    public static MonsterPropDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new MonsterPropDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Both tables are emptied before reading. Unreadable rows and repeated keys are logged,
    /// counted and dropped with the first row kept, and the result is always true.
    /// </summary>
    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();
        // Held after Init because deferred rows are read back from it by line.
        m_tf = new TabTextFile(fileName, fileContent);
        while (m_tf.Next())
        {
            ItemData data = new ItemData();
            data.Item = new MonsterPropDesc();
            MonsterPropDesc item = data.Item;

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
    /// Null for a missing key. The flag is set before the parse, so each saved line is read at most
    /// once.
    /// </summary>
    public MonsterPropDesc GetConfig(int key)
    {
        ItemData data;
        if (!m_ItemTable.TryGetValue(key, out data))
        {
            return null;
        }

        if (data.ReadAlready)
        {
            MonsterPropDesc item = data.Item;
            return item;
        }
        else
        {
            m_tf.SetCurrentLine(data.Line);
            data.ReadAlready = true;
            MonsterPropDesc item = data.Item;
            if (!item.ReadItem(m_tf, false))
            {
                TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", this.ToString(), m_tf.CurrentLine);
                return null;
            }
            return item;
        }
    }
}
