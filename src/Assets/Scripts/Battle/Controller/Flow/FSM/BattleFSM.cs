namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    /// <summary>
    /// The battle flow's steps as its states use them in transitions, numbered as the flow's
    /// StateID (RoundNext builds the next wave, GameOver ends the battle).
    /// </summary>
    public enum BattleFSM
    {
        ShowMap = (int)StateID.ShowMapState,
        ShowHero = (int)StateID.ShowHeroState,
        ShowStart = (int)StateID.ShowStartState,
        RoundStart = (int)StateID.RoundStartState,
        RoundNext = (int)StateID.RoundBuildState,
        RoundOver = (int)StateID.RoundOverState,
        ChangeScene = (int)StateID.ChangeSceneState,
        BossShow = (int)StateID.BossShowState,
        BossDead = (int)StateID.BossDeadState,
        GameOver = (int)StateID.OverState,
        TutorialTip = (int)StateID.TutorialTipState,
    }
}
