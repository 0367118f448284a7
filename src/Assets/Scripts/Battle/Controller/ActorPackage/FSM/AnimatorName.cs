namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    /// <summary>
    /// Names of the actor animator's states played or checked by the actor states.
    /// </summary>
    public static class AnimatorName
    {
        public const string Run = "Run";
        public const string Att03 = "Att03";
        public const string Down = "Down";
        public const string Up = "Up";
        public const string BreakDef = "BreakDef";
        public const string Change = "Change";
        public const string ChangeOut = "ChangeOut";
        public const string Skill01 = "Skill01";
        public const string Skill02 = "Skill02";
        public const string Skill03 = "Skill03";
        public const string Skill04 = "Skill04";
        public const string Skill05 = "Skill05";
    }
}
