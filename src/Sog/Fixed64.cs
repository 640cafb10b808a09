namespace Sog
{
    public struct Fixed64
    {
    }
}
