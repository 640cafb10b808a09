namespace Sog
{
    public class AIMapActor
    {
    }
}
