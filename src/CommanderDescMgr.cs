using System;
using System.Collections;
using System.Collections.Generic;
using Sog;


/*表名：CommanderDesc
主键信息要公开 供外部使用，不要隐藏
 * id  * heroDescId  type  idx  quality  maxLv  defaultLv  lvCode  heroSkillPoolId  slotCount  unlockSlotLvList  unlockSlotPoolList  commanderSkill:Array(record) 
Key1生成器 id */

internal class CommanderDescMgr : IConfigManager
{
    private static readonly object syslock = new object();

    private static CommanderDescMgr _instance;

    /// <summary>
    /// Kept after Init because GetConfig rereads rows from it by their recorded line. A new Init
    /// replaces it, so stored Line values only match the file they came from.
    /// </summary>
    private TabTextFile m_tf;

    public static CommanderDescMgr Instance
    {
        get
        {
            // The unlocked check skips the lock once the instance exists. The second check inside
            // the lock stops two racing threads from each creating one.
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new CommanderDescMgr();
                    }
                }
            }

            return _instance;
        }
    }

    public class ItemData
    {
        public CommanderDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();
    public SortedList<int, CommanderDesc> ItemTable
	{
        get
        {
            // check from static cache first
            if (m_ItemDescTable.Count == 0) // need to build it
            {
                // Built once, on the first read that finds the cache empty, in ascending id order.
                foreach (KeyValuePair<int, ItemData> itemKv in m_ItemTable)
                {
                    m_ItemDescTable.Add(itemKv.Key, itemKv.Value.Item);
                }
            }
            return m_ItemDescTable;
        }
    }
    protected SortedList<int, CommanderDesc> m_ItemDescTable = new SortedList<int, CommanderDesc>();
	
	public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        // Cleared with the index so a reload does not keep handing out the previous file's objects
        // from the ItemTable cache.
        m_ItemDescTable.Clear();
        m_tf = new TabTextFile(fileName, fileContent);
		while (m_tf.Next())
		{
			var item = new ItemData { Item = new CommanderDesc() };
			var bean = item.Item;
            if (!bean.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;
                continue;
            }
            // On a duplicate id the first row stays. Later ones are logged, counted and skipped,
            // and Init still returns true.
            if (m_ItemTable.ContainsKey(bean.GetKey1()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", ToString(), bean.GetKey1(), m_tf.CurrentLine);
                ++m_ErrorCount;
                continue;
            }
            m_ItemTable.Add(bean.GetKey1(), item);

            // In key-only mode only the id was parsed, so the line is recorded for GetConfig to
            // read the rest later.
            if (m_readKeyOnly)
                item.Line = m_tf.CurrentLine;
            else
                item.ReadAlready = true;
		}
        return true;
    }
	
    public CommanderDesc GetConfig(int key)
    {
		ItemData itemData;
		var retVal = m_ItemTable.TryGetValue(key, out itemData);
        // Unknown ids return null.
        if (!retVal)
            return null;
        if (itemData.ReadAlready)
            return itemData.Item;

        // read data
        m_tf.SetCurrentLine(itemData.Line);
        itemData.ReadAlready = true;
		if (!itemData.Item.ReadItem(m_tf, false))
		{
            TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
			return null;
		}
        return itemData.Item;
    }

}
