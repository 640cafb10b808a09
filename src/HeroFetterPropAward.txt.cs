using System.Collections.Generic;
using Sog;

/// <summary>
/// One table keyed by propAwardID. Duplicate or unreadable rows are logged, counted and skipped,
/// and the first row with a key wins.
/// </summary>
internal class HeroFetterPropAwardMgr  : IConfigManager
{
    public class ItemData
    {
        public HeroFetterPropAward Item;
        public int Line;
        public bool ReadAlready;
    }

    private static readonly object syslock = new object();        // 同步锁 

    private static HeroFetterPropAwardMgr _instance = null;
    public static HeroFetterPropAwardMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    // The second null check inside the lock stops two threads that both saw null
                    // from each creating an instance.
                    if (_instance == null)
                    {
                        _instance = new HeroFetterPropAwardMgr();
                    }
                }
            }
            return _instance;
        }
    }

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int , ItemData >();
    protected SortedList<int, HeroFetterPropAward> m_ItemDescTable = new SortedList<int, HeroFetterPropAward>();

    public SortedList<int, HeroFetterPropAward> ItemTable
    {
        get
        {
            // Built once, from the first non-empty state, and holds the same item objects as
            // m_ItemTable. Init clears it, so it is rebuilt after a reload.
            if (m_ItemDescTable.Count == 0)
            {
                foreach (var each in m_ItemTable)
                {
                    m_ItemDescTable.Add(each.Key, each.Value.Item);
                }
            }
            return m_ItemDescTable;
        }
    }

    /// <summary>
    /// Kept after Init so GetConfig can seek back to a row that was indexed in key-only mode.
    /// </summary>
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

            IT.Item = new HeroFetterPropAward();
            var item = IT.Item;

            isOk = item.ReadItem(m_tf, m_readKeyOnly);
            if (!isOk)
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;
                continue;
            }
            else if (m_ItemTable.ContainsKey(item.GetKey1()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key:{1}, line: {2}", ToString(), item.GetKey1(), m_tf.CurrentLine);
                ++m_ErrorCount;
                continue;
            }
            else
            {
                m_ItemTable.Add(item.GetKey1(), IT);
                if (m_readKeyOnly)
                {
                    // The line is stored only when the row body is still unread; GetConfig uses it
                    // to seek back later.
                    IT.Line = m_tf.CurrentLine;
                }
                else
                {
                    IT.ReadAlready = true;
                }
            }
       }

        return true;
    }

    public HeroFetterPropAward GetConfig(int key)
    {
        ItemData IT;
        
        if (!m_ItemTable.TryGetValue(key, out IT))
        {
            return null;
        }
        if (IT.ReadAlready)
        {
            return IT.Item;
        }
        
        m_tf.SetCurrentLine(IT.Line);

        // The flag is set before the read, so a row is never parsed a second time by a later call.
        IT.ReadAlready = true;
        var isOk = IT.Item.ReadItem(m_tf, false);
        if (!isOk)
        {
            TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
            return null;
        }
        return IT.Item;
    }
}

internal class HeroFetterPropAward
{
    /// <summary>
    /// Column names end in _3_i; each index i in 0..2 pairs addPropType[i] with addPropNum[i].
    /// </summary>
    public static readonly string _KEY_propAwardID = @"propAwardID";
    public static readonly string _KEY_addPropType_3_0 = @"addPropType_3_0";
    public static readonly string _KEY_addPropNum_3_0 = @"addPropNum_3_0";
    public static readonly string _KEY_addPropType_3_1 = @"addPropType_3_1";
    public static readonly string _KEY_addPropNum_3_1 = @"addPropNum_3_1";
    public static readonly string _KEY_addPropType_3_2 = @"addPropType_3_2";
    public static readonly string _KEY_addPropNum_3_2 = @"addPropNum_3_2";
    public int propAwardID { get; protected set; }
    public int[] addPropType { get; protected set; }
    public int[] addPropNum { get; protected set; }

    public HeroFetterPropAward()
    {
        // Arrays are allocated here, so they are never null, even for a row read in key-only mode;
        // they stay all zero until a full read.
        addPropType = new int[3];
        addPropNum = new int[3];
    }

    public int GetKey1()
    {
        return propAwardID;
    }

    /// <summary>
    /// With readKeyOnly only propAwardID is filled, which is enough for Init to index the row.
    /// Returns true on every path.
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        propAwardID = txf.Get<int>(_KEY_propAwardID);

        if (readKeyOnly)
        {
        	return true;
        }
        addPropType[0] = txf.Get<int>(_KEY_addPropType_3_0);
        addPropNum[0] = txf.Get<int>(_KEY_addPropNum_3_0);
        addPropType[1] = txf.Get<int>(_KEY_addPropType_3_1);
        addPropNum[1] = txf.Get<int>(_KEY_addPropNum_3_1);
        addPropType[2] = txf.Get<int>(_KEY_addPropType_3_2);
        addPropNum[2] = txf.Get<int>(_KEY_addPropNum_3_2);

        return true;
    }
}
