namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    /// <summary>
    /// The battle flow's steps as its states use them in transitions, numbered as the flow's
    /// StateID (RoundNext builds the next wave, GameOver ends the battle).
    /// </summary>
    public enum BattleFSM
    {
        ShowMap = StateID.ShowMapState,
        ShowHero = StateID.ShowHeroState,
        ShowStart = StateID.ShowStartState,
        RoundStart = StateID.RoundStartState,
        RoundNext = StateID.RoundBuildState,
        RoundOver = StateID.RoundOverState,
        ChangeScene = StateID.ChangeSceneState,
        BossShow = StateID.BossShowState,
        BossDead = StateID.BossDeadState,
        GameOver = StateID.OverState,
        TutorialTip = StateID.TutorialTipState,
    }
}
