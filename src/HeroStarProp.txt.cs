using System.Collections.Generic;
using Sog;

/// <summary>
/// One table keyed by id. Duplicate ids keep the first row; later rows with that id are logged and
/// counted in m_ErrorCount.
/// </summary>
internal class HeroStarPropMgr  : IConfigManager
{
    public class ItemData
    {
        public HeroStarProp Item;
        public int Line;
        public bool ReadAlready;
    }

    private static readonly object syslock = new object();        // 同步锁 

    private static HeroStarPropMgr _instance = null;
    public static HeroStarPropMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    // The inner check under the lock ensures only one instance is created when
                    // threads race on first access.
                    if (_instance == null)
                    {
                        _instance = new HeroStarPropMgr();
                    }
                }
            }
            return _instance;
        }
    }

    protected SortedList<int, ItemData> m_ItemTable = new SortedList<int , ItemData >();
    protected SortedList<int, HeroStarProp> m_ItemDescTable = new SortedList<int, HeroStarProp>();

    public SortedList<int, HeroStarProp> ItemTable
    {
        get
        {
            // Built once from m_ItemTable and then reused. Init clears it so the next access
            // rebuilds it.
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

            IT.Item = new HeroStarProp();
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
                    // The row's line is remembered so its body can be parsed on first GetConfig.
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

    public HeroStarProp GetConfig(int key)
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
        
        // The shared cursor is moved to the stored line before reading, because Init left it past
        // the last row.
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
/// One star-upgrade row per id. Every field other than id stays 0 until the row is read in full.
/// </summary>
internal class HeroStarProp
{
    public static readonly string _KEY_id = @"id";
    public static readonly string _KEY_starCode = @"starCode";
    public static readonly string _KEY_star = @"star";
    public static readonly string _KEY_starLvGrowth = @"starLvGrowth";
    public static readonly string _KEY_needFragmentNum = @"needFragmentNum";
    public static readonly string _KEY_costType = @"costType";
    public static readonly string _KEY_costValue = @"costValue";
    public static readonly string _KEY_costNum = @"costNum";
    public static readonly string _KEY_talentSkillLV = @"talentSkillLV";
    public static readonly string _KEY_limitHeroLv = @"limitHeroLv";
    public static readonly string _KEY_blueCardLevel = @"blueCardLevel";
    public static readonly string _KEY_purpleCardLevel = @"purpleCardLevel";
    public int id { get; protected set; }
    public int starCode { get; protected set; }
    public int star { get; protected set; }
    public int starLvGrowth { get; protected set; }
    public int needFragmentNum { get; protected set; }
    public int costType { get; protected set; }
    public int costValue { get; protected set; }
    public int costNum { get; protected set; }
    public int talentSkillLV { get; protected set; }
    public int limitHeroLv { get; protected set; }
    public int blueCardLevel { get; protected set; }
    public int purpleCardLevel { get; protected set; }

    public HeroStarProp()
    {
    }

    public int GetKey1()
    {
        return id;
    }

    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        // id is the only column read in key-only mode, and it is all Init needs to index the row.
        id = txf.Get<int>(_KEY_id);

        if (readKeyOnly)
        {
        	return true;
        }
        starCode = txf.Get<int>(_KEY_starCode);
        star = txf.Get<int>(_KEY_star);
        starLvGrowth = txf.Get<int>(_KEY_starLvGrowth);
        needFragmentNum = txf.Get<int>(_KEY_needFragmentNum);
        costType = txf.Get<int>(_KEY_costType);
        costValue = txf.Get<int>(_KEY_costValue);
        costNum = txf.Get<int>(_KEY_costNum);
        talentSkillLV = txf.Get<int>(_KEY_talentSkillLV);
        limitHeroLv = txf.Get<int>(_KEY_limitHeroLv);
        blueCardLevel = txf.Get<int>(_KEY_blueCardLevel);
        purpleCardLevel = txf.Get<int>(_KEY_purpleCardLevel);

        return true;
    }
}
