using System.Collections;
using System.Collections.Generic;
using Sog;

/// <summary>
/// Keyed by groupId. Rows are either read in full during Init or, in key-only mode, parsed from
/// their saved line on first GetConfig.
/// </summary>
class MonsterGroupDescMgr : IConfigManager
{
    public class ItemData
    {
        public MonsterGroupDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();
    protected SortedList<int, MonsterGroupDesc> m_ItemDescTable = new SortedList<int, MonsterGroupDesc>();

    /// <summary>
    /// Filled once from m_ItemTable and reused until Init clears it. Rows still deferred appear
    /// with only groupId set and monsterId all zeros.
    /// </summary>
    public SortedList<int, MonsterGroupDesc> ItemTable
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
    private static MonsterGroupDescMgr _instance = null;
    private TabTextFile m_tf;
    /// <summary>
    /// The outer null test avoids taking the lock once created. The inner test stops a second
    /// construction when two threads race.
    /// </summary>
    public static MonsterGroupDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new MonsterGroupDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Clears both tables first so a reload cannot mix old and new rows. A bad row or repeated
    /// groupId is logged and skipped, and Init still returns true.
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
            data.Item = new MonsterGroupDesc();
            MonsterGroupDesc item = data.Item;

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
    /// Returns null when the key is absent. ReadAlready is set before parsing, so a saved line is
    /// read at most once.
    /// </summary>
    public MonsterGroupDesc GetConfig(int key)
    {
        ItemData data;
        if (!m_ItemTable.TryGetValue(key, out data))
        {
            return null;
        }

        if (data.ReadAlready)
        {
            MonsterGroupDesc item = data.Item;
            return item;
        }
        else
        {
            m_tf.SetCurrentLine(data.Line);
            data.ReadAlready = true;
            MonsterGroupDesc item = data.Item;
            if (!item.ReadItem(m_tf, false))
            {
                TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", this.ToString(), m_tf.CurrentLine);
                return null;
            }
            return item;
        }
    }
}
