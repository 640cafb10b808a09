//-----------------------------------------------------------------------------
// AUTO GEN BY "TabToCSharp"
//-----------------------------------------------------------------------------
using Sog;

/// <summary>
/// One row of battle parameters. Per the second header row, dmgReviseRate is the true-damage
/// correction, maxCriRate the maximum crit ratio and energyMax our side's energy cap.
/// </summary>
internal class BattleParamDesc
{
    public static readonly string _KEY_dmgReviseRate = "dmgReviseRate";
    public static readonly string _KEY_defDamageMul = "defDamageMul";
    public static readonly string _KEY_defDamageAdd = "defDamageAdd";
    public static readonly string _KEY_maxCriRate = "maxCriRate";
    public static readonly string _KEY_atkSpeedLevelMul = "atkSpeedLevelMul";
    public static readonly string _KEY_atkSpeedAdd = "atkSpeedAdd";
    public static readonly string _KEY_killEnemyEnergy = "killEnemyEnergy";
    public static readonly string _KEY_hurtEnergyPerMaxHp = "hurtEnergyPerMaxHp";
    public static readonly string _KEY_energyMax = "energyMax";
    public static readonly string _KEY_atkSpeedModifyMin = "atkSpeedModifyMin";
    public static readonly string _KEY_atkSpeedModifyMax = "atkSpeedModifyMax";

    public int dmgReviseRate { get; protected set; }
    public int defDamageMul { get; protected set; }
    public int defDamageAdd { get; protected set; }
    public int maxCriRate { get; protected set; }
    public int atkSpeedLevelMul { get; protected set; }
    public int atkSpeedAdd { get; protected set; }
    public int killEnemyEnergy { get; protected set; }
    /// <summary>
    /// The header calls this the percentage of energy gained when hit.
    /// </summary>
    public int hurtEnergyPerMaxHp { get; protected set; }
    public int energyMax { get; protected set; }
    /// <summary>
    /// Per the header, the lower and upper bounds of a single attack-speed adjustment.
    /// </summary>
    public int atkSpeedModifyMin { get; protected set; }
    public int atkSpeedModifyMax { get; protected set; }

    // Init内禁止调用TraceLog, ConsistencyChecker
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        // This row has no key columns, so readKeyOnly is ignored and every column is read.
        dmgReviseRate = txf.Get<int>(_KEY_dmgReviseRate);
        defDamageMul = txf.Get<int>(_KEY_defDamageMul);
        defDamageAdd = txf.Get<int>(_KEY_defDamageAdd);
        maxCriRate = txf.Get<int>(_KEY_maxCriRate);
        atkSpeedLevelMul = txf.Get<int>(_KEY_atkSpeedLevelMul);
        atkSpeedAdd = txf.Get<int>(_KEY_atkSpeedAdd);
        killEnemyEnergy = txf.Get<int>(_KEY_killEnemyEnergy);
        hurtEnergyPerMaxHp = txf.Get<int>(_KEY_hurtEnergyPerMaxHp);
        energyMax = txf.Get<int>(_KEY_energyMax);
        atkSpeedModifyMin = txf.Get<int>(_KEY_atkSpeedModifyMin);
        atkSpeedModifyMax = txf.Get<int>(_KEY_atkSpeedModifyMax);
        return true;
    }

    // GEN BY datamgr    , Itemメソッドを追加する場所
}
