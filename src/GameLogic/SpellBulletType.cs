using ProtoCSClass;

namespace GameLogic
{
    /// <summary>
    /// None = 0 is the default for a zeroed value.
    /// </summary>
    internal enum SpellBulletType
    {
        None = 0,
        SingleToTarget = 1,
        PunctureToTarget = 2,
        DestroyAfterHitTarget = 3,
    }

}
