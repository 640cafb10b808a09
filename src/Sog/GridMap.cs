namespace Sog
{
    public class GridMap
    {
    }
}
