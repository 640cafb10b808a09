
namespace GameLogic
{
    // 技能释放改动规则接口
    internal interface ISpellAdjustRuleData
    {
        /// <summary>
        /// Tells which rule the data is for. ReplaceNormalSpellByHitNum is the only type so far.
        /// </summary>
        SpellAdjustType Type { get; }
    }

}
