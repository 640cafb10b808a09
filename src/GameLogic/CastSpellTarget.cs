namespace GameLogic
{
    class CastSpellTarget
    {
    }
}
