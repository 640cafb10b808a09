namespace GameLogic
{
    /// <summary>
    /// The profession attribute a hero's damage is computed with (HeroDesc.prof, MonsterDesc.prof):
    /// 1 to 4 are strength, intelligence, agility and root.
    /// </summary>
    enum ProfProp
    {
        None = 0,
        Strength = 1,       // 力量
        Intelligence = 2,   // 智力
        Agility = 3,        // 敏捷
        Root = 4,           // 根性
    }
}
