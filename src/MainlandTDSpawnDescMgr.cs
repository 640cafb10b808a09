using System.Collections.Generic;


//MainlandTDSpawnDesc配置管理，从文件"MainlandTDSpawnDesc.txt"初始化
class MainlandTDSpawnDescMgr : Sog.IConfigManager
{
    // 静态实例 （单例注册）
    private static MainlandTDSpawnDescMgr _instance;
    private static readonly object syslock = new object();         //用于lock

    /// <summary>
    /// Two levels: spawnIdId, then wave within it. Both levels stay sorted in ascending order.
    /// </summary>
    protected SortedList<int, SortedList<int, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();
    protected SortedList<int, SortedList<int, MainlandTDSpawnDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, MainlandTDSpawnDesc>>();
    Sog.TabTextFile m_tf;

    public class ItemData
    {
        public MainlandTDSpawnDesc Item;      //item内容
        public int Line;                        //内容在文本的行数
        public bool ReadAlready;                //内容已经从文本读出？
    }
    public static MainlandTDSpawnDescMgr Instance 
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                { 
                    if (_instance == null)
                        _instance = new MainlandTDSpawnDescMgr();
                }
            }
            return _instance;
        }
    }

    public SortedList<int, SortedList<int, MainlandTDSpawnDesc>> ItemTable
    {
        get
        {
            // The counts match only once every key1 has a cached group. GetGroup builds the
            // missing groups and reads any unread rows.
            if (m_ItemDescTable.Count != m_ItemTable.Count)
            {
                foreach (var data in m_ItemTable)
                {
                    if (!m_ItemDescTable.ContainsKey(data.Key))
                    {
                        GetGroup(data.Key);
                    }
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
            item.Item = new MainlandTDSpawnDesc();
            MainlandTDSpawnDesc tmp = item.Item;
            // Unlike the single-key tables, a bad row or a repeated (spawnIdId, wave) pair stops
            // Init with false, keeping the rows read so far.
            if (!tmp.ReadItem(m_tf, m_readKeyOnly))
            {
                Sog.TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                m_ErrorCount++;
                return false;
            }
            else if (!m_ItemTable.ContainsKey(tmp.GetKey1()))
            {
                // A newly created group cannot hold this wave yet, so the duplicate check is
                // needed only for an existing group.
                m_ItemTable.Add(tmp.GetKey1(), new SortedList<int, ItemData>());
            }
            else if (m_ItemTable[tmp.GetKey1()].ContainsKey(tmp.GetKey2()))
            {
                Sog.TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", ToString(), tmp.GetKey1(), tmp.GetKey2(), m_tf.CurrentLine);
                m_ErrorCount++;
                return false;
            }

            m_ItemTable[tmp.GetKey1()].Add(tmp.GetKey2(), item);
            if (m_readKeyOnly)
            {
                item.Line = m_tf.CurrentLine;
            }
            else
            {
                item.ReadAlready = true;
            }
        }

        return true;
    }
    /// <summary>
    /// 取得配置
    /// </summary>
    public MainlandTDSpawnDesc GetConfig(int key1, int key2)
    {
        SortedList<int, ItemData> category;
        // TryGetValue leaves the out value null on a miss, so the null checks cover unknown keys.
        m_ItemTable.TryGetValue(key1, out category);
        if(category == null)
            return null;

        ItemData p;
        category.TryGetValue(key2, out p);
        if (p == null)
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

    public int GetCountKey1(int key1)
    {
        int ret = 0;
        // Counting goes through GetGroup, so it reads every row of the group. An unknown key1
        // gives 0.
        SortedList<int, MainlandTDSpawnDesc> category = GetGroup(key1);
        if(category != null)
        {
            ret = category.Count;
        }

        return ret;
    }

    public SortedList<int, MainlandTDSpawnDesc> GetGroup(int key1)
    {
        SortedList<int, ItemData> category;
        m_ItemTable.TryGetValue(key1, out category);
        if (category == null)
            return null;

        // Cached per key1, so later calls return the same list instance.
        if (m_ItemDescTable.ContainsKey(key1))
            return m_ItemDescTable[key1];

        SortedList<int, MainlandTDSpawnDesc> ret = new SortedList<int, MainlandTDSpawnDesc>();

        foreach(var data in category)
        {
            if(!data.Value.ReadAlready)
            {
                GetConfig(key1, data.Key);
            }
            ret.Add(data.Key, data.Value.Item);
        }

        m_ItemDescTable.Add(key1, ret);
        return ret;
    }
    public bool Has(int key1, int key2)
    {
        return m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2);
    }
}
