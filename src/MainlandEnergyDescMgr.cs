using Sog;
using System.Collections.Generic;

/// <summary>
/// Energy rows grouped by id; rows sharing an id keep file order in their list.
/// </summary>
class MainlandEnergyDescMgr : IConfigManager
{
	/// <summary>
	/// 单件实例
	/// </summary>
	private static readonly object syslock = new object();
	private static MainlandEnergyDescMgr _instance = null;
	public static MainlandEnergyDescMgr Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (syslock)
				{
					if (_instance == null)
					{
						_instance = new MainlandEnergyDescMgr();
					}
				}
			}

			return _instance;
		}
	}

	protected SortedList<int, List<MainlandEnergyDesc>> m_ItemTable = new SortedList<int, List<MainlandEnergyDesc>>();
	public SortedList<int, List<MainlandEnergyDesc>> ItemTable
	{
		get
		{
			return m_ItemTable;
		}
	}

	/// <summary>
	/// 用文件内容进行初始化
	/// </summary>
	/// <param name="fileName">不包括目录的文件名</param>
	/// <returns></returns>
	public override bool Init(string fileName, string fileContent)
	{
		m_ErrorCount = 0;
		m_ItemTable.Clear();
		TabTextFile tf = new TabTextFile(fileName, fileContent);
		while (tf.Next())
		{
			MainlandEnergyDesc pData = new MainlandEnergyDesc();
			if (!pData.ReadItem(tf, false))
			{
				TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), tf.CurrentLine);
				m_ErrorCount++;
				// One bad row ends the load with false; rows read before it stay in the table.
				return false;
			}
            // The list is created on the first row for each id.
            var value = GetGroup(pData.GetKey1());
            if (value == null)
            {
                m_ItemTable.Add(pData.GetKey1(), new List<MainlandEnergyDesc>());
            }

            m_ItemTable[pData.GetKey1()].Add(pData);
        }
		return true;
	}

	/// <summary>
	/// Returns null, not an empty list, for an unknown id.
	/// </summary>
	public List<MainlandEnergyDesc> GetGroup(int key1)
	{
		if (m_ItemTable.ContainsKey(key1))
		{
			return m_ItemTable[key1];
		}
		return null;
	}
}
