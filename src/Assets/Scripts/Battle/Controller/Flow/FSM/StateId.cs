namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    /// <summary>
    /// Transition targets of the battle flow by name, numbered as the flow's StateID.
    /// </summary>
    public enum StateId
    {
        Round_Start = StateID.RoundStartState,
        Round_Build = StateID.RoundBuildState,
        FadeInScene = StateID.FadeInSceneState,
        Boss_Show = StateID.BossShowState,
        Boss_Dead = StateID.BossDeadState,
        Elite_Dead = StateID.EliteDeadState,
        Battle_Over = StateID.OverState,
    }
}
