//-----------------------------------------------------------------------------
// AUTO GEN BY "TabToCSharpSortedList"
//-----------------------------------------------------------------------------
using System.Collections.Generic;
using System;
using Sog;

//表头如下：
//artifactId	level	position	quality	maxheros	limitHero	raceIconLevel	fightPower	activeSkill	activeSkillLevel	beReplace	replaceSkill	propType_3_0	propValue_3_0	propType_3_1	propValue_3_1	propType_3_2	propValue_3_2	upUseType_3_0	upUseId_3_0	upUseValue_3_0	upUseType_3_1	upUseId_3_1	upUseValue_3_1	upUseType_3_2	upUseId_3_2	upUseValue_3_2
internal class ArtifactPropDescMgr : IConfigManager
{
    /// <summary>
    /// Rows grouped by artifactId, then by level. Each entry keeps its file line so unread columns
    /// can be filled in later.
    /// </summary>
    protected SortedList<int, SortedList<int, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();
    /// <summary>
    /// Cache of fully read groups, one per artifactId. GetGroup fills it and Init clears it.
    /// </summary>
    protected SortedList<int, SortedList<int, ArtifactPropDesc>> m_ItemDescTable = new SortedList<int, SortedList<int, ArtifactPropDesc>>();
    private static object syslock = new object();
    private static ArtifactPropDescMgr _instance = null;
    /// <summary>
    /// Kept after Init because lazy reads seek back into this same file. The next Init replaces it.
    /// </summary>
    private TabTextFile m_tf;

    /// <summary>
    /// Double-checked lock so only one manager of this type is created.
    /// </summary>
    public static ArtifactPropDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new ArtifactPropDescMgr();
                    }
                }
            }
            return _instance;
        }
    }
    
    public class ItemData
    {
        public ArtifactPropDesc Item;
        public int Line;
        public bool ReadAlready;
    }

    public SortedList<int, SortedList<int, ArtifactPropDesc>> ItemTable
    {
        get
        {
            // The counts differ while some artifactId has no cached group yet. Building each
            // missing group reads all of its rows in full.
            if( m_ItemDescTable.Count != m_ItemTable.Count)
            {
                foreach(var itr in m_ItemTable)
                {
                    if(!m_ItemDescTable.ContainsKey(itr.Key))
                    {
                        GetGroup(itr.Key);
                    }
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
            itemData.Item = new ArtifactPropDesc();
            ArtifactPropDesc ins = itemData.Item;

            // With m_readKeyOnly set, only artifactId and level are read here. A read error or a
            // repeated (artifactId, level) pair makes Init return false at once, and later rows
            // are not loaded.
            if (!ins.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }
            if (!m_ItemTable.ContainsKey(ins.GetKey1()))
            {
                m_ItemTable.Add(ins.GetKey1(), new SortedList<int, ItemData>());
            }
            else if (m_ItemTable[ins.GetKey1()].ContainsKey(ins.GetKey2()))
            {
                TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", ToString(), ins.GetKey1(), ins.GetKey2(), m_tf.CurrentLine);
                ++m_ErrorCount;
                return false;
            }
            m_ItemTable[ins.GetKey1()].Add(ins.GetKey2(), itemData);

            // In key-only mode the line is saved for GetConfig. Otherwise the row is already
            // complete.
            if (m_readKeyOnly)
            {
                itemData.Line = m_tf.CurrentLine;
            }
            else
            {
                itemData.ReadAlready = true;
            }
        }
        return true;
    }
    public ArtifactPropDesc GetConfig(int key1, int key2)
    {
        SortedList<int, ItemData> itemDataTable;
        m_ItemTable.TryGetValue(key1, out itemDataTable);
        // Returns null when either artifactId or level is unknown.
        if (itemDataTable == null) return null;

        ItemData itemData;
        itemDataTable.TryGetValue(key2, out itemData);
        if (itemData == null) return null;
        if (itemData.ReadAlready)
            return itemData.Item;
        // Moves the shared reader to the saved line, which every other lazy read also moves.
        m_tf.SetCurrentLine(itemData.Line);
        itemData.ReadAlready = true;
        if (!itemData.Item.ReadItem(m_tf, false))
        {
            TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
            return null;
        }
        return itemData.Item;
    }
    public int GetCountKey1(int key1)
    {
        int n = 0;
        // As a side effect, the whole group is read and cached. An unknown artifactId gives 0.
        SortedList<int, ArtifactPropDesc> itemDataTable = GetGroup(key1);
        if (null != itemDataTable)
        {
            n = itemDataTable.Count;
        }
        return n;
    }
    public SortedList<int, ArtifactPropDesc> GetGroup(int key1)
    {
        SortedList<int, ItemData> itemDataTable;
        m_ItemTable.TryGetValue(key1, out itemDataTable);
        if (null == itemDataTable) return null;

        // Returns the cached list itself, so a caller's changes show up in every later call.
        if (m_ItemDescTable.ContainsKey(key1))
        {
            return m_ItemDescTable[key1];
        }

        // Example: levels 1, 2 and 3 under artifactId 5 give a list keyed 1, 2, 3, in key order,
        // each item read in full.
        SortedList<int, ArtifactPropDesc> erray = new SortedList<int, ArtifactPropDesc>();
        foreach (KeyValuePair<int, ItemData> itr in itemDataTable)
        {
            if (!itr.Value.ReadAlready)
            {
                GetConfig(key1, itr.Key);
            }
            erray.Add(itr.Key, itr.Value.Item);
        }
        m_ItemDescTable.Add(key1, erray);

        return erray;
    }
    public bool Has(int key1, int key2)
    {
        // Checks keys only and never triggers a row read.
        return (m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2));
    }
    // GEN BY 1KeyTabTemplate datamgr    , 1keyMgrメソッドを追加する場所
}
