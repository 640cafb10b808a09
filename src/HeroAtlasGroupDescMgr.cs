using Sog;
using System.Collections.Generic;

/// <summary>
/// @class HeroAtlasGroupDesc_Mgr
/// @brief HeroAtlasGroupDesc的表格管理类
/// </summary>
class HeroAtlasGroupDescMgr : IConfigManager
{
    /// <summary>
    /// The table has two levels, groupID and then index. The inner SortedList returns a group's
    /// rows by ascending index, so indexes 3, 1, 2 come out as 1, 2, 3.
    /// </summary>
    protected SortedList<int, SortedList<int, HeroAtlasGroupDescMgr.ItemData>> m_ItemTable = new SortedList<int, SortedList<int, HeroAtlasGroupDescMgr.ItemData>>();

    /// <summary>
    /// 获取配置表数据
    /// </summary>
    public SortedList<int, SortedList<int, HeroAtlasGroupDesc>> ItemTable
    {
        // The counts differ while some groups have not been built yet. Each missing group is built
        // through GetGroup, which parses any unread rows.
        get
        {
            if (m_ItemDescTable.Count != m_ItemTable.Count)
            {
                foreach (KeyValuePair<int, SortedList<int, ItemData>> value in m_ItemTable)
                {
                    if (!m_ItemDescTable.ContainsKey(value.Key))
                    {
                        GetGroup(value.Key);
                    }
                }
            }
            return m_ItemDescTable;
        }
    }

    protected SortedList<int, SortedList<int, HeroAtlasGroupDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, HeroAtlasGroupDesc>>();
    private static readonly object syslock = new object();
    private static HeroAtlasGroupDescMgr _instance = null;

    /// <summary>
    /// 配置表管理类单例对象
    /// </summary>
    public static HeroAtlasGroupDescMgr Instance
    {
        get
        {
            if (null == _instance)
            {
                lock (syslock)
                {
                    if (null == _instance)
                    {
                        _instance = new HeroAtlasGroupDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    private TabTextFile m_tf;
    /// <summary>
    /// 初始化配置表管理器
    /// </summary>
    public override bool Init(string fileName, string fileContent)
    {
        // The first unreadable or duplicate row makes Init return false, and rows added before it
        // stay in the table.
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();
        m_tf = new TabTextFile(fileName, fileContent);
        while (m_tf.Next())
        {
            ItemData itemData = new ItemData();
            HeroAtlasGroupDesc pItem = new HeroAtlasGroupDesc();
            itemData.Item = pItem;

            if (!pItem.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }
            // A new groupID gets an empty inner list. For a known one, a repeated index is checked
            // before adding.
            if (!m_ItemTable.ContainsKey(pItem.GetKey1()))
            {
                m_ItemTable.Add(pItem.GetKey1(), new SortedList<int, ItemData>());
            }
            else if (m_ItemTable[pItem.GetKey1()].ContainsKey(pItem.GetKey2()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", ToString(), pItem.GetKey1(), pItem.GetKey2(), m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }
            m_ItemTable[pItem.GetKey1()].Add(pItem.GetKey2(), itemData);

            if (m_readKeyOnly)
            {
                itemData.Line = m_tf.CurrentLine;
            }
            else
            {
                itemData.ReadAlready = true;
            }
        }
        return true;
    }
    /// <summary>
    /// Returns null when either key is unknown. In key-only mode the first call parses the row from
    /// its stored line, and later calls return that same object.
    /// </summary>
    public HeroAtlasGroupDesc GetConfig(int key1, int key2)
    {
        SortedList<int, ItemData> it1;
        m_ItemTable.TryGetValue(key1, out it1);
        if (it1 == null)
        {
            return null;
        }
        ItemData it;
        it1.TryGetValue(key2, out it);
        if (it == null)
        {
            return null;
        }
        if (it.ReadAlready)
        {
            return it.Item;
        }
        m_tf.SetCurrentLine(it.Line);
        // The row is marked before parsing, so it is parsed at most once even if the read fails.
        it.ReadAlready = true;
        if (!it.Item.ReadItem(m_tf, false))
        {
            TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
            return null;
        }
        return it.Item;
    }

    /// <summary>
    /// Builds the whole group, parsing any unread rows, only to count it. Returns 0 for an unknown
    /// groupID.
    /// </summary>
    public int GetCountKey1(int key1)
    {
        int count = 0;
        var group = GetGroup(key1);
        if (group != null)
        {
            count = group.Count;
        }
        return count;
    }

    /// <summary>
    /// Returns null for an unknown groupID. The list is built once and cached, and later calls
    /// return that same instance, so a caller's change to it is seen by every caller.
    /// </summary>
    public SortedList<int, HeroAtlasGroupDesc> GetGroup(int key1)
    {
        SortedList<int, ItemData> it1;
        m_ItemTable.TryGetValue(key1, out it1);
        if (it1 == null)
        {
            return null;
        }
        if (m_ItemDescTable.ContainsKey(key1))
        {
            return m_ItemDescTable[key1];
        }
        SortedList<int, HeroAtlasGroupDesc> sortTab = new SortedList<int, HeroAtlasGroupDesc>();
        foreach (var item1 in it1)
        {
            if (!item1.Value.ReadAlready)
            {
                GetConfig(key1, item1.Key);
            }
            sortTab.Add(item1.Key, item1.Value.Item);
        }
        m_ItemDescTable.Add(key1, sortTab);
        return sortTab;
    }

    /// <summary>
    /// Checks the keys only and never parses the row.
    /// </summary>
    public bool Has(int key1, int key2)
    {
        return m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2);
    }

    public class ItemData
    {
        public int Line;		// 表格数据中有具体数值的行号
        public bool ReadAlready;	// 是否已读该行数据
        public HeroAtlasGroupDesc Item;		// 数据内容
    };	
}
