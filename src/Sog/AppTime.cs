namespace Sog
{
    public class AppTime
    {
    }
}
