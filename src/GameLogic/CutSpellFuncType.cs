using System.Collections.Concurrent;

namespace GameLogic
{
    /// <summary>
    /// Valid types lie strictly between Min and Max. Update Max when adding one.
    /// </summary>
    internal enum CutSpellFuncType
    {
        Min = 0,
        PointSpellCutRate = 1,  // 指定技能降CD
        PointSpellCutTime = 2,  // 指定技能降时间
        Max = 3,
    }
}
