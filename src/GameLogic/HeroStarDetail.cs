namespace GameLogic
{
    /// <summary>
    /// 23 star ranks, numbered 1 to 23. Each prefix matches a HeroColorType name. Max = 24 is one
    /// above the last rank, so keep it last.
    /// </summary>
    internal enum HeroStarDetail
    {
        // 星级
        Green = 1,

        Blue_1 = 2,

        Blue_2 = 3,

        Purple_1 = 4,

        Purple_2 = 5,

        Gold_1 = 6,

        Gold_2 = 7,

        Gold_3 = 8,

        Red_1 = 9,

        Red_2 = 10,

        Red_3 = 11,

        Red_4 = 12,

        Diamond_1 = 13,

        Diamond_2 = 14,

        Diamond_3 = 15,

        Diamond_4 = 16,

        Diamond_5 = 17,

        Black_1 = 18,

        Black_2 = 19,

        Black_3 = 20,

        Black_4 = 21,

        Black_5 = 22,

        Black_6 = 23,

        Max = 24,
    }
}
