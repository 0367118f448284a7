namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// The action of a LeagueBattleSetGridAtkPacket.
    /// </summary>
    public enum LeagueAtkAction
    {
        GridWillAtk = 0,
        GridAtk = 1,
        GridGiveUp = 2,
        GridDef = 3,
        GridOccupied = 4,
        GridResult = 5,
    }
}
