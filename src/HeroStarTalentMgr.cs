using System;
using System.Collections.Generic;
using Sog;

/// <summary>
/// Holds star talent rows in two levels, hero id and then node code. For example, the row with
/// heroID 1001 and code 3 sits at m_ItemTable[1001][3]. When m_readKeyOnly is set, Init reads only
/// those two keys, and the rest of each row is read on first lookup.
/// </summary>
class HeroStarTalentMgr :IConfigManager
{
    private static HeroStarTalentMgr _instance;
    /// <summary>
    /// Kept after Init because lazy lookups seek back into this file by line number. Each Init
    /// replaces it.
    /// </summary>
    private TabTextFile m_tf;

    public static HeroStarTalentMgr Instance
    {
        get
        {
            if(_instance==null)
            {
                lock (syslock)
                {
                    if (_instance==null)
                    {
                        _instance = new HeroStarTalentMgr();
                    }
                }
            }
            return _instance;
        }
    }

    private static readonly object syslock = new object();

    public class ItemData
    {
        public HeroStarTalent Item;
        public int Line;
        public bool ReadAlready = false;
    }

    /// <summary>
    /// Holds one ItemData per row. Item holds full data only once ReadAlready is true.
    /// </summary>
    protected SortedList<int, SortedList<int, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();
    /// <summary>
    /// Caches the groups already built by GetGroup, keyed the same way as m_ItemTable.
    /// </summary>
    protected SortedList<int, SortedList<int, HeroStarTalent>> m_ItemDescTable = new SortedList<int, SortedList<int, HeroStarTalent>>();
    public SortedList<int, SortedList<int, HeroStarTalent>> ItemTable
    {
        get
        {
            // Equal counts mean every hero group has already been built. Otherwise the missing
            // groups are built here, which reads any rows still pending.
            if (m_ItemDescTable.Count != m_ItemTable.Count)
            {
                foreach (var item in m_ItemTable)
                {
                    if (!m_ItemDescTable.ContainsKey(item.Key))
                    {
                        GetGroup(item.Key);
                    }
                }
            }
            return m_ItemDescTable;
        }
    }

    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        // Clearing both tables and the cache keeps a second Init from mixing old and new rows.
        m_ItemTable.Clear();
        m_ItemDescTable.Clear();
        m_tf = new TabTextFile(fileName, fileContent);


        while (m_tf.Next())
        {
             ItemData itemData = new ItemData();
             itemData.Item = new HeroStarTalent();
             HeroStarTalent task = itemData.Item;

             // The first read failure or duplicate pair stops loading and returns false. Rows
             // added before it stay in the tables.
             if (!task.ReadItem(m_tf, m_readKeyOnly))
             {
                 TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                 ++m_ErrorCount;
                 return false;
             }
             else
             {
                 if (!m_ItemTable.ContainsKey(task.GetKey1()))
                 {
                     m_ItemTable.Add(task.GetKey1(), new SortedList<int, ItemData>());
                 }
                 else
                 {
                     // Only a repeated heroID and code pair is a duplicate. The same code under
                     // another hero is allowed.
                     if (m_ItemTable[task.GetKey1()].ContainsKey(task.GetKey2()))
                     {
                         TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", ToString(), task.GetKey1(),task.GetKey2(), m_tf.CurrentLine);
                         ++m_ErrorCount;
                         return false;
                     }
                 }
                 m_ItemTable[task.GetKey1()].Add(task.GetKey2(), itemData);
                 // Line is recorded only in key-only mode, and GetConfig later seeks to it.
                 if (m_readKeyOnly)
                 {
                     itemData.Line = m_tf.CurrentLine;
                 }
                 else
                 {
                     itemData.ReadAlready = true;
                 }
             }
        }
        return true; 
    }

    public HeroStarTalent GetConfig(int key1,int key2)
    {
        SortedList<int, ItemData> group = null;
        m_ItemTable.TryGetValue(key1, out group);
        if (group==null)
        {
            return null;
        }
        ItemData itemData = null;
        group.TryGetValue(key2, out itemData);
        if (itemData == null)
        {
            return null;
        }

       
        if (itemData.ReadAlready)
        {
            return itemData.Item;
        }

            m_tf.SetCurrentLine(itemData.Line);
            // This is set before the read, so a failing row is never read again. Later calls
            // return the item as it stands.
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
        int count = 0;
        // Building the group reads all of its pending rows. An unknown hero gives 0.
        var group = GetGroup(key1);
        if (group != null)
        {
            count = group.Count;
        }
        return count;
    }

    public SortedList<int, HeroStarTalent> GetGroup(int key1)
    {
        SortedList<int, ItemData> group = null;
        m_ItemTable.TryGetValue(key1, out group);
        if (group == null)
        {
            return null;
        }
        // Each group is built once and cached, so later calls return the same list object.
        if (m_ItemDescTable.ContainsKey(key1))
        {
            return m_ItemDescTable[key1];
        }
        var newGroup = new SortedList<int, HeroStarTalent>();
        foreach (var data in group)
        {
            if (!data.Value.ReadAlready)
            {
                GetConfig(key1,data.Key);
            }
            newGroup.Add(data.Key,data.Value.Item);
        }
        m_ItemDescTable.Add(key1, newGroup);
        return newGroup;
    }

    public bool Has(int key1,int key2)
    {
        // Checks the keys only and never triggers a row read.
        return m_ItemTable.ContainsKey(key1)&& m_ItemTable[key1].ContainsKey(key2);
    }


}
