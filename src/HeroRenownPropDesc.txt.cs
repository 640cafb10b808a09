using System.Collections.Generic;
using Sog;

/// <summary>
/// One table keyed by the "key" column. Duplicate or unreadable rows are logged, counted and
/// skipped, and Init still returns true.
/// </summary>
internal class HeroRenownPropDescMgr  : IConfigManager
{
    public class ItemData
    {
        public HeroRenownPropDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    private static readonly object syslock = new object();        // 同步锁 

    private static HeroRenownPropDescMgr _instance = null;
    public static HeroRenownPropDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    // The double check under the lock yields a single instance even when several
                    // threads reach this point at once.
                    if (_instance == null)
                    {
                        _instance = new HeroRenownPropDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int , ItemData >();
    protected SortedList<int, HeroRenownPropDesc> m_ItemDescTable = new SortedList<int, HeroRenownPropDesc>();

    public SortedList<int, HeroRenownPropDesc> ItemTable
    {
        get
        {
            // Filled once from m_ItemTable with the same item objects. Its Count is reset only
            // when Init clears it.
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

            IT.Item = new HeroRenownPropDesc();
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
                // The first row with a given key is kept; later rows with that key are the ones
                // counted as errors.
                m_ItemTable.Add(item.GetKey1(), IT);
                // In key-only mode only the line is recorded; GetConfig reads the rest of the row
                // on first lookup.
                if (m_readKeyOnly)
                {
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

    public HeroRenownPropDesc GetConfig(int key)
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
        
        // The file cursor is shared by all lookups, so it is repositioned before each lazy read.
        m_tf.SetCurrentLine(IT.Line);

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

/// <summary>
/// Each cost slot i in 0..2 is a triple: CostGoodsType[i], CostGoodsId[i] and CostGoodsNum[i]. For
/// example, CostGoodsId_3_1 fills CostGoodsId[1], which goes with CostGoodsType[1] and
/// CostGoodsNum[1].
/// </summary>
internal class HeroRenownPropDesc
{
    public static readonly string _KEY_key = @"key";
    public static readonly string _KEY_renownCode = @"renownCode";
    public static readonly string _KEY_renownIndex = @"renownIndex";
    public static readonly string _KEY_renownLv = @"renownLv";
    public static readonly string _KEY_addPropType_3_0 = @"addPropType_3_0";
    public static readonly string _KEY_addPropNum_3_0 = @"addPropNum_3_0";
    public static readonly string _KEY_addPropType_3_1 = @"addPropType_3_1";
    public static readonly string _KEY_addPropNum_3_1 = @"addPropNum_3_1";
    public static readonly string _KEY_addPropType_3_2 = @"addPropType_3_2";
    public static readonly string _KEY_addPropNum_3_2 = @"addPropNum_3_2";
    public static readonly string _KEY_CostGoodsType_3_0 = @"CostGoodsType_3_0";
    public static readonly string _KEY_CostGoodsId_3_0 = @"CostGoodsId_3_0";
    public static readonly string _KEY_CostGoodsNum_3_0 = @"CostGoodsNum_3_0";
    public static readonly string _KEY_CostGoodsType_3_1 = @"CostGoodsType_3_1";
    public static readonly string _KEY_CostGoodsId_3_1 = @"CostGoodsId_3_1";
    public static readonly string _KEY_CostGoodsNum_3_1 = @"CostGoodsNum_3_1";
    public static readonly string _KEY_CostGoodsType_3_2 = @"CostGoodsType_3_2";
    public static readonly string _KEY_CostGoodsId_3_2 = @"CostGoodsId_3_2";
    public static readonly string _KEY_CostGoodsNum_3_2 = @"CostGoodsNum_3_2";
    public int key { get; protected set; }
    public int renownCode { get; protected set; }
    public int renownIndex { get; protected set; }
    public int renownLv { get; protected set; }
    public int[] addPropType { get; protected set; }
    public int[] addPropNum { get; protected set; }
    public int[] CostGoodsType { get; protected set; }
    public int[] CostGoodsId { get; protected set; }
    public int[] CostGoodsNum { get; protected set; }

    /// <summary>
    /// All five arrays have a fixed length of 3 and are allocated even when the row body is not
    /// read.
    /// </summary>
    public HeroRenownPropDesc()
    {
        addPropType = new int[3];
        addPropNum = new int[3];
        CostGoodsType = new int[3];
        CostGoodsId = new int[3];
        CostGoodsNum = new int[3];
    }

    public int GetKey1()
    {
        return key;
    }

    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        // Only the key is needed to index the row. renownCode, renownIndex and renownLv stay 0
        // until a full read.
        key = txf.Get<int>(_KEY_key);

        if (readKeyOnly)
        {
        	return true;
        }
        renownCode = txf.Get<int>(_KEY_renownCode);
        renownIndex = txf.Get<int>(_KEY_renownIndex);
        renownLv = txf.Get<int>(_KEY_renownLv);
        addPropType[0] = txf.Get<int>(_KEY_addPropType_3_0);
        addPropNum[0] = txf.Get<int>(_KEY_addPropNum_3_0);
        addPropType[1] = txf.Get<int>(_KEY_addPropType_3_1);
        addPropNum[1] = txf.Get<int>(_KEY_addPropNum_3_1);
        addPropType[2] = txf.Get<int>(_KEY_addPropType_3_2);
        addPropNum[2] = txf.Get<int>(_KEY_addPropNum_3_2);
        CostGoodsType[0] = txf.Get<int>(_KEY_CostGoodsType_3_0);
        CostGoodsId[0] = txf.Get<int>(_KEY_CostGoodsId_3_0);
        CostGoodsNum[0] = txf.Get<int>(_KEY_CostGoodsNum_3_0);
        CostGoodsType[1] = txf.Get<int>(_KEY_CostGoodsType_3_1);
        CostGoodsId[1] = txf.Get<int>(_KEY_CostGoodsId_3_1);
        CostGoodsNum[1] = txf.Get<int>(_KEY_CostGoodsNum_3_1);
        CostGoodsType[2] = txf.Get<int>(_KEY_CostGoodsType_3_2);
        CostGoodsId[2] = txf.Get<int>(_KEY_CostGoodsId_3_2);
        CostGoodsNum[2] = txf.Get<int>(_KEY_CostGoodsNum_3_2);

        return true;
    }
}
