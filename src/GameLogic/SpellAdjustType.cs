
namespace GameLogic
{
    /// <summary>
    /// The value returned by ISpellAdjustRuleData.Type.
    /// </summary>
    internal enum SpellAdjustType
    {
        ReplaceNormalSpellByHitNum = 1,       // 每x次普攻后改变后续普攻
    }

}
