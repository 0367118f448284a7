namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    /// <summary>
    /// Transition targets of the battle flow by name, numbered as the flow's StateID.
    /// </summary>
    public enum StateId
    {
        Round_Start = (int)StateID.RoundStartState,
        Round_Build = (int)StateID.RoundBuildState,
        FadeInScene = (int)StateID.FadeInSceneState,
        Boss_Show = (int)StateID.BossShowState,
        Boss_Dead = (int)StateID.BossDeadState,
        Elite_Dead = (int)StateID.EliteDeadState,
        Battle_Over = (int)StateID.OverState,
    }
}
