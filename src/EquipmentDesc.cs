using System;
using Sog;

/// <summary>
/// One equipment row from the tab-separated table, keyed only by equipmentId. Each fixed-size array
/// mirrors a numbered group of columns.
/// </summary>
class EquipmentDesc
{
    public int equipmentId { get; protected set; }
    /// <summary>
    /// Each _KEY_ constant is the column name passed to TabTextFile.Get. Renaming one changes which
    /// column the field reads.
    /// </summary>
    public static readonly string _KEY_equipmentId = "equipmentId";
    public int equipmentType { get; protected set; }
    public static readonly string _KEY_equipmentType = "equipmentType";
    public int racePropRate { get; protected set; }
    public static readonly string _KEY_racePropRate = "racePropRate";
    public int[] profession { get; protected set; }
    /// <summary>
    /// In these keys the middle number is the array length and the last is the slot. ReadItem fills
    /// profession[0] to profession[5] from these six columns.
    /// </summary>
    public static readonly string _KEY_profession_6_0 = "profession_6_0";
    public static readonly string _KEY_profession_6_1 = "profession_6_1";
    public static readonly string _KEY_profession_6_2 = "profession_6_2";
    public static readonly string _KEY_profession_6_3 = "profession_6_3";
    public static readonly string _KEY_profession_6_4 = "profession_6_4";
    public static readonly string _KEY_profession_6_5 = "profession_6_5";
    public int suitId { get; protected set; }
    public static readonly string _KEY_suitId = "suitId";
    public int position { get; protected set; }
    public static readonly string _KEY_position = "position";
    public int power { get; protected set; }
    public static readonly string _KEY_power = "power";
    public int defaultLvMax { get; protected set; }
    public static readonly string _KEY_defaultLvMax = "defaultLvMax";
    public int maxSkillLevel { get; protected set; }
    public static readonly string _KEY_maxSkillLevel = "maxSkillLevel";
    public int quality { get; protected set; }
    public static readonly string _KEY_quality = "quality";
    public int qualityCanUp { get; protected set; }
    public static readonly string _KEY_qualityCanUp = "qualityCanUp";
    public int defaultStar { get; protected set; }
    public static readonly string _KEY_defaultStar = "defaultStar";
    public int baseHP { get; protected set; }
    public static readonly string _KEY_baseHP = "baseHP";
    public int baseAtk { get; protected set; }
    public static readonly string _KEY_baseAtk = "baseAtk";
    public int basePhyDef { get; protected set; }
    public static readonly string _KEY_basePhyDef = "basePhyDef";
    public int baseCri { get; protected set; }
    public static readonly string _KEY_baseCri = "baseCri";
    public int baseUnCri { get; protected set; }
    public static readonly string _KEY_baseUnCri = "baseUnCri";
    public int baseBlockRate { get; protected set; }
    public static readonly string _KEY_baseBlockRate = "baseBlockRate";
    public int baseHit { get; protected set; }
    public static readonly string _KEY_baseHit = "baseHit";
    public int basePhyRes { get; protected set; }
    public static readonly string _KEY_basePhyRes = "basePhyRes";
    public int baseMagRes { get; protected set; }
    public static readonly string _KEY_baseMagRes = "baseMagRes";
    public int baseRes { get; protected set; }
    public static readonly string _KEY_baseRes = "baseRes";
    public int growHP { get; protected set; }
    public static readonly string _KEY_growHP = "growHP";
    public int growAtk { get; protected set; }
    public static readonly string _KEY_growAtk = "growAtk";
    public int growPhyDef { get; protected set; }
    public static readonly string _KEY_growPhyDef = "growPhyDef";
    public int growCri { get; protected set; }
    public static readonly string _KEY_growCri = "growCri";
    public int growUnCri { get; protected set; }
    public static readonly string _KEY_growUnCri = "growUnCri";
    public int growBlockRate { get; protected set; }
    public static readonly string _KEY_growBlockRate = "growBlockRate";
    public int growHit { get; protected set; }
    public static readonly string _KEY_growHit = "growHit";
    public int growPhyRes { get; protected set; }
    public static readonly string _KEY_growPhyRes = "growPhyRes";
    public int growMagRes { get; protected set; }
    public static readonly string _KEY_growMagRes = "growMagRes";
    public int growRes { get; protected set; }
    public static readonly string _KEY_growRes = "growRes";
    public int baseParry { get; protected set; }
    public static readonly string _KEY_baseParry = "baseParry";
    public int growParry { get; protected set; }
    public static readonly string _KEY_growParry = "growParry";
    /// <summary>
    /// appendPropNum is its own column. ReadItem fills all four appendPropRate slots whatever this
    /// holds.
    /// </summary>
    public int appendPropNum { get; protected set; }
    public static readonly string _KEY_appendPropNum = "appendPropNum";
    public int[] appendPropRate { get; protected set; }
    public static readonly string _KEY_appendPropRate_4_0 = "appendPropRate_4_0";
    public static readonly string _KEY_appendPropRate_4_1 = "appendPropRate_4_1";
    public static readonly string _KEY_appendPropRate_4_2 = "appendPropRate_4_2";
    public static readonly string _KEY_appendPropRate_4_3 = "appendPropRate_4_3";
    public int rndPropGroup { get; protected set; }
    public static readonly string _KEY_rndPropGroup = "rndPropGroup";
    public int appendPropRateLast { get; protected set; }
    public static readonly string _KEY_appendPropRateLast = "appendPropRateLast";
    public int rndPropGroupLast { get; protected set; }
    public static readonly string _KEY_rndPropGroupLast = "rndPropGroupLast";
    public int intensifyCode { get; protected set; }
    public static readonly string _KEY_intensifyCode = "intensifyCode";
    public int upStarCode { get; protected set; }
    public static readonly string _KEY_upStarCode = "upStarCode";
    public int starSpellId { get; protected set; }
    public static readonly string _KEY_starSpellId = "starSpellId";
    public int dropValue { get; protected set; }
    public static readonly string _KEY_dropValue = "dropValue";
    public int addEquipmentExp { get; protected set; }
    public static readonly string _KEY_addEquipmentExp = "addEquipmentExp";
    public int[] decomposeAddGoodsType { get; protected set; }
    public static readonly string _KEY_decomposeAddGoodsType_3_0 = "decomposeAddGoodsType_3_0";
    public static readonly string _KEY_decomposeAddGoodsType_3_1 = "decomposeAddGoodsType_3_1";
    public static readonly string _KEY_decomposeAddGoodsType_3_2 = "decomposeAddGoodsType_3_2";
    public int[] decomposeAddGoodsId { get; protected set; }
    public static readonly string _KEY_decomposeAddGoodsId_3_0 = "decomposeAddGoodsId_3_0";
    public static readonly string _KEY_decomposeAddGoodsId_3_1 = "decomposeAddGoodsId_3_1";
    public static readonly string _KEY_decomposeAddGoodsId_3_2 = "decomposeAddGoodsId_3_2";
    public int[] decomposeAddGoodsNum { get; protected set; }
    public static readonly string _KEY_decomposeAddGoodsNum_3_0 = "decomposeAddGoodsNum_3_0";
    public static readonly string _KEY_decomposeAddGoodsNum_3_1 = "decomposeAddGoodsNum_3_1";
    public static readonly string _KEY_decomposeAddGoodsNum_3_2 = "decomposeAddGoodsNum_3_2";
    /// <summary>
    /// Read from its own column. ReadItem reads all three transferCostGoods slots regardless of
    /// this count.
    /// </summary>
    public int transferCostGoodsCount { get; protected set; }
    public static readonly string _KEY_transferCostGoodsCount = "transferCostGoodsCount";
    public TransferCostGoods[] transferCostGoods { get; protected set; }
    /// <summary>
    /// These keys put the slot number first and then the member name, unlike the _3_i keys of the
    /// parallel int arrays.
    /// </summary>
    public static readonly string _KEY_transferCostGoods_0_Type = "transferCostGoods_0_Type";
    public static readonly string _KEY_transferCostGoods_0_Id = "transferCostGoods_0_Id";
    public static readonly string _KEY_transferCostGoods_0_Num = "transferCostGoods_0_Num";
    public static readonly string _KEY_transferCostGoods_1_Type = "transferCostGoods_1_Type";
    public static readonly string _KEY_transferCostGoods_1_Id = "transferCostGoods_1_Id";
    public static readonly string _KEY_transferCostGoods_1_Num = "transferCostGoods_1_Num";
    public static readonly string _KEY_transferCostGoods_2_Type = "transferCostGoods_2_Type";
    public static readonly string _KEY_transferCostGoods_2_Id = "transferCostGoods_2_Id";
    public static readonly string _KEY_transferCostGoods_2_Num = "transferCostGoods_2_Num";
    public int[] upQualityCostGoodsType { get; protected set; }
    public static readonly string _KEY_upQualityCostGoodsType_3_0 = "upQualityCostGoodsType_3_0";
    public static readonly string _KEY_upQualityCostGoodsType_3_1 = "upQualityCostGoodsType_3_1";
    public static readonly string _KEY_upQualityCostGoodsType_3_2 = "upQualityCostGoodsType_3_2";
    public int[] upQualityCostGoodsId { get; protected set; }
    public static readonly string _KEY_upQualityCostGoodsId_3_0 = "upQualityCostGoodsId_3_0";
    public static readonly string _KEY_upQualityCostGoodsId_3_1 = "upQualityCostGoodsId_3_1";
    public static readonly string _KEY_upQualityCostGoodsId_3_2 = "upQualityCostGoodsId_3_2";
    public int[] upQualityCostGoodsNum { get; protected set; }
    public static readonly string _KEY_upQualityCostGoodsNum_3_0 = "upQualityCostGoodsNum_3_0";
    public static readonly string _KEY_upQualityCostGoodsNum_3_1 = "upQualityCostGoodsNum_3_1";
    public static readonly string _KEY_upQualityCostGoodsNum_3_2 = "upQualityCostGoodsNum_3_2";
    public int nextQualityDescId { get; protected set; }
    public static readonly string _KEY_nextQualityDescId = "nextQualityDescId";
    public int upNeedGoldRate { get; protected set; }
    public static readonly string _KEY_upNeedGoldRate = "upNeedGoldRate";

    /// <summary>
    /// Arrays are sized here to the slot counts in the key names. ReadItem writes fixed indices, so
    /// a shorter array throws IndexOutOfRangeException on the first full read. A key-only row still
    /// has every array, filled with zeros.
    /// </summary>
    public EquipmentDesc()
    {
        profession = new int[6];
        appendPropRate = new int[4];
        decomposeAddGoodsType = new int[3];
        decomposeAddGoodsId = new int[3];
        decomposeAddGoodsNum = new int[3];
        transferCostGoods = new TransferCostGoods[3];
        // Each element is created here because ReadItem assigns Type, Id and Num into the existing
        // elements instead of storing new ones.
        transferCostGoods[0] = new TransferCostGoods();
        transferCostGoods[1] = new TransferCostGoods();
        transferCostGoods[2] = new TransferCostGoods();
        upQualityCostGoodsType = new int[3];
        upQualityCostGoodsId = new int[3];
        upQualityCostGoodsNum = new int[3];
    }

    /// <summary>
    /// The single lookup key, and the only field read in key-only mode.
    /// </summary>
    public int GetKey1()
    {
        return equipmentId;
    }

    /// <summary>
    /// Fills this object from the reader's current line. This method never returns false itself.
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        equipmentId = txf.Get<int>(_KEY_equipmentId);
        // In key-only mode every field but equipmentId keeps its default until a later full read:
        // 0, or arrays of zeros.
        if (readKeyOnly)
        {
            return true;
        }

        equipmentType = txf.Get<int>(_KEY_equipmentType);
        racePropRate = txf.Get<int>(_KEY_racePropRate);
        profession[0] = txf.Get<int>(_KEY_profession_6_0);
        profession[1] = txf.Get<int>(_KEY_profession_6_1);
        profession[2] = txf.Get<int>(_KEY_profession_6_2);
        profession[3] = txf.Get<int>(_KEY_profession_6_3);
        profession[4] = txf.Get<int>(_KEY_profession_6_4);
        profession[5] = txf.Get<int>(_KEY_profession_6_5);
        suitId = txf.Get<int>(_KEY_suitId);
        position = txf.Get<int>(_KEY_position);
        power = txf.Get<int>(_KEY_power);
        defaultLvMax = txf.Get<int>(_KEY_defaultLvMax);
        maxSkillLevel = txf.Get<int>(_KEY_maxSkillLevel);
        quality = txf.Get<int>(_KEY_quality);
        qualityCanUp = txf.Get<int>(_KEY_qualityCanUp);
        defaultStar = txf.Get<int>(_KEY_defaultStar);
        baseHP = txf.Get<int>(_KEY_baseHP);
        baseAtk = txf.Get<int>(_KEY_baseAtk);
        basePhyDef = txf.Get<int>(_KEY_basePhyDef);
        baseCri = txf.Get<int>(_KEY_baseCri);
        baseUnCri = txf.Get<int>(_KEY_baseUnCri);
        baseBlockRate = txf.Get<int>(_KEY_baseBlockRate);
        baseHit = txf.Get<int>(_KEY_baseHit);
        basePhyRes = txf.Get<int>(_KEY_basePhyRes);
        baseMagRes = txf.Get<int>(_KEY_baseMagRes);
        baseRes = txf.Get<int>(_KEY_baseRes);
        growHP = txf.Get<int>(_KEY_growHP);
        growAtk = txf.Get<int>(_KEY_growAtk);
        growPhyDef = txf.Get<int>(_KEY_growPhyDef);
        growCri = txf.Get<int>(_KEY_growCri);
        growUnCri = txf.Get<int>(_KEY_growUnCri);
        growBlockRate = txf.Get<int>(_KEY_growBlockRate);
        growHit = txf.Get<int>(_KEY_growHit);
        growPhyRes = txf.Get<int>(_KEY_growPhyRes);
        growMagRes = txf.Get<int>(_KEY_growMagRes);
        growRes = txf.Get<int>(_KEY_growRes);
        baseParry = txf.Get<int>(_KEY_baseParry);
        growParry = txf.Get<int>(_KEY_growParry);
        appendPropNum = txf.Get<int>(_KEY_appendPropNum);
        appendPropRate[0] = txf.Get<int>(_KEY_appendPropRate_4_0);
        appendPropRate[1] = txf.Get<int>(_KEY_appendPropRate_4_1);
        appendPropRate[2] = txf.Get<int>(_KEY_appendPropRate_4_2);
        appendPropRate[3] = txf.Get<int>(_KEY_appendPropRate_4_3);
        rndPropGroup = txf.Get<int>(_KEY_rndPropGroup);
        appendPropRateLast = txf.Get<int>(_KEY_appendPropRateLast);
        rndPropGroupLast = txf.Get<int>(_KEY_rndPropGroupLast);
        intensifyCode = txf.Get<int>(_KEY_intensifyCode);
        upStarCode = txf.Get<int>(_KEY_upStarCode);
        starSpellId = txf.Get<int>(_KEY_starSpellId);
        dropValue = txf.Get<int>(_KEY_dropValue);
        addEquipmentExp = txf.Get<int>(_KEY_addEquipmentExp);
        // Type, Id and Num are filled slot by slot, so index i of the three decompose arrays comes
        // from the columns ending in _3_i.
        decomposeAddGoodsType[0] = txf.Get<int>(_KEY_decomposeAddGoodsType_3_0);
        decomposeAddGoodsId[0] = txf.Get<int>(_KEY_decomposeAddGoodsId_3_0);
        decomposeAddGoodsNum[0] = txf.Get<int>(_KEY_decomposeAddGoodsNum_3_0);
        decomposeAddGoodsType[1] = txf.Get<int>(_KEY_decomposeAddGoodsType_3_1);
        decomposeAddGoodsId[1] = txf.Get<int>(_KEY_decomposeAddGoodsId_3_1);
        decomposeAddGoodsNum[1] = txf.Get<int>(_KEY_decomposeAddGoodsNum_3_1);
        decomposeAddGoodsType[2] = txf.Get<int>(_KEY_decomposeAddGoodsType_3_2);
        decomposeAddGoodsId[2] = txf.Get<int>(_KEY_decomposeAddGoodsId_3_2);
        decomposeAddGoodsNum[2] = txf.Get<int>(_KEY_decomposeAddGoodsNum_3_2);
        transferCostGoodsCount = txf.Get<int>(_KEY_transferCostGoodsCount);
        // The slots are read in order 0, 1, 2, and each slot's Type, Id and Num come from that
        // slot's own columns.
        transferCostGoods[0].Type = txf.Get<int>(_KEY_transferCostGoods_0_Type);
        transferCostGoods[0].Id = txf.Get<int>(_KEY_transferCostGoods_0_Id);
        transferCostGoods[0].Num = txf.Get<int>(_KEY_transferCostGoods_0_Num);
        transferCostGoods[1].Type = txf.Get<int>(_KEY_transferCostGoods_1_Type);
        transferCostGoods[1].Id = txf.Get<int>(_KEY_transferCostGoods_1_Id);
        transferCostGoods[1].Num = txf.Get<int>(_KEY_transferCostGoods_1_Num);
        transferCostGoods[2].Type = txf.Get<int>(_KEY_transferCostGoods_2_Type);
        transferCostGoods[2].Id = txf.Get<int>(_KEY_transferCostGoods_2_Id);
        transferCostGoods[2].Num = txf.Get<int>(_KEY_transferCostGoods_2_Num);
        // Filled slot by slot like the decompose arrays, so index i of the three cost arrays comes
        // from the columns ending in _3_i.
        upQualityCostGoodsType[0] = txf.Get<int>(_KEY_upQualityCostGoodsType_3_0);
        upQualityCostGoodsId[0] = txf.Get<int>(_KEY_upQualityCostGoodsId_3_0);
        upQualityCostGoodsNum[0] = txf.Get<int>(_KEY_upQualityCostGoodsNum_3_0);
        upQualityCostGoodsType[1] = txf.Get<int>(_KEY_upQualityCostGoodsType_3_1);
        upQualityCostGoodsId[1] = txf.Get<int>(_KEY_upQualityCostGoodsId_3_1);
        upQualityCostGoodsNum[1] = txf.Get<int>(_KEY_upQualityCostGoodsNum_3_1);
        upQualityCostGoodsType[2] = txf.Get<int>(_KEY_upQualityCostGoodsType_3_2);
        upQualityCostGoodsId[2] = txf.Get<int>(_KEY_upQualityCostGoodsId_3_2);
        upQualityCostGoodsNum[2] = txf.Get<int>(_KEY_upQualityCostGoodsNum_3_2);
        nextQualityDescId = txf.Get<int>(_KEY_nextQualityDescId);
        upNeedGoldRate = txf.Get<int>(_KEY_upNeedGoldRate);
        return true;
    }
}
