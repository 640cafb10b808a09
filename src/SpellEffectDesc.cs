/*
 * Holds one effect-table row: an id and level key, a count of active effects and eight fixed
 * EffectDesc slots. ReadItem fills the keys, checks the count against MaxEffectNum, and then
 * copies twenty-four columns into each of the eight slots, naming every column through a _KEY_
 * string. The constructor allocates all eight slots first, so ReadItem and CloneDesc never meet a
 * null slot. CloneDesc returns a deep copy, and changes made through that copy stay out of the
 * stored row.
 */
using Sog;

/// <summary>
/// One row of the spell effect table, keyed by id, then level. Spells and buffs share the table:
/// a spell's or a buff's effects are looked up with its own id and level. A row holds up to eight
/// effects; effectNum says how many of the leading slots are in use.
/// </summary>
class SpellEffectDesc
{
    /// <summary>
    /// Written only inside the class or a subclass. ReadItem sets id and level before anything
    /// else, so even a row it refuses carries its keys.
    /// </summary>
    public int id { get; protected set; }
    public int level { get; protected set; }
    /// <summary>
    /// Effects run from slot 0 to effectNum - 1. ReadItem refuses a row whose effectNum is
    /// negative or larger than the number of slots.
    /// </summary>
    public int effectNum { get; protected set; }
    /// <summary>
    /// Always eight allocated entries; unused slots keep effectType 0 (no effect). The entries
    /// themselves are writable, so a spell that modifies its own effects must work on CloneDesc.
    /// </summary>
    public EffectDesc[] effectDesc { get; protected set; }

    /// <summary>
    /// Effect columns are named effectDesc_index_field, e.g. effectDesc_2_param4 fills
    /// effectDesc[2].param4. Indexes run from 0 to 7.
    /// </summary>
    public const int MaxEffectNum = 8;

    /// <summary>
    /// Column names: three for the row, then twenty-four for each slot, giving 3 + 8 × 24 = 195
    /// keys. Each slot's block lists its fields in the same order that ReadItem assigns them.
    /// </summary>
    public static readonly string _KEY_id = "id";
    public static readonly string _KEY_level = "level";
    public static readonly string _KEY_effectNum = "effectNum";
    /// <summary>
    /// Slot 0's block runs effectType, then targetType through targetCondParam2, then hitIdxType,
    /// hitIdx and effectRate, then the addBuff triple, then param1 to param6.
    /// </summary>
    public static readonly string _KEY_effectDesc_0_effectType = "effectDesc_0_effectType";
    public static readonly string _KEY_effectDesc_0_targetType = "effectDesc_0_targetType";
    public static readonly string _KEY_effectDesc_0_areaType = "effectDesc_0_areaType";
    public static readonly string _KEY_effectDesc_0_areaParam1 = "effectDesc_0_areaParam1";
    public static readonly string _KEY_effectDesc_0_areaParam2 = "effectDesc_0_areaParam2";
    public static readonly string _KEY_effectDesc_0_areaParam3 = "effectDesc_0_areaParam3";
    public static readonly string _KEY_effectDesc_0_targetFilter = "effectDesc_0_targetFilter";
    public static readonly string _KEY_effectDesc_0_targetFilterParam1 = "effectDesc_0_targetFilterParam1";
    public static readonly string _KEY_effectDesc_0_targetNumMax = "effectDesc_0_targetNumMax";
    public static readonly string _KEY_effectDesc_0_targetCond = "effectDesc_0_targetCond";
    public static readonly string _KEY_effectDesc_0_targetCondParam1 = "effectDesc_0_targetCondParam1";
    public static readonly string _KEY_effectDesc_0_targetCondParam2 = "effectDesc_0_targetCondParam2";
    public static readonly string _KEY_effectDesc_0_hitIdxType = "effectDesc_0_hitIdxType";
    public static readonly string _KEY_effectDesc_0_hitIdx = "effectDesc_0_hitIdx";
    public static readonly string _KEY_effectDesc_0_effectRate = "effectDesc_0_effectRate";
    public static readonly string _KEY_effectDesc_0_addBuff = "effectDesc_0_addBuff";
    public static readonly string _KEY_effectDesc_0_addBuffLv = "effectDesc_0_addBuffLv";
    public static readonly string _KEY_effectDesc_0_addBuffTime = "effectDesc_0_addBuffTime";
    public static readonly string _KEY_effectDesc_0_param1 = "effectDesc_0_param1";
    public static readonly string _KEY_effectDesc_0_param2 = "effectDesc_0_param2";
    public static readonly string _KEY_effectDesc_0_param3 = "effectDesc_0_param3";
    public static readonly string _KEY_effectDesc_0_param4 = "effectDesc_0_param4";
    public static readonly string _KEY_effectDesc_0_param5 = "effectDesc_0_param5";
    public static readonly string _KEY_effectDesc_0_param6 = "effectDesc_0_param6";
    /// <summary>
    /// Slot 1 repeats slot 0's twenty-four names with index 1. Adding a field means adding it to
    /// all eight key blocks and all eight read blocks.
    /// </summary>
    public static readonly string _KEY_effectDesc_1_effectType = "effectDesc_1_effectType";
    public static readonly string _KEY_effectDesc_1_targetType = "effectDesc_1_targetType";
    public static readonly string _KEY_effectDesc_1_areaType = "effectDesc_1_areaType";
    public static readonly string _KEY_effectDesc_1_areaParam1 = "effectDesc_1_areaParam1";
    public static readonly string _KEY_effectDesc_1_areaParam2 = "effectDesc_1_areaParam2";
    public static readonly string _KEY_effectDesc_1_areaParam3 = "effectDesc_1_areaParam3";
    public static readonly string _KEY_effectDesc_1_targetFilter = "effectDesc_1_targetFilter";
    public static readonly string _KEY_effectDesc_1_targetFilterParam1 = "effectDesc_1_targetFilterParam1";
    public static readonly string _KEY_effectDesc_1_targetNumMax = "effectDesc_1_targetNumMax";
    public static readonly string _KEY_effectDesc_1_targetCond = "effectDesc_1_targetCond";
    public static readonly string _KEY_effectDesc_1_targetCondParam1 = "effectDesc_1_targetCondParam1";
    public static readonly string _KEY_effectDesc_1_targetCondParam2 = "effectDesc_1_targetCondParam2";
    public static readonly string _KEY_effectDesc_1_hitIdxType = "effectDesc_1_hitIdxType";
    public static readonly string _KEY_effectDesc_1_hitIdx = "effectDesc_1_hitIdx";
    public static readonly string _KEY_effectDesc_1_effectRate = "effectDesc_1_effectRate";
    public static readonly string _KEY_effectDesc_1_addBuff = "effectDesc_1_addBuff";
    public static readonly string _KEY_effectDesc_1_addBuffLv = "effectDesc_1_addBuffLv";
    public static readonly string _KEY_effectDesc_1_addBuffTime = "effectDesc_1_addBuffTime";
    public static readonly string _KEY_effectDesc_1_param1 = "effectDesc_1_param1";
    public static readonly string _KEY_effectDesc_1_param2 = "effectDesc_1_param2";
    public static readonly string _KEY_effectDesc_1_param3 = "effectDesc_1_param3";
    public static readonly string _KEY_effectDesc_1_param4 = "effectDesc_1_param4";
    public static readonly string _KEY_effectDesc_1_param5 = "effectDesc_1_param5";
    public static readonly string _KEY_effectDesc_1_param6 = "effectDesc_1_param6";
    /// <summary>
    /// Slot 2's keys. For example, _KEY_effectDesc_2_addBuffTime feeds effectDesc[2].addBuffTime.
    /// </summary>
    public static readonly string _KEY_effectDesc_2_effectType = "effectDesc_2_effectType";
    public static readonly string _KEY_effectDesc_2_targetType = "effectDesc_2_targetType";
    public static readonly string _KEY_effectDesc_2_areaType = "effectDesc_2_areaType";
    public static readonly string _KEY_effectDesc_2_areaParam1 = "effectDesc_2_areaParam1";
    public static readonly string _KEY_effectDesc_2_areaParam2 = "effectDesc_2_areaParam2";
    public static readonly string _KEY_effectDesc_2_areaParam3 = "effectDesc_2_areaParam3";
    public static readonly string _KEY_effectDesc_2_targetFilter = "effectDesc_2_targetFilter";
    public static readonly string _KEY_effectDesc_2_targetFilterParam1 = "effectDesc_2_targetFilterParam1";
    public static readonly string _KEY_effectDesc_2_targetNumMax = "effectDesc_2_targetNumMax";
    public static readonly string _KEY_effectDesc_2_targetCond = "effectDesc_2_targetCond";
    public static readonly string _KEY_effectDesc_2_targetCondParam1 = "effectDesc_2_targetCondParam1";
    public static readonly string _KEY_effectDesc_2_targetCondParam2 = "effectDesc_2_targetCondParam2";
    public static readonly string _KEY_effectDesc_2_hitIdxType = "effectDesc_2_hitIdxType";
    public static readonly string _KEY_effectDesc_2_hitIdx = "effectDesc_2_hitIdx";
    public static readonly string _KEY_effectDesc_2_effectRate = "effectDesc_2_effectRate";
    public static readonly string _KEY_effectDesc_2_addBuff = "effectDesc_2_addBuff";
    public static readonly string _KEY_effectDesc_2_addBuffLv = "effectDesc_2_addBuffLv";
    public static readonly string _KEY_effectDesc_2_addBuffTime = "effectDesc_2_addBuffTime";
    public static readonly string _KEY_effectDesc_2_param1 = "effectDesc_2_param1";
    public static readonly string _KEY_effectDesc_2_param2 = "effectDesc_2_param2";
    public static readonly string _KEY_effectDesc_2_param3 = "effectDesc_2_param3";
    public static readonly string _KEY_effectDesc_2_param4 = "effectDesc_2_param4";
    public static readonly string _KEY_effectDesc_2_param5 = "effectDesc_2_param5";
    public static readonly string _KEY_effectDesc_2_param6 = "effectDesc_2_param6";
    /// <summary>
    /// Slot 3's keys. For a row with effectNum 3, slots 0 to 2 are active, so these columns are
    /// still read but sit past the active range.
    /// </summary>
    public static readonly string _KEY_effectDesc_3_effectType = "effectDesc_3_effectType";
    public static readonly string _KEY_effectDesc_3_targetType = "effectDesc_3_targetType";
    public static readonly string _KEY_effectDesc_3_areaType = "effectDesc_3_areaType";
    public static readonly string _KEY_effectDesc_3_areaParam1 = "effectDesc_3_areaParam1";
    public static readonly string _KEY_effectDesc_3_areaParam2 = "effectDesc_3_areaParam2";
    public static readonly string _KEY_effectDesc_3_areaParam3 = "effectDesc_3_areaParam3";
    public static readonly string _KEY_effectDesc_3_targetFilter = "effectDesc_3_targetFilter";
    public static readonly string _KEY_effectDesc_3_targetFilterParam1 = "effectDesc_3_targetFilterParam1";
    public static readonly string _KEY_effectDesc_3_targetNumMax = "effectDesc_3_targetNumMax";
    public static readonly string _KEY_effectDesc_3_targetCond = "effectDesc_3_targetCond";
    public static readonly string _KEY_effectDesc_3_targetCondParam1 = "effectDesc_3_targetCondParam1";
    public static readonly string _KEY_effectDesc_3_targetCondParam2 = "effectDesc_3_targetCondParam2";
    public static readonly string _KEY_effectDesc_3_hitIdxType = "effectDesc_3_hitIdxType";
    public static readonly string _KEY_effectDesc_3_hitIdx = "effectDesc_3_hitIdx";
    public static readonly string _KEY_effectDesc_3_effectRate = "effectDesc_3_effectRate";
    public static readonly string _KEY_effectDesc_3_addBuff = "effectDesc_3_addBuff";
    public static readonly string _KEY_effectDesc_3_addBuffLv = "effectDesc_3_addBuffLv";
    public static readonly string _KEY_effectDesc_3_addBuffTime = "effectDesc_3_addBuffTime";
    public static readonly string _KEY_effectDesc_3_param1 = "effectDesc_3_param1";
    public static readonly string _KEY_effectDesc_3_param2 = "effectDesc_3_param2";
    public static readonly string _KEY_effectDesc_3_param3 = "effectDesc_3_param3";
    public static readonly string _KEY_effectDesc_3_param4 = "effectDesc_3_param4";
    public static readonly string _KEY_effectDesc_3_param5 = "effectDesc_3_param5";
    public static readonly string _KEY_effectDesc_3_param6 = "effectDesc_3_param6";
    /// <summary>
    /// Slot 4's keys, the first of the upper half. Rows with effectNum of 4 or less leave this slot
    /// and the later ones outside the active range.
    /// </summary>
    public static readonly string _KEY_effectDesc_4_effectType = "effectDesc_4_effectType";
    public static readonly string _KEY_effectDesc_4_targetType = "effectDesc_4_targetType";
    public static readonly string _KEY_effectDesc_4_areaType = "effectDesc_4_areaType";
    public static readonly string _KEY_effectDesc_4_areaParam1 = "effectDesc_4_areaParam1";
    public static readonly string _KEY_effectDesc_4_areaParam2 = "effectDesc_4_areaParam2";
    public static readonly string _KEY_effectDesc_4_areaParam3 = "effectDesc_4_areaParam3";
    public static readonly string _KEY_effectDesc_4_targetFilter = "effectDesc_4_targetFilter";
    public static readonly string _KEY_effectDesc_4_targetFilterParam1 = "effectDesc_4_targetFilterParam1";
    public static readonly string _KEY_effectDesc_4_targetNumMax = "effectDesc_4_targetNumMax";
    public static readonly string _KEY_effectDesc_4_targetCond = "effectDesc_4_targetCond";
    public static readonly string _KEY_effectDesc_4_targetCondParam1 = "effectDesc_4_targetCondParam1";
    public static readonly string _KEY_effectDesc_4_targetCondParam2 = "effectDesc_4_targetCondParam2";
    public static readonly string _KEY_effectDesc_4_hitIdxType = "effectDesc_4_hitIdxType";
    public static readonly string _KEY_effectDesc_4_hitIdx = "effectDesc_4_hitIdx";
    public static readonly string _KEY_effectDesc_4_effectRate = "effectDesc_4_effectRate";
    public static readonly string _KEY_effectDesc_4_addBuff = "effectDesc_4_addBuff";
    public static readonly string _KEY_effectDesc_4_addBuffLv = "effectDesc_4_addBuffLv";
    public static readonly string _KEY_effectDesc_4_addBuffTime = "effectDesc_4_addBuffTime";
    public static readonly string _KEY_effectDesc_4_param1 = "effectDesc_4_param1";
    public static readonly string _KEY_effectDesc_4_param2 = "effectDesc_4_param2";
    public static readonly string _KEY_effectDesc_4_param3 = "effectDesc_4_param3";
    public static readonly string _KEY_effectDesc_4_param4 = "effectDesc_4_param4";
    public static readonly string _KEY_effectDesc_4_param5 = "effectDesc_4_param5";
    public static readonly string _KEY_effectDesc_4_param6 = "effectDesc_4_param6";
    /// <summary>
    /// Slot 5's keys, in the same field order as every other slot.
    /// </summary>
    public static readonly string _KEY_effectDesc_5_effectType = "effectDesc_5_effectType";
    public static readonly string _KEY_effectDesc_5_targetType = "effectDesc_5_targetType";
    public static readonly string _KEY_effectDesc_5_areaType = "effectDesc_5_areaType";
    public static readonly string _KEY_effectDesc_5_areaParam1 = "effectDesc_5_areaParam1";
    public static readonly string _KEY_effectDesc_5_areaParam2 = "effectDesc_5_areaParam2";
    public static readonly string _KEY_effectDesc_5_areaParam3 = "effectDesc_5_areaParam3";
    public static readonly string _KEY_effectDesc_5_targetFilter = "effectDesc_5_targetFilter";
    public static readonly string _KEY_effectDesc_5_targetFilterParam1 = "effectDesc_5_targetFilterParam1";
    public static readonly string _KEY_effectDesc_5_targetNumMax = "effectDesc_5_targetNumMax";
    public static readonly string _KEY_effectDesc_5_targetCond = "effectDesc_5_targetCond";
    public static readonly string _KEY_effectDesc_5_targetCondParam1 = "effectDesc_5_targetCondParam1";
    public static readonly string _KEY_effectDesc_5_targetCondParam2 = "effectDesc_5_targetCondParam2";
    public static readonly string _KEY_effectDesc_5_hitIdxType = "effectDesc_5_hitIdxType";
    public static readonly string _KEY_effectDesc_5_hitIdx = "effectDesc_5_hitIdx";
    public static readonly string _KEY_effectDesc_5_effectRate = "effectDesc_5_effectRate";
    public static readonly string _KEY_effectDesc_5_addBuff = "effectDesc_5_addBuff";
    public static readonly string _KEY_effectDesc_5_addBuffLv = "effectDesc_5_addBuffLv";
    public static readonly string _KEY_effectDesc_5_addBuffTime = "effectDesc_5_addBuffTime";
    public static readonly string _KEY_effectDesc_5_param1 = "effectDesc_5_param1";
    public static readonly string _KEY_effectDesc_5_param2 = "effectDesc_5_param2";
    public static readonly string _KEY_effectDesc_5_param3 = "effectDesc_5_param3";
    public static readonly string _KEY_effectDesc_5_param4 = "effectDesc_5_param4";
    public static readonly string _KEY_effectDesc_5_param5 = "effectDesc_5_param5";
    public static readonly string _KEY_effectDesc_5_param6 = "effectDesc_5_param6";
    /// <summary>
    /// Slot 6's keys. This slot becomes active only when effectNum is 7 or 8.
    /// </summary>
    public static readonly string _KEY_effectDesc_6_effectType = "effectDesc_6_effectType";
    public static readonly string _KEY_effectDesc_6_targetType = "effectDesc_6_targetType";
    public static readonly string _KEY_effectDesc_6_areaType = "effectDesc_6_areaType";
    public static readonly string _KEY_effectDesc_6_areaParam1 = "effectDesc_6_areaParam1";
    public static readonly string _KEY_effectDesc_6_areaParam2 = "effectDesc_6_areaParam2";
    public static readonly string _KEY_effectDesc_6_areaParam3 = "effectDesc_6_areaParam3";
    public static readonly string _KEY_effectDesc_6_targetFilter = "effectDesc_6_targetFilter";
    public static readonly string _KEY_effectDesc_6_targetFilterParam1 = "effectDesc_6_targetFilterParam1";
    public static readonly string _KEY_effectDesc_6_targetNumMax = "effectDesc_6_targetNumMax";
    public static readonly string _KEY_effectDesc_6_targetCond = "effectDesc_6_targetCond";
    public static readonly string _KEY_effectDesc_6_targetCondParam1 = "effectDesc_6_targetCondParam1";
    public static readonly string _KEY_effectDesc_6_targetCondParam2 = "effectDesc_6_targetCondParam2";
    public static readonly string _KEY_effectDesc_6_hitIdxType = "effectDesc_6_hitIdxType";
    public static readonly string _KEY_effectDesc_6_hitIdx = "effectDesc_6_hitIdx";
    public static readonly string _KEY_effectDesc_6_effectRate = "effectDesc_6_effectRate";
    public static readonly string _KEY_effectDesc_6_addBuff = "effectDesc_6_addBuff";
    public static readonly string _KEY_effectDesc_6_addBuffLv = "effectDesc_6_addBuffLv";
    public static readonly string _KEY_effectDesc_6_addBuffTime = "effectDesc_6_addBuffTime";
    public static readonly string _KEY_effectDesc_6_param1 = "effectDesc_6_param1";
    public static readonly string _KEY_effectDesc_6_param2 = "effectDesc_6_param2";
    public static readonly string _KEY_effectDesc_6_param3 = "effectDesc_6_param3";
    public static readonly string _KEY_effectDesc_6_param4 = "effectDesc_6_param4";
    public static readonly string _KEY_effectDesc_6_param5 = "effectDesc_6_param5";
    public static readonly string _KEY_effectDesc_6_param6 = "effectDesc_6_param6";
    /// <summary>
    /// Slot 7's keys, the last set. Index 7 equals MaxEffectNum - 1, so only effectNum 8 makes this
    /// slot active.
    /// </summary>
    public static readonly string _KEY_effectDesc_7_effectType = "effectDesc_7_effectType";
    public static readonly string _KEY_effectDesc_7_targetType = "effectDesc_7_targetType";
    public static readonly string _KEY_effectDesc_7_areaType = "effectDesc_7_areaType";
    public static readonly string _KEY_effectDesc_7_areaParam1 = "effectDesc_7_areaParam1";
    public static readonly string _KEY_effectDesc_7_areaParam2 = "effectDesc_7_areaParam2";
    public static readonly string _KEY_effectDesc_7_areaParam3 = "effectDesc_7_areaParam3";
    public static readonly string _KEY_effectDesc_7_targetFilter = "effectDesc_7_targetFilter";
    public static readonly string _KEY_effectDesc_7_targetFilterParam1 = "effectDesc_7_targetFilterParam1";
    public static readonly string _KEY_effectDesc_7_targetNumMax = "effectDesc_7_targetNumMax";
    public static readonly string _KEY_effectDesc_7_targetCond = "effectDesc_7_targetCond";
    public static readonly string _KEY_effectDesc_7_targetCondParam1 = "effectDesc_7_targetCondParam1";
    public static readonly string _KEY_effectDesc_7_targetCondParam2 = "effectDesc_7_targetCondParam2";
    public static readonly string _KEY_effectDesc_7_hitIdxType = "effectDesc_7_hitIdxType";
    public static readonly string _KEY_effectDesc_7_hitIdx = "effectDesc_7_hitIdx";
    public static readonly string _KEY_effectDesc_7_effectRate = "effectDesc_7_effectRate";
    public static readonly string _KEY_effectDesc_7_addBuff = "effectDesc_7_addBuff";
    public static readonly string _KEY_effectDesc_7_addBuffLv = "effectDesc_7_addBuffLv";
    public static readonly string _KEY_effectDesc_7_addBuffTime = "effectDesc_7_addBuffTime";
    public static readonly string _KEY_effectDesc_7_param1 = "effectDesc_7_param1";
    public static readonly string _KEY_effectDesc_7_param2 = "effectDesc_7_param2";
    public static readonly string _KEY_effectDesc_7_param3 = "effectDesc_7_param3";
    public static readonly string _KEY_effectDesc_7_param4 = "effectDesc_7_param4";
    public static readonly string _KEY_effectDesc_7_param5 = "effectDesc_7_param5";
    public static readonly string _KEY_effectDesc_7_param6 = "effectDesc_7_param6";

    public SpellEffectDesc()
    {
        // Exactly MaxEffectNum slots, each with its own instance. ReadItem can then write fields
        // in place, and two rows never share a slot object.
        effectDesc = new EffectDesc[MaxEffectNum];
        for (int i = 0; i < MaxEffectNum; i++)
        {
            effectDesc[i] = new EffectDesc();
        }
    }

    public int GetKey1()
    {
        // Returns id, the outer key. An effect row for id 2001 at level 1 and one at level 2 share
        // GetKey1 and differ only in GetKey2.
        return id;
    }

    public int GetKey2()
    {
        // Returns level, the inner key of the pair.
        return level;
    }

    /// <summary>
    /// A deep copy: the clone has its own entries at the same slots, so changing a clone's params
    /// leaves the manager's row untouched and GetEffectIdx still finds the same indexes.
    /// </summary>
    public SpellEffectDesc CloneDesc()
    {
        // The new instance allocates eight fresh entries in its constructor. The loop below
        // replaces each one with a clone, so those fresh entries are dropped.
        SpellEffectDesc clone = new SpellEffectDesc();
        clone.id = id;
        clone.level = level;
        // effectNum is copied as is, so the clone has the same leading slots active as the source.
        clone.effectNum = effectNum;
        // All eight slots are cloned, not just the first effectNum, so slots past the count keep
        // their read values in the copy too.
        for (int i = 0; i < effectDesc.Length; i++)
        {
            clone.effectDesc[i] = effectDesc[i].Clone();
        }
        return clone;
    }

    /// <summary>
    /// Returns false only when effectNum falls outside 0 to MaxEffectNum. With readKeyOnly true it
    /// stops after the keys and returns true.
    /// </summary>
    public bool ReadItem(TabTextFile txf, bool readKeyOnly)
    {
        // Both keys are read even in key-only mode, because the manager groups rows by id and
        // then level.
        id = txf.Get<int>(_KEY_id);
        level = txf.Get<int>(_KEY_level);
        if (readKeyOnly)
        {
            // A key-only row leaves effectNum at 0 and every slot as the constructor made it.
            return true;
        }
        effectNum = txf.Get<int>(_KEY_effectNum);
        // Callers index effectDesc with every value below effectNum, so a count that does not fit
        // the slots makes the row unreadable.
        if (effectNum < 0 || effectNum > MaxEffectNum)
        {
            // The row is refused before any slot is touched: id and level are already set,
            // effectNum keeps the bad value, and the slots keep what they had. With effectNum 9 or
            // -1 this returns false; with 8 all slots are active, and with 0 none are.
            return false;
        }
        // All eight slots are read below, whatever effectNum says. With effectNum 2, slots 2 to 7
        // are still filled from their columns, and only the count tells callers to stop after slot
        // 1.
        effectDesc[0].effectType = txf.Get<int>(_KEY_effectDesc_0_effectType);
        effectDesc[0].targetType = txf.Get<int>(_KEY_effectDesc_0_targetType);
        effectDesc[0].areaType = txf.Get<int>(_KEY_effectDesc_0_areaType);
        effectDesc[0].areaParam1 = txf.Get<int>(_KEY_effectDesc_0_areaParam1);
        effectDesc[0].areaParam2 = txf.Get<int>(_KEY_effectDesc_0_areaParam2);
        effectDesc[0].areaParam3 = txf.Get<int>(_KEY_effectDesc_0_areaParam3);
        effectDesc[0].targetFilter = txf.Get<int>(_KEY_effectDesc_0_targetFilter);
        effectDesc[0].targetFilterParam1 = txf.Get<int>(_KEY_effectDesc_0_targetFilterParam1);
        effectDesc[0].targetNumMax = txf.Get<int>(_KEY_effectDesc_0_targetNumMax);
        effectDesc[0].targetCond = txf.Get<int>(_KEY_effectDesc_0_targetCond);
        effectDesc[0].targetCondParam1 = txf.Get<int>(_KEY_effectDesc_0_targetCondParam1);
        effectDesc[0].targetCondParam2 = txf.Get<int>(_KEY_effectDesc_0_targetCondParam2);
        effectDesc[0].hitIdxType = txf.Get<int>(_KEY_effectDesc_0_hitIdxType);
        effectDesc[0].hitIdx = txf.Get<int>(_KEY_effectDesc_0_hitIdx);
        effectDesc[0].effectRate = txf.Get<int>(_KEY_effectDesc_0_effectRate);
        effectDesc[0].addBuff = txf.Get<int>(_KEY_effectDesc_0_addBuff);
        effectDesc[0].addBuffLv = txf.Get<int>(_KEY_effectDesc_0_addBuffLv);
        effectDesc[0].addBuffTime = txf.Get<int>(_KEY_effectDesc_0_addBuffTime);
        effectDesc[0].param1 = txf.Get<int>(_KEY_effectDesc_0_param1);
        effectDesc[0].param2 = txf.Get<int>(_KEY_effectDesc_0_param2);
        effectDesc[0].param3 = txf.Get<int>(_KEY_effectDesc_0_param3);
        effectDesc[0].param4 = txf.Get<int>(_KEY_effectDesc_0_param4);
        effectDesc[0].param5 = txf.Get<int>(_KEY_effectDesc_0_param5);
        effectDesc[0].param6 = txf.Get<int>(_KEY_effectDesc_0_param6);
        // Slot 1 takes the same twenty-four fields from the effectDesc_1 columns. Each field is
        // one Get<int>, so a full row makes 192 slot reads.
        effectDesc[1].effectType = txf.Get<int>(_KEY_effectDesc_1_effectType);
        effectDesc[1].targetType = txf.Get<int>(_KEY_effectDesc_1_targetType);
        effectDesc[1].areaType = txf.Get<int>(_KEY_effectDesc_1_areaType);
        effectDesc[1].areaParam1 = txf.Get<int>(_KEY_effectDesc_1_areaParam1);
        effectDesc[1].areaParam2 = txf.Get<int>(_KEY_effectDesc_1_areaParam2);
        effectDesc[1].areaParam3 = txf.Get<int>(_KEY_effectDesc_1_areaParam3);
        effectDesc[1].targetFilter = txf.Get<int>(_KEY_effectDesc_1_targetFilter);
        effectDesc[1].targetFilterParam1 = txf.Get<int>(_KEY_effectDesc_1_targetFilterParam1);
        effectDesc[1].targetNumMax = txf.Get<int>(_KEY_effectDesc_1_targetNumMax);
        effectDesc[1].targetCond = txf.Get<int>(_KEY_effectDesc_1_targetCond);
        effectDesc[1].targetCondParam1 = txf.Get<int>(_KEY_effectDesc_1_targetCondParam1);
        effectDesc[1].targetCondParam2 = txf.Get<int>(_KEY_effectDesc_1_targetCondParam2);
        effectDesc[1].hitIdxType = txf.Get<int>(_KEY_effectDesc_1_hitIdxType);
        effectDesc[1].hitIdx = txf.Get<int>(_KEY_effectDesc_1_hitIdx);
        effectDesc[1].effectRate = txf.Get<int>(_KEY_effectDesc_1_effectRate);
        effectDesc[1].addBuff = txf.Get<int>(_KEY_effectDesc_1_addBuff);
        effectDesc[1].addBuffLv = txf.Get<int>(_KEY_effectDesc_1_addBuffLv);
        effectDesc[1].addBuffTime = txf.Get<int>(_KEY_effectDesc_1_addBuffTime);
        effectDesc[1].param1 = txf.Get<int>(_KEY_effectDesc_1_param1);
        effectDesc[1].param2 = txf.Get<int>(_KEY_effectDesc_1_param2);
        effectDesc[1].param3 = txf.Get<int>(_KEY_effectDesc_1_param3);
        effectDesc[1].param4 = txf.Get<int>(_KEY_effectDesc_1_param4);
        effectDesc[1].param5 = txf.Get<int>(_KEY_effectDesc_1_param5);
        effectDesc[1].param6 = txf.Get<int>(_KEY_effectDesc_1_param6);
        // Slot 2. Values are stored as read, with no check that targetNumMax or effectRate is
        // positive.
        effectDesc[2].effectType = txf.Get<int>(_KEY_effectDesc_2_effectType);
        effectDesc[2].targetType = txf.Get<int>(_KEY_effectDesc_2_targetType);
        effectDesc[2].areaType = txf.Get<int>(_KEY_effectDesc_2_areaType);
        effectDesc[2].areaParam1 = txf.Get<int>(_KEY_effectDesc_2_areaParam1);
        effectDesc[2].areaParam2 = txf.Get<int>(_KEY_effectDesc_2_areaParam2);
        effectDesc[2].areaParam3 = txf.Get<int>(_KEY_effectDesc_2_areaParam3);
        effectDesc[2].targetFilter = txf.Get<int>(_KEY_effectDesc_2_targetFilter);
        effectDesc[2].targetFilterParam1 = txf.Get<int>(_KEY_effectDesc_2_targetFilterParam1);
        effectDesc[2].targetNumMax = txf.Get<int>(_KEY_effectDesc_2_targetNumMax);
        effectDesc[2].targetCond = txf.Get<int>(_KEY_effectDesc_2_targetCond);
        effectDesc[2].targetCondParam1 = txf.Get<int>(_KEY_effectDesc_2_targetCondParam1);
        effectDesc[2].targetCondParam2 = txf.Get<int>(_KEY_effectDesc_2_targetCondParam2);
        effectDesc[2].hitIdxType = txf.Get<int>(_KEY_effectDesc_2_hitIdxType);
        effectDesc[2].hitIdx = txf.Get<int>(_KEY_effectDesc_2_hitIdx);
        effectDesc[2].effectRate = txf.Get<int>(_KEY_effectDesc_2_effectRate);
        effectDesc[2].addBuff = txf.Get<int>(_KEY_effectDesc_2_addBuff);
        effectDesc[2].addBuffLv = txf.Get<int>(_KEY_effectDesc_2_addBuffLv);
        effectDesc[2].addBuffTime = txf.Get<int>(_KEY_effectDesc_2_addBuffTime);
        effectDesc[2].param1 = txf.Get<int>(_KEY_effectDesc_2_param1);
        effectDesc[2].param2 = txf.Get<int>(_KEY_effectDesc_2_param2);
        effectDesc[2].param3 = txf.Get<int>(_KEY_effectDesc_2_param3);
        effectDesc[2].param4 = txf.Get<int>(_KEY_effectDesc_2_param4);
        effectDesc[2].param5 = txf.Get<int>(_KEY_effectDesc_2_param5);
        effectDesc[2].param6 = txf.Get<int>(_KEY_effectDesc_2_param6);
        // Slot 3. The field order mirrors the key block above, so each assignment lines up with
        // its own column name.
        effectDesc[3].effectType = txf.Get<int>(_KEY_effectDesc_3_effectType);
        effectDesc[3].targetType = txf.Get<int>(_KEY_effectDesc_3_targetType);
        effectDesc[3].areaType = txf.Get<int>(_KEY_effectDesc_3_areaType);
        effectDesc[3].areaParam1 = txf.Get<int>(_KEY_effectDesc_3_areaParam1);
        effectDesc[3].areaParam2 = txf.Get<int>(_KEY_effectDesc_3_areaParam2);
        effectDesc[3].areaParam3 = txf.Get<int>(_KEY_effectDesc_3_areaParam3);
        effectDesc[3].targetFilter = txf.Get<int>(_KEY_effectDesc_3_targetFilter);
        effectDesc[3].targetFilterParam1 = txf.Get<int>(_KEY_effectDesc_3_targetFilterParam1);
        effectDesc[3].targetNumMax = txf.Get<int>(_KEY_effectDesc_3_targetNumMax);
        effectDesc[3].targetCond = txf.Get<int>(_KEY_effectDesc_3_targetCond);
        effectDesc[3].targetCondParam1 = txf.Get<int>(_KEY_effectDesc_3_targetCondParam1);
        effectDesc[3].targetCondParam2 = txf.Get<int>(_KEY_effectDesc_3_targetCondParam2);
        effectDesc[3].hitIdxType = txf.Get<int>(_KEY_effectDesc_3_hitIdxType);
        effectDesc[3].hitIdx = txf.Get<int>(_KEY_effectDesc_3_hitIdx);
        effectDesc[3].effectRate = txf.Get<int>(_KEY_effectDesc_3_effectRate);
        effectDesc[3].addBuff = txf.Get<int>(_KEY_effectDesc_3_addBuff);
        effectDesc[3].addBuffLv = txf.Get<int>(_KEY_effectDesc_3_addBuffLv);
        effectDesc[3].addBuffTime = txf.Get<int>(_KEY_effectDesc_3_addBuffTime);
        effectDesc[3].param1 = txf.Get<int>(_KEY_effectDesc_3_param1);
        effectDesc[3].param2 = txf.Get<int>(_KEY_effectDesc_3_param2);
        effectDesc[3].param3 = txf.Get<int>(_KEY_effectDesc_3_param3);
        effectDesc[3].param4 = txf.Get<int>(_KEY_effectDesc_3_param4);
        effectDesc[3].param5 = txf.Get<int>(_KEY_effectDesc_3_param5);
        effectDesc[3].param6 = txf.Get<int>(_KEY_effectDesc_3_param6);
        // Slot 4. Slots are filled in index order, but none depends on another, so the order does
        // not change the result.
        effectDesc[4].effectType = txf.Get<int>(_KEY_effectDesc_4_effectType);
        effectDesc[4].targetType = txf.Get<int>(_KEY_effectDesc_4_targetType);
        effectDesc[4].areaType = txf.Get<int>(_KEY_effectDesc_4_areaType);
        effectDesc[4].areaParam1 = txf.Get<int>(_KEY_effectDesc_4_areaParam1);
        effectDesc[4].areaParam2 = txf.Get<int>(_KEY_effectDesc_4_areaParam2);
        effectDesc[4].areaParam3 = txf.Get<int>(_KEY_effectDesc_4_areaParam3);
        effectDesc[4].targetFilter = txf.Get<int>(_KEY_effectDesc_4_targetFilter);
        effectDesc[4].targetFilterParam1 = txf.Get<int>(_KEY_effectDesc_4_targetFilterParam1);
        effectDesc[4].targetNumMax = txf.Get<int>(_KEY_effectDesc_4_targetNumMax);
        effectDesc[4].targetCond = txf.Get<int>(_KEY_effectDesc_4_targetCond);
        effectDesc[4].targetCondParam1 = txf.Get<int>(_KEY_effectDesc_4_targetCondParam1);
        effectDesc[4].targetCondParam2 = txf.Get<int>(_KEY_effectDesc_4_targetCondParam2);
        effectDesc[4].hitIdxType = txf.Get<int>(_KEY_effectDesc_4_hitIdxType);
        effectDesc[4].hitIdx = txf.Get<int>(_KEY_effectDesc_4_hitIdx);
        effectDesc[4].effectRate = txf.Get<int>(_KEY_effectDesc_4_effectRate);
        effectDesc[4].addBuff = txf.Get<int>(_KEY_effectDesc_4_addBuff);
        effectDesc[4].addBuffLv = txf.Get<int>(_KEY_effectDesc_4_addBuffLv);
        effectDesc[4].addBuffTime = txf.Get<int>(_KEY_effectDesc_4_addBuffTime);
        effectDesc[4].param1 = txf.Get<int>(_KEY_effectDesc_4_param1);
        effectDesc[4].param2 = txf.Get<int>(_KEY_effectDesc_4_param2);
        effectDesc[4].param3 = txf.Get<int>(_KEY_effectDesc_4_param3);
        effectDesc[4].param4 = txf.Get<int>(_KEY_effectDesc_4_param4);
        effectDesc[4].param5 = txf.Get<int>(_KEY_effectDesc_4_param5);
        effectDesc[4].param6 = txf.Get<int>(_KEY_effectDesc_4_param6);
        // Slot 5. In a row with effectNum 5, slots 0 to 4 are active, so this slot is read but
        // lies outside the count.
        effectDesc[5].effectType = txf.Get<int>(_KEY_effectDesc_5_effectType);
        effectDesc[5].targetType = txf.Get<int>(_KEY_effectDesc_5_targetType);
        effectDesc[5].areaType = txf.Get<int>(_KEY_effectDesc_5_areaType);
        effectDesc[5].areaParam1 = txf.Get<int>(_KEY_effectDesc_5_areaParam1);
        effectDesc[5].areaParam2 = txf.Get<int>(_KEY_effectDesc_5_areaParam2);
        effectDesc[5].areaParam3 = txf.Get<int>(_KEY_effectDesc_5_areaParam3);
        effectDesc[5].targetFilter = txf.Get<int>(_KEY_effectDesc_5_targetFilter);
        effectDesc[5].targetFilterParam1 = txf.Get<int>(_KEY_effectDesc_5_targetFilterParam1);
        effectDesc[5].targetNumMax = txf.Get<int>(_KEY_effectDesc_5_targetNumMax);
        effectDesc[5].targetCond = txf.Get<int>(_KEY_effectDesc_5_targetCond);
        effectDesc[5].targetCondParam1 = txf.Get<int>(_KEY_effectDesc_5_targetCondParam1);
        effectDesc[5].targetCondParam2 = txf.Get<int>(_KEY_effectDesc_5_targetCondParam2);
        effectDesc[5].hitIdxType = txf.Get<int>(_KEY_effectDesc_5_hitIdxType);
        effectDesc[5].hitIdx = txf.Get<int>(_KEY_effectDesc_5_hitIdx);
        effectDesc[5].effectRate = txf.Get<int>(_KEY_effectDesc_5_effectRate);
        effectDesc[5].addBuff = txf.Get<int>(_KEY_effectDesc_5_addBuff);
        effectDesc[5].addBuffLv = txf.Get<int>(_KEY_effectDesc_5_addBuffLv);
        effectDesc[5].addBuffTime = txf.Get<int>(_KEY_effectDesc_5_addBuffTime);
        effectDesc[5].param1 = txf.Get<int>(_KEY_effectDesc_5_param1);
        effectDesc[5].param2 = txf.Get<int>(_KEY_effectDesc_5_param2);
        effectDesc[5].param3 = txf.Get<int>(_KEY_effectDesc_5_param3);
        effectDesc[5].param4 = txf.Get<int>(_KEY_effectDesc_5_param4);
        effectDesc[5].param5 = txf.Get<int>(_KEY_effectDesc_5_param5);
        effectDesc[5].param6 = txf.Get<int>(_KEY_effectDesc_5_param6);
        // Slot 6, filled the same way from the effectDesc_6 columns.
        effectDesc[6].effectType = txf.Get<int>(_KEY_effectDesc_6_effectType);
        effectDesc[6].targetType = txf.Get<int>(_KEY_effectDesc_6_targetType);
        effectDesc[6].areaType = txf.Get<int>(_KEY_effectDesc_6_areaType);
        effectDesc[6].areaParam1 = txf.Get<int>(_KEY_effectDesc_6_areaParam1);
        effectDesc[6].areaParam2 = txf.Get<int>(_KEY_effectDesc_6_areaParam2);
        effectDesc[6].areaParam3 = txf.Get<int>(_KEY_effectDesc_6_areaParam3);
        effectDesc[6].targetFilter = txf.Get<int>(_KEY_effectDesc_6_targetFilter);
        effectDesc[6].targetFilterParam1 = txf.Get<int>(_KEY_effectDesc_6_targetFilterParam1);
        effectDesc[6].targetNumMax = txf.Get<int>(_KEY_effectDesc_6_targetNumMax);
        effectDesc[6].targetCond = txf.Get<int>(_KEY_effectDesc_6_targetCond);
        effectDesc[6].targetCondParam1 = txf.Get<int>(_KEY_effectDesc_6_targetCondParam1);
        effectDesc[6].targetCondParam2 = txf.Get<int>(_KEY_effectDesc_6_targetCondParam2);
        effectDesc[6].hitIdxType = txf.Get<int>(_KEY_effectDesc_6_hitIdxType);
        effectDesc[6].hitIdx = txf.Get<int>(_KEY_effectDesc_6_hitIdx);
        effectDesc[6].effectRate = txf.Get<int>(_KEY_effectDesc_6_effectRate);
        effectDesc[6].addBuff = txf.Get<int>(_KEY_effectDesc_6_addBuff);
        effectDesc[6].addBuffLv = txf.Get<int>(_KEY_effectDesc_6_addBuffLv);
        effectDesc[6].addBuffTime = txf.Get<int>(_KEY_effectDesc_6_addBuffTime);
        effectDesc[6].param1 = txf.Get<int>(_KEY_effectDesc_6_param1);
        effectDesc[6].param2 = txf.Get<int>(_KEY_effectDesc_6_param2);
        effectDesc[6].param3 = txf.Get<int>(_KEY_effectDesc_6_param3);
        effectDesc[6].param4 = txf.Get<int>(_KEY_effectDesc_6_param4);
        effectDesc[6].param5 = txf.Get<int>(_KEY_effectDesc_6_param5);
        effectDesc[6].param6 = txf.Get<int>(_KEY_effectDesc_6_param6);
        // Slot 7, the last one. After it the row is complete and ReadItem returns true.
        effectDesc[7].effectType = txf.Get<int>(_KEY_effectDesc_7_effectType);
        effectDesc[7].targetType = txf.Get<int>(_KEY_effectDesc_7_targetType);
        effectDesc[7].areaType = txf.Get<int>(_KEY_effectDesc_7_areaType);
        effectDesc[7].areaParam1 = txf.Get<int>(_KEY_effectDesc_7_areaParam1);
        effectDesc[7].areaParam2 = txf.Get<int>(_KEY_effectDesc_7_areaParam2);
        effectDesc[7].areaParam3 = txf.Get<int>(_KEY_effectDesc_7_areaParam3);
        effectDesc[7].targetFilter = txf.Get<int>(_KEY_effectDesc_7_targetFilter);
        effectDesc[7].targetFilterParam1 = txf.Get<int>(_KEY_effectDesc_7_targetFilterParam1);
        effectDesc[7].targetNumMax = txf.Get<int>(_KEY_effectDesc_7_targetNumMax);
        effectDesc[7].targetCond = txf.Get<int>(_KEY_effectDesc_7_targetCond);
        effectDesc[7].targetCondParam1 = txf.Get<int>(_KEY_effectDesc_7_targetCondParam1);
        effectDesc[7].targetCondParam2 = txf.Get<int>(_KEY_effectDesc_7_targetCondParam2);
        effectDesc[7].hitIdxType = txf.Get<int>(_KEY_effectDesc_7_hitIdxType);
        effectDesc[7].hitIdx = txf.Get<int>(_KEY_effectDesc_7_hitIdx);
        effectDesc[7].effectRate = txf.Get<int>(_KEY_effectDesc_7_effectRate);
        effectDesc[7].addBuff = txf.Get<int>(_KEY_effectDesc_7_addBuff);
        effectDesc[7].addBuffLv = txf.Get<int>(_KEY_effectDesc_7_addBuffLv);
        effectDesc[7].addBuffTime = txf.Get<int>(_KEY_effectDesc_7_addBuffTime);
        effectDesc[7].param1 = txf.Get<int>(_KEY_effectDesc_7_param1);
        effectDesc[7].param2 = txf.Get<int>(_KEY_effectDesc_7_param2);
        effectDesc[7].param3 = txf.Get<int>(_KEY_effectDesc_7_param3);
        effectDesc[7].param4 = txf.Get<int>(_KEY_effectDesc_7_param4);
        effectDesc[7].param5 = txf.Get<int>(_KEY_effectDesc_7_param5);
        effectDesc[7].param6 = txf.Get<int>(_KEY_effectDesc_7_param6);
        // Reaching this line means effectNum was in range. The individual slot values are not
        // checked.
        return true;
    }
}
