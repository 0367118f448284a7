namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    /// <summary>
    /// Co-op flow states by name, numbered as the co-op flow's StateID.
    /// </summary>
    public enum StageState
    {
        RS_BOSS_DEAD = StateID.BossDeadState,
    }
}
