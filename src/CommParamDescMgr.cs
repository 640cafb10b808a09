using System.Collections;
using System.Collections.Generic;
using Sog;


/*表名：CommParamDesc
主键信息要公开 供外部使用，不要隐藏
 * id  value 
Key1生成器 id */

internal class CommParamDescMgr : IConfigManager
{
    private static readonly object syslock = new object();

    private static CommParamDescMgr _instance;

    /// <summary>
    /// Retained so GetConfig can seek to a stored line and parse the rest of a row later.
    /// </summary>
    private TabTextFile m_tf;

    public static CommParamDescMgr Instance
    {
        get
        {
            // Created lazily under syslock. Checking before and after taking the lock yields only
            // one instance, with no locking on later reads.
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new CommParamDescMgr();
                    }
                }
            }

            return _instance;
        }
    }

    public class ItemData
    {
        public CommParamDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();
    public SortedList<int, CommParamDesc> ItemTable
	{
        get
        {
            // check from static cache first
            if (m_ItemDescTable.Count == 0) // need to build it
            {
                // Copied from the index only when the cache is empty, keyed and sorted by id.
                foreach (KeyValuePair<int, ItemData> itemKv in m_ItemTable)
                {
                    m_ItemDescTable.Add(itemKv.Key, itemKv.Value.Item);
                }
            }
            return m_ItemDescTable;
        }
    }
    protected SortedList<int, CommParamDesc> m_ItemDescTable = new SortedList<int, CommParamDesc>();
	
	public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        // Must be cleared with m_ItemTable, otherwise the cached ItemTable would outlive a reload.
        m_ItemDescTable.Clear();
        m_tf = new TabTextFile(fileName, fileContent);
		while (m_tf.Next())
		{
			var item = new ItemData { Item = new CommParamDesc() };
			var bean = item.Item;
            if (!bean.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;
                continue;
            }
            // A repeated id keeps its first row. Later rows are logged and counted, and Init still
            // returns true, so m_ErrorCount is the only sign of them.
            if (m_ItemTable.ContainsKey(bean.GetKey1()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", ToString(), bean.GetKey1(), m_tf.CurrentLine);
                ++m_ErrorCount;
                continue;
            }
            m_ItemTable.Add(bean.GetKey1(), item);

            // Key-only mode stores the line so the full read happens on the first GetConfig.
            if (m_readKeyOnly)
                item.Line = m_tf.CurrentLine;
            else
                item.ReadAlready = true;
		}
        return true;
    }
	
    public CommParamDesc GetConfig(int key)
    {
		ItemData itemData;
		var retVal = m_ItemTable.TryGetValue(key, out itemData);
        // A missing id returns null.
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
