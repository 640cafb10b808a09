using System;
using System.Collections.Generic;
using Sog;

/// <summary>
/// Extra-prop rates of treasure parts, grouped by starCode and then by star. A row that fails to
/// read, or repeats a starCode and star pair, stops Init at once with false. Rows before it stay
/// loaded.
/// </summary>
class TreasurePartStarPropMgr : IConfigManager
{
    private static readonly object syslock = new object();

    private static TreasurePartStarPropMgr _instance;

    /// <summary>
    /// Double-checked lock, so concurrent first callers share one instance.
    /// </summary>
    public static TreasurePartStarPropMgr Instance
    {
        get
        {
            if(_instance == null)
            {
                lock( syslock )
                {
                    if(_instance == null)
                    {
                        _instance = new TreasurePartStarPropMgr();

                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// One row. In key-only loading, Line records where to re-read the full row, and ReadAlready
    /// marks that the whole row has been read.
    /// </summary>
    public class ItemData
    {
        public TreasurePartStarProp Item;
        public int Line;
        public bool ReadAlready;

    }

    protected SortedList<int, SortedList<int, ItemData>> m_ItemTable = new SortedList<int, SortedList<int, ItemData>>();
    private TabTextFile m_tf;

    /// <summary>
    /// Both tables are cleared first, so a second Init replaces the earlier data instead of merging
    /// with it.
    /// </summary>
    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();

        m_tf = new TabTextFile(fileName, fileContent);
        while (m_tf.Next())
        {
            ItemData data = new ItemData();
            data.Item = new TreasurePartStarProp();
            TreasurePartStarProp item = data.Item;

            if (!item.ReadItem(m_tf, m_readKeyOnly))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                m_ErrorCount++;
                return false;
            }

            if (!m_ItemTable.ContainsKey(item.GetKey1()))
            {
                m_ItemTable.Add(item.GetKey1(), new SortedList<int, ItemData>());
            }
            else
            {
                if (m_ItemTable[item.GetKey1()].ContainsKey(item.GetKey2())){
                    TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", ToString(), item.GetKey1(), item.GetKey2(), m_tf.CurrentLine);
                    m_ErrorCount++;
                    return false;
                }
            }
            m_ItemTable[item.GetKey1()].Add(item.GetKey2(), data);

            if (m_readKeyOnly)
                data.Line = m_tf.CurrentLine;
            else
                data.ReadAlready = true;
        }

        return true;
    }

    public TreasurePartStarProp GetConfig(int key1, int key2)
    {
        SortedList<int, ItemData> subTable;
        m_ItemTable.TryGetValue(key1, out subTable);
        if (subTable == null)
            return null;

        ItemData itemData;
        subTable.TryGetValue(key2, out itemData);
        if (itemData == null)
            return null;

        if (itemData.ReadAlready)
            return itemData.Item;

        // ReadAlready is set before the read, so a failed read is not tried again. Later calls
        // return the item as it stands.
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
