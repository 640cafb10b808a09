using System;
using System.Collections.Generic;
using System.Linq;

namespace SkillSystem
{
    /// <summary>
    /// 表格配置管理器
    /// </summary>
    internal class SpellDescMgr: Sog.IConfigManager
    {
        private static readonly object syslock = new object();
        private static SpellDescMgr _instance;

        /// <summary>
        /// Line is set only when reading keys only. ReadAlready tells GetConfig whether Item still
        /// has to be read from that line.
        /// </summary>
        public class ItemData
        {
            public SpellDesc Item;
            public int Line;
            public bool ReadAlready = false;
        }

        /// <summary>
        /// The outer list is keyed by GetKey1 and the inner list by GetKey2. The table below caches
        /// the groups that GetGroup has already built.
        /// </summary>
        protected System.Collections.Generic.SortedList<int, System.Collections.Generic.SortedList<int, ItemData>> m_ItemTable = new System.Collections.Generic.SortedList<int, System.Collections.Generic.SortedList<int, ItemData>>();

        protected System.Collections.Generic.SortedList<int, System.Collections.Generic.SortedList<int, SpellDesc>> m_ItemDescTable = new System.Collections.Generic.SortedList<int, System.Collections.Generic.SortedList<int, SpellDesc>>();

        Sog.TabTextFile m_tf;


        /// <summary>
        /// 获取单例对象
        /// </summary>
        public static SpellDescMgr Instance
        {
            get
            {
                // Double-checked locking: the second null check stops two threads that both pass
                // the first check from creating two instances.
                if (_instance == null)
                {
                    lock (syslock)
                    {
                        if (_instance == null)
                            _instance = new SpellDescMgr();
                    }
                }
                return _instance;
            }
        }
        public System.Collections.Generic.SortedList<int, System.Collections.Generic.SortedList<int, SpellDesc>> ItemTable
        {
            get
            {
                // The two tables can only differ in count, because cached keys always come from
                // m_ItemTable. Equal counts mean every group is already built.
                if (m_ItemDescTable.Count != m_ItemTable.Count)
                {
                    foreach(var keyValue in m_ItemTable)
                    {
                        if (!m_ItemDescTable.ContainsKey(keyValue.Key))
                        {
                            GetGroup(keyValue.Key);
                        }
                    }
                }
                return m_ItemDescTable;
            }
        }


        public override bool Init(string fileName, string fileContent)
        {
            m_ErrorCount = 0;

            // 初始化索引表
            m_ItemTable.Clear(); 
            m_ItemDescTable.Clear(); 

            m_tf = new Sog.TabTextFile(fileName, fileContent);
            while (m_tf.Next())
            {
                ItemData itData = new ItemData();
                itData.Item = new SpellDesc();
                SpellDesc item = itData.Item;
                if (!item.ReadItem(m_tf, m_readKeyOnly))
                {
                    Sog.TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                    ++m_ErrorCount;
                    return false;
                }

                // The same key1 may appear on many lines. Only a repeated key1 and key2 pair
                // fails, and it aborts the rest of the file.
                if (!m_ItemTable.ContainsKey(item.GetKey1()))
                {
                    m_ItemTable.Add(item.GetKey1(), new System.Collections.Generic.SortedList<int, ItemData>());
                }
                else
                {
                    if (m_ItemTable[item.GetKey1()].ContainsKey(item.GetKey2()))
                    {
                        Sog.TraceLog.Error("Failed to init TabManager:{0}, multi key1:{1}, key2: {2}, line: {3}", ToString(), item.GetKey1(), item.GetKey2(), m_tf.CurrentLine);
                        ++m_ErrorCount;
                        return false;
                    }
                }
                m_ItemTable[item.GetKey1()].Add(item.GetKey2(), itData);
                if (m_readKeyOnly)
                {
                    itData.Line = m_tf.CurrentLine;
                }
                else
                {
                    itData.ReadAlready = true;
                }
            }
            return true;
        }



        public SpellDesc GetConfig(int key1, int key2)
        {
            System.Collections.Generic.SortedList<int, ItemData> dic;
            m_ItemTable.TryGetValue(key1, out dic);
            if (dic == null)
            {
                return null;
            }
            ItemData item;
            dic.TryGetValue(key2, out item);
            if (null == item)
            {
                return null;
            }
            if (item.ReadAlready)
            {
                return item.Item;
            }
            // Every lazy read moves the shared m_tf to the recorded line.
            m_tf.SetCurrentLine(item.Line);
            // The flag is set before reading, so a line that fails is not read again. Later calls
            // return the item as it stands.
            item.ReadAlready = true;
            if (!item.Item.ReadItem(m_tf, false))
            {
                Sog.TraceLog.Error("Cfg1KeyMgrTemplate.GetConfig Failed to init TabManager:{0}, read line error, line: {1}", ToString(), m_tf.CurrentLine);
                return null;
            }
            return item.Item;
        }


        public  int GetCountKey1(int key1)
        {
            int count = 0;
            // This builds and caches the whole group, reading any unread rows, just to count it.
            // An unknown key1 gives 0.
            SortedList<int, SpellDesc> group = GetGroup(key1);
            if (group != null)
            {
                count = group.Count;
            }
            return count;
        }

        public SortedList<int, SpellDesc> GetGroup(int key1)
        {
            System.Collections.Generic.SortedList<int, ItemData> dic;
            m_ItemTable.TryGetValue(key1, out dic);
            if (dic == null)
            {
                return null;
            }
            if (m_ItemDescTable.ContainsKey(key1))
            {
                var items = m_ItemDescTable[key1];
                return items;
            }
            SortedList<int, SpellDesc> itemDescs = new SortedList<int, SpellDesc>();
            foreach (KeyValuePair<int, ItemData> it in dic)
            {
                // GetConfig fills it.Value.Item in place; its return value is not needed.
                if (!it.Value.ReadAlready)
                {
                    var desc = GetConfig(key1, it.Key);
                }
                itemDescs.Add(it.Key, it.Value.Item);
            }
            // The cached list is handed out by reference, so changes made by callers are kept.
            m_ItemDescTable.Add(key1, itemDescs);
            return itemDescs;
        }

        public bool Has(int key1, int key2)
        {
            // This checks keys only and never reads a row.
            return m_ItemTable.ContainsKey(key1) && m_ItemTable[key1].ContainsKey(key2);
        }
    }
}
