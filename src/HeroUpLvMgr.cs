using System.Collections.Generic;
using Sog;

/// <summary>
/// 配置文件管理类
/// </summary>
class HeroUpLvMgr : IConfigManager
{
    /// <summary>
    /// 存放实体类对象的容器 - Key:Line, Value: 读取类型
    /// </summary>
    public class ItemData
    {
        /// <summary>
        /// Item is always allocated. In key-only mode only lv is filled until GetConfig reads the
        /// row at Line.
        /// </summary>
        public HeroUpLv Item;
        public int Line;
        public bool ReadAlready = false;
    }

    /// <summary>
    /// Keyed by lv. Each lv is stored once, and later rows with the same lv are logged and dropped.
    /// </summary>
    protected SortedList<int /* 对应实体类的_KEY1的字段的C#类型*/, ItemData> m_ItemTable = new SortedList<int, ItemData>();
    protected SortedList<int /* 对应实体类的_KEY1的字段的C#类型*/, HeroUpLv> m_ItemDescTable = new SortedList<int, HeroUpLv>();

    /// <summary>
    /// 取得一个tab文件管理器类的实例
    /// </summary>
    private static HeroUpLvMgr _instance = null;
    private static readonly object syslock = new object();

    private TabTextFile m_tf = null;

    public static HeroUpLvMgr Instance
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
                        _instance = new HeroUpLvMgr();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// 解析表
    /// </summary>
    public SortedList<int/* 对应实体类的C#类型*/, HeroUpLv> ItemTable
    {
        get
        {
            // Built only while empty. Init clears it, so the next access rebuilds it from the new
            // table.
            if (m_ItemDescTable.Count == 0)
            {
                foreach (var item in m_ItemTable)
                {
                    m_ItemDescTable.Add(item.Key, item.Value.Item);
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
        // Bad lines and duplicate keys are logged and counted in m_ErrorCount, but loading goes
        // on, so Init always returns true.
        m_ErrorCount = 0;

        m_ItemTable.Clear();
        m_ItemDescTable.Clear();

        // m_tf is kept after loading because GetConfig seeks back into it for rows read key-only.
        m_tf = new TabTextFile(fileName, fileContent);

        while (m_tf.Next())
        {
            ItemData itemData = new ItemData();
            itemData.Item = new HeroUpLv();

            HeroUpLv item = itemData.Item;
            if (!item.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;

                continue;
            }

            // The first row with a given lv wins.
            if (m_ItemTable.ContainsKey(item.GetKey1()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", ToString(), item.GetKey1(), m_tf.CurrentLine);
                ++m_ErrorCount;
            }
            else
            {
                m_ItemTable.Add(item.GetKey1(), itemData);
                // Key-only mode defers the full read. The line number lets GetConfig find the row
                // later.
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

    /// <summary>
    /// 通过主键取得实体类对象
    /// </summary>
    /// <param name="key">主键</param>
    /// <returns>实体类对象</returns>
    public HeroUpLv GetConfig(int key)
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

}
