using System.Collections.Generic;
using Sog;

/// <summary>
/// One table keyed by star level. Bad and duplicate rows are logged, counted and skipped rather
/// than aborting Init.
/// </summary>
internal class HeroStarLevelPropDescMgr  : IConfigManager
{
    public class ItemData
    {
        public HeroStarLevelPropDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    private static readonly object syslock = new object();        // 同步锁 

    private static HeroStarLevelPropDescMgr _instance = null;
    public static HeroStarLevelPropDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    // The null check is repeated inside the lock because another thread may have
                    // created the instance while this one waited.
                    if (_instance == null)
                    {
                        _instance = new HeroStarLevelPropDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int , ItemData >();
    protected SortedList<int, HeroStarLevelPropDesc> m_ItemDescTable = new SortedList<int, HeroStarLevelPropDesc>();

    public SortedList<int, HeroStarLevelPropDesc> ItemTable
    {
        get
        {
            // Built on first access and reused while non-empty. Its entries are the same objects
            // that GetConfig returns.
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

            IT.Item = new HeroStarLevelPropDesc();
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
                    // Line is kept only for rows whose body is deferred; fully read rows are
                    // flagged instead.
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

    public HeroStarLevelPropDesc GetConfig(int key)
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

        // Marked as read before parsing, so a row is parsed at most once through GetConfig.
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

internal class HeroStarLevelPropDesc
{
    /// <summary>
    /// growth_23_i maps to growth[i] for i in 0..22; for example, growth_23_22 fills growth[22],
    /// the last slot of 23.
    /// </summary>
    public static readonly string _KEY_level = @"level";
    public static readonly string _KEY_growth_23_0 = @"growth_23_0";
    public static readonly string _KEY_growth_23_1 = @"growth_23_1";
    public static readonly string _KEY_growth_23_2 = @"growth_23_2";
    public static readonly string _KEY_growth_23_3 = @"growth_23_3";
    public static readonly string _KEY_growth_23_4 = @"growth_23_4";
    public static readonly string _KEY_growth_23_5 = @"growth_23_5";
    public static readonly string _KEY_growth_23_6 = @"growth_23_6";
    public static readonly string _KEY_growth_23_7 = @"growth_23_7";
    public static readonly string _KEY_growth_23_8 = @"growth_23_8";
    public static readonly string _KEY_growth_23_9 = @"growth_23_9";
    public static readonly string _KEY_growth_23_10 = @"growth_23_10";
    public static readonly string _KEY_growth_23_11 = @"growth_23_11";
    public static readonly string _KEY_growth_23_12 = @"growth_23_12";
    public static readonly string _KEY_growth_23_13 = @"growth_23_13";
    public static readonly string _KEY_growth_23_14 = @"growth_23_14";
    public static readonly string _KEY_growth_23_15 = @"growth_23_15";
    public static readonly string _KEY_growth_23_16 = @"growth_23_16";
    public static readonly string _KEY_growth_23_17 = @"growth_23_17";
    public static readonly string _KEY_growth_23_18 = @"growth_23_18";
    public static readonly string _KEY_growth_23_19 = @"growth_23_19";
    public static readonly string _KEY_growth_23_20 = @"growth_23_20";
    public static readonly string _KEY_growth_23_21 = @"growth_23_21";
    public static readonly string _KEY_growth_23_22 = @"growth_23_22";
    public int level { get; protected set; }
    public int[] growth { get; protected set; }

    public HeroStarLevelPropDesc()
    {
        // Fixed length of 23, matching the 23 growth columns. It stays all zero when only the key
        // has been read.
        growth = new int[23];
    }

    public int GetKey1()
    {
        return level;
    }

    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        // level is the key and the only column read in key-only mode.
        level = txf.Get<int>(_KEY_level);

        if (readKeyOnly)
        {
        	return true;
        }
        growth[0] = txf.Get<int>(_KEY_growth_23_0);
        growth[1] = txf.Get<int>(_KEY_growth_23_1);
        growth[2] = txf.Get<int>(_KEY_growth_23_2);
        growth[3] = txf.Get<int>(_KEY_growth_23_3);
        growth[4] = txf.Get<int>(_KEY_growth_23_4);
        growth[5] = txf.Get<int>(_KEY_growth_23_5);
        growth[6] = txf.Get<int>(_KEY_growth_23_6);
        growth[7] = txf.Get<int>(_KEY_growth_23_7);
        growth[8] = txf.Get<int>(_KEY_growth_23_8);
        growth[9] = txf.Get<int>(_KEY_growth_23_9);
        growth[10] = txf.Get<int>(_KEY_growth_23_10);
        growth[11] = txf.Get<int>(_KEY_growth_23_11);
        growth[12] = txf.Get<int>(_KEY_growth_23_12);
        growth[13] = txf.Get<int>(_KEY_growth_23_13);
        growth[14] = txf.Get<int>(_KEY_growth_23_14);
        growth[15] = txf.Get<int>(_KEY_growth_23_15);
        growth[16] = txf.Get<int>(_KEY_growth_23_16);
        growth[17] = txf.Get<int>(_KEY_growth_23_17);
        growth[18] = txf.Get<int>(_KEY_growth_23_18);
        growth[19] = txf.Get<int>(_KEY_growth_23_19);
        growth[20] = txf.Get<int>(_KEY_growth_23_20);
        growth[21] = txf.Get<int>(_KEY_growth_23_21);
        growth[22] = txf.Get<int>(_KEY_growth_23_22);

        return true;
    }
}
