//-----------------------------------------------------------------------------
// AUTO GEN BY "TabToCSharpOneKeySortedList"
//-----------------------------------------------------------------------------
using System.Collections.Generic;
using Sog;

//表头如下：
//firstHeroId	monsterId	featureId	propId	posX	posZ
//首战英雄ID	CampaignGameLogic.txt中人物表id	模型差异id	属性差异id	纵深（服务端）	横宽（服务端）
internal class BattleSummonFirstHeroMgr : IConfigManager
{
    /// <summary>
    /// One row per firstHeroId. When an id repeats, the first row with it is kept.
    /// </summary>
    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();
    protected SortedList<int, BattleSummonFirstHero> m_ItemDescTable = new SortedList<int, BattleSummonFirstHero>();
    private static object syslock = new object();
    private static BattleSummonFirstHeroMgr _instance = null;
    private TabTextFile m_tf;

    public static BattleSummonFirstHeroMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new BattleSummonFirstHeroMgr();
                    }
                }
            }
            return _instance;
        }
    }
    
    public class ItemData
    {
        public BattleSummonFirstHero Item;
        public int Line;
        public bool ReadAlready;
    }
    public SortedList<int, BattleSummonFirstHero> ItemTable
    {
        get
        {
            // Filled only when empty, so it is built once after each Init and later reads return
            // the same list.
            if(m_ItemDescTable.Count == 0)
            {
                foreach(var itr in m_ItemTable)
                {
                    m_ItemDescTable.Add(itr.Key, itr.Value.Item);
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
            ItemData itemData = new ItemData();
            itemData.Item = new BattleSummonFirstHero();
            BattleSummonFirstHero ins = itemData.Item;

            // Unlike the two-key tables, a bad row or a repeated firstHeroId is logged, counted
            // and skipped, and Init still returns true.
            if (!ins.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;
            }
            else if (m_ItemTable.ContainsKey(ins.GetKey1()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", ToString(), ins.GetKey1(), m_tf.CurrentLine);
                ++m_ErrorCount;
            }
            else
            {
                m_ItemTable.Add(ins.GetKey1(), itemData);

                // In key-only mode the line is stored so GetConfig can read the rest later.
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
    public BattleSummonFirstHero GetConfig(int key)
    {
        ItemData itemData;
        // An unknown id gives null.
        if (!m_ItemTable.TryGetValue(key, out itemData)) return null;
        if (itemData.ReadAlready)
            return itemData.Item;
        // Seeks the shared reader to the saved line. The next Init replaces that reader.
        m_tf.SetCurrentLine(itemData.Line);
        itemData.ReadAlready = true;
        if (!itemData.Item.ReadItem(m_tf, false))
        {
            TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
            return null;
        }
        return itemData.Item;
    }
    // GEN BY 1KeyTabTemplate datamgr    , 1keyMgrメソッドを追加する場所
}
