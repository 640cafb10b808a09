namespace Sog
{
    public class SRandom
    {
    }
}
