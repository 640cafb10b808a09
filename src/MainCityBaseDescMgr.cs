using System;
using System.Collections.Generic;
using Sog;

/// <summary>
/// 主城基础管理表
/// </summary>
class MainCityBaseDescMgr : IConfigManager
{
    /// <summary>
    /// 存放实体类对象的容器 - Key:Line, Value: 读取类型
    /// </summary>
    public class ItemData
    {
        public MainCityBaseDesc Item;
        public int Line;
        public bool ReadAlready = false;
    }

    /// <summary>
    /// Outer key is building Id and inner key is level, both sorted ascending. Rows (101,1),
    /// (101,2), (102,1) give group 101 with two levels and group 102 with one.
    /// </summary>
    protected SortedList<int /* 对应实体类的_KEY1的字段的C#类型*/, SortedList<int /*对应实体类的_KEY2的字段的C#类型*/, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();
    /// <summary>
    /// Cache of whole groups, filled one Id at a time by GetGroup.
    /// </summary>
    protected SortedList<int, SortedList<int, MainCityBaseDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, MainCityBaseDesc>>();

    /// <summary>
    /// 取得一个tab文件管理器类的实例
    /// </summary>
    private static MainCityBaseDescMgr _instance = null;
    private static readonly object syslock = new object();

    private TabTextFile m_tf = null;

    public static MainCityBaseDescMgr Instance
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
                        _instance = new MainCityBaseDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// 解析表
    /// </summary>
    public SortedList<int, SortedList<int, MainCityBaseDesc>> ItemTable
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
        // The first bad line or duplicate (Id, level) pair stops loading and returns false. Rows
        // read before it stay in the tables.
        m_ErrorCount = 0;

        m_ItemTable.Clear();
        m_ItemDescTable.Clear();

        m_tf = new TabTextFile(fileName, fileContent);

        while (m_tf.Next())
        {
            ItemData itemData = new ItemData();
            itemData.Item = new MainCityBaseDesc();

            MainCityBaseDesc item = itemData.Item;
            if (!item.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;

                return false;
            }

            // A new Id gets an empty group here. The duplicate check is only needed when the group
            // already exists.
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
    public MainCityBaseDesc GetConfig(int key1, int key2)
    {
        SortedList<int, ItemData> data;
        // TryGetValue leaves data null on a miss, so an unknown Id returns null.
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
        // Builds and caches the group as a side effect. An unknown Id counts as 0.
        SortedList<int, MainCityBaseDesc> data = GetGroup(key1);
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
    public SortedList<int, MainCityBaseDesc> GetGroup(int key1)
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

        SortedList<int, MainCityBaseDesc> items = new SortedList<int, MainCityBaseDesc>();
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
