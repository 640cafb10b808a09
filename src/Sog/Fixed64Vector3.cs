namespace Sog
{
    public class Fixed64Vector3
    {
    }
}
