using System.Collections.Generic;
using Sog;

internal class HeroPhantomDescMgr  : IConfigManager
{
    public class ItemData
    {
        public HeroPhantomDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    private static readonly object syslock = new object();        // 同步锁 

    private static HeroPhantomDescMgr _instance = null;
    public static HeroPhantomDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new HeroPhantomDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    protected SortedList<int, SortedList<int, ItemData>> m_ItemTable = new SortedList<int , SortedList<int, ItemData >>();
    protected SortedList<int, SortedList<int, HeroPhantomDesc>> m_ItemDescTable
        = new SortedList<int, SortedList<int, HeroPhantomDesc>>();
    public SortedList<int, SortedList<int, HeroPhantomDesc>> ItemTable
    {
        get
        {
            // Rebuilds only when some level still has no cached group. GetGroup adds each group it
            // builds to m_ItemDescTable.
            if (m_ItemDescTable.Count != m_ItemTable.Count)
            {
                foreach (var each in m_ItemTable)
                {
                    if (!m_ItemDescTable.ContainsKey(each.Key))
                    {
                        GetGroup(each.Key);
                    }
                }
            }
        	return m_ItemDescTable;
        }
    }

    private TabTextFile m_tf = null;
    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();

        m_tf = new TabTextFile(fileName, fileContent);
        var isOk = false;
        while (m_tf.Next())
        {
            var IT = new ItemData();

            IT.Item = new HeroPhantomDesc();
            var item = IT.Item;

            isOk = item.ReadItem(m_tf, m_readKeyOnly);
            if (!isOk)
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;
                // Unlike the single-key tables, the first unreadable or duplicate row stops Init
                // and returns false. Rows indexed before it stay in the table.
                return false;
            }
            // Rows are grouped by level (key1) and then by heroDescId (key2). A level's group is
            // created on its first row, so the duplicate check only runs for levels already seen.
            if (!m_ItemTable.ContainsKey(item.GetKey1()))
            {
                m_ItemTable.Add(item.GetKey1(), new SortedList<int, ItemData>());
            }
            else if (m_ItemTable[item.GetKey1()].ContainsKey(item.GetKey2()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}",
                ToString(), item.GetKey1(), item.GetKey2(), m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }

            m_ItemTable[item.GetKey1()].Add(item.GetKey2(), IT);
            if (m_readKeyOnly)
            {
                IT.Line = m_tf.CurrentLine;
            }
            else
            {
                IT.ReadAlready = true;
            }
        }

        return true;
    }

    public HeroPhantomDesc GetConfig(int key1,int key2)
    {
        SortedList<int, ItemData> IT1;
        // For a missing key, TryGetValue leaves IT1 null, so the null check covers an unknown
        // level.
        m_ItemTable.TryGetValue(key1, out IT1);
        if (IT1 == null)
        {
            return null;
        }

        ItemData IT2;
        IT1.TryGetValue(key2, out IT2);
        if (IT2 == null)
        {
            return null;
        }
 
       if (IT2.ReadAlready)
       {
           return IT2.Item;
       }
        
       m_tf.SetCurrentLine(IT2.Line);

       IT2.ReadAlready = true;
       var isOk = IT2.Item.ReadItem(m_tf, false);
       if (!isOk)
       {
           TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
           return null;
       }
        return IT2.Item;
    }

    /// <summary>
    /// Builds and caches the whole group for key1 as a side effect, reading every row of that
    /// level. Returns 0 for an unknown level.
    /// </summary>
    public int GetCountKey1(int key1)
    {
        int res = 0;
        SortedList<int, HeroPhantomDesc> IT1 = GetGroup(key1);
        if (IT1 != null)
        {
            res = IT1.Count;
        }
        return res;
    }

    public SortedList<int, HeroPhantomDesc> GetGroup(int key1)
    {
        SortedList<int, ItemData> IT= null;
        m_ItemTable.TryGetValue(key1, out IT);
        if (IT == null)
            return null;

        // Groups are cached per level, so rows are only read in full on the first call for each
        // level.
        if (m_ItemDescTable.ContainsKey(key1))
        {
            return m_ItemDescTable[key1];
        }

        var group = new SortedList<int, HeroPhantomDesc>();
        foreach (var each in IT)
        {
            // Rows not yet read in full are read before being added, so the cached group never
            // holds key-only items.
            if (!each.Value.ReadAlready)
            {
                GetConfig(key1, each.Key);
            }
            group.Add(each.Key, each.Value.Item);
        }
        m_ItemDescTable.Add(key1, group);
        return group;
    }

    /// <summary>
    /// Checks the index only and never reads a row body.
    /// </summary>
    public bool Has(int key1, int key2)
    {
        return m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2);
    }
}

internal class HeroPhantomDesc
{
    public static readonly string _KEY_level = @"level";
    public static readonly string _KEY_heroDescId = @"heroDescId";
    public static readonly string _KEY_monsterId = @"monsterId";
    public static readonly string _KEY_featureId = @"featureId";
    public int level { get; protected set; }
    public int heroDescId { get; protected set; }
    public int monsterId { get; protected set; }
    public int featureId { get; protected set; }

    public HeroPhantomDesc()
    {
    }

    public int GetKey1()
    {
        return level;
    }
    public int GetKey2()
    {
        return heroDescId;
    }

    /// <summary>
    /// level and heroDescId are read even in key-only mode, because both are needed to place the
    /// row in the table.
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        level = txf.Get<int>(_KEY_level);
        heroDescId = txf.Get<int>(_KEY_heroDescId);

        if (readKeyOnly)
        {
        	return true;
        }
        monsterId = txf.Get<int>(_KEY_monsterId);
        featureId = txf.Get<int>(_KEY_featureId);

        return true;
    }
}
