namespace Sog
{
    public class GameApp
    {
    }
}
