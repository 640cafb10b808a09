using System.Collections.Generic;


//MainlandTDDesc配置管理，从文件"MainlandTDDesc.txt"初始化
class MainlandTDDescMgr : Sog.IConfigManager
{
    // 静态实例 （单例注册）
    private static MainlandTDDescMgr _instance;
    /// <summary>
    /// Guards only the first creation of the shared instance; after that, Instance reads the field
    /// without locking.
    /// </summary>
    private static readonly object syslock = new object();         //用于lock

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int, ItemData>();
    protected SortedList<int, MainlandTDDesc> m_ItemDescTable = new SortedList<int, MainlandTDDesc>();
    Sog.TabTextFile m_tf;

    public class ItemData
    {
        public MainlandTDDesc Item;      //item内容
        public int Line;                        //内容在文本的行数
        public bool ReadAlready;                //内容已经从文本读出？
    }
    public static MainlandTDDescMgr Instance 
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                { 
                    if (_instance == null)
                        _instance = new MainlandTDDescMgr();
                }
            }
            return _instance;
        }
    }

    public SortedList<int, MainlandTDDesc> ItemTable
    {
        get
        {
            // Filled only while empty. After Init clears it, the next access rebuilds it from
            // m_ItemTable in key order.
            if (m_ItemDescTable.Count == 0)
            {
                foreach (KeyValuePair<int, ItemData> data in m_ItemTable)
                {
                    m_ItemDescTable.Add(data.Key, data.Value.Item);
                }
            }
            return m_ItemDescTable;
        }
    }

    //从文本初始化
    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();
        m_tf = new Sog.TabTextFile(fileName, fileContent);
        while (m_tf.Next())
        {
            ItemData item = new ItemData();
            item.Item = new MainlandTDDesc();
            MainlandTDDesc tmp = item.Item;
            // A row that fails to read, or repeats a mainlandId, is logged, counted in
            // m_ErrorCount and skipped. The first row with a given key wins.
            if (!tmp.ReadItem(m_tf, m_readKeyOnly))
            {
                Sog.TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                m_ErrorCount++;
                continue;
            }
            else if (m_ItemTable.ContainsKey(tmp.GetKey1()))
            {
                Sog.TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", ToString(), tmp.GetKey1(), m_tf.CurrentLine);
                m_ErrorCount++;
                continue;
            }
            m_ItemTable.Add(tmp.GetKey1(), item);
            if (m_readKeyOnly)
            {
                // Kept so GetConfig can move the shared reader back to this row on the first
                // lookup.
                item.Line = m_tf.CurrentLine;
            }
            else
            {
                item.ReadAlready = true;
            }
        }

        // Returns true even when rows were skipped.
        return true;
    }
    /// <summary>
    /// 取得配置
    /// </summary>
    public MainlandTDDesc GetConfig(int key)
    {

        ItemData p;
        if (!m_ItemTable.TryGetValue(key, out p))
            return null;
        if (p.ReadAlready)
            return p.Item;
        
        //从文本初始化Item
        m_tf.SetCurrentLine(p.Line);
        // Set before reading, so a row whose read fails is not read again; later calls return the
        // item as it stands.
        p.ReadAlready = true;
        if (!p.Item.ReadItem(m_tf, false))
        {
            Sog.TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
            return null;
        }

        return p.Item;
    }
}
