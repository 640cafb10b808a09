namespace GameLogic
{
    class InputMsg
    {
    }

    interface IAIViewEvent
    {
    }
}
