using Sog;
using System.Collections.Generic;

/// <summary>
/// Equipment prop enhance rows keyed by id. Unreadable and duplicate rows are logged, counted and
/// skipped; the first row with a key wins.
/// </summary>
class HeroEquipPropEnhanceMgr : IConfigManager
{
    /// <summary>
    /// Rows are stored by HeroEquipPropEnhance.GetKey1(). In key-only mode each ItemData also keeps
    /// the line to parse the row from later.
    /// </summary>
    protected SortedList<int, HeroEquipPropEnhanceMgr.ItemData> m_ItemTable = new SortedList<int, HeroEquipPropEnhanceMgr.ItemData>();

    private static readonly object syslock = new object();
    private static HeroEquipPropEnhanceMgr _instance = null;

    /// <summary>
    /// 配置表管理类单例对象
    /// </summary>
    public static HeroEquipPropEnhanceMgr Instance
    {
        // Double-checked lock, so the instance is created once, on first access.
        get
        {
            if (null == _instance)
            {
                lock (syslock)
                {
                    if (null == _instance)
                    {
                        _instance = new HeroEquipPropEnhanceMgr();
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
        // Both tables are cleared first so that a second Init does not mix rows from two files.
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        m_tf = new TabTextFile(fileName, fileContent);
        while (m_tf.Next())
        {
            ItemData itemData = new ItemData();
            HeroEquipPropEnhance pItem = new HeroEquipPropEnhance();
            itemData.Item = pItem;

            if (!pItem.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;
                // Unreadable and duplicate rows are counted and skipped. The first row with a
                // given key wins, and Init still returns true.
                continue;
            }
            else
            {
                if (m_ItemTable.ContainsKey(pItem.GetKey1()))
                {
                    TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", ToString(), pItem.GetKey1(), m_tf.CurrentLine);
                    ++m_ErrorCount;
                    continue;
                }
                m_ItemTable.Add(pItem.GetKey1(), itemData);

                if (m_readKeyOnly)
                {
                    // Line is kept only in key-only mode. Otherwise the row has already been fully
                    // parsed.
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
    public HeroEquipPropEnhance GetConfig(int key)
    {
        ItemData it;
        if (!m_ItemTable.TryGetValue(key, out it))
        {
            return null;
        }
        if (it.ReadAlready)
        {
            return it.Item;
        }
        // Each lazy read moves the one shared m_tf cursor to the stored line.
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

    public class ItemData
    {
        public int Line;		// 表格数据中有具体数值的行号
        public bool ReadAlready;	// 是否已读该行数据
        public HeroEquipPropEnhance Item;		// 数据内容
    };	
}
