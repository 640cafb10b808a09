namespace GameLogic
{
    enum ProfProp
    {
    }
}
