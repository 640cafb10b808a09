//-----------------------------------------------------------------------------
// AUTO GEN BY "TabToCSharpOneKeySortedList"
//-----------------------------------------------------------------------------
using System.Collections.Generic;
using Sog;

//表头如下：
//id	layerId	factionalAdv
//地图唯一id	layerId	阵营优势
internal class CampaignMapDescMgr : IConfigManager
{
    /// <summary>
    /// One row per map id. When an id repeats, the first row with it is kept.
    /// </summary>
    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();
    protected SortedList<int, CampaignMapDesc> m_ItemDescTable = new SortedList<int, CampaignMapDesc>();
    private static object syslock = new object();
    private static CampaignMapDescMgr _instance = null;
    private TabTextFile m_tf;

    public static CampaignMapDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new CampaignMapDescMgr();
                    }
                }
            }
            return _instance;
        }
    }
    
    public class ItemData
    {
        public CampaignMapDesc Item;
        public int Line;
        public bool ReadAlready;
    }
    public SortedList<int, CampaignMapDesc> ItemTable
    {
        get
        {
            // Built once from the key table when empty. Init clears it, so the next access
            // rebuilds it.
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
            itemData.Item = new CampaignMapDesc();
            CampaignMapDesc ins = itemData.Item;

            // A bad row or a repeated id is logged, counted and skipped. Init still returns true,
            // so errors show only in m_ErrorCount and the log.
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

                // In key-only mode the line is kept for a later GetConfig read.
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
    public CampaignMapDesc GetConfig(int key)
    {
        ItemData itemData;
        // An unknown id gives null.
        if (!m_ItemTable.TryGetValue(key, out itemData)) return null;
        if (itemData.ReadAlready)
            return itemData.Item;
        // Seeks the shared reader, which every lazy read in this manager uses, to the saved line.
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
