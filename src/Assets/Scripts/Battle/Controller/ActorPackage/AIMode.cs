namespace Assets.Scripts.Battle.Controller.ActorPackage
{
    /// <summary>
    /// Modes of Hero.SetAiMode: Normal runs the hero on its AI table for when it is not under the
    /// player's control.
    /// </summary>
    public static class AIMode
    {
        public const int Normal = 1;
    }
}
