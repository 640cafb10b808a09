using Sog;

namespace GameLogic
{
    /// <summary>
    /// Mutable reference type, so every holder of a reference sees the same fields.
    /// </summary>
    class Vector3Value
    {
        public Fixed64Vector3 Vector3;
        /// <summary>
        /// Zero until assigned.
        /// </summary>
        public int Value;

    }
}
