//-----------------------------------------------------------------------------
// AUTO GEN BY "TabToCSharpList"
//-----------------------------------------------------------------------------
using System.Collections.Generic;
using Sog;

//表头如下：
//dmgReviseRate	defDamageMul	defDamageAdd	maxCriRate	atkSpeedLevelMul	atkSpeedAdd	killEnemyEnergy	hurtEnergyPerMaxHp	energyMax	atkSpeedModifyMin	atkSpeedModifyMax
//真实伤害修正	玩家普通伤害系数	玩家普通伤害加值	最大暴击比例	英雄攻速等级系数	基础间隔攻击速度	击杀敌方士兵获得能量	受击获得能量百分比	我方能量上限	单次攻速修正下限	单次攻速修正上限
internal class BattleParamDescMgr : IConfigManager
{
    /// <summary>
    /// One shared instance, created under a lock on first use.
    /// </summary>
    static BattleParamDescMgr _instance = null;
    private static object syslock = new object();
    public static BattleParamDescMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new BattleParamDescMgr();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Rows in file order with no key. Every row is read in full at Init.
    /// </summary>
    protected List<BattleParamDesc> m_ItemTable = new List<BattleParamDesc>();
    public List<BattleParamDesc> ItemTable
    {
        get
        {
            return m_ItemTable;
        }
    }


    public override bool Init(string fileName, string fileContent)
    {
        m_ErrorCount = 0;
        m_ItemTable.Clear();

        TabTextFile tf = new TabTextFile(fileName, fileContent);
        while (tf.Next())
        {
            BattleParamDesc ins = new BattleParamDesc();
            // A bad row is logged, counted and skipped, and the remaining rows still load.
            if (!ins.ReadItem(tf, false))
            {
                TraceLog.Error("Failed to init TabManager:{0}, read line error, line: {1}", ToString(), tf.CurrentLine);
                ++m_ErrorCount;
            }
            else
            {
                m_ItemTable.Add(ins);
            }

        }
        // Returns true even when rows failed. Failures show only in the log and in m_ErrorCount.
        return true;
    }
    // GEN BY 1KeyTabTemplate datamgr    , 1keyMgrメソッドを追加する場所
}
