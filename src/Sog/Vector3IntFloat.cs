namespace Sog
{
    public class Vector3IntFloat
    {
    }
}
