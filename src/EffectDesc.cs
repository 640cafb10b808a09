using Sog;

/// <summary>
/// One effect of a SpellEffectDesc row: what it does (effectType and param1..param6), whom it hits
/// (targetType, area, filter, count cap and condition), on which hit it fires, and the buff it adds
/// to its targets. Every value is a plain int; the battle code casts to its own enums.
/// </summary>
/// <remarks>
/// Unlike the table rows, these setters are public: the battle builds its own EffectDesc objects
/// (spell attack targets, derived damage effects), and spell modify effects change the params of a
/// spell's cloned entries in place.
/// </remarks>
class EffectDesc
{
    public int effectType { get; set; }
    public int targetType { get; set; }
    public int areaType { get; set; }
    public int areaParam1 { get; set; }
    public int areaParam2 { get; set; }
    public int areaParam3 { get; set; }
    public int targetFilter { get; set; }
    public int targetFilterParam1 { get; set; }
    /// <summary>
    /// 0 or below means no cap on the number of targets.
    /// </summary>
    public int targetNumMax { get; set; }
    public int targetCond { get; set; }
    public int targetCondParam1 { get; set; }
    public int targetCondParam2 { get; set; }
    /// <summary>
    /// hitIdxType 0 fires on hit hitIdx (every hit when hitIdx is 0), 1 on hits before hitIdx,
    /// 2 on hits after it.
    /// </summary>
    public int hitIdxType { get; set; }
    public int hitIdx { get; set; }
    /// <summary>
    /// Per-mille chance that the effect runs; 0 or below means always.
    /// </summary>
    public int effectRate { get; set; }
    public int addBuff { get; set; }
    public int addBuffLv { get; set; }
    public int addBuffTime { get; set; }
    public int param1 { get; set; }
    public int param2 { get; set; }
    public int param3 { get; set; }
    public int param4 { get; set; }
    public int param5 { get; set; }
    public int param6 { get; set; }

    /// <summary>
    /// Position of this entry in desc.effectDesc, compared by reference, or -1 when desc is null
    /// or does not hold this entry (an EffectDesc the battle built itself). A clone made by
    /// SpellEffectDesc.CloneDesc keeps the positions, so its entries answer for the clone.
    /// </summary>
    public int GetEffectIdx(SpellEffectDesc desc)
    {
        if (desc == null || desc.effectDesc == null)
        {
            return -1;
        }
        for (int i = 0; i < desc.effectDesc.Length; i++)
        {
            if (ReferenceEquals(desc.effectDesc[i], this))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// A field-by-field copy; the new entry shares nothing with this one.
    /// </summary>
    public EffectDesc Clone()
    {
        return (EffectDesc)MemberwiseClone();
    }
}
