using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// None = 0 is the default for a hero with no special type.
    /// </summary>
    internal enum HeroSpecialType
    {
        None = 0,
        AttackPoint = 1,    // 点位
        NoCalAroundPos = 2,
        Shadow = 3,         // 影子
    }
}
