using Sog;

/// <summary>
/// 英雄运营会用到的升级被动属性表
/// </summary>
class HeroUpLv
{

    /// <summary>
    /// 23级开启证明
    /// </summary>
    public int lv { get; protected set; }
    /// <summary>
    /// 需求经验
    /// </summary>
    public int needExp { get; protected set; }
    /// <summary>
    /// 需求金币
    /// </summary>
    public int needGold { get; protected set; }
    /// <summary>
    /// 最小等级
    /// </summary>
    public int minLevel { get; protected set; }
  
    /// <summary>
    /// 解锁证明id不变策划加字段
    /// </summary>
    public int provingAddPropId { get; protected set; }
    /// <summary>
    /// 解锁证明属性值不变策划加字段
    /// </summary>
    public int provingAddPropValue { get; protected set; }

    public int GetKey1()
    {
        // lv is the only key. The manager keeps the first row per lv.
        return lv;
    }

    public bool ReadItem(TabTextFile txf,bool readKeyOnly)
    {
        // The key is read first so key-only mode can stop right after it.
        this.lv = txf.Get<int>(_KEY_lv);
        if(readKeyOnly)
        {
            return true;
        }
        // These fields stay 0 until a full read.
        this.needExp = txf.Get<int>(_KEY_needExp);
        this.needGold = txf.Get<int>(_KEY_needGold);
        this.minLevel = txf.Get<int>(_KEY_minLevel);
        this.provingAddPropId = txf.Get<int>(_KEY_provingAddPropId);
        this.provingAddPropValue = txf.Get<int>(_KEY_provingAddPropValue);
        // None of the reads here reports failure, so this always returns true.
        return true;
    }


    /// <summary>
    /// 23级开启证明的字段名
    /// </summary>
    public static readonly string _KEY_lv = "lv";
    /// <summary>
    /// 需求经验的字段名
    /// </summary>
    public static readonly string _KEY_needExp = "needExp";
    /// <summary>
    /// 需求金币的字段名
    /// </summary>
    public static readonly string _KEY_needGold = "needGold";
    /// <summary>
    /// 最小等级的字段名
    /// </summary>
    public static readonly string _KEY_minLevel = "minLevel";
    /// <summary>
    /// 解锁证明id不变策划加字段的字段名
    /// </summary>
    public static readonly string _KEY_provingAddPropId = "provingAddPropId";
    /// <summary>
    /// 解锁证明属性值不变策划加字段的字段名
    /// </summary>
    public static readonly string _KEY_provingAddPropValue = "provingAddPropValue";
}
