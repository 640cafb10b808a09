using System.Collections.Generic;
using Sog;

/// <summary>
/// A single-key table of talent step rows keyed by id. It follows the same loading and lazy-read
/// rules as HeroTalentResonanceMgr.
/// </summary>
class HeroTalentStepsPropMgr :IConfigManager
{
    private static HeroTalentStepsPropMgr _instance;
    private TabTextFile m_tf;

    public static HeroTalentStepsPropMgr Instance
    {
        get
        {
            if(_instance==null)
            {
                lock (syslock)
                {
                    if (_instance==null)
                    {
                        _instance = new HeroTalentStepsPropMgr();
                    }
                }
            }
            return _instance;
        }
    }


    public class ItemData
    {
        public HeroTalentStepsProp Item;
        public int Line;
        public bool ReadAlready = false;
    }

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();
    protected SortedList<int, HeroTalentStepsProp> m_ItemDescTable = new SortedList<int, HeroTalentStepsProp>();
    public SortedList<int, HeroTalentStepsProp> ItemTable
    {
        get
        {
            // Built only while the cache is empty and never rebuilt afterwards. It holds the same
            // item objects as m_ItemTable and does not read pending rows.
            if (m_ItemDescTable.Count== 0)
            {
                foreach (var item in m_ItemTable)
                {
                    m_ItemDescTable.Add(item.Key, item.Value.Item);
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
             itemData.Item = new HeroTalentStepsProp();
             HeroTalentStepsProp task = itemData.Item;

             // A bad or duplicate row is logged, counted and skipped, and Init still returns true.
             if (!task.ReadItem(m_tf, m_readKeyOnly))
             {
                 TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                 ++m_ErrorCount;
             }
             else
             {
                 // The first row with an id wins, and later duplicates are dropped.
                 if (m_ItemTable.ContainsKey(task.GetKey1()))
                 {
                     TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", ToString(), task.GetKey1(), m_tf.CurrentLine);
                     ++m_ErrorCount;
                 }
                 else
                 {
                     m_ItemTable.Add(task.GetKey1(), itemData);
                     if (m_readKeyOnly)
                     {
                         // Line is kept only in key-only mode, and GetConfig seeks to it later.
                         itemData.Line = m_tf.CurrentLine;
                     }
                     else
                     {
                         itemData.ReadAlready = true;
                     }
                 }
             }
        }
        return true; 
    }

    public HeroTalentStepsProp GetConfig(int key)
    {        
        ItemData itemData;
        if (!m_ItemTable.TryGetValue(key,out itemData))
        {
            return null;
        }
       
        if (itemData.ReadAlready)
        {
            return itemData.Item;
        }

            m_tf.SetCurrentLine(itemData.Line);
            // Marked before reading, so a row that fails is not read again.
            itemData.ReadAlready = true;
            if (!itemData.Item.ReadItem(m_tf, false))
            {
                TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                return null;
            }
            return itemData.Item;
    }
    private static readonly object syslock = new object();

}
