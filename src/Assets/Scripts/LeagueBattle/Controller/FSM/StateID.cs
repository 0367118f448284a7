namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    /// <summary>
    /// One value per state class of this namespace: LeagueBattleControl.initFSM creates each state
    /// from its name, and the lowest value (InitState) becomes the starting state.
    /// </summary>
    public enum StateID
    {
        InitState = 0,
        TeachState = 1,
        ReadyWaitJoinState = 2,
        ReadyPairingState = 3,
        FightNormalState = 4,
        FightSelfReadyState = 5,
        FightEnemyReadyState = 6,
        FightMonsterReadyState = 7,
        FightEditTeamState = 8,
        FightEnemyLockState = 9,
        FightMonsterLockState = 10,
        FightEnemyOverState = 11,
        FightMonsterOverState = 12,
        FightMoveFlagState = 13,
        FightActionState = 14,
        FightInfoState = 15,
        FightNoBodyState = 16,
        FightBuyPointState = 17,
        FightNoJoinState = 18,
        FightOverAnimationState = 19,
        FightOverState = 20,
        FightOverResultState = 21,
        FightRankState = 22,
        AnyState = 23,
    }
}
