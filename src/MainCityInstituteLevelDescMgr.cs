using System;
using System.Collections.Generic;
using Sog;

/// <summary>
/// 研究院等级表管理表
/// </summary>
class MainCityInstituteLevelDescMgr : IConfigManager
{
    /// <summary>
    /// 存放实体类对象的容器 - Key:Line, Value: 读取类型
    /// </summary>
    public class ItemData
    {
        public MainCityInstituteLevelDesc Item;
        public int Line;
        public bool ReadAlready = false;
    }

    /// <summary>
    /// Two-level table: rows grouped by key1, then sorted by key2 within each group.
    /// </summary>
    protected SortedList<int /* 对应实体类的_KEY1的字段的C#类型*/, SortedList<int /*对应实体类的_KEY2的字段的C#类型*/, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();
    /// <summary>
    /// Cache of whole groups, filled one key1 at a time by GetGroup.
    /// </summary>
    protected SortedList<int, SortedList<int, MainCityInstituteLevelDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, MainCityInstituteLevelDesc>>();

    /// <summary>
    /// 取得一个tab文件管理器类的实例
    /// </summary>
    private static MainCityInstituteLevelDescMgr _instance = null;
    private static readonly object syslock = new object();

    private TabTextFile m_tf = null;

    public static MainCityInstituteLevelDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                // The lock stops two threads from creating two instances. The inner check covers
                // the thread that waited.
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new MainCityInstituteLevelDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// 解析表
    /// </summary>
    public SortedList<int, SortedList<int, MainCityInstituteLevelDesc>> ItemTable
    {
        get
        {
            // Equal counts mean every group is already cached. Otherwise only the missing groups
            // are built.
            if (m_ItemDescTable.Count != m_ItemTable.Count)
            {
                foreach (var item in m_ItemTable)
                {
                    if (!m_ItemDescTable.ContainsKey(item.Key))
                    {
                        GetGroup(item.Key);
                    }
                }
            }
            return m_ItemDescTable;
        }
    }

    /// <summary>
    /// 初始化方法
    /// </summary>
    public override bool Init(string fileName, string fileContent)
    {
        // The first bad line or duplicate (key1, key2) pair stops loading and returns false. Rows
        // read before it stay in the tables.
        m_ErrorCount = 0;

        m_ItemTable.Clear();
        m_ItemDescTable.Clear();

        // m_tf is kept after loading because GetConfig seeks back into it for rows read key-only.
        m_tf = new TabTextFile(fileName, fileContent);

        while (m_tf.Next())
        {
            ItemData itemData = new ItemData();
            itemData.Item = new MainCityInstituteLevelDesc();

            MainCityInstituteLevelDesc item = itemData.Item;
            if (!item.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;

                return false;
            }

            // A new key1 gets an empty group here. The duplicate check is only needed when the
            // group already exists.
            if (!m_ItemTable.ContainsKey(item.GetKey1()))
            {
                m_ItemTable.Add(item.GetKey1(), new SortedList<int, ItemData>());
            }
            else if (m_ItemTable[item.GetKey1()].ContainsKey(item.GetKey2()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", ToString(), item.GetKey1(), item.GetKey2(), m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }

            m_ItemTable[item.GetKey1()].Add(item.GetKey2(), itemData);

            if (m_readKeyOnly)
            {
                // Key-only mode defers the full read. The line number lets GetConfig find the row
                // later.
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
    /// 通过主键取得实体类对象
    /// </summary>
    /// <param name="key1">第一特征值</param>
    /// <param name="key2">第二特征值</param>
    /// <returns>实体类对象</returns>
    public MainCityInstituteLevelDesc GetConfig(int key1, int key2)
    {
        SortedList<int, ItemData> data;
        // TryGetValue leaves data null on a miss, so an unknown key1 returns null.
        m_ItemTable.TryGetValue(key1, out data);
        if (data == null)
        {
            return null;
        }

        ItemData itemData;
        data.TryGetValue(key2, out itemData);
        if (itemData == null)
        {
            return null;
        }

        if (itemData.ReadAlready)
        {
            return itemData.Item;
        }
        m_tf.SetCurrentLine(itemData.Line);
        // Marked read before parsing, so a line is parsed at most once, even if that read fails.
        itemData.ReadAlready = true;
        if (!itemData.Item.ReadItem(m_tf, false))
        {
            TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
            return null;
        }

        return itemData.Item;
    }

    /// <summary>
    /// 取得按key1进行分组查找时，相同key1的对象的数量
    /// </summary>
    public int GetCountKey1(int key1)
    {
        int ret = 0;
        // Builds and caches the group as a side effect. An unknown key1 counts as 0.
        SortedList<int, MainCityInstituteLevelDesc> data = GetGroup(key1);
        if (data != null)
        {
            ret = data.Count;
        }

        return ret;
    }

    /// <summary>
    /// 取得按key1进行分组查找时，符合条件的对象集合
    /// </summary>
    /// <param name="key1">第一特征值</param>
    /// <returns>匹配搜索条件的对象集合</returns>
    public SortedList<int, MainCityInstituteLevelDesc> GetGroup(int key1)
    {
        SortedList<int, ItemData> data;
        m_ItemTable.TryGetValue(key1, out data);
        if (data == null)
        {
            return null;
        }

        // Each group is built once. Later calls return the same cached list.
        if (m_ItemDescTable.ContainsKey(key1))
        {
            return m_ItemDescTable[key1];
        }

        SortedList<int, MainCityInstituteLevelDesc> items = new SortedList<int, MainCityInstituteLevelDesc>();
        foreach (var item in data)
        {
            // Deferred rows are read before being added to the group.
            if (!item.Value.ReadAlready)
            {
                GetConfig(key1, item.Key);
            }
            items.Add(item.Key, item.Value.Item);
        }

        m_ItemDescTable.Add(key1, items);

        return items;
    }

    /// <summary>
    /// 是否存在这条ID
    /// </summary>
    public bool Has(int key1, int key2)
    {
        // Checks keys only and never parses the row.
        return m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2);
    }
}
