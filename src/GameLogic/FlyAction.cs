using Sog;

namespace GameLogic
{
    
    /// <summary>
    /// Positions are Fixed64Vector3 values, not float vectors.
    /// </summary>
    internal interface FlyAction
    {
        void OnTick();
        Fixed64Vector3 GetNowPos();
    }
}
