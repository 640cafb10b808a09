
namespace GameLogic
{
    static class AIViewEventSvc
    {
        /// <summary>
        /// Forwards to the battle. A null scriptBattle throws NullReferenceException.
        /// </summary>
        public static void NotifyAIViewEvent(AIScriptBattle scriptBattle, IAIViewEvent notifyEvent)
        {
            scriptBattle.NotifyAIViewEvent(notifyEvent);
        }
    }
}
